using UnityEngine;
using System.Collections;


public class MainMenu : MonoBehaviour
{
	public UITextField txtField;					// Name text field.
	public UIPanelManager mainMenu;					// Main menu.
	public UIPanelManager titleMenu;				// Title menu.
	public UIPanelBase enterName;					// Enter name panel.
	public UITextField playField;					// Play field.
	public UITextField newPlayerTextField;			// New player text field.
	public UIPanelBase mainPanel;					// Main panel.
	public UIPanel gameLevelPanel;					// Game level panel.
	public UIPanelBase moviePanel;					//movie panel
	public UIButton normalMode;						// Normal mode for game level.
	public UIButton hardMode;						// Hard mode for game level.
	public UIButton confirmGameLevel;				// Confirm game level.
	public SpriteText welcomeText;					// Welcome text.
	public System.Collections.Generic.List<UIButton> bgRandom;		// List of background image.
	public Texture blackTexture;					// Black screen texture.
	public UIButton bgDemo;
	public GameObject[] effect;
	public UIButton[] movieBtn;

	public Camera UICamera;
	public AudioSource activatedCheatSfx;						// The cheat mode sound effect.

	protected string listBGRandom					= "1,2,3,4";// List of background name.
	protected int idxBGRandom 						= 0;		// Index of background.
	protected float delayToSwap 					= 7.0f;		// Delay time for swapping background.
	protected float alphaFadeValue					= 1;		// Alpha value for fading in and out.
	protected float fadeTime						= 1;		// Time value for fading in and out.
	protected int sequence							= 0;
	protected FadeSprite fade;
	protected bool fading							= false;
	protected BGM bgm;
	protected WWW logoTexture;
	protected UIButton creditBtn;
	protected bool isEditor							= false;
	protected CustomCursor customCursor;

	// Use this for initialization
	void Awake () 
	{
		if(GlobalDefines.Instance != null)
			GlobalDefines.Instance.GAME_MODE = GameMode.onMainMenu;
	
		if(GlobalDefines.Instance.TO_MAIN_MENU == true)
		{
			alphaFadeValue = 0;
			sequence = 10;
		}
	}
	
	void Start()
	{	
		if(GlobalDefines.Instance.TEMP_IN_SCENE == "PlayMovie")
		{
			GlobalDefines.Instance.TEMP_IN_SCENE = string.Empty;
			CallMovies();
		}
			
		
	 	if(Application.isEditor == true)
		{
			isEditor = true;
		}
		
		for(int j=0; j<effect.Length; j++)
		{
			effect[j].gameObject.SetActiveRecursively(true);
		}
		
		
		Resolution res = Screen.currentResolution;
		
		if(res.height > res.width)
		{
			if(res.width < 640)
				Instantiate(Resources.Load("Potrait/NoSupported",typeof(UIButton)));
		}
		
		_GameSaveLoad.CreateGameData();
		GlobalDefines.Instance.ENTER_MG = false;
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		GlobalDefines.Instance.NAME_OF_MG = string.Empty;
		GlobalDefines.Instance.SPECIAL_DRAGGING = false;
		GlobalDefines.Instance.INSIDE_FOREST_COUNT = -1;
		
		if(Application.isEditor && GlobalDefines.Instance.GAME_STATUS == GameStatus.Demo)
			StartCoroutine(LoadSurveyData());
		
		try
		{
			bgm = GameObject.Find("Prefab_BGM").GetComponent<BGM>();
		}
		catch(System.Exception e)
		{
			e.ToString();
			bgm = Instantiate(Resources.Load("Prefab_BGM", typeof(BGM))) as BGM;
			bgm.name = "Prefab_BGM";
		}
		
		try
		{
			customCursor = GameObject.Find("CustomCursor").GetComponent<CustomCursor>();
		}
		catch(System.Exception e)
		{
			e.ToString();
			customCursor = Instantiate(Resources.Load("CustomCursor", typeof(CustomCursor))) as CustomCursor;
			customCursor.name = "CustomCursor";
		}
		
		Resources.UnloadUnusedAssets();
		
		UIManager.instance.blockInput = false;
		mainMenu.BringIn("Main Panel");
		titleMenu.BringIn("Title");
		
		if(GlobalDefines.Instance.LAST_USER_INDEX > -1)
			welcomeText.Text = _GameSaveLoad.GameData().userName;
		else
			welcomeText.Text = string.Empty;
		
		StartCoroutine(WaitShowUserName());
		
		GlobalDefines.Instance.OPTION_STATE = OptionState.onMainMenu;
		normalMode.SetValueChangedDelegate(SetGameLevel);
		hardMode.SetValueChangedDelegate(SetGameLevel);
		confirmGameLevel.SetValueChangedDelegate(SaveGameLevel);
		normalMode.controlIsEnabled = false;
		
		creditBtn = GameObject.Find("Credits").GetComponent<UIButton>();
		creditBtn.SetValueChangedDelegate(CheckCredit);
		
		// Initial background.
		listBGRandom = Module.RandomItemInString(listBGRandom);
		listBGRandom = "0," + listBGRandom;
		
		for(int i=0; i<bgRandom.Count; i++)
		{
			bgRandom[System.Convert.ToInt32(Module.GetItemPos(listBGRandom, i+1))].SetDrawLayer(bgRandom.Count - (i+1));
		}
		
		Invoke("SwapBackground", delayToSwap);
		
		if(Application.isEditor)
		{
			TextManager.LoadLanguage(GlobalDefines.Instance.GAME_LANGUAGE);
		}
		
		if(GlobalDefines.Instance.GAME_STATUS == GameStatus.Demo)
			bgDemo.Hide(false);
		
		UIManager.instance.blockInput = true;
		StartCoroutine(WaitAWhileForBGMReady());
	}
	
