/*
 * Wraps the particle system on the same object so other code can start, stop and query it; each
 * call looks the system up again if the cached reference is still null.
 */
using UnityEngine;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    [RequireComponent(typeof(ParticleSystem))]
    public class CharacterBubbleEffect : MonoBehaviour
    {
        private ParticleSystem _particleSystem;

        private void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }

        public bool IsPlaying()
        {
            // Awake does not run until the object has been active once, so the reference may still
            // be empty here; Play and Stop use the same lookup.
            if (_particleSystem == null)
            {
                _particleSystem = GetComponent<ParticleSystem>();
            }

            return _particleSystem.isPlaying;
        }

        public void Play()
        {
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
