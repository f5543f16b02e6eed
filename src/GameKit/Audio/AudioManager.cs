// The project's own sound player (GameKit's AudioManager): effects, music by GUID and background music on AudioSources of one lasting object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays sounds on a pool of AudioSource components added to this object, reusing any source that
/// is idle and unclaimed. m_Names records which source plays which sound, m_Music maps music GUIDs
/// to their sources, and m_Bgm is a separate looping source outside the pool.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager s_Instance;
    public static AudioManager Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed instance as null, so a new persistent
            // object is then created in its place.
            if (s_Instance == null)
            {
                var go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<AudioManager>();
            }
            return s_Instance;
        }
    }

    // Sound names asked for while sound was on, in order, whether a clip was found or not.
    public readonly List<string> requested = new List<string>();
    // Music asked for and not yet stopped or ended: GUID -> sound name.
    public readonly Dictionary<string, string> music = new Dictionary<string, string>();

    readonly List<AudioSource> m_Sources = new List<AudioSource>();
    readonly Dictionary<AudioSource, string> m_Names = new Dictionary<AudioSource, string>();
    readonly Dictionary<string, AudioSource> m_Music = new Dictionary<string, AudioSource>();
    AudioSource m_Bgm;

    void Update() { Cleanup(); }

    // Forgets sources whose sound has ended.
    void Cleanup()
    {
        // Non-looping music drops out of both maps on the frame after it ends; looping music stays
        // until it is stopped.
        foreach (var pair in m_Music.Where(p => !p.Value.isPlaying).ToList()) { m_Music.Remove(pair.Key); music.Remove(pair.Key); }
        foreach (var s in m_Names.Keys.Where(s => !s.isPlaying).ToList()) m_Names.Remove(s);
    }

    AudioSource Begin(string name, AudioClip clip, float volume, bool loop)
    {
        Cleanup();
        // A source is reused only if it is idle and holds no name. For example, with three pooled
        // sources and two of them playing, the third is taken; if all three play, a fourth is
        // added, so the pool never shrinks.
        var source = m_Sources.FirstOrDefault(s => !s.isPlaying && !m_Names.ContainsKey(s));
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            m_Sources.Add(source);
        }
        source.clip = clip; source.volume = volume; source.loop = loop;
        source.Play();
        // The name is kept until the source stops, so Cleanup and the pool search skip this source
        // meanwhile.
        m_Names[source] = name;
        return source;
    }

    public void PlaySound(string name, AudioClip clip, float volume = 1f, float delay = 0f)
    {
        // The name is recorded before the null check and before any delay, and no on/off state is
        // read here.
        requested.Add(name);
        if (clip == null) return;
        // A delayed sound has no source until it starts, so StopSoundEffect cannot cancel it; only
        // StopAllCoroutines in StopSounds does.
        if (delay > 0f) StartCoroutine(PlayLater(name, clip, volume, delay));
        else Begin(name, clip, volume, false);
    }

    IEnumerator PlayLater(string name, AudioClip clip, float volume, float delay)
    {
        yield return new WaitForSeconds(delay);
        Begin(name, clip, volume, false);
    }

    // Answers the GUID under which the music can be stopped.
    public string PlayMusic(string name, AudioClip clip, float volume = 1f, bool loop = false)
    {
        string guid = Guid.NewGuid().ToString();
        requested.Add(name);
        music[guid] = name;
        // With a null clip the GUID stays in music with no source behind it, so Cleanup never
        // removes it; only StopMusicByGUID or StopSounds can.
        if (clip != null) m_Music[guid] = Begin(name, clip, volume, loop);
        return guid;
    }

    public void PlayBgMusic(AudioClip clip) { PlayBgm(clip != null ? clip.name : null, clip); }

    public void PlayBgm(string name, AudioClip clip)
    {
        if (m_Bgm == null)
        {
            m_Bgm = gameObject.AddComponent<AudioSource>();
            m_Bgm.playOnAwake = false;
            m_Bgm.loop = true;
        }
        bool on = Util.gGetAudioIsOn();
        if (on && name != null) requested.Add(name);
        // Asking again for the clip already playing leaves it running instead of restarting it; a
        // null clip stops and clears the source.
        if (clip != null && m_Bgm.clip == clip && m_Bgm.isPlaying) return;
        m_Bgm.Stop();
        m_Bgm.clip = clip;
        // When sound is off, the clip is still stored so that SetSoundOn(true) can start it later.
        if (on && clip != null) m_Bgm.Play();
    }

    public void StopMusicByGUID(string guid)
    {
        if (guid == null) return;
        music.Remove(guid);
        if (m_Music.TryGetValue(guid, out var source))
        {
            m_Music.Remove(guid);
            // Dropping the name makes the source reusable by Begin right away.
            m_Names.Remove(source);
            source.Stop();
        }
    }

    public void StopSoundEffect(string name)
    {
        // Every matching source is stopped, but sources owned by a music GUID are skipped.
        foreach (var pair in m_Names.Where(p => p.Value == name && !m_Music.ContainsValue(p.Key)).ToList())
        {
            m_Names.Remove(pair.Key);
            pair.Key.Stop();
        }
    }

    void StopSounds()
    {
        StopAllCoroutines();
        foreach (var s in m_Sources) s.Stop();
        m_Names.Clear(); m_Music.Clear(); music.Clear();
    }

    public void StopAll()
    {
        StopSounds();
        // Clearing the clip means a later SetSoundOn(true) has no background music to resume;
        // SetSoundOn(false) only stops it.
        if (m_Bgm != null) { m_Bgm.Stop(); m_Bgm.clip = null; }
    }

    // Sound switched off: everything stops; switched on: the background music set last plays again.
    public void SetSoundOn(bool on)
    {
        if (!on) { StopSounds(); if (m_Bgm != null) m_Bgm.Stop(); }
        else if (m_Bgm != null && m_Bgm.clip != null && !m_Bgm.isPlaying) m_Bgm.Play();
    }
}
