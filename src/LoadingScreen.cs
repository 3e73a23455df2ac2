/*
 * Loads the next scene additively behind a loading screen, after an optional intro movie. Start
 * picks the target level: the main menu, the first scene with the opening movie on a new game, or
 * the saved scene with no movie. LateUpdate drives the flow: while a movie name is set it watches
 * playback, and once `LoadAllScene` clears the name it mirrors the async load progress on the bar.
 * When the bar reaches 1, `LoadScene` runs once, destroys the loading objects and fades the rest.
 * `DestroyObject` then unlocks input and clears the loading flag.
 */
using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public UIProgressBar bar;
    public PlayMovie playMovie;
    public AudioSource audioMovie;
    public UIButton skip;
    public UIButton background;
    public PackedSprite rose; 
    public UIManager uiManager;
    public UIButton[] letterBox;
    public SpriteText[] subtitle;
    public GameObject loadingParent;
    /// <summary>
    /// Main camera captured in Start and destroyed in LoadScene once the new level has arrived.
    /// </summary>
    protected Camera oldCam;
    protected GameObject oldCamGO;
    protected string levelToLoad = string.Empty;
    /// <summary>
    /// Guards LateUpdate so the LoadScene coroutine is started only once after the bar fills.
    /// </summary>
    protected bool loadScene = false;
    protected AsyncOperation loadingScene;
    protected AsyncOperation loadingMM;
    protected float barValue = 0;
	protected float tempBarVal = 0;

	void Awake()
	{
		// Lower priority for background loading, so the movie and UI keep more frame time while
		// the level streams in.
		Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
	}

    void Start()
    {
		GlobalDefines.Instance.IS_LOADING = true;

		if(GlobalDefines.Instance.TO_MAIN_MENU)
		{
			levelToLoad = "MainMenu";
		}
		else if(_GameSaveLoad.GameData().lastScene == string.Empty)
		{
			GlobalDefines.Instance.FIRST_TIME_PLAY = true;
			levelToLoad = "Scene 1";
			playMovie.movieName = "opening2";
            gameObject.GetComponent<MovieSubtitle>().SetAndShowSubtitle("TimingMovie2");
		}
		else
		{
			levelToLoad = _GameSaveLoad.GameData().lastScene;
			playMovie.movieName = string.Empty;
		}

        oldCam = Camera.main;
        oldCamGO = Camera.main.gameObject;

        // delegate reference so skip button can be clicked
        skip.AddValueChangedDelegate(CheckSkip);
        bar.Value = 0;

        // No movie means the movie UI and subtitles are destroyed and loading begins at once.
        if(playMovie.movieName != string.Empty)
        {
			CustomCursor.HideCursor(false);
			skip.Hide(false);
			FadeSprite.Do(skip, EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 1f, 0, null, null);
			GameObject.Find("Prefab_BGM").GetComponent<BGM>().FadeOutBGM();
            playMovie.Play();
        }
        else
        {
            Destroy(uiManager.gameObject);
            Destroy(subtitle[0].gameObject);
            Destroy(subtitle[1].gameObject);
            playMovie.gameObject.active = false;

			if(!GlobalDefines.Instance.TO_MAIN_MENU)
			{
				LoadAllScene();
			}
			else
			{
				// When heading to the main menu, only loadingMM is started; loadingScene stays
				// null and the bar reads loadingMM instead.
				loadingMM = Application.LoadLevelAdditiveAsync("MainMenu");
			}
        }
    }

    IEnumerator WaitAWhile()
    {
        yield return new WaitForSeconds(2.0f);
        LoadAllScene();
        yield break;
    }

    void PauseBGM(EZAnimation anim)
    {
        GameObject.Find("Prefab_BGM").GetComponent<BGM>().audioSource.Pause();
    }

    void LoadAllScene()
    {
        // With no movie, restarts and fades in the music if it is silent; with a movie, stops it
        // instead.
        if (!GameObject.Find("Prefab_BGM").GetComponent<BGM>().audioSource.isPlaying && playMovie.movieName == string.Empty)
        {
            GameObject.Find("Prefab_BGM").GetComponent<BGM>().audioSource.Play();
			GameObject.Find("Prefab_BGM").GetComponent<BGM>().FadeInBGM();
        }
        if(playMovie.movieName != string.Empty)
        {
            GameObject.Find("Prefab_BGM").GetComponent<AudioSource>().Stop();
        }
		
		// Clearing the name switches LateUpdate to the progress-bar branch, so this load is
		// started only once from the movie paths.
		playMovie.movieName = string.Empty;
		GlobalDefines.Instance.CREATE_INTERFACE = false;

        loadingScene = Application.LoadLevelAdditiveAsync(levelToLoad);
    }

    IEnumerator LoadScene()
    {
        // On the main-menu path loadingScene is null, so this yield waits one frame and the real
        // wait is on loadingMM.
        yield return loadingScene;
		if(GlobalDefines.Instance.TO_MAIN_MENU)
		{
			yield return loadingMM;
		}

        Destroy(this.gameObject);
        Destroy(playMovie.gameObject);
        if(skip != null)
        {
            Destroy(skip.gameObject);
        }
        Destroy(oldCamGO);
        // Destroy is deferred to the end of the frame, so the fades below are still started.
        Destroy(this);
        Destroy(oldCam);
        UIManager.instance.LockInput();

        FadeSprite.Do(background, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, 1f, 0, null, nullify);
        // Only the rose fade has the cleanup callback, so DestroyObject runs once, after the
        // one-second fade.
        FadeSprite.Do(rose, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, 1f, 0, null, DestroyObject);
        FadeSprite.Do(bar, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, 1f, 0, null, nullify);

    }

    public void DestroyObject(EZAnimation anim)
    {
        UIManager.instance.UnlockInput();
		GlobalDefines.Instance.IS_LOADING = false;
        if(background != null)
        {
            Destroy(background.gameObject);
        }
        if(bar != null)
        {
            Destroy(bar.gameObject);
        }
        if(rose != null)
        {
            Destroy(rose.gameObject);
        }
        for (int i = 0; i < letterBox.Length; i++ )
        {
            Destroy(letterBox[i].gameObject);
        }
		// Resets the main-menu request so the next load goes by the save data again.
		if(levelToLoad == "MainMenu")
		{
			GlobalDefines.Instance.TO_MAIN_MENU = false;
		}
        anim.nullifySprite();
        Destroy(loadingParent.gameObject);
        Resources.UnloadUnusedAssets();
        // A new game sets the music after the loading screen is gone, and the flag is cleared so
        // this happens once.
        if(GlobalDefines.Instance.FIRST_TIME_PLAY)
        {
            GlobalDefines.Instance.FIRST_TIME_PLAY = false;
            GameObject.Find("Prefab_BGM").GetComponent<BGM>().SetBGM();
        }
    }

    void nullify(EZAnimation anim)
    {
        anim.nullifySprite();
    }

    /// <summary>
    /// Skip-button handler: tears down the movie, its UI and subtitles, then starts the level load.
    /// </summary>
    public void CheckSkip(IUIObject obj)
    {
		CustomCursor.HideCursor(true);
		playMovie.DestroyMovie();
		Destroy(uiManager.gameObject);
		Destroy(skip.gameObject);
        gameObject.GetComponent<MovieSubtitle>().enabled = false;
		Destroy(subtitle[0].gameObject);
		Destroy(subtitle[1].gameObject);
		playMovie.gameObject.active = false;
		LoadAllScene();
    }

    void LateUpdate()
    {
		// OnApplicationFocus sets timeScale to 0 when focus is lost, so audio is paused here too.
		if (Time.timeScale == 0)
		{
			AudioListener.pause = true;
		}

		// Runs in the background only when windowed, so a full-screen game halts when it loses
		// focus.
		if (Screen.fullScreen)
		{
			if (Application.runInBackground == true)
			{
				Application.runInBackground = false;
			}
		}
		else
		{
			if (Application.runInBackground == false)
			{
				Application.runInBackground = true;
			}
		}


        if(playMovie.movieName == string.Empty)
        {
            // Once progress reaches 1 the bar stops updating and the else branch hands off to
            // LoadScene.
            if(bar.Value < 1)
            {
				if (!GlobalDefines.Instance.TO_MAIN_MENU)
				{
					barValue = loadingScene.progress;
				}
				else
				{
					barValue = loadingMM.progress;
				}
                bar.Value = barValue;
            }
            else if (!loadScene)
            {
                StartCoroutine(LoadScene());
                loadScene = true;
            }
        }
        else if (playMovie.mTex != null)
        {
			if(audioMovie.volume != _SettingSaveLoad.SettingData().musicVolume)
			{
				audioMovie.volume = _SettingSaveLoad.SettingData().musicVolume;
			}
		
            // The timeScale check keeps a paused movie, after focus loss, from counting as
            // finished.
            if(Time.timeScale > 0 && !playMovie.mTex.isPlaying)
            {
				CustomCursor.HideCursor(true);
				playMovie.DestroyMovie();
                LoadAllScene();
                Destroy(uiManager.gameObject);
				Destroy(skip.gameObject);
                gameObject.GetComponent<MovieSubtitle>().enabled = false;
                Destroy(subtitle[0].gameObject);
                Destroy(subtitle[1].gameObject);
                playMovie.gameObject.active = false;
            }
        }
        else
        {
            LoadAllScene();
            Destroy(uiManager.gameObject);
			Destroy(skip.gameObject);
            gameObject.GetComponent<MovieSubtitle>().enabled = false;
            Destroy(subtitle[0].gameObject);
            Destroy(subtitle[1].gameObject);
            playMovie.gameObject.active = false;
        }
    }

	void OnApplicationQuit()
	{
	}

	/// <summary>
	/// Outside the editor, focus loss freezes time and regaining focus resumes both time and audio.
	/// </summary>
	void OnApplicationFocus(bool focus)
	{
		if (!UnityEngine.Application.isEditor)
		{
			if (!focus)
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
