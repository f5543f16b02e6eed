using UnityEngine;

namespace MainApp
{
    /// <summary>
    /// Lets callers start and stop the particle system without referencing it directly.
    /// </summary>
    public class ShampooEffect : MonoBehaviour
    {
        [SerializeField] private ParticleSystem _particleSystem;

        public void Play()
        {
            this._particleSystem.Play();
        }

        public void Stop()
        {
            this._particleSystem.Stop();
        }
    }
}
