// Stand-in for DOTween's Tween, Tweener and Sequence: timelines with delay, loops, easing and callbacks, advanced each frame by a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const float Eps = 1e-4f;
        internal object target, id;
        internal float duration, delay, delayElapsed, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool isRelative, autoKill = true;
        internal bool active = true, playing = true, started, completed;
        internal Sequence owner;
        internal TweenCallback onComplete, onStart;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        internal abstract void Startup();
        // Shows the tween at time t (0..duration) of loop `loop`, t already turned back on a yoyo's backward loops.
        internal abstract void RenderLoop(int loop, float t, bool backwards);
        internal virtual void RenderStart() { RenderLoop(0, 0f, false); }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !completed && !TargetGone)
            {
                EnsureStarted();
                if (loops < 0) RenderLoop(0, duration, false); else RenderAt(FullDuration);
                completed = true;
                Fire(onComplete);
            }
            active = false;
        }

        public void Rewind(bool includeDelay = true)
        {
            if (!active) return;
            playing = false; completed = false; position = 0f;
            if (includeDelay) delayElapsed = 0f;
            if (started) RenderStart();
        }

        public CustomYieldInstruction WaitForCompletion() { return new TweenWait(this); }

        internal void Restart(bool includeDelay)
        {
            if (!active) return;
            Rewind(includeDelay);
            playing = true;
        }

        internal void EnsureStarted()
        {
            if (started) return;
            started = true;
            Startup();
            Fire(onStart);
        }

        internal void Advance(float dt)
        {
            if (!active || !playing || completed) return;
            if (TargetGone) { active = false; return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            EnsureStarted();
            if (!active) return;
            position += dt;
            if (loops >= 0 && position >= FullDuration - Eps)
            {
                position = FullDuration;
                RenderAt(position);
                completed = true;
                Fire(onComplete);
                if (autoKill) active = false;
                return;
            }
            RenderAt(position);
        }

        // Inside a sequence: shows the tween at `pos` of its own timeline (delay excluded), firing its start and completion.
        internal void SequenceGoto(float pos, bool backwards)
        {
            EnsureStarted();
            position = pos;
            RenderAt(pos);
            if (!backwards && pos >= FullDuration - Eps) { if (!completed) { completed = true; Fire(onComplete); } }
            else completed = false;
        }

        internal void RenderAt(float pos)
        {
            int loop; float t;
            if (duration <= 0f) { loop = Math.Max(0, loops - 1); t = 0f; }
            else if (loops >= 0 && pos >= FullDuration) { loop = loops - 1; t = duration; }
            else { loop = (int)(pos / duration); t = pos - loop * duration; }
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            RenderLoop(loop, back ? duration - t : t, back);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        sealed class TweenWait : CustomYieldInstruction
        {
            readonly Tween m_Tween;
            public TweenWait(Tween tween) { m_Tween = tween; }
            public override bool keepWaiting { get { return m_Tween.active && !m_Tween.completed; } }
        }
    }

    public class Tweener : Tween
    {
        internal Action m_Startup;
        internal Action<float> m_Apply;

        internal Tweener() { }
        internal override void Startup() { m_Startup?.Invoke(); }
        /// <summary>
        /// Only t is used and the loop index is ignored, so every loop that is not a yoyo's
        /// backward one replays the same span from the start value to the end value. DOTween's
        /// Incremental loops instead add the change again on each loop.
        /// </summary>
        internal override void RenderLoop(int loop, float t, bool backwards)
        {
            float f = duration > 0f ? t / duration : 1f;
            m_Apply(Easing.Evaluate(ease, f));
        }

        // Sets up a tween of a value from its current value (read when the tween starts) to `end`.
        internal static T Setup<T, V>(T tw, object target, Func<V> get, Action<V> set, V end, float duration, Func<V, V, V> add, Func<V, V, float, V> lerp) where T : Tweener
        {
            V from = default(V), to = end;
            tw.m_Startup = () => { from = get(); to = tw.isRelative ? add(from, end) : end; };
            tw.m_Apply = f => set(lerp(from, to, f));
            return Register(tw, target, duration);
        }

        internal static T Register<T>(T tw, object target, float duration) where T : Tween
        {
            tw.target = target;
            tw.duration = Math.Max(0f, duration);
            TweenManager.Add(tw);
            return tw;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();
        float m_LastInsert;
        int m_LastLoop = -1;

        internal Sequence() { }

        public Sequence Append(Tween t) { return Add(duration, t); }
        public Sequence Join(Tween t) { return Add(m_LastInsert, t); }
        public Sequence AppendInterval(float interval) { duration += Math.Max(0f, interval); return this; }

        Sequence Add(float at, Tween t)
        {
            if (t == null || !t.active || t.owner != null) return this;
            t.owner = this;
            if (t.loops < 0) t.loops = 1;
            m_LastInsert = at;
            m_Items.Add(new KeyValuePair<float, Tween>(at, t));
            duration = Math.Max(duration, at + t.delay + t.FullDuration);
            return this;
        }

        internal override void Startup() { }

        /// <summary>
        /// No ease is applied to the sequence's own time here, so nested tweens receive t
        /// unchanged. In DOTween, an ease set on a sequence reshapes its whole timeline.
        /// </summary>
        internal override void RenderLoop(int loop, float t, bool backwards)
        {
            if (loop != m_LastLoop)
            {
                if (m_LastLoop >= 0)
                {
                    bool wasBack = loopType == LoopType.Yoyo && m_LastLoop % 2 == 1;
                    Pass(wasBack ? 0f : duration, wasBack);
                    if (!backwards && !wasBack) Pass(0f, true);
                }
                m_LastLoop = loop;
            }
            Pass(t, backwards);
        }

        internal override void RenderStart() { Pass(0f, true); m_LastLoop = -1; }

        void Pass(float t, bool backwards)
        {
            for (int n = 0; n < m_Items.Count; n++)
            {
                var item = m_Items[backwards ? m_Items.Count - 1 - n : n];
                var tw = item.Value;
                float local = t - item.Key - tw.delay;
                if (backwards ? !tw.started : local < 0f) continue;
                if (!tw.active || tw.TargetGone) continue;
                tw.SequenceGoto(Mathf.Clamp(local, 0f, tw.FullDuration), backwards);
            }
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenDriver s_Driver;

        internal static void Add(Tween t)
        {
            if (s_Driver == null || s_Driver.gameObject == null)
            {
                s_Tweens.Clear();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<DOTweenDriver>();
            }
            s_Tweens.Add(t);
        }

        internal static IEnumerable<Tween> Live()
        {
            foreach (var t in s_Tweens.ToArray()) if (t.active && t.owner == null) yield return t;
        }

        internal static void Update(float dt)
        {
            foreach (var t in Live()) t.Advance(dt);
            s_Tweens.RemoveAll(t => !t.active || t.owner != null);
        }
    }

    // The hidden object that advances every tween once a frame.
    internal sealed class DOTweenDriver : MonoBehaviour
    {
        /// <summary>
        /// Every tween is driven by the scaled frame delta in Update. DOTween also lets SetUpdate
        /// pick late, fixed or manual updates and time-scale-independent time, and this driver
        /// offers none of them.
        /// </summary>
        void Update() { TweenManager.Update(Time.deltaTime); }
    }
}
