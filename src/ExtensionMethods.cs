/*
 * Lets any GameObject trigger sounds: each call finds the object tagged AudioM and forwards to its
 * AudioManager's Play or PlayFromSource.
 */
using UnityEngine;

public static class ExtensionMethods{
    public static void PlayAudio(this GameObject obj, string name)
    {
        GameObject.FindGameObjectWithTag("AudioM").GetComponent<AudioManager>().Play(name);
    }
    public static void PlayAudio(this GameObject obj, string name, Transform source)
    {
        GameObject.FindGameObjectWithTag("AudioM").GetComponent<AudioManager>().PlayFromSource(name, source);
    }
}
