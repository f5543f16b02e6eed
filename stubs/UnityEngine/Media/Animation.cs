// Stand-in for UnityEngine.Animation (legacy), AnimationClip, AnimationState and Animator: nothing is posed; the playing state and its time advance as frames run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        internal float m_Length;
        public WrapMode wrapMode;
        public AnimationClip() { }
        public float length { get { return m_Length; } }
    }

    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
        public AnimationClip clip { get; }
        public string name { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

        // Advances the time; answers false when a clip that does not loop has run out.
        internal bool Advance(float dt)
        {
            time += dt * speed;
            float len = length;
            switch (wrapMode)
            {
                case WrapMode.Loop:
                    if (len > 0f) time = ((time % len) + len) % len;
                    return true;
                case WrapMode.PingPong:
                    // Bouncing flips the state's speed, so speed reads negative on the way back,
                    // while in Unity a ping-pong clip leaves speed as it was set.
                    if (len > 0f && (time > len || time < 0f)) { time = Mathf.Clamp(time, 0f, len); speed = -speed; }
                    return true;
                case WrapMode.ClampForever:
                    time = Mathf.Clamp(time, 0f, len);
                    return true;
                default:
                    if ((speed >= 0f && time >= len - 1e-5f) || (speed < 0f && time <= 1e-5f)) { time = 0f; return false; }
                    return true;
            }
        }
    }

    public sealed class Animation : Behaviour, IActivationListener, IMediaTick
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        List<AnimationClip> m_Clips = new List<AnimationClip>();
        List<string> m_ClipNames = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> m_States;
        [NonSerialized] bool m_WasLive;

        public Animation() { MediaLoop.Add(this); }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_States == null) m_States = new Dictionary<string, AnimationState>();
                for (int i = 0; i < m_Clips.Count; i++)
                    if (m_Clips[i] != null && !m_States.ContainsKey(m_ClipNames[i])) m_States[m_ClipNames[i]] = new AnimationState(m_Clips[i], m_ClipNames[i]);
                if (clip != null && !m_States.ContainsKey(clip.name)) m_States[clip.name] = new AnimationState(clip, clip.name);
                return m_States;
            }
        }

        public AnimationState this[string name] { get { return name != null && States.TryGetValue(name, out var s) ? s : null; } }
        public bool isPlaying { get { foreach (var s in States.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName)
        {
            int i = m_ClipNames.IndexOf(newName);
            if (i >= 0) { m_Clips[i] = clip; States.Remove(newName); } else { m_Clips.Add(clip); m_ClipNames.Add(newName); }
        }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            if (!MediaLoop.Live(this, enabled)) return false;
            foreach (var s in States.Values) if (s != state && s.enabled) { s.enabled = false; s.time = 0f; }
            if (state.wrapMode == WrapMode.Default && wrapMode != WrapMode.Default) state.wrapMode = wrapMode;
            state.enabled = true;
            return true;
        }
        public void Stop() { foreach (var s in States.Values) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }

        void IActivationListener.OnActivationChanged()
        {
            bool live = MediaLoop.Live(this, enabled);
            bool was = m_WasLive;
            m_WasLive = live;
            if (!live) Stop();
            else if (!was && playAutomatically && clip != null) Play();
        }

        bool IMediaTick.Tick()
        {
            if (MediaLoop.Gone(this)) return false;
            m_WasLive = MediaLoop.Live(this, enabled);
            if (m_States == null || !MediaLoop.Live(this, enabled)) return true;
            foreach (var s in m_States.Values)
                if (s.enabled && !s.Advance(Time.deltaTime)) s.enabled = false;
            return true;
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Hash;
        internal float m_Time;
        public float normalizedTime { get { return m_Time; } }
    }

    public class Animator : Behaviour, IMediaTick
    {
        public float speed = 1f;
        [NonSerialized] int m_State;
        [NonSerialized] float m_Time;
        [NonSerialized] Dictionary<int, object> m_Params;

        public Animator() { MediaLoop.Add(this); }

        public static int StringToHash(string name)
        {
            // This rolling hash is not the one Unity's Animator.StringToHash computes, so state or
            // parameter hashes saved from Unity will not match the ones made here.
            unchecked { int h = 17; foreach (char c in name ?? "") h = h * 31 + c; return h; }
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
        /// <summary>
        /// The layer is ignored and any hash is taken as the state, since there is no controller,
        /// while Unity looks the state up in the given layer (any layer for -1) and warns when it
        /// is missing.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (m_State != stateNameHash || !float.IsNegativeInfinity(normalizedTime)) m_Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            m_State = stateNameHash;
        }

        Dictionary<int, object> Params { get { return m_Params ?? (m_Params = new Dictionary<int, object>()); } }
        T Get<T>(int id) { return Params.TryGetValue(id, out var v) && v is T t ? t : default(T); }
        /// <summary>
        /// Any name is accepted and stored, and an unset one reads back as false or zero, while
        /// Unity warns that a parameter the controller lacks does not exist.
        /// </summary>
        public void SetBool(string name, bool value) { Params[StringToHash(name)] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public void SetFloat(string name, float value) { Params[StringToHash(name)] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }

        // The state's time runs in state lengths, taken as one second each: nothing says how long a state is.
        bool IMediaTick.Tick()
        {
            if (MediaLoop.Gone(this)) return false;
            if (MediaLoop.Live(this, enabled)) m_Time += Time.deltaTime * speed;
            return true;
        }
    }
}
