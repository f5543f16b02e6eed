/*
 * Toggles running water on each tap. Turning on shows the water object, starts the water sound and
 * fades the image in over _waterDuration. The fade's completion taps again, so the water turns
 * itself off after that time. Turning off hides the object, stops the sound and fades the image
 * out.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;
using Ease = DG.Tweening.Ease;

namespace HotFix.Room2
{
    public class Washbasin : MonoBehaviour
    {
        [SerializeField]
        private InteractButton _interactButton;

        [SerializeField]
        private GameObject _water;

        [SerializeField]
        private Image _waterImage;
        
        [SerializeField]
        private string _waterSound;

        [SerializeField]
        private float _waterDuration = 3;
        
        private string _soundGuid;

        private bool _isWaterOn;

        private Tweener _waterTween;

        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTap;
        }

        private void HandleOnTap()
        {
            _isWaterOn = !_isWaterOn;
            // Killing the tween first means a tap during the fade-in cancels its auto-off, so the
            // water isn't toggled twice.
            _waterTween?.Kill();
            
            _water.SetActive(_isWaterOn);

            if (_isWaterOn)
            {
                if (!string.IsNullOrEmpty(_waterSound))
                {
                    Util.PlayMusic(_waterSound, guid =>
                    {
                        _soundGuid = guid;
                    });
                }


                _waterTween = _waterImage.DOFade(1, _waterDuration).SetEase(Ease.Linear).OnComplete(() =>
                {
                    HandleOnTap();
                });
            }
            else
            {
                if (!string.IsNullOrEmpty(_soundGuid))
                {
                    AudioManager.Instance.StopMusicByGUID(_soundGuid);
                }
                // This fade has no callback, so turning off never turns the water back on.
                _waterTween = _waterImage.DOFade(0, _waterDuration).SetEase(Ease.Linear);
            }
        }

        private void OnDestroy()
        {
            _waterTween?.Kill();
        }
    }
}