	IEnumerator WaitAWhileForBGMReady()
	{
		yield return new WaitForSeconds(2);
		
		UIManager.instance.blockInput = false;
		CustomCursor.HideCursor(false);
		Resources.UnloadUnusedAssets();
	}
	
	IEnumerator LoadImage()
	{
		logoTexture = new WWW("file://" + Application.streamingAssetsPath + "/Logo/Publisher_Small.png");
        yield return logoTexture;
	}
	
	IEnumerator LoadSurveyData()
	{
		WWW www = new WWW("file://" + Application.streamingAssetsPath + "/Survey.txt");
		yield return www;
	
		GlobalDefines.Instance.SURVEY_PATH = www.text;
		UIManager.instance.blockInput = false;
	}

	
	void CheckMovie()
	{
		for(int k=0; k<movieBtn.Length; k++)
		{
			movieBtn[k].SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		
		if(_GameSaveLoad._GameData.Count > 0 && _GameSaveLoad.GameData().triggerDialogHansForSoupScene33 && !_GameSaveLoad.GameData().isAlreadyPlayMovieOldButler)
		{
			_GameSaveLoad.GameData().isAlreadyPlayMovieOldButler = true;
			_GameSaveLoad.Save();
		}
		
		for(int i=0; i<movieBtn.Length; i++)
		{
			switch(i)
			{
			case 0:
				movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case 1:
				if(_GameSaveLoad.GameData().lastScene != string.Empty)
					movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case 2:
				if(_GameSaveLoad.GameData().isAlreadyPlayMovieOldButler)
					movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case 3:
				if(_GameSaveLoad.GameData().triggerDialogHansForSoupScene33)
					movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case 4:
				if(_GameSaveLoad.GameData().triggerAnnie1FlashBackScene40)
					movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case 5:
				if(_GameSaveLoad.GameData().udPlayMovieScene48 != string.Empty)
					movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case 6:
				if(_GameSaveLoad.GameData().isAlreadyPlayMovieTheFact)
					movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case 7:
				if(_GameSaveLoad.GameData().isAlreadyPlayMovieEnding1)
					movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			case 8:
				if(_GameSaveLoad.GameData().isAlreadyPlayMovieEnding2)
					movieBtn[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
				break;
			}
			movieBtn[i].SetValueChangedDelegate(CheckMovieToPlay);
			
			//First time player and no data.
			if(_GameSaveLoad._GameData.Count == 0)
			{
				break;
			}
		}
	}
	
	void CheckMovieToPlay(IUIObject obj)
	{
		GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = obj.name;
		GlobalDefines.Instance.TEMP_IN_SCENE = "PlayMovie";
		UIManager.instance.blockInput = true;
		sequence = 150;
	}
	
	void SwapBackground()
	{
		if(GlobalDefines.Instance.IS_LOADING)
			return;
		
		fading = true;
		fade = FadeSprite.Do(bgRandom[int.Parse(Module.GetItemPos(listBGRandom, idxBGRandom+1))], 
				EZAnimation.ANIM_MODE.To,                                            // animation mode
				new Color(1f, 1f,1f, 0f),                                   		 // to what?
				EZAnimation.linear,             		 // animation style
			  	2,                                                        	 		 // duration
			  	0,                                                        	 		 // delay
			  	null, FadeCompleted);
	}
	
	void FadeCompleted(EZAnimation anim)
	{
		anim.nullifySprite();
		
		if(GlobalDefines.Instance.IS_LOADING)
			return;
		
		for(int i=0; i<bgRandom.Count; i++)
		{
			if(i != System.Convert.ToInt32(Module.GetItemPos(listBGRandom, idxBGRandom+1)))
			{
				if(GlobalDefines.Instance.IS_LOADING)
					return;
				bgRandom[i].SetDrawLayer(bgRandom[i].drawLayer+1);
			}
		}
		
		if(GlobalDefines.Instance.IS_LOADING)
			return;
		
		bgRandom[int.Parse(Module.GetItemPos(listBGRandom, idxBGRandom+1))].SetDrawLayer(bgRandom.Count-1-bgRandom[int.Parse(Module.GetItemPos(listBGRandom, idxBGRandom+1))].drawLayer);
		bgRandom[int.Parse(Module.GetItemPos(listBGRandom, idxBGRandom+1))].SetColor(new Color(1, 1, 1, 1));
		idxBGRandom = (idxBGRandom + 1)%bgRandom.Count;
		
		if(!IsInvoking("SwapBackground"))
			Invoke("SwapBackground", delayToSwap);
		
		fading = false;
	}
	
	/// <summary>
	/// Focus the text field.
	/// </summary>
	public void FocusTextField()
	{
		UIManager.instance.FocusObject = newPlayerTextField;
	}
	
	void SetGameLevel(IUIObject obj)
	{
		if(obj.name == "Normal")
		{
			GlobalDefines.Instance.GAME_LEVEL = GameLevel.normal;
			normalMode.controlIsEnabled = false;
			hardMode.controlIsEnabled = true;
		}
		else
			if(obj.name == "Hard")
			{
				GlobalDefines.Instance.GAME_LEVEL = GameLevel.hard;
				normalMode.controlIsEnabled = true;
				hardMode.controlIsEnabled = false;
			}
	}
	
	void SaveGameLevel(IUIObject obj)
	{
		if(GlobalDefines.Instance.GAME_LEVEL == GameLevel.normal)
			_GameSaveLoad.GameData().gameLevel = 0;
		else
			if(GlobalDefines.Instance.GAME_LEVEL == GameLevel.hard)
				_GameSaveLoad.GameData().gameLevel = 1;
		
		_GameSaveLoad.Save();
		
		LoadScene();
	}
	
	// Display user's name.
	IEnumerator WaitShowUserName()
	{
		yield return new WaitForSeconds(1.6f);
		
		GlobalDefines.Instance.ENTER_NAME_STATE = EnterNameState.onNewPlayer;
		txtField.Text = "Jessica" + (GlobalDefines.Instance.USER_NAME.Count() + 1);
	}

	public void OnNewPlayer()
	{
	}
	
	public void CallMovies()
	{
		CheckMovie();
		moviePanel.BringIn();
	}
	
	public void CloseMovies()
	{
		moviePanel.Dismiss();
	}
	
	public void CheckUserName()
	{
		if(GlobalDefines.Instance.LAST_USER_INDEX == -1)
		{
			GlobalDefines.Instance.ENTER_NAME_STATE = EnterNameState.onPlay;
			playField.Text = "Jessica" + (GlobalDefines.Instance.USER_NAME.Count() + 1);
			UIManager.instance.FocusObject = playField;
			mainPanel.StartTransition("Dismiss Forward");
			enterName.BringIn();
		}
		else
			if(_GameSaveLoad.GameData().lastScene == string.Empty)
			{
				ShowGameLevel();
			}
			else
				LoadScene();
	}
	
	public void CancelPlay()
	{
		enterName.StartTransition("Dismiss Forward");
		mainPanel.StartTransition("Bring In Forward");
	}
	
	public void CallOptions()
	{
		GlobalDefines.Instance.OPTION_STATE = OptionState.onMainMenu;
		
		Resolution res = Screen.currentResolution;
		
		if(res.height > res.width && !GlobalDefines.Instance.ALREADY_SHOW_NO_SUPPORT_FULLSCREEN)
		{
				GlobalDefines.Instance.ALREADY_SHOW_NO_SUPPORT_FULLSCREEN = true;
				Instantiate(Resources.Load("Potrait/NoFullScreen",typeof(UIButton)));
		}
		
		if(GlobalDefines.Instance.SCREEN_WIDTH <= 1024 || GlobalDefines.Instance.SCREEN_HEIGHT <= 800)
		{
			if(!GlobalDefines.Instance.IS_NO_WINDOW_MODE)
			{
				GlobalDefines.Instance.IS_NO_WINDOW_MODE = true;
				Instantiate(Resources.Load("NoWindow"));
			}
		}
	}
	
	public void OnEnterNameInvalid()
	{
		UIManager.instance.FocusObject = txtField;
		mainMenu.MoveBack();
	}
	
	public void OnEditName()
	{
		GlobalDefines.Instance.ENTER_NAME_STATE = EnterNameState.onEditName;
		txtField.Text = _GameSaveLoad.GameData().userName;
		UIManager.instance.FocusObject = txtField;
	}
	
	public void ShowGameLevel()
	{
		gameLevelPanel.BringIn();
	}
	
	public void LoadScene()
	{
		if(IsInvoking("SwapBackground"))
    		CancelInvoke();
		
		UIManager.instance.blockInput = true;
		sequence = 150;
	}
	
	void CheckCredit(IUIObject obj)
	{
		if(IsInvoking("SwapBackground"))
    		CancelInvoke();
		
		UIManager.instance.blockInput = true;
		sequence = 250;
	}
	
	public void Quit()
	{
		Instantiate(Resources.Load("ExitGame"));
	}
	
	void WaitAWhile()
	{
		sequence = 10;
	}
	
	void OnApplicationQuit()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		#if UNITY_EDITOR || UNITY_STANDALONE_OSX || UNITY_STANDALONE_WIN
		if(Application.platform == RuntimePlatform.OSXPlayer && !GlobalDefines.Instance.CHEAT_MODE && Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.M) && Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.X) && Input.GetKeyDown(KeyCode.I))
		{
			activatedCheatSfx.Play();
			GlobalDefines.Instance.CHEAT_MODE = true;
		}
		
