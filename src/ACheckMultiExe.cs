/*
 * Starts the game from its first scene: it creates the game data, waits 0.2 s, then shows a
 * corrupt-file or no-sound prefab or loads ASplashScreen. While running, it stops time on focus
 * loss, pauses audio whenever time is stopped, and lets the game run in the background only while
 * windowed.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;

public class ACheckMultiExe : MonoBehaviour 
{
	[DllImport("winmm.dll", EntryPoint="waveOutGetNumDevs", SetLastError=true)]
	public static extern uint waveOutGetNumDevs();
	
	private void Start()
	{
		_GameSaveLoad.CreateGameData();
		StartCoroutine(WaitAWhile());
	}

	IEnumerator WaitAWhile()
	{
		yield return new WaitForSeconds(0.2f);

		if(GlobalDefines.Instance.FILE_CORRUPTED)
		{
			Instantiate(Resources.Load("Corrupt"));
		}
		else
		{
			// The winmm output-device count is only queried on the Windows player and editor,
			// where that DLL exists; a count of zero shows NoSoundCard instead of going on.
			if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				// check playSupport
				if(waveOutGetNumDevs() == 0)
				{
					Instantiate(Resources.Load("NoSoundCard"));
				}
				else
				{
					Application.LoadLevel("ASplashScreen");
				}
			}
			else
			{
				Application.LoadLevel("ASplashScreen");
			}
		}
	}

	void OnApplicationFocus(bool focus)
	{
		if(!Application.isEditor)
		{
			if(!focus)
			{
				// LateUpdate turns this zero timeScale into a paused AudioListener; regaining
				// focus undoes both.
				Time.timeScale = 0f;
			}
			else
			{
				Time.timeScale = 1f;
				AudioListener.pause = false;
			}
		}
	}

	void LateUpdate()
	{
		if(Time.timeScale == 0)
		{
			AudioListener.pause = true;
		}

		// Check Run In Background
		if(Screen.fullScreen)
		{
			if(Application.runInBackground)
			{
				Application.runInBackground = false;
			}
		}
		else
		{
			if(!Application.runInBackground)
			{
				Application.runInBackground = true;
			}
		}

		if( GlobalDefines.Instance.SCREEN_WIDTH <= 1024 || GlobalDefines.Instance.SCREEN_HEIGHT <= 800)
		{
			if(!Screen.fullScreen)
			{
				Screen.fullScreen = true;
				_SettingSaveLoad.SettingData().fullscreen = true;
				_SettingSaveLoad.Save();
			}
		}
	}
}
