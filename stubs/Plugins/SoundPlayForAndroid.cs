// Stand-in for the Android sound plugin (SoundPlayForAndroid): keeps the set of loaded sound keys
// and prints what it loads, plays and unloads; no device sound is played here.
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayForAndroid
{
    static SoundPlayForAndroid instance;
    readonly HashSet<string> loaded = new HashSet<string>();

    public static SoundPlayForAndroid GetInstance()
    {
        return instance ?? (instance = new SoundPlayForAndroid());
    }

    /// <summary>Loads the sound on first use and plays it at the volume, looping or once.</summary>
    public void PlaySound(string soundKey, float volume, bool isLoop)
    {
        if (loaded.Add(soundKey)) Debug.Log("SoundPlayForAndroid: load " + soundKey);
        Debug.Log("SoundPlayForAndroid: play " + soundKey + " at " + volume + (isLoop ? " looping" : ""));
    }

    public void UnloadSound(string soundKey)
    {
        if (loaded.Remove(soundKey)) Debug.Log("SoundPlayForAndroid: unload " + soundKey);
    }

    public void ReleaseAllSound()
    {
        foreach (string soundKey in new List<string>(loaded)) UnloadSound(soundKey);
    }
}
