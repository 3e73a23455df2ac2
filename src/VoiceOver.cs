using UnityEngine;

/// <summary>
/// The voice-over source of a scene. Options calls SetVolume after the voice slider moves.
/// </summary>
public class VoiceOver : MonoBehaviour {
	
	public AudioSource audioSource;
	
	public void SetVolume()
	{
		audioSource.volume = _SettingSaveLoad.SettingData().voiceVolume;
	}
}
