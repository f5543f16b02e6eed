// Stand-in for DOTween's static DOTween class and its tween settings and control extensions (SetEase, SetLoops, OnComplete, Play, Pause...).
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() { return Tweener.Register(new Sequence(), null, 0f); }

        // Kills the running tweens whose target or id is `targetOrId`; answers how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = TweenManager.Live().Where(t => t.target != null && ReferenceEquals(t.target, targetOrId) || t.id != null && Equals(t.id, targetOrId)).ToArray();
            foreach (var t in found) t.Kill(complete);
            return found.Length;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Setup(new TweenerCore<float, float, FloatOptions>(), null, () => getter(), v => setter(v), endValue, duration, (a, b) => a + b, (a, b, f) => a + (b - a) * f);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Tweener.Setup(new TweenerCore<Color, Color, ColorOptions>(), null, () => getter(), v => setter(v), endValue, duration, (a, b) => a + b, (a, b, f) => a + (b - a) * f);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Takes no overshoot argument, unlike DOTween's SetEase, which has optional overshoot and
        /// period.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (!t.started) t.isRelative = isRelative; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = Mathf.Max(0f, delay); return t; }
        public static T SetId<T>(this T t, object objectId) where T : Tween { t.id = objectId; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, t.loopType); }
        // -1 loops forever; 0 plays once, as 1 does.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops < 0 ? -1 : Mathf.Max(1, loops);
            t.loopType = loopType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active && !t.completed) t.playing = true; return t; }
    }
}
