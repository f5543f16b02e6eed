/*
 * Flips between playing and stopping both an optional Particle2DUGUI and an optional
 * ParticleSystem on each run of the interaction. It stops both when the interaction is stopped.
 */
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace HotFix.Interact
{
    public class SwitchEffectInteract : InteractBase
    {
        [SerializeField]
        private Particle2DUGUI _particle;
        [SerializeField]
        private bool _on = true;

        [SerializeField]
        private ParticleSystem _particleSystem;


        protected override IEnumerator DoMyInteractLogic()
        {
            // The base logic is started as a separate coroutine rather than awaited, so the effect
            // switches at once and this routine ends without waiting for the base.
            StartCoroutine(base.DoMyInteractLogic());
            if (_on)
            {
                _particle?.Play();
                if (_particleSystem != null)
                    _particleSystem.Play();
            }
            else
            {
                _particle?.Stop(false);
                if (_particleSystem != null)
                    _particleSystem.Stop();
            }
            // Inverting after acting makes the next run do the opposite: with _on starting true,
            // runs alternate play, stop, play.
            _on = !_on;
            yield break;
        }

        protected override void DoMyStopInteractLogic()
        {
            base.DoMyStopInteractLogic();
            if (_particle != null)
                _particle.Stop(false);
            if (_particleSystem != null)
                _particleSystem.Stop();
        }
    }
}
