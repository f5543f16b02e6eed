/*
 * Interaction that stops the referenced GameObjectAnimation, passing the _backToFirst flag, and
 * then runs the base interaction logic.
 */
using System.Collections;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class StopGameObjectAnimationInteract : InteractBase
    {
        [SerializeField] private GameObjectAnimation _gameObjectAnimation;
        [SerializeField] private bool _backToFirst = true;
        
        protected override IEnumerator DoMyInteractLogic()
        {
            _gameObjectAnimation.Stop(_backToFirst);
            yield return base.DoMyInteractLogic();
        }
    }
}
