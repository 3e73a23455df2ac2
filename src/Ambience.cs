using UnityEngine;

/// <summary>
/// The looped scene ambience on "Prefab_Ambience", kept across scene loads. audioSource[0] is the
/// shared source that SceneBase starts directly when it is silent; a change of ambience fades it
/// out over 1 s and fades the next clip in.
/// </summary>
public class Ambience : MonoBehaviour {
	
	public AudioSource[] audioSource;
	
	protected AudioClip nextClip;
	protected EZAnimation fade;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public void SetVolume()
	{
		audioSource[0].volume = _SettingSaveLoad.SettingData().environmentVolume;
	}
	
	/// <summary>
	/// Fades the current ambience out, then plays next's clip looped and fades it in to the saved
	/// ambience volume. A fade still running is replaced.
	/// </summary>
	public void FadeAudioOff(AudioSource next)
	{
		nextClip = next != null ? next.clip : null;
		if(fade != null)
			fade.Stop();
		fade = FadeAudio.Do(audioSource[0], EZAnimation.ANIM_MODE.To, 0f, EZAnimation.linear, 1f, 0f, null, PlayNextClip);
	}
	
	/// <summary>
	/// Fades the ambience out and leaves the source without a clip, so the next scene's ambience
	/// starts directly.
	/// </summary>
	public void FadeAudioOff()
	{
		FadeAudioOff(null);
	}
	
	void PlayNextClip(EZAnimation anim)
	{
		fade = null;
		audioSource[0].Stop();
		audioSource[0].clip = nextClip;
		if(nextClip == null)
			return;
		audioSource[0].loop = true;
		audioSource[0].Play();
		fade = FadeAudio.Do(audioSource[0], EZAnimation.ANIM_MODE.FromTo, 0f, _SettingSaveLoad.SettingData().environmentVolume, EZAnimation.linear, 1f, 0f, null, FadeInDone);
	}
	
	void FadeInDone(EZAnimation anim)
	{
		fade = null;
	}
}
