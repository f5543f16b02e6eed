// Stand-in for the Spine runtime's AnimationState and TrackEntry: tracks play animations as time passes and fire Complete at each end of the animation.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public event AnimationState.TrackEntryDelegate Complete;
        internal void OnComplete() { Complete?.Invoke(this); }
        public override string ToString() { return Animation != null ? Animation.Name : "<none>"; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;
        readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
            var entry = new TrackEntry { Animation = animation, TrackIndex = trackIndex, Loop = loop };
            m_Tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null; }

        public void ClearTrack(int trackIndex) { if (trackIndex < m_Tracks.Count) m_Tracks[trackIndex] = null; }

        // Advances every track by `delta` seconds: a looping entry completes each time it passes the end of its animation, a non-looping entry once.
        internal void Update(float delta)
        {
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                var e = m_Tracks[i];
                if (e == null) continue;
                float duration = e.Animation.Duration, before = e.TrackTime;
                e.TrackTime += delta;
                bool completed = duration <= 0f
                    ? e.Loop || before == 0f
                    : e.Loop ? (int)(e.TrackTime / duration) > (int)(before / duration) : before < duration && e.TrackTime >= duration;
                if (!completed) continue;
                e.OnComplete();
                Complete?.Invoke(e);
            }
        }
    }
}
