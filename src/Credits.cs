/*
 * Loops the credits panel while music plays on loop at the saved volume. Each time the panel's
 * transition ends, Repeat checks TEMP_IN_SCENE. If it is TheEnd, the game returns to the main
 * menu; otherwise sequence is set to 100 so the next LateUpdate brings the panel in again. A mouse
 * click leaves for the main menu at any time.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
	public UIPanel panel;
	public AudioSource bgm;
	
	protected int sequence = 0;

	// Use this for initialization
	void Start () {
		CustomCursor.HideCursor(false);
		
		Destroy(GameObject.Find("Prefab_BGM"));
		bgm.volume = _SettingSaveLoad.SettingData().musicVolume;
		
		bgm.loop = true;
		bgm.Play();
		
		// LateUpdate adds this delegate again before every later BringIn.
		panel.AddTempTransitionDelegate(Repeat);
		panel.BringIn();
	}
	
	void Repeat(UIPanelBase panel, EZTransition transition) {
		if(GlobalDefines.Instance.TEMP_IN_SCENE == "TheEnd") {
			GlobalDefines.Instance.TEMP_IN_SCENE = string.Empty;
			Application.LoadLevel("MainMenu");
		} else {
			sequence = 100;
		}
	}
	
	void OnApplicationQuit() {
	}

	void OnApplicationFocus(bool focus) {
	    if(!Application.isEditor) {
	    	if(!focus) {
	    		// Pausing time here makes LateUpdate pause audio as well. Regaining focus resumes
	    		// both.
	    		Time.timeScale = 0;
	    	} else {
	    		Time.timeScale = 1;
	    		AudioListener.pause = false;
	    	}
	    }
	}
	
	void LateUpdate() {
		if(Time.timeScale == 0) {
			AudioListener.pause = true;
		}
		
		if(Screen.fullScreen) {
			if(Application.runInBackground) {
				Application.runInBackground = false;
			}
		} else {
			if(!Application.runInBackground) {
				Application.runInBackground = true;
			}
		}
		
		if(Input.GetMouseButtonDown(0)){
			Application.LoadLevel("MainMenu");
		}
		
		switch(sequence) {
			case 0:
				break;
			case 100:
				panel.AddTempTransitionDelegate(Repeat);
				panel.BringIn();
				sequence = 0;
				break;
		}
		
		// On screens 1024 wide or 800 high or smaller, the game is forced back to fullscreen and
		// that setting is saved.
		if(Screen.currentResolution.width <= 1024 || Screen.currentResolution.height <= 800) {
			if(!Screen.fullScreen) {
                Screen.fullScreen = true;
				_SettingSaveLoad.SettingData().fullscreen = true;
                _SettingSaveLoad.Save();
			} 
		}
	}
	
}