		if(GlobalDefines.Instance.CHEAT_MODE)
		{
			if(GlobalDefines.Instance.CHEAT_ACTIVATED)
			{
				if(Input.GetKeyUp(GlobalDefines.Instance.CHEAT_INSERT))
				{
					GlobalDefines.Instance.CHEAT_ACTIVATED = false;
				}
			}
			else
				if(Input.GetKeyUp(GlobalDefines.Instance.CHEAT_INSERT))
				{
					GlobalDefines.Instance.CHEAT_ACTIVATED = true;
				}
		}
		
		#endif
	}
	
	void OnGUI()
	{
		GUI.color = new Color(alphaFadeValue, alphaFadeValue, alphaFadeValue, alphaFadeValue);
      	GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture, ScaleMode.StretchToFill);
		
		switch(sequence)
		{
		case 0:
			Invoke("WaitAWhile", 1);
			sequence = 5;
			break;
		case 5:
			break;
		case 10:
			
			alphaFadeValue = Mathf.Clamp01(alphaFadeValue - Time.deltaTime / fadeTime);
			
			if(alphaFadeValue == 0)
			{
				GUI.enabled = false;
				sequence = 100;
			}
			
			break;
		case 100:
			// Nothing to do, wait.
			break;
		case 150:
			alphaFadeValue = Mathf.Clamp01(alphaFadeValue + Time.deltaTime / fadeTime);
			
			if(alphaFadeValue >= 1)
			{
				sequence = 200;
			}
			break;
		case 200:
			
			if(!fading)
			{
			
				UIManager.instance.blockInput = false;
				if(GlobalDefines.Instance.TEMP_IN_SCENE == "PlayMovie")
				{
					CustomCursor.HideCursor(true);
					Application.LoadLevel("FlashBack");
				}
				else
				{
					GlobalDefines.Instance.IS_LOADING = true;
					GlobalDefines.Instance.GAME_MODE = GameMode.onGame1;
					CustomCursor.HideCursor(true);
					Application.LoadLevel("Loading");
				}
			}
			
			break;
		case 250:
			alphaFadeValue = Mathf.Clamp01(alphaFadeValue + Time.deltaTime / fadeTime);
			
			if(alphaFadeValue >= 1)
			{
				sequence = 300;
			}
			break;
		case 300:
			
			if(!fading)
			{
				UIManager.instance.blockInput = false;
				CustomCursor.HideCursor(true);
				Application.LoadLevel("Credits");
			}
			
			break;
		}
	}
}
