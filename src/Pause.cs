/*
 * Handles pausing during play. The paused state is Time.timeScale itself: PauseGame sets it and
 * SpriteAnimationPump.timeScale to 0, IsGamePaused tests it, and UnPauseGame sets both back to 1.
 * Losing focus or pausing the application brings in the pause panel with PauseGame as its
 * transition delegate. A click while paused and with the panel at x 0 resumes. ShowOption and
 * CloseOption switch OPTION_STATE between onGame and onMainMenu, which Options reads.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
	public UIPanel optionsPanel;
	public UIPanel pausePanel;
	public UIButton bgBlend;
	public UIButton bgPause;
	public UIButton toMainMenu;
	public UIButton bgOption;
	public UIButton bgTextOption;
	public UISlider sliderMusic;
	public UISlider sliderSFX;
	public UISlider sliderAmbience;
	public UISlider sliderVoiceOver;
	public UIStateToggleBtn toggleFullScreen;
	public UIStateToggleBtn toggleCustomCursor;
	public UIStateToggleBtn toggleKeepAspectRatio;
	public UIBtnChangePanel optionsExit;
	public Page currentPage;
	protected BGM bgmProp;
	
	/// <summary>
	/// Focus events in the first 0.1 s of play are ignored; for example, a focus loss at Time.time
	/// 0.05 does nothing.
	/// </summary>
	protected float startTime = 0.1F;
	
	// Use this for initialization
	void Start () 
	{
		bgmProp = GameObject.Find("Prefab_BGM").GetComponent<BGM>();
		Time.timeScale = 1;
		
		if(optionsExit != null)
		{
			optionsExit.AddValueChangedDelegate(CheckExitOptions);
		}
	}
	
	public void CheckExitOptions(IUIObject obj)
	{
		optionsExit.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		currentPage = Page.Main;
	}
	
	static bool IsDashboard() 
	{
    	return Application.platform == RuntimePlatform.OSXDashboardPlayer;
	}
	
	static bool IsBrowser() 
	{
    	return Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform==RuntimePlatform.WindowsWebPlayer;
	}
	
	public void PauseGame()
	{
		Resources.UnloadUnusedAssets();	
		Time.timeScale = 0;
		SpriteAnimationPump.timeScale = 0;
	}
	
	/// <summary>
	/// The onMainMenu check comes first, so in the onGame case CloseOption resumes time at once
	/// instead of waiting for the pause panel's transition.
	/// </summary>
	void UnPaused()
	{
		if(GlobalDefines.Instance.OPTION_STATE == OptionState.onMainMenu)
		{
			AudioListener.pause = false;
			pausePanel.AddTempTransitionDelegate(UnPauseGame);
		}
		
		if(GlobalDefines.Instance.OPTION_STATE == OptionState.onGame)
		{
			CloseOption();
		}
		
		pausePanel.Dismiss();
	}
	
	public void ShowOption()
	{
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		
		currentPage = Page.Options;
		toMainMenu.controlIsEnabled = true;
		bgBlend.Hide(false);
		GlobalDefines.Instance.OPTION_STATE = OptionState.onGame;
		
		bgBlend.GetComponent<BoxCollider>().enabled = true;
		bgBlend.GetComponent<BoxCollider>().isTrigger = true;
		bgBlend.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 0);
		
		Resolution deviceRes = Screen.currentResolution;
		// The portrait warning is created at most once, guarded by
		// ALREADY_SHOW_NO_SUPPORT_FULLSCREEN.
		if(deviceRes.height > deviceRes.width && !GlobalDefines.Instance.ALREADY_SHOW_NO_SUPPORT_FULLSCREEN)
		{
			GlobalDefines.Instance.ALREADY_SHOW_NO_SUPPORT_FULLSCREEN = true;
			
			Instantiate(Resources.Load("Potrait/NoFullScreen", typeof(UIButton)));
		}
		if(GlobalDefines.Instance.SCREEN_WIDTH <= 1024 || 
			GlobalDefines.Instance.SCREEN_HEIGHT <= 800)
		{
			if(GlobalDefines.Instance.IS_NO_WINDOW_MODE == false)
			{
				GlobalDefines.Instance.IS_NO_WINDOW_MODE = true;
				
				Instantiate(Resources.Load("NoWindow"));
			}
		}
		
		// Time stops only when the options panel's transition completes.
		optionsPanel.AddTempTransitionDelegate(PauseGame);
		optionsPanel.BringIn();
	}
	
	public void CloseOption()
	{
		currentPage = Page.None;
		toMainMenu.controlIsEnabled = false;
		bgBlend.Hide(true);
		GlobalDefines.Instance.OPTION_STATE = OptionState.onMainMenu;
		
		bgBlend.GetComponent<BoxCollider>().enabled = false;
		bgBlend.GetComponent<BoxCollider>().isTrigger = false;
		bgBlend.GetComponent<BoxCollider>().size = new Vector3(0, 0, 0);
		
		if(GlobalDefines.Instance.IS_HIDDEN_CURSOR_TEMP)
		{
			GlobalDefines.Instance.IS_HIDDEN_CURSOR_TEMP = false;
			CustomCursor.HideCursor(true);
		}
		else
		{
			CustomCursor.HideCursor(false);
		}
		
		optionsPanel.Dismiss();
		
		UnPauseGame();
	}
	
	void PauseGame(UIPanelBase panel, EZTransition transition)
	{
		PauseGame();	
	}
	
	void UnPauseGame(UIPanelBase panel, EZTransition transition)
	{
		UnPauseGame();	
	}
	
	public void UnPauseGame()
	{
		SpriteAnimationPump.timeScale = 1;
		Time.timeScale = 1;
		// Update pauses the audio again while the pause panel is dismissed.
		AudioListener.pause = false;
	}
	
	public void GoBackToMainMenu()
	{
		GlobalDefines.Instance.CREATE_INTERFACE = false;
		CustomCursor.HideCursor(true);
		// Time.timeScale carries over into the loaded scene, so play is resumed before "Decoy" is
		// loaded.
		UnPauseGame();
		Destroy(transform.parent.parent.gameObject);
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("Decoy");
	}
	
	bool IsBeginning () 
	{
		return Time.time < startTime;
	}
	
	public bool IsGamePaused()
	{
		return (Time.timeScale == 0);
	}
	
	void OnApplicationFocus (bool focus) 
	{
		if (IsBeginning())
			return;
			
		if (!focus) 
		{
			CustomCursor.HideCursor(true);
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
			AudioListener.pause = true;
			pausePanel.AddTempTransitionDelegate(PauseGame);
			pausePanel.BringIn();
		} 
		else if(IsGamePaused())
		{
			AudioListener.pause = true;
		}
	}
	
	void OnApplicationPause (bool pause) 
	{
		if (pause)
		{
			// A pause panel already at x 0 is not brought in again.
			if(pausePanel.transform.localPosition.x != 0)
			{
				CustomCursor.HideCursor(true);
				GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
				AudioListener.pause = true;
				pausePanel.AddTempTransitionDelegate(PauseGame);
				pausePanel.BringIn();
			}
		}
		else if(IsGamePaused())
		{
			AudioListener.pause = true;
		}
	}
	
	void Update()
	{
		if(IsGamePaused())
		{
			if(optionsPanel.transform.localPosition.x != 0)
			{
				AudioListener.pause = true;
			}
		}
		
		// Running in the background is turned on only while windowed.
		if (Screen.fullScreen) 
		{
	   	    if (Application.runInBackground)
	            Application.runInBackground = false;
	    } 
		else 
		{
	        if (!Application.runInBackground)
	            Application.runInBackground = true;
	    }
	
		if(Input.GetMouseButtonDown(0) && IsGamePaused())
		{
			if(pausePanel.transform.localPosition.x == 0)
			{
				CustomCursor.HideCursor(false);
				AudioListener.pause = false;
				UnPaused();
			}
		}
	}
}
