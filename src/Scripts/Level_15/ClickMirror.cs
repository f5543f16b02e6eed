/*
 * Plays a one-shot disappear animation on a click. The button is disabled, an optional named sound
 * plays, and _Trs moves to _Move over _time while its Image fades out. When the move finishes,
 * _Trs snaps back, the Image becomes opaque again and the button is re-enabled.
 */
using MainApp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class ClickMirror : MonoBehaviour
    {
        public Button btn;
        public Transform _Trs;
        public Vector3 _Move;
        public float _time = 0.0f;
        Vector3 _nowPosion;
        public string _audio;
        private void Awake()
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
            // The start position is captured once here, so every reset returns _Trs to where it
            // was at Awake, even after several clicks.
            _nowPosion = _Trs.localPosition;
        }
        void OnClick()
        {
            btn.interactable = false;
            if(!string.IsNullOrEmpty(_audio))
                Util.PlaySoundName(_audio);
            // The button stays non-interactable until this completion callback runs, so a second
            // click cannot start overlapping tweens.
            _Trs.DOLocalMove(_Move, _time).OnComplete(() => 
            {
                _Trs.localPosition = _nowPosion;
                btn.interactable = true;
                _Trs.GetComponent<Image>().DOFade(1, 0);
            });
            _Trs.GetComponent<Image>().DOFade(0, _time);
        }
    }
}
