/*
 * On each trigger, stops the referenced image animation if it is playing and starts it otherwise,
 * and only then runs the base interact logic.
 */
using System.Collections;
using MainApp.Script.Interact;
using MAINAPP.ElsaDex.Level22.Scripts;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    public class SwitchImageAnimationInteract : InteractBase
    {
        [SerializeField]
        private ImageAnimation _imageAnimation;
        protected override IEnumerator DoMyInteractLogic()
        {
            if (_imageAnimation.IsPlaying)
            {
                _imageAnimation.Stop();
            }
            else
            {
                _imageAnimation.Play();
            }

            yield return base.DoMyInteractLogic();
        }
    }
}
