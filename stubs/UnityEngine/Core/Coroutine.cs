// Stand-in for Unity's coroutines and yield instructions, resumed by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal string m_MethodName;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_Frame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner; m_Root = routine; m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true; m_Stack.Clear(); m_Owner.m_Coroutines.Remove(this);
        }

        // May the coroutine resume in this phase of the frame?
        internal bool Ready(EngineLoop.Phase phase)
        {
            if (m_Done) return false;
            if (phase == EngineLoop.Phase.Update && Time.frameCount <= m_Frame) return false;
            switch (m_Wait)
            {
                case null: return phase == EngineLoop.Phase.Update;
                case WaitForEndOfFrame _: return phase == EngineLoop.Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == EngineLoop.Phase.Fixed;
                case WaitForSeconds _: return phase == EngineLoop.Phase.Update && Time.time >= m_WaitUntil;
                case Coroutine other: return phase == EngineLoop.Phase.Update && other.m_Done;
                case CustomYieldInstruction c: return phase == EngineLoop.Phase.Update && !c.keepWaiting;
                case AsyncOperation op: return phase == EngineLoop.Phase.Update && op.isDone;
                default: return phase == EngineLoop.Phase.Update;
            }
        }

        internal void Step()
        {
            while (!m_Done && m_Stack.Count > 0)
            {
                var top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done) return;
                if (!moved) { m_Stack.Pop(); m_Wait = null; continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_Stack.Push(nested); continue; }
                m_Wait = y;
                m_Frame = Time.frameCount;
                if (y is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
                else if (y is Coroutine c && c.m_Done) continue;
                return;
            }
            if (!m_Done) Stop();
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        readonly float m_End;
        public WaitForSecondsRealtime(float time) { waitTime = time; m_End = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_End; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action m_Finish;
        internal bool m_Done;
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Progress is fixed here: 0.5 while loading, 0.9 whenever allowSceneActivation is false, 1
        /// when done; Unity's progress rises as the load goes and stops at 0.9 while activation is
        /// held.
        /// </summary>
        public float progress { get { return m_Done ? 1f : (allowSceneActivation ? 0.5f : 0.9f); } }
        public bool allowSceneActivation = true;
        /// <summary>
        /// A handler added after Complete is never called here; Unity calls it at once when the
        /// operation is already done.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { m_Done = true; completed?.Invoke(this); }
    }
}
