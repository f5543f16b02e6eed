/*
 * Moves a transform between two local positions with a DOTween move on each button click, playing
 * a sound and locking the button while the move runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class ClickMove : MonoBehaviour
    {
        public Button _btn;
        public Transform _TrsM;
        public Vector3 _moveT;
        public Vector3 _outMove;
        public float _time;
        public bool ison;
        public string _audio;

        private void Awake()
        {
            // Falls back to a Button on this same object when none is assigned in the inspector.
            if (_btn == null)
            {
                _btn = GetComponent<Button>();
            }
            _btn.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            ison = !ison;
            // The button stays disabled until the tween's OnComplete re-enables it, so a second
            // click cannot start an overlapping move in the other direction.
            _btn.interactable = false;
            Util.PlaySoundName(_audio);
            // When ison is true the transform moves to _moveT; when it is false it returns to
            // _outMove.
            if (ison)
            {
                _TrsM.DOLocalMove(_moveT, _time).OnComplete(() =>
                {
                    _btn.interactable = true;
                });
            }
            else
            {
                _TrsM.DOLocalMove(_outMove, _time).OnComplete(() =>
                {
                    _btn.interactable = true;
                });
            }    
        }

    }
}
