/*
 * When run, completes and kills every tween on a target's transform; the target defaults to this
 * object.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class KillTweenInteract : InteractBase
    {
        [SerializeField]
        private GameObject _target;
      
        public override void Initialize(object data)
        {
            base.Initialize(data);
            
            if (_target == null)
            {
                _target = gameObject;
            }
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            
            if (_target != null)
            {
                // Passing true completes the tweens first, so their targets jump to final values
                // instead of stopping partway.
                _target.transform.DOKill(true);
            }
        }
    }
}
