using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Static wrapper over the SoundPlayForAndroid singleton.
/// </summary>
public class AndroidSoundPlay {

	/// <summary>
	/// Unloads the sound.
	/// </summary>
	/// <param name="soundType">Sound type.</param>
	/// <param name="soundName">Sound name.</param>
	public static void  UnLoadSound(string soundType, string soundName = "")
	{
		// A null or empty name releases every loaded sound.
		if( string.IsNullOrEmpty(soundName))
		{
			SoundPlayForAndroid.GetInstance().ReleaseAllSound();
			return;
		}
		SoundPlayForAndroid.GetInstance().UnloadSound( soundType + "/" + soundName );
	}

	/// <summary>
	/// Releases all sound.
	/// </summary>
	public static void ReleaseAllSound()
	{
		SoundPlayForAndroid.GetInstance().ReleaseAllSound();
	}

	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="soundName">Sound name.</param>
	/// <param name="soundType">Sound type.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="isLoop">If set to <c>true</c> is loop.</param>
    public static void PlaySound(string soundName, string soundType, float volume = 1.0f,bool isLoop = false)
	{
		// The sound key is "type/name": "sfx" and "hit" give "sfx/hit".
		SoundPlayForAndroid.GetInstance().PlaySound(soundType + "/" + soundName, volume, isLoop);
	}

}
