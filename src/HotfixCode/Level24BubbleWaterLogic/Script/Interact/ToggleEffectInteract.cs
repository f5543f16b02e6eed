/*
 * Starts or stops whichever of a UI particle effect and a ParticleSystem are assigned, according
 * to _on. The base logic is started as a separate coroutine, so the effects change immediately.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class ToggleEffectInteract : InteractBase
    {
        [SerializeField]
        private Particle2DUGUI _particle;
        [SerializeField]
        private ParticleSystem _particleSystem;
        [SerializeField]
        private bool _on = true;

        protected override IEnumerator DoMyInteractLogic()
        {
            StartCoroutine(base.DoMyInteractLogic());

            if(_on)
            {
                _particle?.Play();

                if (_particleSystem != null)
                {
                    _particleSystem.Play();
                }
            }
            else
            {
                _particle?.Stop(false);

                if (_particleSystem != null)
                {
                    _particleSystem.Stop();
                }
            }

            yield break;
        }

        /// <summary>
        /// Stopping the interaction stops both effects whatever _on is set to, so an effect started
        /// by this step does not outlive it.
        /// </summary>
        protected override void DoMyStopInteractLogic()
        {
            base.DoMyStopInteractLogic();

            _particle?.Stop(false);
            _particleSystem?.Stop();
        }
    }
}
