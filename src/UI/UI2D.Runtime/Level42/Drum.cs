/*
 * Swings the drum back and forth while hovered and snaps it upright when every hover area has
 * left.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class Drum : MonoBehaviour
    {
        [SerializeField]
        private HoverItem2D _hoverItem;

        [SerializeField]
        private RectTransform _drum;

        private Tweener _tweener;

        private void Awake()
        {
            _hoverItem.OnFirstHoverEnterEvent += HandleOnFirstHoverEnterEvent;
            _hoverItem.OnAllHoverExitEvent += HandleOnAllHoverExitEvent;
        }

        private void HandleOnAllHoverExitEvent(HoverArea2D obj)
        {
            _tweener?.Kill();
            // Killing the tween alone would leave the drum mid-swing, so its rotation is reset to
            // identity.
            _drum.localRotation = Quaternion.identity;
        }

        private void HandleOnFirstHoverEnterEvent(HoverArea2D area)
        {
            _tweener?.Kill();
            // LocalAxisAdd rotates -45° about z relative to the current rotation. Infinite Yoyo
            // loops swing out and back in 0.1 s legs until the tween is killed. Killing first
            // prevents two tweens from stacking.
            _tweener = _drum.DORotate(new Vector3(0, 0, -45), 0.1f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnDestroy()
        {
            // Stops DOTween from driving the RectTransform after this object is gone.
            _tweener?.Kill();
        }
    }
}
