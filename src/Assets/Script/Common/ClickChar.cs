/*
 * Each click moves _obj, and _obj2 if set, over two seconds between local Y 0 and a configured
 * offset, and plays an optional sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace MAINAPP
{
    public class ClickChar : MonoBehaviour
    {
        public Button btn;
        public Transform _obj;
        public Transform _obj2;
        public string _audio;
        private bool ison;
        public float moveY;
        public float moveY2;

        private void Awake()
        {
            btn.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            // The current Y picks the direction: at or above zero the object moves to moveY, and
            // below zero it moves back to 0.
            if (_obj.localPosition.y >= 0)
            {
                // The button stays disabled until _obj's tween completes, so a click cannot start
                // a second move midway; _obj2's tween is not waited on.
                btn.interactable = false;
                _obj.DOLocalMoveY(moveY, 2).OnComplete(() =>
                {
                    btn.interactable = true;
                });
                if (_obj2 != null)
                {
                    _obj2.DOLocalMoveY(moveY2, 2);
                }
            }
            else
            {
                btn.interactable = false;
                _obj.DOLocalMoveY(0, 2).OnComplete(() =>
                {
                    btn.interactable = true;
                });
                if (_obj2 != null)
                {
                    _obj2.DOLocalMoveY(0, 2);
                }
            }
            if (!string.IsNullOrEmpty(_audio))
            {
                Util.PlaySoundName(_audio);
            }
        }
    }
}
