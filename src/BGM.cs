/*
 * Keeps one persistent background-music player that picks a clip from the current game mode and
 * the saved last scene, loads it from Resources/Audio/BGM and loops it. LateUpdate watches
 * GlobalDefines for a mode change and fades the music to silence, and the fade's completion
 * callback WaitFadeAudio reloads the track through SetBGM. bgmVolume holds the level to come back
 * to: it is captured before each fade-out and used as the target by the fade-in methods.
 */
using UnityEngine;
using System.Collections;

public class BGM : MonoBehaviour {
	public AudioSource audioSource;
	protected float bgmVolume;
	protected int bgmTime = 0;
	protected string bgmName = "MainMenu";
	/// <summary>
	/// Last mode the music was chosen for; LateUpdate compares it with GlobalDefines to detect a
	/// switch.
	/// </summary>
	protected GameMode gameMode = GameMode.onGame1;

	// Use this for initialization
	void Start () {
		// Recording the current mode here stops LateUpdate from fading out and reloading the track
		// on the first frame.
		gameMode = GlobalDefines.Instance.GAME_MODE;
		// The player survives scene loads, so the music carries on across scenes.
		DontDestroyOnLoad(gameObject);
		SetBGM();
	}
	
	public void SetVolume()
	{
		audioSource.volume = _SettingSaveLoad.SettingData().musicVolume;
	}

	private IEnumerator PlayMusic(AudioSource source)
	{
		// Playback starts after a 0.1 second delay, and the null check skips it if the source is
		// gone by then.
		yield return new WaitForSeconds(0.1f);
		if (source != null)
		{
			// The saved music volume is recorded as bgmVolume, then the clip fades from 0 up to
			// that level.
			source.volume = _SettingSaveLoad.SettingData().musicVolume;
			bgmVolume = source.volume;
			source.Play();
			if(GlobalDefines.Instance.GAME_MODE == GameMode.onMainMenu)
				FadeAudio.Do(source, EZAnimation.ANIM_MODE.FromTo, 0, source.volume, EZAnimation.linear, 0f, 0f, null, null);
			else
				FadeAudio.Do(source, EZAnimation.ANIM_MODE.FromTo, 0, source.volume, EZAnimation.linear, 0f, 0f, null, null);
		}
	}
	
