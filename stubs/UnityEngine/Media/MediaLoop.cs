// Stand-in for the engine's audio, animation, particle and web-request updates: ticks those components each frame, before Update.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal interface IMediaTick { bool Tick(); }

    internal static class MediaLoop
    {
        static readonly List<IMediaTick> s_Items = new List<IMediaTick>();
        static bool s_Hooked;

        internal static void Add(IMediaTick item)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineLoop.mediaStep += Tick;
                EngineHost.OnReset(Reset);
            }
            s_Items.Add(item);
        }

        static void Reset() { s_Items.Clear(); EngineHost.Played.Clear(); }

        // Each item answers false once it is gone for good and can be dropped.
        static void Tick()
        {
            foreach (var item in s_Items.ToArray())
            {
                bool keep;
                try { keep = item.Tick(); }
                catch (Exception e) { Debug.LogException(e); keep = true; }
                if (!keep) s_Items.Remove(item);
            }
        }

        // Is this engine component in the running scene, active and enabled?
        internal static bool Live(Component c, bool enabled)
        {
            return !Object.IsNull(c) && c.m_GameObject != null && c.m_GameObject.Live && enabled;
        }
        internal static bool Gone(Component c) { return c.m_Destroyed || (c.m_GameObject != null && c.m_GameObject.m_Destroyed); }
    }
}
