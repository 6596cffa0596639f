// Stand-in for the Android sound plugin (SoundPlayForAndroid): keeps the set of loaded sound keys;
// no device sound is played here.
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayForAndroid
{
    static SoundPlayForAndroid instance;
    readonly Dictionary<string, float> loaded = new Dictionary<string, float>();

    public static SoundPlayForAndroid GetInstance()
    {
        return instance ?? (instance = new SoundPlayForAndroid());
    }

    public IEnumerable<string> LoadedSounds { get { return loaded.Keys; } }

    /// <summary>Loads the sound on first use and plays it at the volume.</summary>
    public void PlaySound(string soundKey, float volume, bool isLoad)
    {
        if (isLoad || loaded.ContainsKey(soundKey)) loaded[soundKey] = volume;
        Debug.Log("SoundPlayForAndroid: " + soundKey + " at " + volume);
    }

    public void UnloadSound(string soundName)
    {
        loaded.Remove(soundName);
    }

    public void ReleaseAllSound()
    {
        loaded.Clear();
    }
}