	public void SetBGM() {
		audioSource.Stop();
		switch (GlobalDefines.Instance.GAME_MODE) {
		case GameMode.onMainMenu:
			bgmName = "MainMenu";
			break;
		case GameMode.onMiniGame:
		case GameMode.onHOG:
		case GameMode.onGame1:
		case GameMode.onGame2:
		case GameMode.onGame3:
		case GameMode.onGame4:
		case GameMode.onGame5:
		case GameMode.onGame6:
		case GameMode.onGame7:
		case GameMode.onGame8:
		case GameMode.onGame9:
		case GameMode.onGame10:
		case GameMode.onGame11:
		case GameMode.onGame12:
			// An empty lastScene falls back to Chapter1. Otherwise, apart from the soup mini game,
			// the text after the first six characters is parsed as a scene number and ranges pick
			// the track. For example, 50 is above 40, outside 54 to 57 but inside 46 to 53, so it
			// gets Chapter5_3; 62 and 21 both get Chapter2_2.
			if(_GameSaveLoad.GameData().lastScene != string.Empty)
			{
				if(_GameSaveLoad.GameData().lastScene == "MiniGame Soup")
				{
					bgmName = "Chapter3_2";
				}
				else if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) > 57) 
				{
					if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) == 62) 
					{
						bgmName = "Chapter2_2";
					}
					else
						bgmName = "Chapter6_2";
				}
				else if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) > 40) 
				{
					if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) > 53 &&
						int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) < 58) 
					{
						bgmName = "Chapter1";
					}
					else if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) > 45 &&
					        int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) < 54) 
					{
						bgmName = "Chapter5_3";
					}
					else
						bgmName = "Chapter5";
				}
				else if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) > 33) 
				{
					bgmName = "Chapter4";
				}
				else if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) > 25) 
				{
					// In the 26 to 33 band, 29 and 31 to 33 get Chapter3_2, while 26 to 28 and 30
					// get Chapter3.
					if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) == 29 ||
						int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) > 30) 
					{
						bgmName = "Chapter3_2";
					}
					else
						bgmName = "Chapter3";
				}
				else if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) > 8) 
				{
					if(int.Parse(_GameSaveLoad.GameData().lastScene.Substring(6, _GameSaveLoad.GameData().lastScene.Length - 6)) == 21) 
					{
						bgmName = "Chapter2_2";
					}
					else
						bgmName = "Chapter2";
				}
				else
					bgmName = "Chapter1";
			}
			else
				bgmName = "Chapter1";
			break;
		}

		// The clip is cleared before UnloadUnusedAssets so the previous track can be released
		// before the new one is loaded.
		audioSource.audio.clip = null;
		Resources.UnloadUnusedAssets();
		audioSource.audio.clip = Resources.Load("Audio/BGM/" + bgmName, typeof(AudioClip)) as AudioClip;
		audioSource.loop = true;
		StartCoroutine(PlayMusic(audioSource));
	}

	public string GetBGMName() {
		return bgmName;
	}

	public void WaitFadeAudio(EZAnimation anim) {
		SetBGM();
	}

	public void FadeOutBGM(float value)
	{
		// Saves the current level so FadeInBGM can return to it; value is the volume to fade to.
		bgmVolume = audioSource.volume;
		FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, value, EZAnimation.linear, 0.5f, 0f, null, null);
	}

	public void ForceFadeOutBGM(float value)
	{
		bgmVolume = audioSource.volume;
		// Same as FadeOutBGM(float), but with a zero duration, so the change is immediate.
		FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, value, EZAnimation.linear, 0f, 0f, null, null);
	}

	public void FadeInBGM()
	{
		// Both branches fade over 0.5; the in-game branch passes 2 instead of 0 as the delay.
		if(GlobalDefines.Instance.GAME_MODE == GameMode.onMainMenu)
			FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, bgmVolume, EZAnimation.linear, 0.5f, 0, null, null);
		else
			FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, bgmVolume, EZAnimation.linear, 0.5f, 2, null, null);
	}

	public void ForceFadeInBGM()
	{
		FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, bgmVolume, EZAnimation.linear, 0f, 0f, null, null);
	}
	
	public void ForceFadeInBGM(float value)
	{
		// The given value also becomes the level that later fade-ins restore.
		bgmVolume = value;
		FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, bgmVolume, EZAnimation.linear, 0f, 0f, null, null);
	}

	public void FadeOutBGM()
	{
		bgmVolume = audioSource.volume;
		FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, 0, EZAnimation.linear, 0.5f, 0, null, null);
	}

	public void SwapBGM()
	{
		// Updating gameMode first stops LateUpdate from starting a second fade for the same
		// switch.
		gameMode = GlobalDefines.Instance.GAME_MODE;
		bgmVolume = audioSource.volume;
		FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, 0, EZAnimation.linear, 0.5f, 0, null, WaitFadeAudio);
	}

	// LateUpdate is called once per frame
	void LateUpdate() {
		// A changed mode is acted on only when no load, first-time play, audio pause or altered
		// time scale is in effect.
		if (GlobalDefines.Instance.GAME_MODE != gameMode && !GlobalDefines.Instance.IS_LOADING && 
		    !GlobalDefines.Instance.FIRST_TIME_PLAY && Time.timeScale == 1 && !AudioListener.pause) {

			// Mini game and HOG keep the current music. gameMode is not updated here, so this
			// check runs again every frame while in those modes.
			if(GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame ||
			   GlobalDefines.Instance.GAME_MODE == GameMode.onHOG)
				return;

			gameMode = GlobalDefines.Instance.GAME_MODE;
			bgmVolume = audioSource.volume;
			// Either branch drops the volume to zero at once; WaitFadeAudio then loads the track
			// for the new mode.
			if(audioSource.clip.name == "MainMenu(Clone)")
				FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, 0, EZAnimation.linear, 0, 0, null, WaitFadeAudio);
			else
				FadeAudio.Do(audioSource, EZAnimation.ANIM_MODE.To, 0, EZAnimation.linear, 0f, 0, null, WaitFadeAudio);
		}
	}
}
