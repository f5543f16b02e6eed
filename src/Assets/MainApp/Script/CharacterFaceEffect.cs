/*
 * Wraps the required `ParticleSystem` on the same object so other components can start or stop the
 * face particles.
 */
using UnityEngine;

namespace MainApp
{
    [RequireComponent(typeof(ParticleSystem))]
    public class CharacterFaceEffect : MonoBehaviour
    {
        private ParticleSystem _particleSystem;
        
        private void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }

        public void Play()
        {
            // `Play` or `Stop` may run before `Awake`, for example on an object that is still
            // inactive, so the component is fetched on demand.
            if (_particleSystem == null)
            {
                _particleSystem = GetComponent<ParticleSystem>();
            }
            _particleSystem.Play();
        }

        public void Stop()
        {
            if (_particleSystem == null)
            {
                _particleSystem = GetComponent<ParticleSystem>();
            }
            _particleSystem.Stop();
        }
    } 
}
