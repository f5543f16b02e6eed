/*
 * A base class for examination-machine screens. Subclasses override PlayPillAnimation and
 * ResetState and add their tweens to the shared _tweeners list, which is killed on destroy.
 * Visibility is the CanvasGroup alpha, and the particle effect plays only while the screen is
 * visible.
 */
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Level30.Scripts;
using UnityEngine;
namespace MAINAPP.ElsaDex.Level36.Scripts
{
    [RequireComponent(typeof(CanvasGroup))]
    public class MachineScreen : MonoBehaviour
    {
        protected List<Tweener> _tweeners = new List<Tweener>();
        
        [SerializeField] private ParticleSystem _effect;
        
        private CanvasGroup _canvasGroup;
        
        public virtual void PlayPillAnimation(Pill prefab) {}
        
        public virtual void ResetState() {}
        
        public void ToggleVisible(bool visible)
        {
            _canvasGroup.alpha = visible ? 1 : 0;
        }

        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        protected virtual void OnDestroy()
        {
            for (var i = 0; i < _tweeners.Count; i++)
                _tweeners[i]?.Kill();
        }
        
        protected void ToggleEffect(bool isOn)
        {
            // A hidden screen (alpha 0) stops the effect instead of playing it, even when asked to
            // turn it on.
            if (isOn && _canvasGroup.alpha > 0)
            {
                _effect.Play();
                return;
            }
            _effect.Stop();
        }
    }
}
