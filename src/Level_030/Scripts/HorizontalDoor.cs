/*
 * Slides a UI door between two anchored positions. Each button tap toggles it open or closed with
 * a half-second ease-in-out tween.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;


namespace MainApp.Level30.Scripts
{
    public class HorizontalDoor : MonoBehaviour
    {
        #region 序列化字段
        [SerializeField] private RectTransform _door;
        [SerializeField] private Vector2 _openPosition;
        [SerializeField] private Vector2 _closePosition;
        [SerializeField] private InteractButton _button;
        #endregion

        #region 私有字段
        private bool _isOpen;
        private Tweener _tweener;
        #endregion

        #region 生命周期方法
        private void Awake()
        {
            _button.OnTapEvent += OnTap;
        }
        #endregion

        #region 事件处理
        private void OnTap()
        {
            _isOpen = !_isOpen;

            // Killing the running tween first means a tap during the slide restarts the move from
            // the door's current spot. OnDestroy kills the tween as well.
            _tweener?.Kill();
            _tweener = _door.DOAnchorPos(_isOpen ? _openPosition : _closePosition, 0.5f).SetEase(Ease.InOutQuad);
        }
        #endregion

        #region Unity回调方法
        private void OnDestroy()
        {
            _tweener?.Kill();
        }
        #endregion
    }
}
