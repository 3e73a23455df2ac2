/*
 * Plays the developer movie and then opening1 with subtitles, over a black overlay that fades out
 * at the start and back in before the main menu loads. OnGUI draws the overlay and runs the fade
 * steps of sequence. Once the fade-out reaches step 100, LateUpdate handles the movies. It
 * switches to opening1 when the first clip ends or is clicked. It moves to the fade-in (150) when
 * the second clip ends or is clicked, or to the menu load (200) when there is no movie texture.
 * LateUpdate also uses WAS_FULL_SCREEN to detect fullscreen switches and reset the resolution.
 */
using UnityEngine;
using System.Collections;

public class DeveloperLogo : MonoBehaviour {
	
	public PlayMovie playMovie;
	public Texture blackTexture;
	public AudioSource movieVolume;
	
	protected int sequence = 0;
	protected bool keepAspectRatio = true;
	
	protected float fadeTime = 2f;
   	protected float alphaFadeValue = 1f;
   	
	// Use this for initialization
	void Awake() {
	}
	
	void Start () {
		Screen.showCursor = false;
		movieVolume.volume = _SettingSaveLoad.SettingData().musicVolume;
		
		if(GlobalDefines.Instance.LAST_USER_INDEX > -1) {
			if(_SettingSaveLoad.SettingData().keepAspectRatio) {
				keepAspectRatio = true;
			} else {
				keepAspectRatio = false;
			}
		} else {
			keepAspectRatio = GlobalDefines.Instance.DEFAULT_ASPECT_RATIO;
		}
		
		playMovie.movieName = "developer";
		
		playMovie.Play();
		
	}
	
	IEnumerator WaitAWhile() {
		yield return new WaitForSeconds(2f);
		playMovie.movieName = "opening1";
		gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie1");
		playMovie.Play();
		
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("MainMenu");
		
		sequence = 300;
	}
	
