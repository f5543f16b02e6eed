// Stand-in for UnityEngine.ParticleSystem: no particles are drawn; the system plays for its duration (for ever when looping), with children, as frames run.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Component, IActivationListener, IMediaTick
    {
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        // A view of the system's main settings: writes go through to the system.
        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
        }

        float m_Duration = 5f;
        bool m_Loop = true, m_PlayOnAwake = true;
        MinMaxGradient m_StartColor = Color.white;
        [NonSerialized] bool m_Playing, m_Paused, m_WasLive;
        [NonSerialized] float m_Time;

        public ParticleSystem() { MediaLoop.Add(this); }

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public float time { get { return m_Time; } set { m_Time = value; } }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && m_GameObject != null ? m_GameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (!MediaLoop.Live(ps, true)) continue;
                if (!ps.m_Playing) ps.m_Time = 0f;
                ps.m_Playing = true; ps.m_Paused = false;
            }
        }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Systems(withChildren)) { ps.m_Playing = false; ps.m_Paused = false; ps.m_Time = 0f; }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (var ps in Systems(withChildren)) if (ps.m_Playing) ps.m_Paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }

        void IActivationListener.OnActivationChanged()
        {
            bool live = MediaLoop.Live(this, true);
            bool was = m_WasLive;
            m_WasLive = live;
            if (!live) Stop(false);
            else if (!was && m_PlayOnAwake) Play(false);
        }

        bool IMediaTick.Tick()
        {
            if (MediaLoop.Gone(this)) return false;
            m_WasLive = MediaLoop.Live(this, true);
            if (!m_Playing || m_Paused || !MediaLoop.Live(this, true)) return true;
            m_Time += Time.deltaTime;
            if (m_Time >= m_Duration - 1e-5f)
            {
                if (m_Loop) m_Time = m_Duration > 0f ? m_Time % m_Duration : 0f;
                else { m_Playing = false; m_Time = 0f; }
            }
            return true;
        }
    }
}
