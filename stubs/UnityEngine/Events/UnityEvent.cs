// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Calls set in the inspector (EngineHost.Wire): serialized, so Instantiate keeps them with their targets pointing into the copy.
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public void RemoveAllListeners() { Clear(); }
        internal abstract void Clear();
        internal void InvokePersistent(object[] eventArgs) { foreach (var c in m_PersistentCalls.ToArray()) c.Invoke(eventArgs); }
    }

    // A method of a target object with its fixed argument (if any), else the event's own arguments.
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
        public object[] arguments;

        internal void Invoke(object[] eventArgs)
        {
            if (Object.IsNull(target)) return;
            var args = arguments != null && arguments.Length > 0 ? arguments : eventArgs;
            var m = Array.Find(target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public), x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) throw new MissingMethodException(target.GetType().Name, method);
            try { m.Invoke(target, args); }
            catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
        public void Invoke() { InvokePersistent(new object[0]); foreach (var c in m_Calls.ToArray()) c(); }
        internal override void Clear() { m_Calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); foreach (var c in m_Calls.ToArray()) c(arg0); }
        internal override void Clear() { m_Calls.Clear(); }
    }
}

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// A call set in the inspector: the event calls target.method(arguments), or with the event's own arguments when none are given.
        public static void Wire(Events.UnityEventBase e, Object target, string method, params object[] arguments)
        {
            e.m_PersistentCalls.Add(new Events.PersistentCall { target = target, method = method, arguments = arguments });
        }
    }
}
