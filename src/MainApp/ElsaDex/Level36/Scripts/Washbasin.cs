/*
 * Fades the water image in when the faucet reports true and out when it reports false, stepping
 * the alpha a little each frame. A new faucet change stops any fade in progress and starts from
 * the current alpha, so reversing midway carries on smoothly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class Washbasin : MonoBehaviour
    {
        [SerializeField] private Faucet _faucet;
        [SerializeField] private Image _water;
        [SerializeField] private float _fadeInDuration = 3f;
        [SerializeField] private float _fadeOutDuration = 1f;
        
        private Coroutine _fadeCoroutine;
        
        private void Awake()
        {
            _faucet.OnStateChanged += HandleOnFaucetStateChanged;
        }
        
        private void HandleOnFaucetStateChanged(bool obj)
        {
            if (_fadeCoroutine != null)
                StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = StartCoroutine(Fade(obj));
        }
        
        private IEnumerator Fade(bool fadeIn)
        {
            // Alpha moves by deltaTime/duration each frame. A full fade from 0 to 1 with
            // _fadeInDuration 3 takes about 3 s, and a fade starting at alpha 0.5 takes about 1.5
            // s.
            var duration = fadeIn ? _fadeInDuration : _fadeOutDuration;
            if (fadeIn)
            {
                while (_water.color.a < 1)
                {
                    _water.color = new Color(_water.color.r, _water.color.g, _water.color.b, _water.color.a + Time.deltaTime / duration);
                    yield return null;
                }
                // The last step can overshoot past 1, so this pins alpha at exactly 1.
                _water.color = new Color(_water.color.r, _water.color.g, _water.color.b, 1);
            }
            else
            {
                while (_water.color.a > 0)
                {
                    _water.color = new Color(_water.color.r, _water.color.g, _water.color.b, _water.color.a - Time.deltaTime / duration);
                    yield return null;
                }
                // The last step can undershoot below 0, so this pins alpha at exactly 0.
                _water.color = new Color(_water.color.r, _water.color.g, _water.color.b, 0);
            }
            _fadeCoroutine = null;
        }

    }
}
