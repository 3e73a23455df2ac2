/*
 * Plays the queued movie with subtitles. A black overlay fades out at the start and back in when
 * the movie ends or is skipped; then control passes through the Decoy scene. sequence links
 * LateUpdate, CheckSkip and OnGUI: 0 fades in, 100 plays, 150 fades to black, 200 stops the movie
 * and picks the next scene, and 300 idles. For the ending chain it writes the next movie name into
 * MOVIE_NAME_TO_PLAY and the saved MovieScene61, so Decoy sends play back here: the_fact, then
 * ending, then ending2, then Credits. Its per-frame screen and pause handling matches DemoEnd.
 */
using UnityEngine;
using System.Collections;

public class FlashBack : MonoBehaviour 
{
	public PlayMovie playMovie;
	public Texture blackTexture;

	public AudioSource movieVolume;
	public UIButton skip;

	protected int sequence = 0;
	protected bool keepAspectRatio = true;
	/// <summary>
	/// Seconds for a full fade: each OnGUI call moves alphaFadeValue by Time.deltaTime / fadeTime,
	/// so a 0.02 s frame gives a step of 0.01.
	/// </summary>
	protected float fadeTime = 2.0f;
	/// <summary>
	/// Alpha of the black overlay drawn in OnGUI; it starts at 1, so the scene opens fully black.
	/// </summary>
	protected float alphaFadeValue = 1.0f;

	private void Awake()
	{
	}

	private void Start()
	{
		CustomCursor.HideCursor(false);

		skip.SetValueChangedDelegate(CheckSkip);

		movieVolume.volume = _SettingSaveLoad.SettingData().musicVolume;

		// BGM
		StartCoroutine(WaitToFadeBGM());

		
		// The name is copied before SetSubtitle runs, because SetSubtitle clears
		// MOVIE_NAME_TO_PLAY after choosing the subtitle set.
		playMovie.movieName = GlobalDefines.Instance.MOVIE_NAME_TO_PLAY;

		playMovie.Play();
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		SetSubtitle();
		if(GlobalDefines.Instance.TEMP_IN_SCENE == "PlayMovie")
		{
			CustomCursor.HideCursor(false);
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		}
	}

	IEnumerator WaitToFadeBGM()
	{
		// After two seconds the BGM object is faded out, unless its volume is already at or below
		// 0.01.
		yield return new WaitForSeconds(2.0f);

		if(GameObject.Find("Prefab_BGM").GetComponent<BGM>().audioSource.volume > 0.01f)
		{
			GameObject.Find("Prefab_BGM").GetComponent<BGM>().FadeOutBGM();
		}
	}

	void OnGUI()
	{
		// All four channels are set to alphaFadeValue, so 1 draws opaque black over the screen and
		// 0 draws nothing.
		GUI.color = new Color(alphaFadeValue, alphaFadeValue, alphaFadeValue, alphaFadeValue);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture, ScaleMode.StretchToFill);


