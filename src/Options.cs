/*
 * Runs the options menu. Start loads the saved settings into the toggles and volume sliders and
 * fits the controls to the display. The control handlers write new values into
 * _SettingSaveLoad.SettingData(), apply them to audio components or the screen resolution, and
 * save. LateUpdate follows full-screen changes made outside the menu. Most paths split on
 * GlobalDefines.Instance.LAST_USER_INDEX: at -1 the aspect choice goes to GlobalDefines, otherwise
 * it goes to the saved settings.
 */
using UnityEngine;

public class Options : MonoBehaviour 
{
	public AutoSpriteControlBase[] allOptionObject;
	public UIStateToggleBtn fullScreen;
	public UIStateToggleBtn customCursor;
	public UIStateToggleBtn keepAspectRatio;
	public UISlider sliderSFX;
	public UISlider sliderMusic;
	public UISlider sliderEnvironment;
	public UISlider sliderVoice;
	public UIActionBtn toMainMenu;
	public Ambience ambienceProp;
	public VoiceOver voiceOverProp;
	public ConfirmAspectRatio confirmAspectRatio;
	protected BGM bgmProp;
	protected Sound sfxProp;
	/// <summary>
	/// Holds the index last returned by fullScreen.ToggleState() or set by SetFullScreen. Start and
	/// LateUpdate compare it with 0 and 1 to decide whether the toggle still has to be flipped to
	/// match the real screen mode.
	/// </summary>
	protected int fullScreenIdx;
	/// <summary>
	/// When true, the next 16:10 match in SetAspectRatio or SetAspectRatioAndroid skips
	/// confirmAspectRatio.ShowConfirm(), and the flag is then reset to false. It is set true
	/// whenever the screen goes or stays windowed.
	/// </summary>
	protected bool clickFullScreen;
	
	protected bool aspectRatio = true;
	
	// Use this for initialization
	void Start() 
	{
		// Flipping once when the game is already full screen makes the toggle show the current
		// mode; the returned index is kept for later comparisons.
		if(Screen.fullScreen)
		{
			fullScreenIdx = fullScreen.ToggleState();
		}
		// LAST_USER_INDEX of -1 marks a new user, who alone keeps aspectRatio and so gets keep
		// aspect ratio on while full screen whatever the saved setting says.
		if(GlobalDefines.Instance.LAST_USER_INDEX != -1)
		{
			aspectRatio = false;
		}
		
		bgmProp = GameObject.Find("Prefab_BGM").GetComponent<BGM>();
		
		if(GlobalDefines.Instance.LAST_USER_INDEX == -1)
		{
			customCursor.ToggleState();
			
			if(!Screen.fullScreen)
			{
				keepAspectRatio.controlIsEnabled = false;
			}
			else
			{
				if(aspectRatio)
				{
					keepAspectRatio.ToggleState();
				}
				keepAspectRatio.controlIsEnabled = true;
			}
			
			sliderSFX.Value = _SettingSaveLoad.SettingData().sfxVolume;
			sliderSFX.defaultValue = sliderSFX.Value;
			sliderMusic.Value = _SettingSaveLoad.SettingData().musicVolume;
			sliderMusic.defaultValue = sliderMusic.Value;
			sliderEnvironment.Value = _SettingSaveLoad.SettingData().environmentVolume;
			sliderEnvironment.defaultValue = sliderEnvironment.Value;
			sliderVoice.Value = _SettingSaveLoad.SettingData().voiceVolume;
			sliderVoice.defaultValue = sliderVoice.Value;
		}
		else
		{
			if(_SettingSaveLoad.SettingData().customCursor)
			{
				customCursor.ToggleState();
			}
			
			Resolution deviceRes = Screen.currentResolution;
			// On a portrait display (height greater than width) a saved user gets a disabled
			// full-screen toggle; LateUpdate also forces windowed mode in that case.
			if(deviceRes.height > deviceRes.width)
			{
				fullScreen.controlIsEnabled = false;
			}
			
			if(!Screen.fullScreen)
			{
				keepAspectRatio.controlIsEnabled = false;
			}
			else
			{
				if(_SettingSaveLoad.SettingData().keepAspectRatio)
				{
					keepAspectRatio.ToggleState();
				}
				keepAspectRatio.controlIsEnabled = true;
			}
	
			sliderSFX.Value = _SettingSaveLoad.SettingData().sfxVolume;
			sliderSFX.defaultValue = sliderSFX.Value;
			sliderMusic.Value = _SettingSaveLoad.SettingData().musicVolume;
			sliderMusic.defaultValue = sliderMusic.Value;
			sliderEnvironment.Value = _SettingSaveLoad.SettingData().environmentVolume;
			sliderEnvironment.defaultValue = sliderEnvironment.Value;
			sliderVoice.Value = _SettingSaveLoad.SettingData().voiceVolume;
			sliderVoice.defaultValue = sliderVoice.Value;
		}
		
		toMainMenu.controlIsEnabled = false;
		
		// The test sounds fire from these input delegates on pointer release only, so dragging a
		// slider plays nothing until it is let go.
		sliderSFX.SetInputDelegate(TestCallSFX);
		sliderVoice.SetInputDelegate(TestCallVoiceOver);
		
		// Small displays, for example 1024×768 (width at most 1024) or 1280×800 (height at most
		// 800), are locked into full screen: the toggle is flipped on if it is at index 0, then
		// disabled.
		if(GlobalDefines.Instance.SCREEN_WIDTH <= 1024 || 
			GlobalDefines.Instance.SCREEN_HEIGHT <= 800)
		{
			if(fullScreenIdx == 0)
			{
				fullScreenIdx = fullScreen.ToggleState();
			}
			
			fullScreen.controlIsEnabled = false;
		}
	}
	
