// Stand-in for DOTween's core and plugin-option types (DG.Tweening.Core, DG.Tweening.Plugins.Options): the getter/setter delegates of DOTween.To and the typed tweener it returns.
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore() { }
    }

    public enum DOTweenAnimationType { None, LocalMove, LocalRotate, Scale, Fade }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Empty here, whereas in DOTween FloatOptions holds snapping and ColorOptions holds alphaOnly.
    /// </summary>
    public struct FloatOptions { }
    public struct ColorOptions { }
}