		switch(sequence)
		{
			case 0:
				alphaFadeValue = Mathf.Clamp01(alphaFadeValue -  Time.deltaTime / fadeTime);
				if(alphaFadeValue == 0.0f)
				{
					sequence = 100;
				}
				break;
			case 100:
				break;
			case 150:
				alphaFadeValue = Mathf.Clamp01(alphaFadeValue +  Time.deltaTime / fadeTime);
				if(alphaFadeValue >= 1.0f)
				{
					alphaFadeValue = 1.0f;
					// At full black, the movie is stopped under the overlay before the scene
					// changes.
					playMovie.mTex.Stop();
					sequence = 200;
				}
				break;
			case 200:
				playMovie.DestroyMovie();
				// Clearing playMovie keeps LateUpdate's end-of-movie check away from the destroyed
				// movie.
				playMovie = null;

				// BGM
				 GameObject.Find("Prefab_BGM").GetComponent<BGM>().FadeInBGM();

				// When _GameData holds entries the ending chain is followed. Every branch leaves
				// through Decoy, which plays MOVIE_NAME_TO_PLAY if set and otherwise loads
				// LOAD_NEW_LEVEL_PASSING_DECOY.
				if(_GameSaveLoad._GameData.Count > 0)
				{
					// Nothing is queued here, so Decoy goes to MainMenu unless a scene name is
					// already pending.
					if(GlobalDefines.Instance.GAME_MODE == GameMode.onMainMenu)
					{
						Application.LoadLevel("Decoy");
					}
					else
					{
						// Each ending movie queues the next one and saves it with its played flag;
						// e.g. after the_fact, MovieScene61 becomes ending and Decoy reopens this
						// scene to play it.
						if(_GameSaveLoad.GameData().MovieScene61 == "the_fact")
						{
							GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = "ending";
							_GameSaveLoad.GameData().MovieScene61 = "ending";
							_GameSaveLoad.GameData().isAlreadyPlayMovieEnding1 = true;
							_GameSaveLoad.Save();
							Application.LoadLevel("Decoy");
						}
						else if(_GameSaveLoad.GameData().MovieScene61 == "ending")
						{
							GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = "ending2";
							_GameSaveLoad.GameData().MovieScene61 = "ending2";
							_GameSaveLoad.GameData().isAlreadyPlayMovieEnding2 = true;
							_GameSaveLoad.Save();
							Application.LoadLevel("Decoy");
						}
						else if(_GameSaveLoad.GameData().MovieScene61 == "ending2")
						{
							// After ending2 no movie is queued (SetSubtitle cleared the name), so
							// Decoy loads Credits.
							GlobalDefines.Instance.TEMP_IN_SCENE = "TheEnd";
							GlobalDefines.Instance.LOAD_NEW_LEVEL_PASSING_DECOY = "Credits";
							Application.LoadLevel("Decoy");
						}
						else
						{
							// Any other movie returns the player to the saved lastScene.
							GlobalDefines.Instance.LOAD_NEW_LEVEL_PASSING_DECOY = _GameSaveLoad.GameData().lastScene;
							Application.LoadLevel("Decoy");
						}
					}
				}
				else
				{
					if(GlobalDefines.Instance.GAME_MODE == GameMode.onMainMenu)
					{
						Application.LoadLevel("Decoy");
					}
					else
					{
						GlobalDefines.Instance.LOAD_NEW_LEVEL_PASSING_DECOY = _GameSaveLoad.GameData().lastScene;
						Application.LoadLevel("Decoy");
					}
				}
				// 300 has no case, so the scene change above is requested only once.
				sequence = 300;
				break;

				
		}
	}


	/// <summary>
	/// On entering fullscreen, picks the highest listed resolution whose width is a multiple of 16
	/// and height a multiple of 10, above 1024x768; if none matches, or ASPECT_RATIO is not
	/// Keep, it falls back to 1024x768.
	/// </summary>
	private void SetAspectRatio()
	{
		// With no user loaded the settings are left untouched; keepAspectRatio is not changed in
		// this class, so this branch searches the list.
		if(GlobalDefines.Instance.LAST_USER_INDEX == -1)
		{
			_GameSaveLoad.CreateGameData();
			if(keepAspectRatio)
			{
				Resolution[] resolutions = Screen.resolutions;
	
      			for (int i = resolutions.Length - 1; i > -1; i--)
      			{
					if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep)
					{
						if ( (resolutions[i].width % 16 == 0) && (resolutions[i].height  % 10 == 0) 
						     && (resolutions[i].width > 1024) && (resolutions[i].height > 768) )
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
			// For a loaded user the choice is written to the setting fields but not saved here.
			if(Screen.fullScreen)
			{
				if(_SettingSaveLoad.SettingData().keepAspectRatio)
				{
					Resolution[] resolutions = Screen.resolutions;
      				for (int i = resolutions.Length - 1; i > -1; i--)
      				{
						if(GlobalDefines.Instance.ASPECT_RATIO == AspectRatio.Keep)
						{
							if ( (resolutions[i].width % 16 == 0) && (resolutions[i].height  % 10 == 0) 
							     && (resolutions[i].width > 1024) && (resolutions[i].height > 768) )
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

	private void SetSubtitle()
	{
		// Each known movie name maps to its own subtitle timing set; an unknown name shows none.
		if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "opening1")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie1");
		}
		else if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "opening2")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie2");
		}
		else if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "oldbutler_flashback")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie3");
		}
		else if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "hans_flashback")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie4");
		}
		else if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "annie1_flashback")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie5");
		}
		else if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "annie2_flashback")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie6");
		}
		else if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "the_fact")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie7");
		}
		else if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "ending")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie8");
		}
		else if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "ending2")
		{
			gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie9");
		}

		// Cleared so that a later pass through Decoy does not replay this movie.
		GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = string.Empty;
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
			// WAS_FULL_SCREEN is global, so the edge it tracks carries across scenes. Entering
			// fullscreen runs SetAspectRatio once; leaving it restores a 1024x768 window and saves
			// the setting for a loaded user.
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

		// movie end fadeOut 
		if( playMovie != null && playMovie.mTex != null )
		{
			// A movie that is ready but no longer playing has ended; the timeScale check stops a
			// focus-loss pause from counting as an ending, and the fade-out or exit is not undone.
			if(playMovie.mTex.isReadyToPlay && Time.timeScale > 0 && !playMovie.mTex.isPlaying && sequence < 150)
			{
				sequence = 150;
			}
		}



		// Small screens (width up to 1024 or height up to 800) are kept fullscreen, and the saved
		// setting is forced to match.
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

	private void CheckSkip (IUIObject obj)
	{
		// Skipping starts the fade to black; OnGUI then stops the movie and leaves the scene.
		sequence = 150;
	}


	IEnumerator WaitAWhile()
	{
		yield return new WaitForSeconds(2.0f);
		sequence = 200;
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
}
