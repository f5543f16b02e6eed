// Stand-in for Unity's player loop: Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy in Unity's order, coroutines, Invoke and Destroy at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineLoop
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        internal sealed class InvokeEntry { public string method; public float time; public float repeat; }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static Action physicsStep;
        internal static Action beforeUpdate;
        internal static Action mediaStep;

        internal static void Reset()
        {
            behaviours.Clear(); pendingDestroy.Clear(); timers.Clear();
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            methods[(type, name)] = m;
            return m;
        }

        internal static bool Message(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null || Object.IsNull(mb)) return false;
            var ps = m.GetParameters();
            if (ps.Length > args.Length) return false;
            try
            {
                object r = m.Invoke(mb, ps.Length == 0 ? null : args.Take(ps.Length).ToArray());
                // Any message that returns an IEnumerator runs as a coroutine here, even Awake or
                // Update; Unity lets only some messages, such as Start, be coroutines.
                if (r is System.Collections.IEnumerator e && mb.m_GameObject.Live) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) { behaviours.Add(mb); Refresh(mb); }
        }

        internal static void RefreshActivation(GameObject go)
        {
            foreach (var g in go.EnumerateTree().ToArray())
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Refresh(mb);
                    else (c as IActivationListener)?.OnActivationChanged();
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (b is MonoBehaviour mb) Refresh(mb);
            else (b as IActivationListener)?.OnActivationChanged();
        }

        static void Refresh(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null) return;
            bool live = mb.m_GameObject.Live;
            if (live && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Message(mb, "Awake");
                live = mb.m_GameObject.Live;
                if (mb.m_Destroyed) return;
            }
            if (live && mb.enabled && !mb.m_OnEnabled)
            {
                mb.m_OnEnabled = true;
                Message(mb, "OnEnable");
            }
            else if ((!live || !mb.enabled) && mb.m_OnEnabled)
            {
                mb.m_OnEnabled = false;
                Message(mb, "OnDisable");
            }
            if (!live) mb.StopAllCoroutines();
        }

        internal static void AddTimer(float delay, Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time + delay, action)); }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            mb.m_Invokes.Add(new InvokeEntry { method = method, time = Time.time + delay, repeat = repeat });
        }

        static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_OnEnabled && mb.m_GameObject.Live && mb.enabled; }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            // The frame time is not capped here; Unity limits deltaTime to Time.maximumDeltaTime,
            // so a long frame here advances time and runs fixed steps for its full length.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();
            beforeUpdate?.Invoke();
            mediaStep?.Invoke();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                float keep = Time.deltaTime; Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in behaviours.ToArray()) if (Runs(mb) && mb.m_Started) Message(mb, "FixedUpdate");
                physicsStep?.Invoke();
                ResumeCoroutines(Phase.Fixed);
                Time.deltaTime = keep;
            }
            foreach (var mb in behaviours.ToArray()) if (Runs(mb) && mb.m_Started) Message(mb, "Update");
            RunInvokes();
            ResumeCoroutines(Phase.Update);
            foreach (var t in timers.Where(t => t.Key <= Time.time).ToArray()) { timers.Remove(t); t.Value(); }
            RunStarts();   // behaviours made or enabled during this frame start before LateUpdate, as in Unity
            foreach (var mb in behaviours.ToArray()) if (Runs(mb) && mb.m_Started) Message(mb, "LateUpdate");
            RunStarts();
            ResumeCoroutines(Phase.EndOfFrame);
            FlushDestroy();
            SceneManagement.SceneManager.FlushLoad();
        }

        internal static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.m_Started || !Runs(mb)) continue;
                mb.m_Started = true;
                Message(mb, "Start");
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.m_Invokes.Count == 0 || mb.m_Destroyed) continue;
                foreach (var inv in mb.m_Invokes.ToArray())
                {
                    if (inv.time > Time.time || !mb.m_Invokes.Contains(inv)) continue;
                    if (inv.repeat > 0f) inv.time += inv.repeat; else mb.m_Invokes.Remove(inv);
                    if (mb.isActiveAndEnabled || inv.repeat <= 0f) Message(mb, inv.method);
                }
            }
        }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.m_Coroutines.Count == 0 || mb.m_Destroyed) continue;
                foreach (var co in mb.m_Coroutines.ToArray())
                    if (co.Ready(phase)) co.Step();
            }
        }

        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray(); pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var tree = go.EnumerateTree().ToArray();
                foreach (var g in tree)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_OnEnabled) { mb.m_OnEnabled = false; Message(mb, "OnDisable"); }
                foreach (var g in tree)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken) Message(mb, "OnDestroy");
                var t = go.m_Transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t); else GameObject.s_Roots.Remove(go);
                foreach (var g in tree)
                {
                    foreach (var c in g.m_Components) Kill(c);
                    g.m_Destroyed = true;
                    GameObject.s_Roots.Remove(g);
                }
                return;
            }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Message(mb, "OnDisable"); }
                    if (mb.m_Awoken) Message(mb, "OnDestroy");
                }
                comp.m_GameObject?.m_Components.Remove(comp);
                Kill(comp);
                (comp as IActivationListener)?.OnActivationChanged();
                return;
            }
            // Other objects are only marked destroyed here; Unity also frees their engine data.
            obj.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb) { mb.m_Coroutines.Clear(); mb.m_Invokes.Clear(); behaviours.Remove(mb); }
            c.m_Destroyed = true;
        }
    }

    // Engine components (colliders, graphics...) that follow their object's active state.
    internal interface IActivationListener { void OnActivationChanged(); }
}
