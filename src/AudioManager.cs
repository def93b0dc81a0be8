using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays each clip on an AudioSource of its own, on a new object named after the clip, and destroys
/// that object once the clip has played. The manager is made the first time it is asked for and is
/// kept across level loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager instance;
    List<AudioSource> sources = new List<AudioSource>();

    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject manager = new GameObject("AudioManager");
                DontDestroyOnLoad(manager);
                instance = manager.AddComponent<AudioManager>();
            }
            return instance;
        }
    }

    public void PlayAudioClip(AudioClip clip, float pitch, float volume)
    {
        Play(clip, pitch, volume);
    }

    /// <summary>
    /// The clip's object survives a level load, for sounds that start right before one.
    /// </summary>
    public void PlayAudioClipDontDestroy(AudioClip clip, float pitch, float volume)
    {
        DontDestroyOnLoad(Play(clip, pitch, volume));
    }

    GameObject Play(AudioClip clip, float pitch, float volume)
    {
        GameObject audioObject = new GameObject(clip.name);
        AudioSource source = audioObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.pitch = pitch;
        source.volume = volume;
        source.Play();
        sources.Add(source);
        return audioObject;
    }

    void Update()
    {
        // A source whose clip has ended, or whose object went with a level load, is let go.
        for (int i = sources.Count - 1; i >= 0; i--)
        {
            if (sources[i] == null || !sources[i].isPlaying)
            {
                if (sources[i] != null) Destroy(sources[i].gameObject);
                sources.RemoveAt(i);
            }
        }
    }
}
