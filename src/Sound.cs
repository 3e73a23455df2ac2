using UnityEngine;

/// <summary>
/// The sound-effect sources on "Prefab_Sound". Options calls SetVolume after the sound slider
/// moves.
/// </summary>
public class Sound : MonoBehaviour {
	
	public AudioSource[] audioSource;
	
	public void SetVolume()
	{
		for(int i = 0; i < audioSource.Length; i++)
			audioSource[i].volume = _SettingSaveLoad.SettingData().sfxVolume;
	}
}
