// Stand-in for Unity's AudioSource (UnityEngine): plays clips silently and remembers what it played.
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>A sound player: keeps the clip, volume and play state, and a list of every clip played.</summary>
public class AudioSource : Behaviour
{
    [SerializeField] AudioClip m_Clip;
    [SerializeField] float m_Volume = 1f;
    [SerializeField] bool m_Loop;

    public AudioClip clip { get => m_Clip; set => m_Clip = value; }
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
    public bool loop { get => m_Loop; set => m_Loop = value; }
    public bool isPlaying { get; private set; }

    /// <summary>Every clip played (Play and PlayOneShot), in order.</summary>
    public List<AudioClip> PlayedClips { get; } = new List<AudioClip>();

    public void Play()
    {
        isPlaying = m_Clip != null;
        if (isPlaying)
        {
            PlayedClips.Add(m_Clip);
        }
    }

    public void Stop() => isPlaying = false;

    public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
    {
        if (clip != null)
        {
            PlayedClips.Add(clip);
        }
    }
}
