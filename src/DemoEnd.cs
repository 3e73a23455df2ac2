/*
 * Runs the demo's closing screen: a click on the background plays the teaser movie, and LateUpdate
 * loads MainMenu once that movie stops playing. Each frame LateUpdate also applies the pause and
 * run-in-background rules. It also watches the global WAS_FULL_SCREEN flag to choose a fullscreen
 * resolution on entering fullscreen and to restore a 1024x768 window on leaving it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DemoEnd : MonoBehaviour 
{
	public UIButtonMaxi background;
	public PlayMovie playMovie;

	/// <summary>
	/// State shared by CheckClickBG, WaitAWhile and LateUpdate: 0 waits for the first click, 100
	/// means the teaser is playing, and 200 lets a click go to MainMenu.
	/// </summary>
	protected int sequence = 0;
	protected WWW www;
	protected bool keepAspectRatio = true;

	private void Start()
	{
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 13";
		// Destroys the object named Prefab_BGM, so no music from it carries on in this scene.
		Destroy(GameObject.Find("Prefab_BGM").gameObject);

		background.SetValueChangedDelegate(CheckClickBG);

		UIManager.instance.blockInput = false;

		// ORIENTATION RATIO
		if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
		{
			// A loaded user (LAST_USER_INDEX above -1) uses the saved keepAspectRatio setting;
			// with no user, the global default applies.
			if(_SettingSaveLoad.SettingData().keepAspectRatio)
			{
				keepAspectRatio = true;
			}
			else
			{
				keepAspectRatio = false;
			}
		}
		else
		{
			keepAspectRatio = GlobalDefines.Instance.DEFAULT_ASPECT_RATIO;
		}

		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		Resources.UnloadUnusedAssets();
	}

	IEnumerator LoadSurveyData()
	{
		www = new WWW("file://" + Application.streamingAssetsPath + "/Survey.txt");
		yield return www;
		
		GlobalDefines.Instance.SURVEY_PATH = www.text;

		UIManager.instance.blockInput = false;
	}

	private void CheckClickBG(IUIObject obj)
	{
		if(sequence == 0)
		{
			// Input stays blocked while the teaser plays; LateUpdate unblocks it just before
			// leaving for MainMenu.
			UIManager.instance.blockInput = true;
			playMovie.transform.localPosition = Vector3.zero;
			playMovie.movieName = "teaser";
			playMovie.Play();

			sequence = 100;
		}
		else if(sequence == 200)
		{
			Application.LoadLevel("MainMenu");
		}
	}

	IEnumerator WaitAWhile()
	{
		yield return new WaitForSeconds(2.0f);
		background.gotoAndStop(1);
		sequence = 200;
	}


	private void SetAspectRatio()
	{
		// With no user loaded, nothing is written to the settings, and if keepAspectRatio is false
		// the resolution is left as it is.
		if(GlobalDefines.Instance.LAST_USER_INDEX == -1)
		{
			_GameSaveLoad.CreateGameData();

			if(keepAspectRatio)
			{
				Resolution[] resolutions = Screen.resolutions;
	
      			// Walks the list from its last entry back and uses the first mode whose width
      			// divides by 16 and height by 10; e.g. 1366x768 fails (1366 % 16 = 6) while
      			// 1280x800 passes. If ASPECT_RATIO is not Keep, the first pass sets 1024x768, and
      			// an empty list or no match ends at 1024x768 after the loop.
      			for (int i = resolutions.Length - 1; i > -1; i--)
      			{
					if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep)
					{
						if ( (resolutions[i].width % 16 == 0) && (resolutions[i].height  % 10 == 0) )
						{
							Screen.SetResolution(resolutions[i].width, resolutions[i].height, true);
							return;
						}
					}
					else
					{
						Screen.SetResolution(1024, 768, true);
						return;
					}
				}
				Screen.SetResolution(1024, 768, true);
			}
		}
		else
		{
			// For a loaded user this only acts while fullscreen, and it records the chosen mode in
			// the setting fields without calling Save.
			if(Screen.fullScreen)
			{
				if(_SettingSaveLoad.SettingData().keepAspectRatio)
				{
					Resolution[] resolutions = Screen.resolutions;
      				for (int i = resolutions.Length - 1; i > -1; i--)
      				{
						if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep)
						{
							if ( (resolutions[i].width % 16 == 0) && (resolutions[i].height  % 10 == 0) )
							{
								Screen.SetResolution(resolutions[i].width, resolutions[i].height, true);
								_SettingSaveLoad.SettingData().keepAspectRatio = true;
								_SettingSaveLoad.SettingData().fullscreen = true;
								return;
							}
						}
						else
						{
							Screen.SetResolution(1024, 768, true);
							_SettingSaveLoad.SettingData().keepAspectRatio = false;
							_SettingSaveLoad.SettingData().fullscreen = true;

							return;
						}
					}

					Screen.SetResolution(1024, 768, true);
					_SettingSaveLoad.SettingData().keepAspectRatio = false;
					_SettingSaveLoad.SettingData().fullscreen = true;
				}
				else
				{
					Screen.SetResolution(1024, 768, true);
					_SettingSaveLoad.SettingData().keepAspectRatio = false;
					_SettingSaveLoad.SettingData().fullscreen = true;
				}
			}
		}
	}


	// Check the aspect ratio is to full screen.
	private void LateUpdate()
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

		// Set full screen aspect ratio
		if(!GlobalDefines.Instance.WAS_FULL_SCREEN && Screen.fullScreen)
		{
			// WAS_FULL_SCREEN turns the fullscreen state into edges, so SetAspectRatio runs once
			// on entering fullscreen rather than every frame.
			SetAspectRatio();
			GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
		}
		else if(GlobalDefines.Instance.WAS_FULL_SCREEN && !Screen.fullScreen)
		{
			Screen.SetResolution(1024, 768, false);
			if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
			{
				_SettingSaveLoad.SettingData().fullscreen = false;
				_SettingSaveLoad.Save();
			}

			GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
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


		switch(sequence)
		{
			case 0:
				break;
			case 100:
				if(playMovie.movieName != string.Empty)
				{
					if(playMovie.mTex != null)
					{
						if(!playMovie.mTex.isPlaying)
						{
							UIManager.instance.blockInput = false;
							Application.LoadLevel("MainMenu");
						}
					}
				}
				break;
				
			case 200:
				break;
		}
	}

	void OnApplicationQuit()
	{
	}
	
	/// <summary>
	/// Raises the application focus event.
	/// Pause the game when the application focused is off. Resume when the application focus is on.
	/// </summary>
	/// <param name='focus'>
	/// Focus.
	/// </param>
	void OnApplicationFocus(bool focus)
	{
		if(!Application.isEditor)
		{
			if(!focus)
			{
				Time.timeScale = 0f;
			}
			else
			{
				Time.timeScale = 1f;
				AudioListener.pause = false;
			}
		}
	}
}
