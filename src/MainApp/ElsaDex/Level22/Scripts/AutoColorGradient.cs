/*
 * Moves an Image's color back and forth between two colors while IsSetting is true, stepping it
 * once per physics tick at a fixed per-second rate. Awake works out that rate once. FixedUpdate
 * adds or subtracts it and flips a direction flag at each end. ResetColor puts the image back on
 * the start color.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    public class AutoColorGradient : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Color _fromColor;
        [SerializeField] private Color _toColor;
        [SerializeField] private float _setDuration = 1f;

        private Color _incrementColor;

        public bool IsSetting { get; set; } = false;

        private bool _isSetToTargetColor = true;

        public void ResetColor()
        {
            _image.color = _fromColor;
        }

        private void Awake()
        {
            // This is the change per second over the whole duration. With red going from 1 to 0.5
            // over 1 second, red moves by −0.5 per second, which is −0.01 per tick at a 0.02 fixed
            // step.
            _incrementColor = (_toColor - _fromColor) / _setDuration;
        }

        private void FixedUpdate()
        {
            if (IsSetting)
            {
                if (_isSetToTargetColor)
                {
                    _image.color += _incrementColor * Time.fixedDeltaTime;
                    // Only the sign and value of the red channel decide when the run turns back;
                    // the other channels simply follow.
                    if (_incrementColor.r > 0)
                    {
                        if (_image.color.r >= _toColor.r)
                        {
                            _isSetToTargetColor = false;
                        }
                    }
                    else if (_incrementColor.r < 0)
                    {
                        if (_image.color.r <= _toColor.r)
                        {
                            _isSetToTargetColor = false;
                        }
                    }
                }
                else
                {
                    _image.color -= _incrementColor * Time.fixedDeltaTime;
                    if (_incrementColor.r > 0)
                    {
                        if (_image.color.r <= _fromColor.r)
                        {
                            _isSetToTargetColor = true;
                        }
                    }
                    else if (_incrementColor.r < 0)
                    {
                        if (_image.color.r >= _fromColor.r)
                        {
                            _isSetToTargetColor = true;
                        }
                    }
                }
            }
        }
    }
}
