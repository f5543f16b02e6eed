// Stand-in for DOTween's UI module (DOTweenModuleUI): fades, colors and fill of UI graphics, canvas-group alpha, anchored positions and sizes of RectTransforms.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        }
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweener.Setup(new Tweener(), target, () => target.color, v => target.color = v, endValue, duration, (a, b) => a + b, (a, b, f) => a + (b - a) * f);
        }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.fillAmount, v => target.fillAmount = Mathf.Clamp01(v), Mathf.Clamp01(endValue), duration);
        }
        /// <summary>
        /// No snapping argument here, unlike DOTween's DOAnchorPos, DOAnchorPosX, DOAnchorPosY and
        /// DOSizeDelta, which each take an optional one that rounds the values to whole numbers.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.Vector(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition.x, v => { var p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration);
        }
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition.y, v => { var p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, duration);
        }
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return ShortcutExtensions.Vector(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }
    }
}
