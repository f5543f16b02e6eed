/*
 * Toggles an endless back-and-forth rotation of a transform with looping music. The DOTween is
 * created once, then paused or resumed on later clicks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class ClickRotation : MonoBehaviour
    {
        public Transform _paret;
        public Vector3 _rotation;
        public float _time;
        public Button _btn;
        bool ison;
        Tween tween=null;
        public string _audio;
        string audioID;
        private void Awake()
        {
            if (_btn==null)
            {
                _btn = GetComponent<Button>();
            }
            _btn.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            ison = !ison;
            if (ison)
            {
                if (tween == null)
                {
                    // The tween is built only on the first start. With -1 loops and Yoyo, it
                    // rotates to _rotation and back forever at constant speed.
                    tween = _paret.DOLocalRotate(_rotation, _time).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                }
                else
                {
                    // Resumes from where the last pause left it rather than restarting.
                    tween.Play();
                }
                if (!string.IsNullOrEmpty(_audio))
                {
                    Util.PlayMusic(_audio, (str) =>
                    {
                        // Kept so the off branch can stop this music by its GUID.
                        audioID = str;
                    });
                }
            }
            else
            {
                tween.Pause();
                if (!string.IsNullOrEmpty(audioID))
                {
                    AudioManager.Instance.StopMusicByGUID(audioID);
                }
            }
        }

      
    }
}
