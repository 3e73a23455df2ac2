/*
 * Plays the publisher splash and sets the display mode at startup. Start may begin the survey
 * read, loads the language, and gives portrait screens a window and landscape screens fullscreen
 * through SetAspectRatio. OnGUI draws a black overlay and steps through sequence: load the logo,
 * fade the overlay out, hold, fade it back in (a click skips ahead), then load DeveloperLogo.
 * LateUpdate keeps run-in-background, audio pause and fullscreen in line with the window, and
 * saves the setting for a known user.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour 
{
	public GameObject[] logo;
	public exSprite[] letterBox;
	public Texture blackTexture;
	public Camera mainCam;
	
	protected int sequence;
	
	protected WWW logoTexture;
	protected AsyncOperation loading;
	/// <summary>
	/// Start sets this from the saved setting for a known user, or else from DEFAULT_ASPECT_RATIO.
	/// SetAspectRatio reads it only when LAST_USER_INDEX is -1.
	/// </summary>
	protected bool keepAspectRatio = true;
	
	/// <summary>
	/// Seconds for each full fade, and seconds the logo stays fully visible before the fade back.
	/// </summary>
	protected float fadeTime = 3.0f;
	protected float alphaFadeValue = 1.0f;
	protected float waitingTime = 2.0f;
	
	private void Awake()
	{
		_GameSaveLoad.CreateGameData();
	}
	
	private void Start()
	{
		Screen.showCursor = false;
		
		// The survey read starts only when GAME_STATUS casts to 0, and it runs alongside the rest
		// of startup.
		if((int)GlobalDefines.Instance.GAME_STATUS == 0)
		{
			StartCoroutine(LoadSurveyData());
		}
		
		TextManager.LoadLanguage(GlobalDefines.Instance.GAME_LANGUAGE);
		
		GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
		
		// A user index above -1 means saved settings drive fullscreen and aspect ratio; -1 falls
		// to the defaults below.
		if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
		{
			_GameSaveLoad.CreateGameData();
			
			Resolution screenRes = Screen.currentResolution;
			
			if(_SettingSaveLoad.SettingData().keepAspectRatio)
			{
				keepAspectRatio = true;
			}
			else
			{
				keepAspectRatio = false;
			}
			
			// Portrait screens get a 4:3 window smaller than the screen: width 1080 gives
			// 1024x768, 900 gives 800x600, and 800 or less gives 640x480.
			if(screenRes.height > screenRes.width)
			{
				if(screenRes.width > 1024)
				{
					Screen.SetResolution(1024, 768, false);
				}
				else if(screenRes.width > 800)
				{
					Screen.SetResolution(800, 600, false);
				}
				else if(screenRes.width > 640)
				{
					Screen.SetResolution(640, 480, false);
				}
				else
				{
					Screen.SetResolution(640, 480, false);
				}
			}
			else
			{
				// SetAspectRatio's known-user branch acts only while Screen.fullScreen is true, so
				// a saved windowed setting leaves the resolution as it is.
				if(_SettingSaveLoad.SettingData().fullscreen)
				{
					Screen.fullScreen = true;
				}
				
				SetAspectRatio();
			}
		}
		else
		{
			keepAspectRatio = GlobalDefines.Instance.DEFAULT_ASPECT_RATIO;
		
			Resolution screenRes = Screen.currentResolution;
		
			if(screenRes.height > screenRes.width)
			{
				if(screenRes.width > 1024)
				{
					Screen.SetResolution(1024, 768, false);
				}
				else if(screenRes.width > 800)
				{
					Screen.SetResolution(800, 600, false);
				}
				else if(screenRes.width > 640)
				{
					Screen.SetResolution(640, 480, false);
				}
				else
				{
					Screen.SetResolution(640, 480, false);
				}
			}
			else
			{
				Screen.fullScreen = true;
				
				SetAspectRatio();
			}
		}
	}
	
	private IEnumerator LoadImage()
	{
		// The logo is read from StreamingAssets at run time. Once it arrives, it is put on the
		// first logo's material and sequence 10 starts the fade.
		logoTexture = new WWW("file://" + Application.streamingAssetsPath + "/Logo/Publisher.png");
		
		yield return logoTexture;
		
		logo[0].gameObject.renderer.material.mainTexture = logoTexture.texture;
		
		this.sequence = 10;
	}
	
	private void SetAspectRatioAndroid()
	{
		if(_SettingSaveLoad.SettingData().keepAspectRatio)
		{
			Module.setFullScreen(true);
		}
		else
		{
			Module.setFullScreen(false);
		}
	}
	
	/// <summary>
	/// Scans Screen.resolutions from the last entry and takes the first mode with width divisible
	/// by 16, height divisible by 10, and at least 1024x768. Otherwise it falls back to 1024x768
	/// fullscreen. 1920x1200 qualifies; 1366x768 fails because 1366 % 16 = 6. Any ASPECT_RATIO other
	/// than Keep goes straight to 1024x768.
	/// </summary>
	private void SetAspectRatio()
	{
		// With no user and keepAspectRatio false, this method changes nothing.
		if(GlobalDefines.Instance.LAST_USER_INDEX == -1)
		{
			if(keepAspectRatio)
			{
				Resolution[] resolutions = Screen.resolutions;
				
				for(int i = resolutions.Length - 1; i > -1; i--)
				{
					if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep)
					{
						if(
							(resolutions[i].width % 16 == 0)
							&& (resolutions[i].height % 10 == 0)
							&& (resolutions[i].width >= 1024)
							&& (resolutions[i].height >= 768)
						)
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
			// For a known user, the outcome is also written to the stored keepAspectRatio, so a
			// fallback to 1024x768 clears it.
			if(Screen.fullScreen)
			{
				if(_SettingSaveLoad.SettingData().keepAspectRatio)
				{
					Resolution[] resolutions = Screen.resolutions;
				
					for(int i = resolutions.Length - 1; i > -1; i--)
					{
						if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep)
						{
							if(
								(resolutions[i].width % 16 == 0)
								&& (resolutions[i].height % 10 == 0)
								&& (resolutions[i].width >= 1024)
								&& (resolutions[i].height >= 768)
							)
							{
								Screen.SetResolution(resolutions[i].width, resolutions[i].height, true);
								
								_SettingSaveLoad.SettingData().keepAspectRatio = true;
								
								return;
							}
						}
						else
						{
							Screen.SetResolution(1024, 768, true);
							
							_SettingSaveLoad.SettingData().keepAspectRatio = false;
							
							return;
						}
					}
				
					Screen.SetResolution(1024, 768, true);
					
					_SettingSaveLoad.SettingData().keepAspectRatio = false;
				}
				else
				{
					Screen.SetResolution(1024, 768, true);
					
					_SettingSaveLoad.SettingData().keepAspectRatio = false;
				}
			}
		}
	}
	
	private void OnGUI()
	{
		// The fade value drives alpha and colour together: 1 hides the scene completely and 0
		// shows it.
		GUI.color = new Color(this.alphaFadeValue, this.alphaFadeValue, this.alphaFadeValue, this.alphaFadeValue);
		GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), blackTexture);
		
		switch(sequence)
		{
		// State 0 starts the logo load once and waits in 5; LoadImage moves to 10. The waiting
		// states do nothing because OnGUI runs on every GUI event.
		case 0:
			WaitAWhile();
			sequence = 5;
			break;
		case 5:
			
			break;
		
		case 10:
			
			// Each call lowers alpha by deltaTime / 3, about 0.0056 at 60 fps. OnGUI can run more
			// than once a frame, so the fade may end before fadeTime.
			alphaFadeValue = Mathf.Clamp01(alphaFadeValue - Time.deltaTime / fadeTime);
			
			if (alphaFadeValue == 0.0f)
			{
				// Clamp01 lets the exact test reach 0. FadeOut is scheduled after waitingTime, and
				// state 100 waits for it.
				Invoke("FadeOut", this.waitingTime);
				sequence = 100;
			}
			
			break;
		case 100:
			
			break;
		
		case 150:
			
			alphaFadeValue = Mathf.Clamp01(alphaFadeValue + Time.deltaTime / fadeTime);

			// Once the overlay is opaque, the next GUI pass loads DeveloperLogo. State 350 has no
			// case, so the load is requested once.
			if (alphaFadeValue >= 1.0f)
			{
				this.alphaFadeValue = 1.0f;
				this.sequence = 300;
			}
			
			break;
		
		case 200:
			
			break;
		
		case 300:
			Application.LoadLevel("DeveloperLogo");
			this.sequence = 350;
			break;
		
		}
	}
	
	private void Update()
	{
		// A click only acts during the logo fade-in (state 10) and jumps to the fade back from the
		// current alpha. FadeOut is then never scheduled, and clicks during the hold are ignored.
		if (this.sequence > 5 && Input.GetMouseButtonDown(0))
		{
			if(this.sequence == 10)
			{
				this.sequence = 150;
			}
		}
	}
	
	private void WaitAWhile()
	{
		StartCoroutine(LoadImage());
	}
	
	private void FadeOut()
	{
		this.sequence = 150;
	}
	
	private void LateUpdate()
	{
		// Game time stopped at 0 also pauses audio; OnApplicationFocus resumes both.
		if(Time.timeScale == 0)
		{
			AudioListener.pause = true;
		}
		
		/// == This is for run in background or not == ///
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
		
		// WAS_FULL_SCREEN holds the last mode seen, so each branch reacts once to a switch. On a
		// portrait screen, entering fullscreen is turned back into a window and saved as windowed
		// for a known user.
		if(!GlobalDefines.Instance.WAS_FULL_SCREEN && Screen.fullScreen)
		{
			Resolution screenRes = Screen.currentResolution;
		
			if(screenRes.height > screenRes.width)
			{
				if(screenRes.width > 1024)
				{
					Screen.SetResolution(1024, 768, false);
				}
				else if(screenRes.width > 800)
				{
					Screen.SetResolution(800, 600, false);
				}
				else if(screenRes.width > 640)
				{
					Screen.SetResolution(640, 480, false);
				}
				else
				{
					Screen.SetResolution(640, 480, false);
				}
				
				if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
				{
					_SettingSaveLoad.SettingData().fullscreen = false;
					_SettingSaveLoad.Save();
				}
			}
			else
			{
				SetAspectRatio();
			}
			
			GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
		}
		else if(GlobalDefines.Instance.WAS_FULL_SCREEN && !Screen.fullScreen)
		{
			// Leaving fullscreen sets a windowed size, either from the portrait table or 1024x768
			// on landscape screens.
			Resolution screenRes = Screen.currentResolution;
			
			if(screenRes.height > screenRes.width)
			{
				if(screenRes.width > 1024)
				{
					Screen.SetResolution(1024, 768, false);
				}
				else if(screenRes.width > 800)
				{
					Screen.SetResolution(800, 600, false);
				}
				else if(screenRes.width > 640)
				{
					Screen.SetResolution(640, 480, false);
				}
				else
				{
					Screen.SetResolution(640, 480, false);
				}
			}
			else
			{
				Screen.SetResolution(1024, 768, false);
			}
			
			if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
			{
				_SettingSaveLoad.SettingData().fullscreen = false;
				_SettingSaveLoad.Save();
			}
			
			GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
		}
		
		// When SCREEN_WIDTH is at most 1024 or SCREEN_HEIGHT at most 800, any windowed state found
		// here is switched to fullscreen and saved.
		if(GlobalDefines.Instance.SCREEN_WIDTH <= 1024 || GlobalDefines.Instance.SCREEN_HEIGHT <= 800)
		{
			if(!Screen.fullScreen)
			{
				Screen.fullScreen = true;
				_SettingSaveLoad.SettingData().fullscreen = true;
				_SettingSaveLoad.Save();
			}
		}
	}
	
	private IEnumerator LoadSurveyData()
	{
		// The file's whole text is stored as SURVEY_PATH once the read completes.
		WWW www = new WWW("file://" + Application.streamingAssetsPath + "/Survey.txt");
		
		yield return www;

		GlobalDefines.Instance.SURVEY_PATH = www.text;
	}
	
	private void OnApplicationQuit()
	{
	}
	
	private void OnApplicationFocus(bool focus)
    {
		// Outside the editor, losing focus freezes game time and regaining it sets the scale back
		// to 1 and lets the audio play again.
		if(!Application.isEditor)
		{
	        if(!focus)
	        {
	            Time.timeScale = 0.0f;
	        }
	        else
	        {
	            Time.timeScale = 1.0f;
	            AudioListener.pause = false;
	        }
		}
	}
}
