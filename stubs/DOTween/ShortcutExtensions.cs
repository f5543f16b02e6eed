// Stand-in for DOTween's shortcut extensions on Transform and Component: move, rotate, scale, path, shake, punch, jump, and kill/pause/restart by target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return Tweener.Setup(new Tweener(), target, get, set, end, duration, (a, b) => a + b, (a, b, f) => a + (b - a) * f);
        }
        internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return Tweener.Setup(new Tweener(), target, get, set, end, duration, (a, b) => a + b, (a, b, f) => a + (b - a) * f);
        }
        // A tween computed from the start value and the eased fraction (shakes, punches, paths, jumps).
        static Tweener Custom(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Tweener, Vector3, Func<float, Vector3>> make)
        {
            var tw = new Tweener();
            Func<float, Vector3> at = null;
            tw.m_Startup = () => at = make(tw, get());
            tw.m_Apply = f => set(at(f));
            return Tweener.Register(tw, target, duration);
        }

        /// <summary>
        /// No snapping argument on DOMove, DOLocalMove or DOLocalMoveX here, unlike DOTween, where
        /// each takes an optional one that rounds the values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.x, v => { var p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, v => { var p = target.localPosition; p.y = snapping ? (float)Math.Round(v) : v; target.localPosition = p; }, endValue, duration);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, v => { var s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }
        // Fast turns each euler axis the short way; FastBeyond360 goes the whole way from start to end; LocalAxisAdd turns by endValue around the object's own axes.
        static Tweener Rotate(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration, RotateMode mode)
        {
            var tw = new Tweener();
            Quaternion q0 = Quaternion.identity; Vector3 from = Vector3.zero, change = Vector3.zero;
            tw.m_Startup = () =>
            {
                q0 = get(); from = q0.eulerAngles;
                if (mode == RotateMode.LocalAxisAdd || tw.isRelative) change = end;
                else if (mode == RotateMode.FastBeyond360) change = end - from;
                else change = new Vector3(Shortest(from.x, end.x), Shortest(from.y, end.y), Shortest(from.z, end.z));
            };
            tw.m_Apply = f => set(mode == RotateMode.LocalAxisAdd ? q0 * Quaternion.Euler(change * f) : Quaternion.Euler(from + change * f));
            return Tweener.Register(tw, target, duration);
        }
        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f; else if (d < -180f) d += 360f;
            return d;
        }

        // A Catmull-Rom curve from the current local position through the waypoints, travelled at constant speed.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution = 10)
        {
            var waypoints = path.ToArray();
            return Custom(target, duration, () => target.localPosition, v => target.localPosition = v, (tw, start) =>
            {
                var pts = new List<Vector3> { start };
                pts.AddRange(tw.isRelative ? waypoints.Select(p => start + p) : waypoints);
                var samples = new List<Vector3> { start };
                int steps = Math.Max(4, resolution);
                for (int i = 0; i < pts.Count - 1; i++)
                {
                    Vector3 p0 = i > 0 ? pts[i - 1] : 2f * pts[0] - pts[1], p1 = pts[i], p2 = pts[i + 1];
                    Vector3 p3 = i + 2 < pts.Count ? pts[i + 2] : 2f * p2 - p1;
                    for (int s = 1; s <= steps; s++) samples.Add(CatmullRom(p0, p1, p2, p3, (float)s / steps));
                }
                var lengths = new float[samples.Count];
                for (int i = 1; i < samples.Count; i++) lengths[i] = lengths[i - 1] + (samples[i] - samples[i - 1]).magnitude;
                float total = lengths[lengths.Length - 1];
                return f =>
                {
                    if (samples.Count == 1 || total <= 0f) return samples[samples.Count - 1];
                    float d = Mathf.Clamp01(f) * total;
                    int i = 1;
                    while (i < lengths.Length - 1 && lengths[i] < d) i++;
                    float seg = lengths[i] - lengths[i - 1];
                    float u = seg > 0f ? (d - lengths[i - 1]) / seg : 1f;
                    return samples[i - 1] + (samples[i] - samples[i - 1]) * u;
                };
            });
        }
        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        // Shakes the local position around its start through random points (fading out if asked) and ends back at the start.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, 0f), vibrato, randomness, snapping, fadeOut);
        }
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Custom(target, duration, () => target.localPosition, v => target.localPosition = v, (tw, start) =>
            {
                int n = Math.Max(2, (int)(vibrato * duration));
                var pts = new Vector3[n];
                float angle = UnityEngine.Random.Range(0f, 360f);
                for (int i = 0; i < n - 1; i++)
                {
                    if (i > 0) angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                    float k = fadeOut ? 1f - (float)i / (n - 1) : 1f, rad = angle * (float)Math.PI / 180f;
                    var off = new Vector3((float)Math.Cos(rad) * strength.x, (float)Math.Sin(rad) * strength.y, UnityEngine.Random.Range(-1f, 1f) * strength.z) * k;
                    pts[i] = start + off;
                    if (snapping) pts[i] = new Vector3((float)Math.Round(pts[i].x), (float)Math.Round(pts[i].y), (float)Math.Round(pts[i].z));
                }
                pts[n - 1] = start;
                return f =>
                {
                    float seg = Mathf.Clamp01(f) * n;
                    int i = Math.Min((int)seg, n - 1);
                    Vector3 a = i == 0 ? start : pts[i - 1];
                    return a + (pts[i] - a) * Mathf.Clamp01(seg - i);
                };
            });
        }

        // Punches swing from the start toward `punch` and back, `vibrato` swings a second shrinking to nothing; elasticity scales the swings past the start.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, () => target.localPosition, v => target.localPosition = snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v, punch, duration, vibrato, elasticity);
        }
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), punch, duration, vibrato, elasticity);
        }
        static Tweener Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return Custom(target, duration, get, set, (tw, start) =>
            {
                int n = Math.Max(2, (int)(vibrato * duration));
                return f =>
                {
                    f = Mathf.Clamp01(f);
                    float a = (1f - f) * (float)Math.Sin(Math.PI * n * f);
                    if (a < 0f) a *= elasticity;
                    return start + punch * a;
                };
            });
        }

        // Moves to endValue in `numJumps` arcs `jumpPower` high.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // The jump comes back as a single Tweener here, while DOTween's DOLocalJump returns a
            // Sequence.
            return Custom(target, duration, () => target.localPosition, v => target.localPosition = v, (tw, start) =>
            {
                Vector3 end = tw.isRelative ? start + endValue : endValue;
                int jumps = Math.Max(1, numJumps);
                return f =>
                {
                    float g = f * jumps; g -= (float)Math.Floor(g);
                    if (f >= 1f) g = 0f;
                    var p = start + (end - start) * f + Vector3.up * (jumpPower * 4f * g * (1f - g));
                    return snapping ? new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z)) : p;
                };
            });
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOPause(this Component target)
        {
            var found = TweenManager.Live().Where(t => ReferenceEquals(t.target, target) && t.playing).ToArray();
            foreach (var t in found) t.playing = false;
            return found.Length;
        }
        public static int DORestart(this Component target, bool includeDelay = true)
        {
            var found = TweenManager.Live().Where(t => ReferenceEquals(t.target, target)).ToArray();
            foreach (var t in found) t.Restart(includeDelay);
            return found.Length;
        }
    }
}
