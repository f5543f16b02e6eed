// Stand-in for UnityEngine.Events: UnityAction delegates, UnityEvent listener lists and the calls set in the inspector.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // The calls set in the inspector are kept with the event (Instantiate copies them, their targets pointing into the copy) and run before the listeners added in code.
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public void RemoveAllListeners() { Clear(); }
        internal abstract void Clear();
        internal void AddPersistent(Delegate call, bool fixedArg, object arg)
        {
            if (!(call.Target is Object target)) throw new ArgumentException("an inspector call targets a method of an object of the scene: " + call.Method.Name);
            m_PersistentCalls.Add(new PersistentCall { target = target, method = call.Method.Name, fixedArg = fixedArg, intArg = arg is int i ? i : 0,
                floatArg = arg is float f ? f : 0f, boolArg = arg is bool b && b, stringArg = arg as string, objectArg = arg as Object });
        }
        protected void InvokePersistent(object eventArg)
        {
            foreach (var p in m_PersistentCalls.ToArray()) p.Invoke(eventArg);
        }
    }

    [Serializable]
    internal sealed class PersistentCall
    {
        public Object target;
        public string method;
        public bool fixedArg;
        public int intArg;
        public float floatArg;
        public bool boolArg;
        public string stringArg;
        public Object objectArg;

        internal void Invoke(object eventArg)
        {
            if (Object.IsNull(target)) return;
            int count = fixedArg || eventArg != null ? 1 : 0;
            var m = target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) return;
            object arg = null;
            if (count == 1)
            {
                var t = m.GetParameters()[0].ParameterType;
                arg = !fixedArg ? eventArg : t == typeof(int) ? intArg : t == typeof(float) ? floatArg : t == typeof(bool) ? boolArg : t == typeof(string) ? stringArg : (object)objectArg;
            }
            m.Invoke(target, count == 1 ? new[] { arg } : null);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void Invoke() { InvokePersistent(null); foreach (var c in m_Calls.ToArray()) c(); }
        internal override void Clear() { m_Calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (var c in m_Calls.ToArray()) c(arg0); }
        internal override void Clear() { m_Calls.Clear(); }
    }
}

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// A call set in the scene's inspector on `ev` (a button's onClick...): a method of a scene object, kept when the object is copied by Instantiate.
        public static void Wire(Events.UnityEventBase ev, Events.UnityAction call) { ev.AddPersistent(call, false, null); }
        /// The same with the fixed argument the inspector gives the method.
        public static void Wire<T>(Events.UnityEventBase ev, Events.UnityAction<T> call, T arg) { ev.AddPersistent(call, true, arg); }
        /// The same for a method that takes the event's own argument (a toggle's value...).
        public static void Wire<T>(Events.UnityEvent<T> ev, Events.UnityAction<T> call) { ev.AddPersistent(call, false, null); }
    }
}