	void TestCallSFX(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			// The volume comes from the stored sfxVolume, not from sliderSFX. It matches the
			// slider only after SetVolumeSound has copied the value. In the remaining case the
			// AudioSource keeps whatever volume it already had.
			if(GlobalDefines.Instance.OPTION_STATE == OptionState.onGame)
			{
				GameObject.Find("buttonSFX").GetComponent<AudioSource>().volume = _SettingSaveLoad.SettingData().sfxVolume;
			}
			else if(GlobalDefines.Instance.LAST_USER_INDEX == -1)
			{
				GameObject.Find("buttonSFX").GetComponent<AudioSource>().volume = _SettingSaveLoad.SettingData().sfxVolume;
			}
			GameObject.Find("buttonSFX").GetComponent<AudioSource>().Play();
		}
	}
	
	void TestCallVoiceOver(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			if(GlobalDefines.Instance.LAST_USER_INDEX == -1)
			{
				GameObject.Find("button_voice").GetComponent<AudioSource>().volume = _SettingSaveLoad.SettingData().voiceVolume;
			}
			else
			{
				GameObject.Find("button_voice").GetComponent<AudioSource>().volume = _SettingSaveLoad.SettingData().voiceVolume;
			}
			GameObject.Find("button_voice").GetComponent<AudioSource>().Play();
		}
	}
	
	public void SetVolumeSound()
	{
		// The value is written to the settings before Sound.SetVolume is called with no arguments.
		// Nothing is saved here; CloseOptions saves.
		_SettingSaveLoad.SettingData().sfxVolume = sliderSFX.Value;
		
		sfxProp = GameObject.Find("Prefab_Sound").GetComponent<Sound>();
		sfxProp.SetVolume();
	}
	
	public void SetVolumeMusic()
	{
		_SettingSaveLoad.SettingData().musicVolume = sliderMusic.Value;
		
		// Any exception from bgmProp.SetVolume, including one from a null bgmProp, is caught and
		// discarded, so CloseOptions still goes on to the other volumes and the save.
		try
		{
			bgmProp.SetVolume();
		}
		catch(System.Exception _e)
		{
			_e.ToString();
		}
	}
	
	public void SetVolumeAmbience()
	{
		_SettingSaveLoad.SettingData().environmentVolume = sliderEnvironment.Value;
		
		ambienceProp.SetVolume();
	}
	
	public void SetVolumeVoiceOver()
	{
		_SettingSaveLoad.SettingData().voiceVolume = sliderVoice.Value;
		
		if(voiceOverProp != null)
		{
			voiceOverProp.SetVolume();
		}
	}
	
	public void SetAspectRatio()
	{
		// New users are checked against Screen.fullScreen and record the choice in
		// GlobalDefines.DEFAULT_ASPECT_RATIO. Saved users are checked against the toggle and
		// record it in the settings' keepAspectRatio, which SetFullScreen saves after this
		// returns.
		if(GlobalDefines.Instance.LAST_USER_INDEX == -1) //user is new
		{
			if(Screen.fullScreen)
			{
				if(keepAspectRatio.StateName == "On")
				{
					// Walks from the last entry backwards. The first entry whose width divides by
					// 16 and height by 10, at least 1024×768, is applied full screen. For example,
					// 1680×1050 passes (16×105, 10×105), while 1366×768 fails because 1366 is not
					// a multiple of 16.
					Resolution[] resolutions = Screen.resolutions;
					
					for(int i = resolutions.Length - 1; i > -1; i--)
					{
						// ASPECT_RATIO is read inside the loop, so when it is not Keep the first
						// pass sets 1024×768 and returns without testing any entry.
						if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep) //to support  16:10 dimension
						{
							if(resolutions[i].width % 16 == 0 && resolutions[i].height % 10 == 0 &&
							   resolutions[i].width >= 1024 && 
							   resolutions[i].height >= 768)
							{
								GlobalDefines.Instance.DEFAULT_ASPECT_RATIO = true;
								Screen.SetResolution(resolutions[i].width, resolutions[i].height, true);
								
								if(!clickFullScreen)
								{
									confirmAspectRatio.ShowConfirm();
								}
								clickFullScreen = false;
								
								return;
							}
						}
						else //to support 4:3 dimension
						{
							GlobalDefines.Instance.DEFAULT_ASPECT_RATIO = false;
							Screen.SetResolution(1024, 768, true);
							return;
						}
					}
					// Reached when no entry passes or the list is empty; the result is 1024×768
					// full screen with no confirmation.
					Screen.SetResolution(1024, 768, true);
				}
				else
				{
					Screen.SetResolution(1024, 768, true);
				}
			}
		}
		else //user self-defined setting resolution
		{
			if(fullScreen.StateName == "On")
			{
				if(keepAspectRatio.StateName == "On")
				{
					Resolution[] resolutions = Screen.resolutions;
					
					for(int i = resolutions.Length - 1; i > -1; i--)
					{
						if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep) //to support  16:10 dimension
						{
							if(resolutions[i].width % 16 == 0 && resolutions[i].height % 10 == 0 &&
							   resolutions[i].width >= 1024 && 
							   resolutions[i].height >= 768)
							{
								Screen.SetResolution(resolutions[i].width, resolutions[i].height, true);
								_SettingSaveLoad.SettingData().keepAspectRatio = true;
								if(!clickFullScreen)
								{
									confirmAspectRatio.ShowConfirm();
								}
								clickFullScreen = false;
								
								return;
							}
						}
						else //to support 4:3 dimension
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
	
	public void SetAspectRatioAndroid()
	{
		// Picks no resolution. It passes false to Module.setFullScreen only for the 16:10 case and
		// true otherwise, and the saved-user branch saves the settings itself.
		if(GlobalDefines.Instance.LAST_USER_INDEX == -1) //user is new
		{
			if(keepAspectRatio.StateName == "On")
			{
				if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep) //to support  16:10 dimension
				{
					GlobalDefines.Instance.DEFAULT_ASPECT_RATIO = true;

					Module.setFullScreen(false);
					
					if(!clickFullScreen)
					{
						confirmAspectRatio.ShowConfirm();
					}
					clickFullScreen = false;
				}
				else //to support 4:3 dimension
				{
					Module.setFullScreen(true);
				}
			}
			else
			{
				Module.setFullScreen(true);
			}
		}
		else //user self-defined setting resolution
		{
			if(keepAspectRatio.StateName == "On")
			{
				if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep) //to support  16:10 dimension
				{
					Module.setFullScreen(false);
					
					_SettingSaveLoad.SettingData().keepAspectRatio = true;
					
					_SettingSaveLoad.Save();
					
					if(!clickFullScreen)
					{
						confirmAspectRatio.ShowConfirm();
					}
					clickFullScreen = false;
				}
				else //to support 4:3 dimension
				{
					Module.setFullScreen(true);
					_SettingSaveLoad.SettingData().keepAspectRatio = false;
					
					_SettingSaveLoad.Save();
				}
			}
			else
			{
				Module.setFullScreen(true);
				_SettingSaveLoad.SettingData().keepAspectRatio = false;
				
				_SettingSaveLoad.Save();
			}
		}
	}
	
	/// <summary>
	/// This runs when the toggle is pressed. The state it reads is the one the press gave, so "On"
	/// here means switching to full screen; fullScreenIdx follows it (1 full screen, 0 windowed).
	/// </summary>
	public void SetFullScreen()
	{
		if(fullScreen.StateName == "On")
		{
			clickFullScreen = false;
			Screen.fullScreen = true;
			_SettingSaveLoad.SettingData().fullscreen = true;
			fullScreenIdx = 1;
			keepAspectRatio.controlIsEnabled = true;
		}
		else
		{
			clickFullScreen = true;
			Screen.fullScreen = false;
			_SettingSaveLoad.SettingData().fullscreen = false;
			fullScreenIdx = 0;
			keepAspectRatio.controlIsEnabled = false;
		}
		
		// Runs after the mode change, so switching to full screen also applies the aspect choice.
		// For saved users going windowed it does nothing, since the toggle now reads Off.
		SetAspectRatio();
		
		//=== save setting ===
		_SettingSaveLoad.Save();
	}
	
	public void SetCustomCursor()
	{
		// "On" selects cursor 0 and "Off" selects cursor 1. The stored flag is true only for "On",
		// so any other state name leaves the cursor unchanged but saves false.
		if(customCursor.StateName == "On")
		{
			CustomCursor.SetCurrentCursor(0);
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		}
		else if(customCursor.StateName == "Off")
		{
			CustomCursor.SetCurrentCursor(1);
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		}
		
		if(customCursor.StateName == "On")
		{
			_SettingSaveLoad.SettingData().customCursor = true;
		}
		else
		{
			_SettingSaveLoad.SettingData().customCursor = false;
		}
		
		//=== save setting ===
		_SettingSaveLoad.Save();
	}
	
	public void CloseOptions()
	{
		if(GlobalDefines.Instance.OPTION_STATE == OptionState.onGame)
		{
			GameObject.Find("Pause Controller").GetComponent<Pause>().CloseOption();
		}
		
		// All four sliders are applied on close and the settings are then saved once.
		SetVolumeMusic();
		SetVolumeAmbience();
		SetVolumeSound();
		SetVolumeVoiceOver();
		
		_SettingSaveLoad.Save();
	}
	
	void LateUpdate() 
	{
		// WAS_FULL_SCREEN holds the mode seen when the last change was handled, so each branch
		// runs once per change of Screen.fullScreen and then records the new mode. The toggle is
		// flipped only when fullScreenIdx shows it out of step, and the saved flag is written only
		// for saved users (LAST_USER_INDEX above -1).
		if(!GlobalDefines.Instance.WAS_FULL_SCREEN && Screen.fullScreen)
		{
			Resolution deviceRes = Screen.currentResolution;
			if(deviceRes.height > deviceRes.width)
			{
				if(fullScreenIdx == 1)
				{
					fullScreenIdx = fullScreen.ToggleState();
					
					if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
					{
						_SettingSaveLoad.SettingData().fullscreen = false;
						_SettingSaveLoad.Save();
					}
				}
				
				// Example: a device width of 900 fails the first test (900 ≤ 1024) and passes the
				// second (900 > 800), giving 800×600 windowed. Any width of 800 or less gets
				// 640×480.
				if(deviceRes.width > 1024)
				{
					Screen.SetResolution(1024, 768, false);	
				}
				else if(deviceRes.width > 800)
				{
					Screen.SetResolution(800, 600, false);	
				}
				else if(deviceRes.width > 640)
				{
					Screen.SetResolution(640, 480, false);	
				}
				else
				{
					Screen.SetResolution(640, 480, false);	
				}
				
				keepAspectRatio.controlIsEnabled = false;
			
				clickFullScreen = true;
			}
			else
			{
				if(fullScreenIdx == 0)
				{
					fullScreenIdx = fullScreen.ToggleState();
					
					if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
					{
						_SettingSaveLoad.SettingData().fullscreen = true;
						_SettingSaveLoad.Save();
					}
				}
					
				SetAspectRatio();
				keepAspectRatio.controlIsEnabled = true;
		
				clickFullScreen = false;
			}
			GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
		}
		else if(GlobalDefines.Instance.WAS_FULL_SCREEN && !Screen.fullScreen)
		{
			// Leaving full screen flips the toggle back if it still shows full screen. Portrait
			// displays get the same width ladder as above; landscape ones get 1024×768 windowed.
			if(fullScreenIdx == 1)
			{
				fullScreenIdx = fullScreen.ToggleState();
				
				if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
				{
					_SettingSaveLoad.SettingData().fullscreen = false;
					_SettingSaveLoad.Save();
				}
			}
			
			Resolution deviceRes = Screen.currentResolution;
			if(deviceRes.height > deviceRes.width)
			{
				if(deviceRes.width > 1024)
				{
					Screen.SetResolution(1024, 768, false);	
				}
				else if(deviceRes.width > 800)
				{
					Screen.SetResolution(800, 600, false);	
				}
				else if(deviceRes.width > 640)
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
			
			keepAspectRatio.controlIsEnabled = false;
			
			clickFullScreen = true;
			GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
		}
		
		// Tests Screen.currentResolution, whereas Start tests GlobalDefines' SCREEN_WIDTH and
		// SCREEN_HEIGHT. A toggle found Off here forces full screen back on. The NoWindowAltEnt
		// prefab is created only once, guarded by IS_SHOW_NO_WINDOW_MODE_ALT_ENT.
		if(Screen.currentResolution.width <= 1024 || 
			Screen.currentResolution.height <= 800)
		{
			if(fullScreen.StateName == "Off")
			{
				clickFullScreen = false;
				Screen.fullScreen = true;
				_SettingSaveLoad.SettingData().fullscreen = true;
				fullScreenIdx = fullScreen.ToggleState();
				keepAspectRatio.controlIsEnabled = true;
				
				if(GlobalDefines.Instance.IS_SHOW_NO_WINDOW_MODE_ALT_ENT == false)
				{
					GlobalDefines.Instance.IS_SHOW_NO_WINDOW_MODE_ALT_ENT = true;

					Instantiate(Resources.Load("NoWindowAltEnt"));
				}
					
				SetAspectRatio();
				
				_SettingSaveLoad.Save();
			}
		}
	}
}
