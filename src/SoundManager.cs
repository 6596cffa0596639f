/*
 * Plays effect sounds on a growing set of AudioSources on this object, and background music on a
 * separate looping source. Clips are looked up in sourceClips by enum value, so the list must
 * follow SoundType order, with the four music clips first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
    public enum SoundType {
        bgm, bgm1, bgm2, bgm3, brake1, brake2, brake3, brake4, brake5, pass, uplevel, zhuanghui, luqipengshe, dazaobaoza, dazaoqiliu, laba1, laba2,laba3,laba4,hit,hit1,btn,GetMoney,
    }


    public List<AudioClip> bgmSourceClips = new List<AudioClip>();
    public List<AudioClip> brakeSourceClips = new List<AudioClip>();

    public List<AudioClip> sourceClips = new List<AudioClip>();

    private AudioSource bgmSource;
    private List<AudioSource> audioSources = new List<AudioSource>();
    private AudioSource asItem;
    private AudioClip clip;

    public void PlaySound(SoundType type, bool isCheack = false, float length = 0) {
        if (type < SoundType.brake1)
            return;
        asItem = null;
        AudioSource useSource = null;
        clip = sourceClips[(int)type];
        for (int i = 0; i < audioSources.Count; i++) {
            asItem = audioSources[i];
            // With isCheack the whole list is scanned and the call is dropped if the clip is
            // already playing. Otherwise the first idle source is used.
            if (isCheack) {
                if (asItem.isPlaying) {
                    if (asItem.clip == clip) {
                        return;
                    }
                }
                else if (useSource == null) {
                    useSource = asItem;
                }
            }
            else {
                if (!asItem.isPlaying) {
                    useSource = asItem;
                    break;
                }
            }
        }
        if (useSource == null) {
            // When no source is idle, a new one is added and kept, so the set grows to the largest
            // number of sounds played at once.
            useSource = gameObject.AddComponent<AudioSource>();
            useSource.volume = 1;
            audioSources.Add(useSource);
        }
        useSource.clip = clip;
        useSource.time = 0;
        if (length > 0 && clip.length > length) {
            // Only the last length seconds play, starting no earlier than 0.2 s in. A 3 s clip
            // with length 1 starts at 2 s, while a 1 s clip with length 0.9 would start at 0.1 s
            // and is moved to 0.2 s.
            length = clip.length - length;
            useSource.time = (length < 0.2f ? 0.2f : length);
        }
        useSource.Play();
    }
    public void PlayBgm(bool isNew = true) {
        if (!isNew && bgmSource != null && bgmSource.clip != null) {
            bgmSource.Play();
            return;
        }
        if (bgmSource == null) {
            bgmSource = gameObject.AddComponent<AudioSource>();
            bgmSource.volume = 0.4f;
            bgmSource.loop = true;
        }
        // The int Random.Range excludes its upper bound, so the pick is index 0 to 3, the music
        // entries.
        bgmSource.clip = sourceClips[UnityEngine.Random.Range(0, (int)SoundType.brake1)];
        bgmSource.Play();
    }
    public void StopSound(SoundType type) {
        // Any music type pauses the music, and any other type stops every effect source, not just
        // that sound.
        if (type < SoundType.brake1) {
            if (bgmSource != null)
                bgmSource.Pause();
        }
        else {
            for (int i = 0; i < audioSources.Count; i++) {
                audioSources[i].Stop();
            }
        }
    }
}
