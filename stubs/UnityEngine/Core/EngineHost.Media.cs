// The host's part of the engine stand-in for art, sound and animation: placeholder assets with names and sizes, and the sounds the program played.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Every AudioSource.Play/PlayOneShot: the clip's name and Time.time when it was asked for.
        public static readonly List<(string clip, float time)> Played = new List<(string clip, float time)>();

        public static AudioClip Clip(string name, float length) { return new AudioClip { name = name, m_Length = length }; }

        public static AnimationClip AnimClip(string name, float length, bool loop = false)
        {
            return new AnimationClip { name = name, m_Length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Default };
        }

        // A blank sprite of width x height pixels whose texture carries the same name.
        public static Sprite Sprite(string name, int width, int height)
        {
            var tex = new Texture2D(width, height) { name = name };
            var s = UnityEngine.Sprite.Create(tex, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
