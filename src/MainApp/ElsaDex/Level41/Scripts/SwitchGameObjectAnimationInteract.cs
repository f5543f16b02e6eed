/*
 * Interaction that toggles the referenced GameObjectAnimation. A playing animation is stopped with
 * the _backToFirst flag, a stopped one is started, and the base interaction logic runs after
 * either.
 */
using System.Collections;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class SwitchGameObjectAnimationInteract : InteractBase
    {
        [SerializeField] private GameObjectAnimation _gameObjectAnimation;
        [SerializeField] private bool _backToFirst = true;
        
        protected override IEnumerator DoMyInteractLogic()
        {
            if ((_gameObjectAnimation.IsPlaying))
            {
                _gameObjectAnimation.Stop(_backToFirst);
            }
            else
            {
                _gameObjectAnimation.Play();
            }
            yield return base.DoMyInteractLogic();
        }
    }
}
