/*
 * Fades every non-null Image in _targets to _desireAlpha over _duration seconds with DOTween after
 * the base logic completes, then waits _duration so the coroutine ends with the fades. The tweens
 * are kept in _tweeners so that stopping the interaction or destroying the object can kill them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp.Script.Interact
{
    public class DoFadeInteract:InteractBase
    {
        [SerializeField]
        private float _desireAlpha = 1f;
        
        [SerializeField]
        private List<Image> _targets;
        
        [SerializeField]
        private float _duration = 1f;
        
        private List<Tweener> _tweeners = new List<Tweener>();

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            foreach (var image in _targets)
            {
                if (image != null)
                {
                   _tweeners.Add(image.DOFade(_desireAlpha, _duration));
                }
            }
            
            yield return new WaitForSeconds(_duration);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var tweener in _tweeners)
            {
                // Kill(false) stops a fade where it is, without jumping to the target alpha.
                tweener?.Kill(false);
            }
        }

        protected override void DoMyStopInteractLogic()
        {
            base.DoMyStopInteractLogic();
            foreach (var tweener in _tweeners)
            {
                tweener?.Kill(false);
            }
        }
    }
}
