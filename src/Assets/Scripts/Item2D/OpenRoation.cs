/*
 * Toggles continuous spinning of a transform with music. A looping DOTween rotation is created on
 * first use and paused or resumed afterward.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class OpenRoation : MonoBehaviour
    {
        public Button btn;
        public Transform _object;
        public Tween tween;
        public Vector3 _roation;
        public float _time;
        bool ison;
        public string _audio;
        string audioID;
        private void Awake()
        {
            btn.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            if (!ison)
            {
                if (tween == null)
                {
                    // FastBeyond360 lets a target such as (0,0,360) make a full turn instead of
                    // none. With -1 loops the tween restarts endlessly, giving a steady spin with
                    // linear ease.
                    tween = _object.DOLocalRotate(_roation,_time,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                   
                }
                else
                {
                    tween.Play(); 
                }
                if (!string.IsNullOrEmpty(_audio))
                {
                    Util.PlayMusic(_audio, (str) =>
                    {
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
            // Flipped last, so both branches read the state from before this click.
            ison = !ison;
        }
    }
}
