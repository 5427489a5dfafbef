using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// A named clip for AudioManager, with the AudioSource that its Awake gives it.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;

    public float volume = 1;
    public float volumeVariance;

    public float pitch = 1;
    public float pitchVariance;

    public bool loop;

    public AudioMixerGroup mixerGroup;

    public AudioSource source;
}