	void OnGUI() {
		
		// All four color channels use the fade value, so the overlay is fully opaque at 1 and
		// invisible at 0.
		GUI.color = new Color(alphaFadeValue,alphaFadeValue,alphaFadeValue, alphaFadeValue); 
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),blackTexture,ScaleMode.StretchToFill);
		
		switch(sequence) {
			case 0:
				// Clamp01 lets the value land exactly on 0, which the equality test below relies
				// on.
				alphaFadeValue = Mathf.Clamp01(alphaFadeValue - Time.deltaTime/fadeTime);
				if(alphaFadeValue == 0) {
					sequence = 100;
				}
				break;
			case 100:
				
				break;
			case 150:
				alphaFadeValue = Mathf.Clamp01(alphaFadeValue + Time.deltaTime/fadeTime);
				if(alphaFadeValue >= 1) {
					alphaFadeValue = 1;
					// The movie is stopped only once the overlay is fully opaque.
					playMovie.mTex.Stop();
					sequence = 200;
				}
				break;
			case 200:
				playMovie.DestroyMovie();
				Application.LoadLevel("MainMenu");
				sequence = 300;
				break;
		}
	}
	
	/// <summary>
	/// Chooses a fullscreen resolution. With no profile, it creates game data and, if
	/// keepAspectRatio is set, scans Screen.resolutions from the last entry backwards for the first
	/// size that meets the test below, falling back to 1024x768. With a profile and fullscreen
	/// active, it runs the same scan based on the saved setting and records the result in the
	/// settings.
	/// </summary>
	void SetAspectRatio() {
		if(GlobalDefines.Instance.LAST_USER_INDEX == -1) {
			_GameSaveLoad.CreateGameData();
			if(keepAspectRatio) {
				Resolution[] resolutions = Screen.resolutions;

				for (int i = resolutions.Length - 1; i > -1; i --)
				{
					if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep) {
						// Example: 1920x1080 passes, since 1920 = 16×120 and 1080 = 10×108.
						// 1366x768 fails, because 1366 is not divisible by 16.
						if(resolutions[i].width % 16 == 0 && resolutions[i].height % 10 == 0 && resolutions[i].width >= 1024 && resolutions[i].height >= 768) {
							Screen.SetResolution(resolutions[i].width, resolutions[i].height, true);
			              	return;
						}
					} else {
						// Any ASPECT_RATIO other than Keep goes straight to 1024x768.
						Screen.SetResolution(1024, 768, true);
						return;
					}
				}
				
				Screen.SetResolution(1024, 768, true);
			}
			
		} else {
			if(Screen.fullScreen) {
				if(_SettingSaveLoad.SettingData().keepAspectRatio) {
					Resolution[] resolutions = Screen.resolutions;

					for (int i = resolutions.Length - 1; i > -1; i --)
					{
						if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep) {
							if(resolutions[i].width % 16 == 0 && resolutions[i].height % 10 == 0 && resolutions[i].width >= 1024 && resolutions[i].height >= 768) {
								Screen.SetResolution(resolutions[i].width, resolutions[i].height, true);
								_SettingSaveLoad.SettingData().keepAspectRatio = true;
								_SettingSaveLoad.SettingData().fullscreen = true;
				              	return;
							}
						} else {
							Screen.SetResolution(1024, 768, true);
							_SettingSaveLoad.SettingData().keepAspectRatio = false;
							_SettingSaveLoad.SettingData().fullscreen = true;
							return;
						}
					}
					
					Screen.SetResolution(1024, 768, true);
					_SettingSaveLoad.SettingData().keepAspectRatio = false;
					_SettingSaveLoad.SettingData().fullscreen = true;
				} else {
					Screen.SetResolution(1024,768, true);
					_SettingSaveLoad.SettingData().keepAspectRatio = false;
					_SettingSaveLoad.SettingData().fullscreen = true;
				}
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
		
		// Runs once per switch into fullscreen. A desktop taller than it is wide gets a windowed
		// 4:3 size chosen by its width; any other shape goes through SetAspectRatio.
		if(!GlobalDefines.Instance.WAS_FULL_SCREEN && Screen.fullScreen) {
			
			Resolution screenRes = Screen.currentResolution;

			if(screenRes.height > screenRes.width) {
				// fixing overscan
				if(screenRes.width > 1024){
					Screen.SetResolution(1024, 768, false);
				} else if(screenRes.width > 800) {
					Screen.SetResolution(800, 600, false);
				} else if(screenRes.width > 640) {
					Screen.SetResolution(640, 480, false);
				} 
				else {
					Screen.SetResolution(640, 480, false);
				}
					
				if(GlobalDefines.Instance.LAST_USER_INDEX > -1) {
					_SettingSaveLoad.SettingData().fullscreen = false;
					_SettingSaveLoad.Save();
				}
				
			} else {
				SetAspectRatio();
			}
			
			// Recording the new mode here keeps this branch from running again until the mode
			// flips.
			GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
			
		} else if(GlobalDefines.Instance.WAS_FULL_SCREEN && !Screen.fullScreen) {
			
			Resolution screenRes = Screen.currentResolution;
			
			if(screenRes.height > screenRes.width) {
				// fixing overscan
				if(screenRes.width > 1024){
					Screen.SetResolution(1024, 768, false);
				} else if(screenRes.width > 800) {
					Screen.SetResolution(800, 600, false);
				} else if(screenRes.width > 640) {
					Screen.SetResolution(640, 480, false);
				} 
				else {
					Screen.SetResolution(640, 480, false);
				}
			} else {
				Screen.SetResolution(1024,768, false);
			}
			
			if(GlobalDefines.Instance.LAST_USER_INDEX > -1) {
				_SettingSaveLoad.SettingData().fullscreen = false;
				_SettingSaveLoad.Save();	
			}
			
			GlobalDefines.Instance.WAS_FULL_SCREEN = Screen.fullScreen;
		}
		
		// Auto correctly fix screen dalam fullscreen
		if(GlobalDefines.Instance.SCREEN_WIDTH <= 1024  || GlobalDefines.Instance.SCREEN_HEIGHT <= 800) {
			if(!Screen.fullScreen) {
                Screen.fullScreen = true;
                _SettingSaveLoad.SettingData().fullscreen = true;
                _SettingSaveLoad.Save();
			} 
		}
		
		// Only runs after the opening fade-out has finished.
		if(sequence == 100) {
			if(Input.GetMouseButtonDown(0)) {
				if(Time.timeScale > 0) {
					if(playMovie.mTex != null) {
						if(playMovie.movieName == "developer") {
							playMovie.mTex.Stop();
							playMovie.movieName = "opening1";
							playMovie.Play();
							gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie1");
						} else if(sequence != 150) {
							sequence = 150;
						}
					} else {
						// With no movie texture there is nothing to play, so OnGUI goes straight
						// to the menu load.
						sequence = 200;
					}
				}
					
			} else {
				if(playMovie.mTex != null) {
					// A movie counts as finished when it is ready but not playing and time is not
					// paused.
					if(playMovie.mTex.isReadyToPlay && Time.timeScale > 0 && !playMovie.mTex.isPlaying) {
						if(playMovie.movieName == "developer") {
							playMovie.mTex.Stop();
							playMovie.movieName = "opening1";
							playMovie.Play();
							gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie1");
						} else if(sequence != 150) {
							sequence = 150;
						}
					}
				} else {
					sequence = 200;
				}
			}
		}
	}
	
	void OnApplicationQuit() {
	}
	
	/// <summary>
	/// Losing focus outside the editor sets timeScale to 0, which also blocks the click and
	/// movie-end handling in LateUpdate.
	/// </summary>
	void OnApplicationFocus(bool focus) {
	    if(!Application.isEditor) {
	    	if(!focus) {
	    		Time.timeScale = 0;
	    	} else {
	    		Time.timeScale = 1;
	    		AudioListener.pause = false;
	    	}
	    }
	}
}
