/*
 * Small wrapper that lets other scripts start and stop one serialized particle system.
 */
using UnityEngine;

namespace MainApp
{
    public class PerfumeEffect : MonoBehaviour
    {
        [SerializeField] private ParticleSystem     _particleSystem;

        public void Play()
        {
            _particleSystem.Play();
        }

        public void Stop()
        {
            _particleSystem.Stop();
        }
    }
}
