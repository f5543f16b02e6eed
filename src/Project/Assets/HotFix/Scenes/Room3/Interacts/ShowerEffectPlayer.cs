/*
 * Wraps a UI particle effect with an on/off flag, and Awake plays or stops the particles to match
 * the serialized flag. Setting IsOn only changes the flag, while ToggleEffect also plays or stops
 * the particles.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HotFix.Room3
{
    public class ShowerEffectPlayer : MonoBehaviour
    {
        [SerializeField] private Particle2DUGUI _particle;
        [SerializeField] private bool _isOn;

        public bool IsOn
        {
            get => _isOn;
            set => _isOn = value;
        }
        
        public void SetColor(Color color)
        {
            _particle.color = color;
        }

        private void Awake()
        {
            ToggleEffect(_isOn);
        }

        public void ToggleEffect(bool isOn)
        {
            _isOn = isOn;
            if (isOn)
            {
                _particle.Play();
            }
            else
            {
                _particle.Stop(false);
            }
        }
    }
}
