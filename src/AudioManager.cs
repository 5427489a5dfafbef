/*
 * Central sound player: Awake gives every configured Sound its own AudioSource on this object, and
 * the other methods look sounds up by name, randomise their volume and pitch, then play, stop or
 * rescale them. The three volume setters turn a 0–1 slider value into decibels on the shared
 * mixer. Other scripts reach it through ExtensionMethods, which finds it by tag.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;


public class AudioManager : MonoBehaviour
{
    public Transform listener;

    public float minDist;
    public float maxDist;

    [Range(0f, 1f)]
    public float masterVol = 1;
    [Range(0f, 1f)]
    public float musicVol = 1;
    [Range(0f, 1f)]
    public float soundVol = 1;

    public static AudioManager instance;
    public AudioMixerGroup mixerGroup;

    public Sound[] sounds;

    /// <summary>
    /// Must run before any lookup method, since Play and the others use s.source and would fail on
    /// a Sound that has no source yet.
    /// </summary>
    void Awake(){
        foreach (Sound s in sounds){
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.loop = s.loop;
            s.source.outputAudioMixerGroup = s.mixerGroup;
        }
    }

    public void UpdateMasterVolume(float volume)
    {
        masterVol = volume;
        // Mathf.Log is the natural log, so a value of 1 gives 0 dB and 0.5 gives about -13.9 dB.
        mixerGroup.audioMixer.SetFloat("Master", Mathf.Log(masterVol) * 20);
    }

    public void UpdateMusicVolume(float volume)
    {
        musicVol = volume;
        // Same curve shifted down 10 dB, so a full slider maps to -10 dB.
        mixerGroup.audioMixer.SetFloat("Music", Mathf.Log(musicVol) * 20 - 10);
    }

    public void UpdateSoundVolume(float volume)
    {
        soundVol = volume;
        // Same curve shifted up 7 dB, so a full slider maps to +7 dB.
        mixerGroup.audioMixer.SetFloat("Sounds", Mathf.Log(soundVol) * 20 + 7);
    }

    public void Play(string sound){
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null){
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        if (s.loop){
            s.source.loop = true;
        }

        // Variance is spread evenly around 1: volume 1 with variance 0.2 ends between 0.9 and 1.1.
        s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2, s.volumeVariance / 2));
        s.source.pitch = s.pitch * (1f + UnityEngine.Random.Range(-s.pitchVariance / 2, s.pitchVariance / 2));

        s.source.Play();
    }

    public void PlayFromSource(string sound, Transform objSource){

        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null){
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }

        // Vector2 distance ignores z; between minDist and maxDist the varied volume is lowered
        // linearly, so with minDist 5, maxDist 15 and distance 10, 0.5 is subtracted.
        float distance = Vector2.Distance(objSource.position, listener.position);

        if (distance < minDist){
            s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2, s.volumeVariance / 2));
        }
        else if (distance > maxDist){
            s.source.volume = 0;
        }
        else {
            s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2, s.volumeVariance / 2)) - (distance - minDist) / (maxDist - minDist);
        }

        s.source.pitch = s.pitch * (1f + UnityEngine.Random.Range(-s.pitchVariance / 2, s.pitchVariance / 2));
        // PlayOneShot lets repeated calls overlap instead of restarting the source.
        s.source.PlayOneShot(s.source.clip);
    }
    
    public void StopPlaying(string sound){
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null){
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }

        s.source.pitch = s.pitch * (1f + UnityEngine.Random.Range(-s.pitchVariance / 2, s.pitchVariance / 2));
        s.source.volume = s.volume * (1f + UnityEngine.Random.Range(-s.volumeVariance / 2, s.volumeVariance / 2));

        s.source.Stop();
    }
    
    public void SetVolume(string sound, float volume){
        Sound s = Array.Find(sounds, item => item.name == sound);
        if (s == null){
            Debug.LogWarning("Sound: " + sound + " not found!");
            return;
        }
        // Sets the raw source volume with no variance; the next Play overwrites it.
        s.source.volume = volume;
    }
}
