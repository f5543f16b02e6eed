// Stand-in for UnityEngine.AudioClip and AudioSource: sound is not heard; clips keep names and lengths, sources play for the clip's length as frames run, and each play is noted in EngineHost.Played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float m_Length;
        internal AudioClip() { }
        public float length { get { return m_Length; } }
    }

    public sealed class AudioSource : Behaviour, IActivationListener, IMediaTick
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        float m_Volume = 1f, m_Pitch = 1f;
        [NonSerialized] bool m_Playing, m_Paused, m_WasLive;
        [NonSerialized] float m_Time;
        [NonSerialized] AudioClip m_PlayingClip;
        [NonSerialized] readonly List<float> m_OneShots = new List<float>();

        public AudioSource() { MediaLoop.Add(this); }

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return !m_Paused && (m_Playing || m_OneShots.Count > 0); } }
        public float time
        {
            get { return m_Time; }
            set { if (clip != null) m_Time = Mathf.Clamp(value, 0f, clip.length); }
        }

        bool CanPlay()
        {
            if (MediaLoop.Live(this, enabled)) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        public void Play()
        {
            if (clip == null || !CanPlay()) return;
            if (m_Playing) m_Time = 0f;
            m_Playing = true; m_Paused = false; m_PlayingClip = clip;
            EngineHost.Played.Add((clip.name, Time.time));
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// The volume scale is ignored, while Unity plays the one-shot at the source volume times
        /// this scale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            if (!CanPlay()) return;
            m_OneShots.Add(clip.length);
            EngineHost.Played.Add((clip.name, Time.time));
        }
        public void Stop() { m_Playing = false; m_Paused = false; m_Time = 0f; m_OneShots.Clear(); }
        public void Pause() { if (m_Playing || m_OneShots.Count > 0) m_Paused = true; }

        void IActivationListener.OnActivationChanged()
        {
            bool live = MediaLoop.Live(this, enabled);
            bool was = m_WasLive;
            m_WasLive = live;
            if (!live) Stop();
            else if (!was && playOnAwake && clip != null) Play();
        }

        bool IMediaTick.Tick()
        {
            if (MediaLoop.Gone(this)) return false;
            m_WasLive = MediaLoop.Live(this, enabled);
            if (m_Paused || !MediaLoop.Live(this, enabled)) return true;
            float dt = Time.unscaledDeltaTime * Mathf.Abs(m_Pitch);
            if (m_Playing)
            {
                float length = m_PlayingClip != null ? m_PlayingClip.length : 0f;
                m_Time += dt;
                if (m_Time >= length - 1e-4f)
                {
                    if (loop && length > 0f) m_Time = m_Time % length;
                    else { m_Playing = false; m_Time = 0f; }
                }
            }
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                m_OneShots[i] -= dt;
                if (m_OneShots[i] <= 1e-4f) m_OneShots.RemoveAt(i);
            }
            return true;
        }
    }
}
