/*
 * Base behaviour for game scenes and mini-games: it connects the scene's UI buttons to handlers
 * for the cursor, pop-ups, item pickup and scene changes, and leaves scene-specific work to
 * virtual methods such as LoadLevel(string), DropEvent and SetCursorOrShowTextMode. Awake and
 * Start find or create the shared "User Interface" object, and every handler then uses its text
 * boxes, cameras and controller. When gameLevel is 0, HintSystem.itemList entries for the current
 * scene are collected into string lists and replayed as timed sparkle particles, with a separate
 * set for the open pop-up. A scene change runs LoadLevel(IUIObject), then a screen capture or a
 * black fade, then LoadNow. Update drives the mini-game help overlays and pauses hint recharge
 * during tutorials.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Much of the logic reads transform.parent.parent.name (for example "Scene 56" or "MiniGame Soup")
/// to pick scene-specific behaviour, so the component must sit exactly two levels below the scene
/// root object.
/// </summary>
public class SceneBase : MonoBehaviour {
	// in Inspector
	public Texture2D whiteTexture;
	public UIButton background;				// background scene
	public UIButton[] nextLocation;		// the changeable scene must be attached in here IN Inspector
	public UIButton[] popUp;					// the popUp image
	public UIButton[] itemToGet;				// item that will be got with click
	public UIButton preventClick;			// use for prevent click
	public UIButton[] closePopUp;				// close button of PopUp
	public GameObject[] effect;				// effect at scenes
	public AudioSource ambienceSFX;			// the ambience SFX at scene (if any)
	public ParticleEmitter[] popUpParticle;		// the appear particle in popUp
	public UIButton[] clickUnusedEvent;		// if player dragging something and click these buttons, do nothing
	public ParticleEmitter[] particleMGFinished;	// the particle on minigame after finished
	
	// protected
	protected UIPanelManager popUpManager;
	protected UIPanel popUpPanel;
	protected UIButton itemToGetNow;
	protected UIButton[] popUpButton;
	protected Camera mainCam;
	protected DepthOfFieldScatter interactCam;
	protected UIController userInterface;
	protected UserInterface interfaceController;
	protected TextBox showText;
	protected LabelItem showLabel;
	protected Comment showComment;
	protected StaticComment showStaticComment;
	/// <summary>
	/// Frame read back in GrabAndLoadRenderTexture and shown on the interface's capture texture
	/// while the next scene loads.
	/// </summary>
	protected Texture2D captureScreenShot;
	protected WWW www;	//data retrieval
	protected float alphaFadeValue;
	[HideInInspector] public string loadName = string.Empty;
	protected float fadeTime = 3;
	protected int width;
	protected int height;
	protected int sequence;	// use for next sequence
	/// <summary>
	/// Keeps the value last passed to LoadLevel(obj, bool); while true, LoadLevel(IUIObject) skips
	/// its normal-cursor check.
	/// </summary>
	protected bool forceLoadScene;	// load scene without dropping items
	/// <summary>
	/// True from ShowPopUp until ClosePopUp(IUIObject) or ForceClosePopUp; CancelInvokePopUpBlink
	/// restarts the scene sparkles only when it is false, so the closing code clears it first.
	/// </summary>
	protected bool onPopUp;
	
	/// <summary>
	/// Holds the number of the tutorial on screen (set by CallTutorial) or a follow-up code: 210
	/// and 230 chain to tutorials 2 and 8 after the fade-out, and 300 returns to 0. ChangeCursor
	/// restricts pointer input while it is 2, 5, 6 or 11.
	/// </summary>
	protected int sequenceTutorial;		// 0 default
	
	/// <summary>
	/// 100 while the first help overlay waits for a click in Update, otherwise 0; sequenceMGHelp2
	/// uses 200 for the second overlay in the same way.
	/// </summary>
	protected int sequenceMGHelp;
	protected int sequenceMGHelp2;
	
	protected UIButton bgTuto;	// the transparent BG for tutorial
	protected UIButton okTuto;
	protected UIButton skipTuto;
	
	protected bool pauseHint;		// pause hint for Scene 4
	
	protected AnimateScale animBGTuto14;	// Animating for BGTuto14
	
	/// <summary>
	/// Scene root captured by LoadLevel(IUIObject) just before a scene change starts.
	/// </summary>
	protected GameObject destroyScene;	// for unload unused assets
	
	/// <summary>
	/// String list of indices into HintSystem.itemList, built by CheckForPosBlink; the N-th entry
	/// is read by CalculateAndShowBlinkN.
	/// </summary>
	protected string listIdxBlink = string.Empty;
	/// <summary>
	/// Names of pop-up buttons already queued for sparkling, so several hint entries behind one
	/// pop-up produce only one sparkle timer.
	/// </summary>
	protected string listPopUpBlink = string.Empty;
	/// <summary>
	/// Indices into HintSystem.itemList for items inside the open pop-up; entry N feeds
	/// CalculateAndShowPopUpBlinkN.
	/// </summary>
	protected string listPopUpIdxBlink = string.Empty;
	protected ParticleEmitter blinkParent;	
	/// <summary>
	/// Random.Range with int arguments never returns the upper bound, so with 2 and 5 the first
	/// sparkle delay is 2, 3 or 4 seconds.
	/// </summary>
	protected int minBlinkShowTime = 2;		// set minimal seconds (can change this value at Scene inspector)
	protected int maxBlinkShowTime = 5;		// set maximum seconds (can change this value at Scene inspector)
	/// <summary>
	/// Name of the button that opened the current pop-up; ForceClosePopUp leaves the pop-up open
	/// when it is asked to close this same name.
	/// </summary>
	protected string whichPopUp = string.Empty;
	
	/// <summary>
	/// While true, neither Start nor CheckForPosBlink schedules scene sparkle timers.
	/// </summary>
	protected bool isMainCamAnimating;
	
	/// <summary>
	/// Nesting count for DisableBack and EnableBack; the bottom location button is shown again only
	/// when the count drops below 1.
	/// </summary>
	protected int countHogLock;
	
	/// <summary>
	/// Awake runs before any Start, so the first scene to wake sets the flag and makes sure an
	/// object named "User Interface" exists. If that object is missing, GetComponent is called on
	/// null and throws, and the catch instead loads the prefab from Resources. The catch renames
	/// the copy, because Instantiate adds "(Clone)" and later GameObject.Find calls look for the
	/// exact name.
	/// </summary>
	private void Awake()
	{
		if (!GlobalDefines.Instance.CREATE_INTERFACE)
		{
			GlobalDefines.Instance.CREATE_INTERFACE = true;
			try
			{
				userInterface = GameObject.Find("User Interface").GetComponent<UIController>();
			}
			catch (Exception e)
			{
				// The exception is ignored; a missing object is the expected way into the
				// fallback.
				e.ToString();
				userInterface = Instantiate(Resources.Load("User Interface", typeof(UIController))) as UIController;
				userInterface.name = "User Interface";
			}
		}
	}
	
	private void ShowBlinkParticle()
	{
	}
	
	/// <summary>
	/// Order matters here. References to the shared interface components come first, because every
	/// later step and handler uses them. PreviousScene runs before SetGameMode, which reads
	/// GlobalDefines PREVIOUS_SCENE. The button delegates are attached before the interface is
	/// brought in.
	/// </summary>
	public void Start()
	{
		// Awake leaves CREATE_INTERFACE true, so in the code shown this lookup always runs. It
		// fills userInterface in scenes whose Awake skipped the assignment because an earlier
		// scene had already set the flag.
		if (GlobalDefines.Instance.CREATE_INTERFACE)
			userInterface = GameObject.Find("User Interface").GetComponent<UIController>();
		// Resets shared camera effects: no double-vision displacement and no blur when the scene
		// starts.
		userInterface.mainCam.GetComponent<CC_DoubleVision>().displace = Vector3.zero;
		userInterface.mainCam.GetComponent<BlurEffect>().enabled = false;
		interfaceController = userInterface.GetComponentInChildren(typeof(UserInterface)) as UserInterface;
		// The grab camera stays off until LoadLevel(IUIObject) turns it on for the capture before
		// a scene change.
		interfaceController.screenGrabCam.enabled = false;
		showText = userInterface.GetComponentInChildren(typeof(TextBox)) as TextBox;
		showComment = userInterface.GetComponentInChildren(typeof(Comment)) as Comment;
		showStaticComment = userInterface.GetComponentInChildren(typeof(StaticComment)) as StaticComment;
		showLabel = userInterface.GetComponentInChildren(typeof(LabelItem)) as LabelItem;
		mainCam = userInterface.mainCam;
		PreviousScene();
		SetGameMode();
		
		// Records the previous scene name as the saved last scene, but only when a last scene
		// already exists and the name is not "Scene 1"; BlinkNextLocation treats an empty
		// lastScene as a first visit.
		if (_GameSaveLoad.GameData().lastScene != string.Empty && GlobalDefines.Instance.PREVIOUS_SCENE != "Scene 1")
		{
			_GameSaveLoad.GameData().lastScene = GlobalDefines.Instance.PREVIOUS_SCENE;
			_GameSaveLoad.Save();
		}
		
		// delegate
		for (int i = 0; i < popUp.Length; i++)
		{
			// Pop-up openers get hover handling and open on click. OnDisable removes these same
			// delegates, so any change here must be mirrored there.
			popUp[i].SetInputDelegate(ChangeCursor);
			popUp[i].SetValueChangedDelegate(ShowPopUp);
		}
		for (int i = 0; i < itemToGet.Length; i++)
		{
			// Pickup buttons switch to the item cursor on hover. GetItem removes both delegates
			// after a pickup, so the same button cannot fire again.
			itemToGet[i].SetInputDelegate(ChangeToGetCursor);
			itemToGet[i].SetValueChangedDelegate(GetItem);
		}
		if (preventClick != null)
		{
			preventClick.SetInputDelegate(ChangeCursor);
		}
		for (int i = 0; i < closePopUp.Length; i++)
		{
			closePopUp[i].SetValueChangedDelegate(ClosePopUp);
		}
		
		// Only roots whose name contains "Scene" change the ambience; mini-game roots keep
		// whatever ambience is already playing.
		if (transform.parent.parent.name.Contains("Scene"))
			StartCoroutine(LoadAmbience());    // load ambience
		
		for (int i = 0; i < effect.Length; i++)
			effect[i].gameObject.SetActiveRecursively(true);
		
		// Attaches the location buttons and shows the cursor; an override can add more buttons,
		// and RemoveDelegate must undo them.
		SetDelegate();
		
		interfaceController.beginBringInUI = true;
		for (int i = 0; i < clickUnusedEvent.Length; i++)
		{
			// These buttons only hide the comment when the pointer leaves, and they run
			// ClickEvent, which is empty in this class.
			clickUnusedEvent[i].SetInputDelegate(CheckOverDisableComment);
			clickUnusedEvent[i].SetValueChangedDelegate(ClickEvent);
		}
		// Each check below calls HintSystem.RemoveThisHint with a key of the form
		// scene,item,pop-up once the save data shows that step is done.
		if (_GameSaveLoad.GameData().itemState.doorKnob.itemState == ItemState.Used1 && _GameSaveLoad.GameData().itemState.bulb.itemState == ItemState.Used2
			&& !_GameSaveLoad.GameData().alreadyGotBulbForLampScene62)
		{
			// The saved flag makes this block run once per save game; most of the later checks
			// have no such flag and run on every Start.
			_GameSaveLoad.GameData().alreadyGotBulbForLampScene62 = true;
			_GameSaveLoad.Save();
			HintSystem.RemoveThisHint("Scene 19,Light,PopUp ToiletLamp");
		}
		
		if (_GameSaveLoad.GameData().finishMGThrowingCrow && _GameSaveLoad.GameData().triggerPocketWatchFallScene10 && !_GameSaveLoad.GameData().isFinishedMGCrowForHint)
		{
			HintSystem.RemoveThisHint("Scene 10,MG_ThrowingCrow,");
			_GameSaveLoad.GameData().isFinishedMGCrowForHint = true;
			_GameSaveLoad.Save();
		}
		
		if (_GameSaveLoad.GameData().itemState.flashlightWithBatteries.itemState == ItemState.Used1 || _GameSaveLoad.GameData().itemState.flashlightWithBatteries.itemState == ItemState.Used2)
		{
			HintSystem.RemoveThisHint("Scene 47,BG_CemeteryPost,");
		}
		
		if (_GameSaveLoad.GameData().itemState.superGlue.itemState == ItemState.Used2)
		{
			HintSystem.RemoveThisHint("Scene 40,chiselblade,PopUp BedAnnie");
		}
		// Either of these two save states removes the same Scene 40 hint.
		if (_GameSaveLoad.GameData().udGeserBantalScene40)
		{
			HintSystem.RemoveThisHint("Scene 40,chiselblade,PopUp BedAnnie");
		}
		
		if (_GameSaveLoad.GameData().itemState.musicsheet1.itemState == ItemState.Used2)
		{
			HintSystem.RemoveThisHint("Scene 21,tuts3,PopUp PianoOffice");
		}
		
		if (_GameSaveLoad.GameData().itemState.bulb2.itemState != ItemState.Remained)
		{
			HintSystem.RemoveThisHint("Scene 47,BackBulb,PopUp Bulb");
		}
		
		// The four Scene 50 hints are removed one by one as each board, or the box, reaches Used1.
		if (_GameSaveLoad.GameData().itemState.board3.itemState == ItemState.Used1)
			HintSystem.RemoveThisHint("Scene 50,hint1,");
		if (_GameSaveLoad.GameData().itemState.board4.itemState == ItemState.Used1)
			HintSystem.RemoveThisHint("Scene 50,hint2,");
		if (_GameSaveLoad.GameData().itemState.board5.itemState == ItemState.Used1)
			HintSystem.RemoveThisHint("Scene 50,hint3,");
		if (_GameSaveLoad.GameData().itemState.box.itemState == ItemState.Used1)
			HintSystem.RemoveThisHint("Scene 50,hint4,");
		
		if (_GameSaveLoad.GameData().itemState.dullaxe.itemState != ItemState.Remained)
		{
			HintSystem.RemoveThisHint("Scene 29,dullaxe,PopUp Axe");
		}
		
		// Scene sparkles are scheduled after the first frame by CheckBlink, and not at all while
		// the main camera is animating.
		if (!isMainCamAnimating)
			StartCoroutine (CheckBlink ());
	}
	
	/// <summary>
	/// Draws attention to the usable exits. It waits 15 seconds on a first visit (empty lastScene)
	/// or 5 seconds otherwise, then fades each qualifying location button in and out three times,
	/// one second per fade. It skips null entries, buttons named "Skip" or "Back", and buttons
	/// whose BoxCollider is disabled. Nothing happens if a mini-game is running when the wait ends.
	/// </summary>
	private IEnumerator BlinkNextLocation()
	{
		if (_GameSaveLoad.GameData().lastScene == string.Empty)
			yield return new WaitForSeconds(15f);
		else
			yield return new WaitForSeconds(5f);
		if (GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame)
		{
			for (int i = 0; i < nextLocation.Length; i++)
			{
				if (nextLocation[i] != null)
				{
					if (nextLocation[i].name != "Skip"
						&& nextLocation[i].name != "Back"
						&& nextLocation[i].GetComponent<BoxCollider>().enabled)
					{	
						// Puts the button in its hover state before the first fade.
						nextLocation[i].SetControlState(UIButton.CONTROL_STATE.OVER);
						// Fades in from alpha 0 to 1 over 1 second with no delay; nullSprite is
						// the completion callback and calls nullifySprite on the finished
						// animation.
						FadeSpriteAlpha.Do(nextLocation[i],
						                   EZAnimation.ANIM_MODE.FromTo,
						                   new Color (1, 1, 1, 0),
						                   new Color (1, 1, 1, 1),
						                   EZAnimation.linear,
						                   1f,
						                   0f,
						                   null, nullSprite);
					}
				}
			}
			// Each wait matches the 1-second fade, so every fade starts as the previous one ends:
			// in, out, in, out, in, out.
			yield return new WaitForSeconds(1f);	// next fade alpha
			for (int i = 0; i < nextLocation.Length; i++)
			{
				if (nextLocation[i] != null)
				{
					if (nextLocation[i].name != "Skip"
						&& nextLocation[i].name != "Back"
						&& nextLocation[i].GetComponent<BoxCollider>().enabled)
					{	
						// Fades back out from alpha 1 to 0 with the same timing.
						FadeSpriteAlpha.Do(nextLocation[i],
						                   EZAnimation.ANIM_MODE.FromTo,
						                   new Color (1, 1, 1, 1),
						                   new Color (1, 1, 1, 0),
						                   EZAnimation.linear,
						                   1f,
						                   0f,
						                   null, nullSprite);
					}
				}
			}
			yield return new WaitForSeconds(1f);	// next fade alpha
			for (int i = 0; i < nextLocation.Length; i++)
			{
				if (nextLocation[i] != null)
				{
					if (nextLocation[i].name != "Skip"
						&& nextLocation[i].name != "Back"
						&& nextLocation[i].GetComponent<BoxCollider>().enabled)
					{	
						FadeSpriteAlpha.Do(nextLocation[i],
						                   EZAnimation.ANIM_MODE.FromTo,
						                   new Color (1, 1, 1, 0),
						                   new Color (1, 1, 1, 1),
						                   EZAnimation.linear,
						                   1f,
						                   0f,
						                   null, nullSprite);
					}
				}
			}
			yield return new WaitForSeconds(1f);	// next fade alpha
			for (int i = 0; i < nextLocation.Length; i++)
			{
				if (nextLocation[i] != null)
				{
					if (nextLocation[i].name != "Skip"
						&& nextLocation[i].name != "Back"
						&& nextLocation[i].GetComponent<BoxCollider>().enabled)
					{	
						FadeSpriteAlpha.Do(nextLocation[i],
						                   EZAnimation.ANIM_MODE.FromTo,
						                   new Color (1, 1, 1, 1),
						                   new Color (1, 1, 1, 0),
						                   EZAnimation.linear,
						                   1f,
						                   0f,
						                   null, nullSprite);
					}
				}
			}
			yield return new WaitForSeconds(1f);	// next fade alpha
			for (int i = 0; i < nextLocation.Length; i++)
			{
				if (nextLocation[i] != null)
				{
					if (nextLocation[i].name != "Skip"
						&& nextLocation[i].name != "Back"
						&& nextLocation[i].GetComponent<BoxCollider>().enabled)
					{	
						FadeSpriteAlpha.Do(nextLocation[i],
						                   EZAnimation.ANIM_MODE.FromTo,
						                   new Color (1, 1, 1, 0),
						                   new Color (1, 1, 1, 1),
						                   EZAnimation.linear,
						                   1f,
						                   0f,
						                   null, nullSprite);
					}
				}
			}
			yield return new WaitForSeconds(1f);	// next fade alpha
			for (int i = 0; i < nextLocation.Length; i++)
			{
				if (nextLocation[i] != null)
				{
					if (nextLocation[i].name != "Skip"
						&& nextLocation[i].name != "Back"
						&& nextLocation[i].GetComponent<BoxCollider>().enabled)
					{	
						FadeSpriteAlpha.Do(nextLocation[i],
						                   EZAnimation.ANIM_MODE.FromTo,
						                   new Color (1, 1, 1, 1),
						                   new Color (1, 1, 1, 0),
						                   EZAnimation.linear,
						                   1f,
						                   0f,
						                   null, nullSprite);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waiting to the end of the first frame lets the Start methods of that frame run before
	/// CheckForPosBlink tests which buttons are hidden.
	/// </summary>
	private IEnumerator CheckBlink ()
	{
		yield return new WaitForEndOfFrame ();
		if (_GameSaveLoad.GameData().gameLevel == 0)
			CheckForPosBlink();
	}
	
	/// <summary>
	/// On pointer movement, calls CustomCursor.HideCursor(true) whenever the no-argument
	/// HideCursor() returns false.
	/// </summary>
	public void CheckCursorIsHidden(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE && !CustomCursor.HideCursor())
			CustomCursor.HideCursor(true);
	}
	
	/// <summary>
	/// Rebuilds the scene sparkle lists from scratch. Each HintSystem.itemList entry whose first
	/// field equals the current scene is considered; its third field names a pop-up button and its
	/// second names the item. Entries with a pop-up sparkle on the pop-up button, once per pop-up,
	/// and entries without one sparkle on the item. Hidden buttons are skipped. Timers already
	/// running are not cancelled here.
	/// </summary>
	private void CheckForPosBlink()
	{	
		if (_GameSaveLoad.GameData().gameLevel == 0 && 
			GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && 
			GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame)
		{
			listIdxBlink = string.Empty;
			listPopUpBlink = string.Empty;
			UIButton itemBlink = null;
			
			for (int i = 0; i < HintSystem.itemList.Count; ++i)
			{	
				// GetItemPos(1) is compared with the scene name, so that field holds the scene of
				// the hint entry.
				if (GlobalDefines.Instance.PREVIOUS_SCENE == HintSystem.itemList[i].GetItemPos(1))
				{
					if (HintSystem.itemList[i].GetItemPos(3) != string.Empty)		
					{
						// Pop-up entries naming "Hut Door", and every pop-up entry while the level
						// "MiniGame Window" is loaded, add nothing to the lists.
						if (HintSystem.itemList[i].GetItemPos(3) != "Hut Door" &&
							Application.loadedLevelName != "MiniGame Window")
						{
							itemBlink = GameObject.Find(HintSystem.itemList[i].GetItemPos(3)).GetComponent<UIButton>();
							// CheckItem returning -1 means the pop-up name is not yet in
							// listPopUpBlink, so each pop-up is added once, with the index of its
							// first matching entry.
							if (!itemBlink.IsHidden() && itemBlink.name.CheckItem(listPopUpBlink) == -1)
							{
								listIdxBlink = listIdxBlink.AddItem(i.ToString());
								listPopUpBlink = listPopUpBlink.AddItem(itemBlink.name);
							}
							else
							{
								if (itemBlink.name == "Hut Door")
								{
									listIdxBlink = listIdxBlink.AddItem(i.ToString());
									listPopUpBlink = listPopUpBlink.AddItem(itemBlink.name);
								}
							}
						}
					}
					else
					{
						try 
						{
							// Find returns null for a missing object and GetComponent then throws;
							// the catch turns that into a null itemBlink so the entry is skipped.
							itemBlink = GameObject.Find(HintSystem.itemList[i].GetItemPos(2)).GetComponent<UIButton>();
						}
						catch (Exception e)
						{
							e.ToString();
							itemBlink = null;
						}
						if (itemBlink != null)
						{
							if (!itemBlink.IsHidden())
							{
								listIdxBlink = listIdxBlink.AddItem(i.ToString());
							}
						}
					}
				}
			}
			int randomShowTime = 0;
			// One timer per collected index: timer N calls CalculateAndShowBlinkN, which reads the
			// N-th entry of listIdxBlink.
			if (!isMainCamAnimating)
			{
				for (int i = 0; i < listIdxBlink.GetItemCount(); ++i)
				{
					// Example: with the range 2 to 5, a first delay of 3 gives a repeat interval
					// of 3 or 4 seconds, so the interval is never shorter than the first delay.
					randomShowTime = UnityEngine.Random.Range(minBlinkShowTime, maxBlinkShowTime);
					InvokeRepeating("CalculateAndShowBlink" + (i + 1).ToString(),
						randomShowTime, UnityEngine.Random.Range(randomShowTime, maxBlinkShowTime));
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns one sparkle at the first collected hint target: the pop-up button if the entry names
	/// one, otherwise the item. Rear Glass and brokenRearGlass get an offset of +60, +130, Hut Door
	/// gets +10, -80, and every other target uses its own position. Particles are placed at z 100.
	/// Nothing spawns while a mini-game runs or when the target object is not found.
	/// </summary>
	private void CalculateAndShowBlink1()
	{	
		// An empty list means CheckForPosBlink collected no entry, so nothing spawns.
		if (listIdxBlink != string.Empty)
		{
			if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
				return;
			GameObject itemBlink = null;
			// The entry's third field (pop-up) takes precedence over its second (item), which
			// matches how CheckForPosBlink chose what to record.
			if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(1))].GetItemPos(3) != string.Empty)		// item name or pos name
			{
				itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(1))].GetItemPos(3));
			}
			else
			{
				itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(1))].GetItemPos(2));
			}
			if (itemBlink != null)
			{
				if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
					Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
				else if (itemBlink.name == "Hut Door")
					Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
				else
					Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
			}
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the second collected index; the second timer runs it.
	/// </summary>
	private void CalculateAndShowBlink2()
	{
		GameObject itemBlink = null;
		
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(2))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(2))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(2))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the third collected index.
	/// </summary>
	private void CalculateAndShowBlink3()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(3))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(3))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(3))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the fourth collected index.
	/// </summary>
	private void CalculateAndShowBlink4()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(4))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(4))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(4))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the fifth collected index.
	/// </summary>
	private void CalculateAndShowBlink5()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(5))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(5))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(5))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the sixth collected index.
	/// </summary>
	private void CalculateAndShowBlink6()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(6))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(6))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(6))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the seventh collected index.
	/// </summary>
	private void CalculateAndShowBlink7()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(7))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(7))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(7))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the eighth collected index.
	/// </summary>
	private void CalculateAndShowBlink8()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(8))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(8))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(8))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the ninth collected index.
	/// </summary>
	private void CalculateAndShowBlink9()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(9))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(9))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(9))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the tenth collected index.
	/// </summary>
	private void CalculateAndShowBlink10()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(10))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(10))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(10))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowBlink1, for the eleventh collected index.
	/// </summary>
	private void CalculateAndShowBlink11()
	{
		GameObject itemBlink = null;
		if (GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame)
			return;
		if (HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(11))].GetItemPos(3) != string.Empty)		// item name or pos name
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(11))].GetItemPos(3));
		}
		else
		{
			itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listIdxBlink.GetItemPos(11))].GetItemPos(2));
		}
		if (itemBlink != null)
		{
			if (itemBlink.name == "Rear Glass" || itemBlink.name == "brokenRearGlass")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 60, itemBlink.transform.position.y + 130, 100), Quaternion.identity);
			else if (itemBlink.name == "Hut Door")
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x + 10, itemBlink.transform.position.y - 80, 100), Quaternion.identity);
			else
				Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 100), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Stops the scene sparkle timers by method name; CancelInvoke has no effect for a name with no
	/// pending invoke.
	/// </summary>
	public void CancelInvokeBlink()
	{
		for (int i = 0; i < 12; ++i)
		{
			CancelInvoke("CalculateAndShowBlink" + (i + 1).ToString());
		}
	}
	
	/// <summary>
	/// Stops the pop-up sparkle timers, then starts the scene sparkles again unless a pop-up is
	/// still open.
	/// </summary>
	public void CancelInvokePopUpBlink()
	{
		for (int i = 0; i < 8; ++i)
		{
			CancelInvoke("CalculateAndShowPopUpBlink" + (i + 1).ToString());
		}
		if (!onPopUp)
			CheckForPosBlink ();
	}
	
	/// <summary>
	/// Expects a pop-up manager name and removes its last 8 characters, the length of " Manager":
	/// "PopUp Bulb Manager" becomes "PopUp Bulb", the pop-up name used in hint entries. A name
	/// shorter than 8 characters makes Substring throw.
	/// </summary>
	public void RefreshPopUpBlink(string name)
	{
		CancelInvokePopUpBlink();
		name = name.Substring(0, name.Length - 8);
		if (_GameSaveLoad.GameData().gameLevel == 0)
			CheckForPopUpPosBlink(name);
	}
	
	/// <summary>
	/// Cancels and rebuilds the scene sparkles; the rebuild is skipped when gameLevel is not 0 or
	/// GAME_MODE is onHOG.
	/// </summary>
	public void RefreshBlink()
	{
		CancelInvokeBlink();
		if (_GameSaveLoad.GameData().gameLevel == 0 && GlobalDefines.Instance.GAME_MODE != GameMode.onHOG)
		{
			CheckForPosBlink();
		}
	}
	
	/// <summary>
	/// Cancels the scene sparkles first, so only items inside the open pop-up sparkle. An entry
	/// qualifies when its scene matches and its third field equals popUpName. Its second field
	/// names the item, which must exist and be shown, and the item "tuts3" is always left out.
	/// Timers use the same random delay rule as the scene sparkles.
	/// </summary>
	private void CheckForPopUpPosBlink(string popUpName)
	{
		if (_GameSaveLoad.GameData().gameLevel == 0)
		{
			CancelInvokeBlink();
			listPopUpIdxBlink = string.Empty;
			UIButton itemBlink = null;
			
			for (int i = 0; i < HintSystem.itemList.Count; ++i)
			{	
				if (GlobalDefines.Instance.PREVIOUS_SCENE == HintSystem.itemList[i].GetItemPos(1) && HintSystem.itemList[i].GetItemPos(3) == popUpName)		// state same => BLINK!
				{
					try 
					{
						itemBlink = GameObject.Find(HintSystem.itemList[i].GetItemPos(2)).GetComponent<UIButton>();
					}
					catch (Exception e)
					{
						e.ToString();
						itemBlink = null;
					}
					if (itemBlink != null)
					{
						if (!itemBlink.IsHidden() && HintSystem.itemList[i].GetItemPos(2) != "tuts3")
						{
							listPopUpIdxBlink = listPopUpIdxBlink.AddItem(i.ToString());
						}
					}
				}
			}
			int randomShowTime = 0;
			for (int i = 0; i < listPopUpIdxBlink.GetItemCount(); ++i)
			{
				randomShowTime = UnityEngine.Random.Range(minBlinkShowTime, maxBlinkShowTime);
				InvokeRepeating("CalculateAndShowPopUpBlink" + (i + 1).ToString(),
					randomShowTime, UnityEngine.Random.Range(randomShowTime, maxBlinkShowTime));
			}
		}
	}
	
	/// <summary>
	/// Sparkles on the item of the first pop-up entry at z 0, unlike the scene sparkles at z 100;
	/// the item object must still exist when the timer fires.
	/// </summary>
	private void CalculateAndShowPopUpBlink1()
	{
		GameObject itemBlink = null;
		if (listPopUpIdxBlink.GetItemPos(1) != string.Empty)		
		{
		itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listPopUpIdxBlink.GetItemPos(1))].GetItemPos(2));
		Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 0), Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Same as CalculateAndShowPopUpBlink1, for the second pop-up entry.
	/// </summary>
	private void CalculateAndShowPopUpBlink2()
	{
		GameObject itemBlink = null;
		itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listPopUpIdxBlink.GetItemPos(2))].GetItemPos(2));
		Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 0), Quaternion.identity);
	}
	
	/// <summary>
	/// Same as CalculateAndShowPopUpBlink1, for the third pop-up entry.
	/// </summary>
	private void CalculateAndShowPopUpBlink3()
	{
		GameObject itemBlink = null;
		itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listPopUpIdxBlink.GetItemPos(3))].GetItemPos(2));
		Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 0), Quaternion.identity);
	}
	
	/// <summary>
	/// Same as CalculateAndShowPopUpBlink1, for the fourth pop-up entry.
	/// </summary>
	private void CalculateAndShowPopUpBlink4()
	{
		GameObject itemBlink = null;
		itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listPopUpIdxBlink.GetItemPos(4))].GetItemPos(2));
		Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 0), Quaternion.identity);
	}
	
	/// <summary>
	/// Same as CalculateAndShowPopUpBlink1, for the fifth pop-up entry.
	/// </summary>
	private void CalculateAndShowPopUpBlink5()
	{
		GameObject itemBlink = null;
		itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listPopUpIdxBlink.GetItemPos(5))].GetItemPos(2));
		Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 0), Quaternion.identity);
	}
	
	/// <summary>
	/// Same as CalculateAndShowPopUpBlink1, for the sixth pop-up entry.
	/// </summary>
	private void CalculateAndShowPopUpBlink6()
	{
		GameObject itemBlink = null;
		itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listPopUpIdxBlink.GetItemPos(6))].GetItemPos(2));
		Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 0), Quaternion.identity);
	}
	
	/// <summary>
	/// Same as CalculateAndShowPopUpBlink1, for the seventh pop-up entry.
	/// </summary>
	private void CalculateAndShowPopUpBlink7()
	{
		GameObject itemBlink = null;
		itemBlink = GameObject.Find(HintSystem.itemList[int.Parse(listPopUpIdxBlink.GetItemPos(7))].GetItemPos(2));
		Instantiate (Resources.Load ("Particles/Particle_item_PopUp"), new Vector3 (itemBlink.transform.position.x, itemBlink.transform.position.y, 0), Quaternion.identity);
	}
	
	/// <summary>
	/// Sets GAME_MODE to onHOG, stops the interface controller's coroutines and dismisses its panel
	/// manager. The temporary transition delegate calls QueueToSwitchGameMode once that dismiss
	/// transition ends.
	/// </summary>
	public void CallHOG()
	{
		GlobalDefines.Instance.GAME_MODE = GameMode.onHOG;
		interfaceController.StopAllCoroutines();
		interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
		interfaceController.interfaceManager.Dismiss();
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
	}
	
	/// <summary>
	/// Blocks UI input and starts the completion particles and sound. WaitAWhile then waits 3
	/// seconds, sets FINISH_MG, releases input and loads nextLocation[0], so mini-game scenes need
	/// that slot filled.
	/// </summary>
	public void MinigameFinished()
	{
		UIManager.instance.blockInput = true;
		for (int i = 0; i < particleMGFinished.Length; ++i)
			particleMGFinished[i].emit = true;
		interfaceController.PlaySFX("Hint_Full");
		StartCoroutine(WaitAWhile());
	}
	
	private IEnumerator WaitAWhile()
	{
		yield return new WaitForSeconds(3);
		GlobalDefines.Instance.FINISH_MG = true;
		UIManager.instance.blockInput = false;
		// LoadLevel(IUIObject) goes ahead here only when no item is being dragged and its cursor
		// and mode check passes, for example with GAME_MODE onMiniGame.
		LoadLevel(nextLocation[0]);
	}
	
	/// <summary>
	/// Random.Range(1, 15) with ints yields 1 to 14, so the comment key runs from wrong_item_1 to
	/// wrong_item_14.
	/// </summary>
	public void WrongItem()
	{
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		showStaticComment.ShowStaticComment("wrong_item_" + UnityEngine.Random.Range(1, 15));
		interfaceController.PlaySFX("WrongItem");
	}
	
	/// <summary>
	/// Same sequence as CallHOG, switching to onMiniGame.
	/// </summary>
	public void CallMG()
	{
		GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;
		interfaceController.StopAllCoroutines();
		interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
		interfaceController.interfaceManager.Dismiss();
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
	}
	
	/// <summary>
	/// Derives GAME_MODE from the scene name in PREVIOUS_SCENE. A name containing "Soup" gives
	/// onGame7; any other name must be "Scene " plus a number. The number ranges map as follows: 62
	/// gives onGame8, 58 and above onGame11, 54-57 onGame1, 46-53 onGame10, 41-45 onGame5, and
	/// 34-40 onGame4. Then 29 and 31-33 give onGame7, 26-28 and 30 onGame3, 21 onGame8, 9-20 and
	/// 22-25 onGame2, and 8 and below onGame1. An empty name leaves the mode unchanged.
	/// </summary>
	public virtual void SetGameMode()
	{
		if (GlobalDefines.Instance.PREVIOUS_SCENE != string.Empty)
		{
			if (GlobalDefines.Instance.PREVIOUS_SCENE.Contains("Soup"))
			{
				// Game7
				GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
			}
			else
			{
				// Example: "Scene 47" gives Substring(6, 2) = "47", which falls in 46-53 and
				// selects onGame10. A name not in this form makes int.Parse throw.
				int sceneNumber = int.Parse(GlobalDefines.Instance.PREVIOUS_SCENE.Substring(6, GlobalDefines.Instance.PREVIOUS_SCENE.Length - 6));
				if (sceneNumber > 57)
				{
					// Game8 || Game11
					if (sceneNumber == 62)
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame8;
					}
					else
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame11;
					}
				}
				else if (sceneNumber > 40)
				{
					// Game1 || Game 10 || Game 5
					if (sceneNumber > 53 && sceneNumber < 58)
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame1;
					}
					else if (sceneNumber > 45 && sceneNumber < 54)
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame10;
					}
					else
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame5;
					}
				}
				else if (sceneNumber > 33)
				{
					GlobalDefines.Instance.GAME_MODE = GameMode.onGame4;
				}
				else if (sceneNumber > 25)
				{
					// Game7 || Game3
					if (sceneNumber == 29 || sceneNumber > 30)
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
					}
					else
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame3;
					}
				}
				else if (sceneNumber > 8)
				{
					// Game 8 || Game 2
					if (sceneNumber == 21)
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame8;
					}
					else
					{
						GlobalDefines.Instance.GAME_MODE = GameMode.onGame2;
					}
				}
				else
				{
					GlobalDefines.Instance.GAME_MODE = GameMode.onGame1;
				}
			}
		}
	}
	
	public virtual void CallHint()
	{
	}
	
	public virtual void ChangeTheIndexOfItem()
	{
	}
	
	public virtual void ChangeItem(int idx)
	{
	}
	
	/// <summary>
	/// Start calls this just before SetGameMode; the base version does nothing.
	/// </summary>
	public virtual void PreviousScene()
	{
		
	}
	
	public virtual void OnEnable()
	{
		
	}
	
	/// <summary>
	/// Detaches every delegate added in Start, and through RemoveDelegate the location delegates
	/// added by SetDelegate.
	/// </summary>
	public virtual void OnDisable()
	{
		// remove delegate
		for (int i = 0; i < popUp.Length; i++)
		{
			popUp[i].RemoveInputDelegate(ChangeCursor);
			popUp[i].RemoveValueChangedDelegate(ShowPopUp);
		}
		for (int i = 0; i < itemToGet.Length; i++)
		{
			itemToGet[i].RemoveInputDelegate(ChangeToGetCursor);
			itemToGet[i].RemoveValueChangedDelegate(GetItem);
		}
		if (preventClick != null)
		{
			preventClick.RemoveInputDelegate(ChangeCursor);
		}
		for (int i = 0; i < closePopUp.Length; i++)
		{
			closePopUp[i].RemoveValueChangedDelegate(ClosePopUp);
		}
		for (int i = 0; i < clickUnusedEvent.Length; i++)
		{
			clickUnusedEvent[i].RemoveInputDelegate(CheckOverDisableComment);
			clickUnusedEvent[i].RemoveValueChangedDelegate(ClickEvent);
		}
		RemoveDelegate();
	}
	
	/// <summary>
	/// Last step of a scene change. It resets the cursor, hides all texts, marks IS_LOADING, turns
	/// off the HOG sparkle and scene effects, and clears the shown objective. It then calls the
	/// virtual LoadLevel(string), empty in this class, with the clicked object's name.
	/// </summary>
	private void LoadNow(string name)
	{
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		HideAllText();
		userInterface.seqCapture = 100;
		GlobalDefines.Instance.IS_LOADING = true;
		ShowParticleHOGSparkle(false);
		for (int i = 0; i < effect.Length; i++)
			effect[i].gameObject.SetActiveRecursively(false);
		interfaceController.showObjective = string.Empty;
		LoadLevel(name);
	}
	
	/// <summary>
	/// Clears inspector array slots and cached references when this component is destroyed; the
	/// referenced objects themselves are not destroyed here.
	/// </summary>
	public void OnDestroy()
	{
		background = null;
		for (int i = 0; i < nextLocation.Length; i++)
			nextLocation[i] = null;
		for (int i = 0; i < popUp.Length; i++)
			popUp[i] = null;
		for (int i = 0; i < itemToGet.Length; i++)
			itemToGet[i] = null;
		preventClick = null;
		for (int i = 0; i < closePopUp.Length; i++)
			closePopUp[i] = null;
		for (int i = 0; i < effect.Length; i++)
			effect[i] = null;
		ambienceSFX = null;
		for (int i = 0; i < popUpParticle.Length; i++)
			popUpParticle[i] = null;
		for (int i = 0; i < clickUnusedEvent.Length; i++)
			clickUnusedEvent[i] = null;
		for (int i = 0; i < particleMGFinished.Length; i++)
			particleMGFinished[i] = null;
		popUpManager = null;
		popUpPanel = null;
		itemToGetNow = null;
		mainCam = null;
		interactCam = null;
		userInterface = null;
		interfaceController = null;
		showText = null;
		showLabel = null;
		showComment = null;
		showStaticComment = null;
		captureScreenShot = null;
	}
	
	/// <summary>
	/// Sets forceLoadScene before delegating, so a true value lets the load bypass the
	/// normal-cursor check in LoadLevel(IUIObject); the value stays set for later calls.
	/// </summary>
	public void LoadLevel(IUIObject obj, bool loadSceneNow)
	{
		forceLoadScene = loadSceneNow;
		LoadLevel(obj);
	}
	
	/// <summary>
	/// Shows a still of the current frame while the next scene loads, unless the black fade is in
	/// use. The first end-of-frame wait lets the grab camera render into its target texture before
	/// ReadPixels copies it into a new Texture2D of the same size. After one more frame the copy
	/// goes onto the capture texture at full alpha. With the black fade it waits 0.2 seconds
	/// instead, the length of the fade started in LoadLevel(IUIObject), before LoadNow.
	/// </summary>
	public IEnumerator GrabAndLoadRenderTexture(string name)
	{
		if (!GlobalDefines.Instance.USE_BGBLACK_TO_FADE)
			userInterface.captureTexture.GetComponent<BoxCollider>().enabled = true;
		showText.HideTextBox(true);
		showLabel.HideLabelItem(true);
		showText.HideTextBox(true);
		yield return new WaitForEndOfFrame();
		if (!GlobalDefines.Instance.USE_BGBLACK_TO_FADE)
		{
			// ReadPixels reads from RenderTexture.active, so the grab camera's target texture must
			// be made active first.
			RenderTexture.active = interfaceController.screenGrabCam.targetTexture;
			captureScreenShot = new Texture2D (interfaceController.screenGrabCam.targetTexture.width, interfaceController.screenGrabCam.targetTexture.height);
			captureScreenShot.ReadPixels (new Rect (0, 0, interfaceController.screenGrabCam.targetTexture.width, interfaceController.screenGrabCam.targetTexture.height), 0, 0);
			// Apply(false) uploads the pixels without generating mipmaps.
			captureScreenShot.Apply (false);
		}
		yield return new WaitForEndOfFrame();
		if (!GlobalDefines.Instance.USE_BGBLACK_TO_FADE)
		{
			userInterface.captureTexture.renderer.material.mainTexture = captureScreenShot;
			userInterface.captureTexture.color = new Color(1, 1, 1, 1);
		}
		showText.HideTextBox(true);
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		if (GlobalDefines.Instance.USE_BGBLACK_TO_FADE)
			yield return new WaitForSeconds(0.2f);
		LoadNow(name);
	}
	
	/// <summary>
	/// Acts only when gameLevel is 0. Each effect named "Particle-HOG" is activated or deactivated
	/// together with its emitter, so that object needs a ParticleEmitter component.
	/// </summary>
	public void ShowParticleHOGSparkle(bool enable)
	{
		if (_GameSaveLoad.GameData().gameLevel == 0)
		{
			for (int i = 0; i < effect.Length; ++i)
			{
				if (effect[i].name == "Particle-HOG")
				{
					if (enable)
					{
						effect[i].SetActiveRecursively(true);
						effect[i].GetComponent<ParticleEmitter>().emit = true;
					}
					else
					{
						effect[i].SetActiveRecursively(false);
						effect[i].GetComponent<ParticleEmitter>().emit = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears every text element of the shared interface; the static comment is faded rather than
	/// hidden.
	/// </summary>
	private void HideAllText()
	{
		showText.HideTextBox(true);
		showComment.HideComment(true);
		showLabel.HideLabelItem(true);
		showStaticComment.FadeTextBox();
	}

	/// <summary>
	/// Location buttons show hover feedback and load on click through LoadLevel(IUIObject). Every
	/// nextLocation slot is expected to be set, and RemoveDelegate must stay paired with this.
	/// </summary>
	public virtual void SetDelegate()
	{
		for (int i = 0; i < nextLocation.Length; i++)
		{
			nextLocation[i].SetInputDelegate(ChangeCursor);
			nextLocation[i].SetValueChangedDelegate(LoadLevel);
		}
		CustomCursor.HideCursor(false);
	}
	
	public virtual void RemoveDelegate()
	{
		for (int i = 0; i < nextLocation.Length; i++)
		{
			nextLocation[i].RemoveInputDelegate(ChangeCursor);
			nextLocation[i].RemoveValueChangedDelegate(LoadLevel);
		}
	}

	public virtual void CheckDropItem(IUIObject obj)
	{
	}
	
	// A click while an inventory item is dragged is its drop and goes to DropEvent; true means no
	// item was dragged, so the scene handles the click itself.
	public virtual bool CheckDropItemReturn(UIButton obj)
	{
		if (interfaceController.objToDrag != null)
		{
			DropEvent(obj);
			return false;
		}
		return true;
	}
	
	public virtual void SetCursorOrShowTextMode(string name)
	{
	}
	
	/// <summary>
	/// Shows every button inside the pop-up panel that ShowPopUp just collected;
	/// RemovePopUpDelegate hides them again when the panel is dismissed.
	/// </summary>
	public virtual void SetPopUpDelegate()
	{
		for (int i = 0; i < popUpButton.Length; i++)
		{
			popUpButton[i].Hide(false);
		}
	}
	
	/// <summary>
	/// Turns off the blur started by ShowPopUp and dismisses the panel; HidePanel runs when the
	/// dismiss transition ends.
	/// </summary>
	public virtual void ClosePopUp()
	{
		mainCam.GetComponent<BlurEffect>().enabled = false;
		popUpPanel.AddTempTransitionDelegate(HidePanel);
		popUpPanel.Dismiss();
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
	}
	
	public virtual void RemovePopUpDelegate()
	{
		for (int i = 0; i < popUpButton.Length; i++)
		{
			popUpButton[i].Hide(true);
		}
	}
	
	/// <summary>
	/// The ambience player is the first AudioSource of the Ambience component on "Prefab_Ambience".
	/// If it has no clip, this scene's clip starts looping, at the saved environment volume when
	/// LAST_USER_INDEX is above -1. If AMBIENCE_NOW names a different ambience, the new source goes
	/// to FadeAudioOff. With no ambience here, the player fades off and AMBIENCE_NOW is cleared.
	/// With the same name, nothing changes, so the sound carries on.
	/// </summary>
	public virtual IEnumerator LoadAmbience()
	{
		AudioSource audio = GameObject.Find("Prefab_Ambience").GetComponent<Ambience>().audioSource[0];
		if (audio.clip == null && 
			ambienceSFX != null)
		{
			GlobalDefines.Instance.AMBIENCE_NOW = ambienceSFX.name;
			audio.clip = ambienceSFX.clip;
			audio.loop = true;
			audio.playOnAwake = true;
			audio.Play();
			if (GlobalDefines.Instance.LAST_USER_INDEX > -1)
				audio.volume = _SettingSaveLoad.SettingData().environmentVolume;
		}
		else if (ambienceSFX != null && 
				 GlobalDefines.Instance.AMBIENCE_NOW != ambienceSFX.name)
		{
			GlobalDefines.Instance.AMBIENCE_NOW = ambienceSFX.name;
			GameObject.Find("Prefab_Ambience").GetComponent<Ambience>().FadeAudioOff(ambienceSFX);
		}
		else if (ambienceSFX == null)
		{
			GlobalDefines.Instance.AMBIENCE_NOW = string.Empty;
			GameObject.Find("Prefab_Ambience").GetComponent<Ambience>().FadeAudioOff();
		}
	    yield return 0;
	}
	
	public virtual IEnumerator LoadAllSound()
	{
		yield return 0;
	}
	
	/// <summary>
	/// Re-attaches ChangeCursor 0.4 seconds after ChangeCursor removed itself, so the button's
	/// hover handling is off for that time.
	/// </summary>
	private IEnumerator SetInputDelegate(IUIObject obj)
	{
		yield return new WaitForSeconds(0.4f);
		obj.SetInputDelegate(ChangeCursor);
	}
	
	/// <summary>
	/// The pointer leaving the button hides any comment; other events are ignored.
	/// </summary>
	public virtual void CheckOverDisableComment(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
			showComment.HideComment(true);
	}
	
	/// <summary>
	/// Hovering shows the minigame cursor, and leaving restores the normal cursor and hides the
	/// comment; taps change nothing. CheckOverTalkItem below does the same with the talk cursor.
	/// </summary>
	public virtual void CheckOverDropItem(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.minigame;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// do nothing
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
			showComment.HideComment(true);
		}
	}
	
	public virtual void CheckOverTalkItem(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.talk;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// do nothing
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
			showComment.HideComment(true);
		}
	}
	
	/// <summary>
	/// Expects the target to be a UIButton. Hovering, or a button still in its OVER state, gives
	/// the item cursor, and leaving restores the normal one.
	/// </summary>
	private void ChangeToGetCursor(ref POINTER_INFO ptr)
	{
		UIButton button = ptr.targetObj as UIButton;
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || button.controlState == UIButton.CONTROL_STATE.OVER)
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.item;
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
	}
	
	/// <summary>
	/// Shared hover handler. While an item is dragged, objects with "Location" in their name ignore
	/// the pointer. Tutorial steps 5, 11, 2 and 6 each let only one named object react: Close Hand,
	/// PopUp Seatbelt, HOG Dashboard and HOG Dashboard Rect. Step 5 also forces the normal cursor.
	/// Setting ptr.evt to NO_CHANGE cancels the event for that button. Otherwise hovering calls the
	/// virtual SetCursorOrShowTextMode.
	/// </summary>
	public void ChangeCursor(ref POINTER_INFO ptr)
	{
		UIButton button = ptr.targetObj as UIButton;
		if (ptr.targetObj != null)
		{
			if (ptr.targetObj.name.Contains("Location") && interfaceController.objToDrag != null)
			{
				ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
				return;
			}
		}
		if (sequenceTutorial == 5 && ptr.targetObj.name != "Close Hand")
		{
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
			return;
		}
		if (sequenceTutorial == 11 && ptr.targetObj.name != "PopUp Seatbelt")
		{
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			return;
		}
		if (sequenceTutorial == 2 && ptr.targetObj.name != "HOG Dashboard")
		{
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			return;
		}
		if (sequenceTutorial == 6 && ptr.targetObj.name != "HOG Dashboard Rect")
		{
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			return;
		}
		if (button != null)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || button.controlState == UIButton.CONTROL_STATE.OVER)
			{
				SetCursorOrShowTextMode(ptr.targetObj.name);
			}
		}
		// If the pointer left, or the cursor is still normal after SetCursorOrShowTextMode, texts
		// are hidden and this handler detaches from the object for 0.4 seconds through
		// SetInputDelegate.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || GlobalDefines.Instance.CURSOR_STATUS == CursorStatus.normal)
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
			showText.HideTextBox(true);
			showComment.HideComment(true);
			ptr.targetObj.RemoveInputDelegate(ChangeCursor);
			StartCoroutine(SetInputDelegate(ptr.targetObj));
		}
	}
	
	public virtual void PreventToNextLocation(IUIObject obj)
	{
	}
	
	/// <summary>
	/// Releases any dragged item, so clicking such an object drops nothing on it.
	/// </summary>
	public virtual void LimitToClick(IUIObject obj)
	{
		if (interfaceController.objToDrag != null)
			interfaceController.ReleaseObjDrag();
	}
	
	/// <summary>
	/// Base pickup: resets the cursor, removes the pickup delegates from this button so it cannot
	/// fire again, and plays the pickup sound.
	/// </summary>
	public virtual void GetItem(IUIObject obj)
	{
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		obj.RemoveInputDelegate(ChangeToGetCursor);
		obj.RemoveValueChangedDelegate(GetItem);
		interfaceController.PlaySFX("GotItem");
	}
	
	/// <summary>
	/// Default reaction to a dragged item dropped here: the same random wrong-item comment and
	/// sound as WrongItem.
	/// </summary>
	public virtual void DropEvent(UIButton obj)
	{
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		showStaticComment.ShowStaticComment("wrong_item_" + UnityEngine.Random.Range(1, 15));
		interfaceController.PlaySFX("WrongItem");
	}
	
	/// <summary>
	/// Starts a scene change from a clicked location. Nothing happens while an item is dragged. The
	/// click is also ignored when there is no forced load, the cursor is normal, and the mode is
	/// neither onHOG nor onMiniGame. Otherwise one-shot audio objects are kept across the load,
	/// sparkles and hint particles stop, and the cursor hides. GrabAndLoadRenderTexture then
	/// finishes the transition.
	/// </summary>
	public void LoadLevel(IUIObject obj)
	{
		if (interfaceController.objToDrag == null)
		{
			// The grab camera is enabled here so it has rendered into its target texture by the
			// time GrabAndLoadRenderTexture reads it.
			interfaceController.screenGrabCam.enabled = true;
			showText.HideTextBox(true);
			if (!forceLoadScene &&
				GlobalDefines.Instance.CURSOR_STATUS == CursorStatus.normal &&
				GlobalDefines.Instance.GAME_MODE != GameMode.onHOG &&
				GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame
				)
				return;
			try
			{
				// DontDestroyOnLoad keeps these sound objects alive through the load. If no "One
				// shot audio" object exists, Find returns null and the call throws, and the catch
				// skips this step.
				AudioSource[] audios = GameObject.Find("One shot audio").GetComponents<AudioSource>();
				for (int i = 0; i < audios.Length; ++i)
				{
					DontDestroyOnLoad(audios[i].gameObject);
				}
			}
			catch (Exception e)
			{
				e.ToString();
			}
			destroyScene = transform.parent.parent.gameObject;
			interfaceController.HideObjectiveNow();
			CancelInvokeBlink();
			CustomCursor.HideCursor(true);
			// These three scenes always fade through black instead of a captured screenshot; the
			// flag is cleared once that fade into the next scene has ended (UIController).
			if (transform.parent.parent.name == "Scene 56" || 
				transform.parent.parent.name == "Scene 57" || 
				transform.parent.parent.name == "Scene 49")
				GlobalDefines.Instance.USE_BGBLACK_TO_FADE = true;
			for (int i = 0; i < interfaceController.parHintMove.Length; i++)
				interfaceController.parHintMove[i].emit = false;
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
			if (GlobalDefines.Instance.USE_BGBLACK_TO_FADE)
			{
				userInterface.bgBlack.Hide(false);
				FadeSprite.Do(userInterface.bgBlack,
	                      EZAnimation.ANIM_MODE.FromTo,
						  new Color (1, 1, 1, 0),
						  new Color (1, 1, 1, 1),
						  EZAnimation.linear,
						  0.2f,
						  0f,
						  null, null);
			}
			StartCoroutine(GrabAndLoadRenderTexture(obj.name));
		}
	}
	
	public virtual void ClickEvent(IUIObject obj)
	{
	}
	
	/// <summary>
	/// Opens the pop-up for the clicked button. It shows preventClick and makes a click on it close
	/// the pop-up, and it shows the close buttons at alpha 0. It turns on a one-iteration blur,
	/// then brings in the first child panel of the matching manager. PopUpPanelFinish runs after
	/// the bring-in and starts the pop-up sparkles.
	/// </summary>
	public virtual void ShowPopUp(IUIObject obj)
	{
		// create popUp
		onPopUp = true;
		if (preventClick != null)
			preventClick.Hide(false);
		if (preventClick != null)
			preventClick.SetValueChangedDelegate(ClosePopUp);
		
		interfaceController.PlaySFX("PopUp_Click");
		
		for (int i = 0; i < closePopUp.Length; i++)
		{
			closePopUp[i].Hide(false);
			closePopUp[i].SetColor(new Color(1, 1, 1, 0));
		}
		mainCam.GetComponent<BlurEffect>().iterations = 1;
		mainCam.GetComponent<BlurEffect>().enabled = true;
		whichPopUp = obj.name;
		// Naming rule: a button "PopUp Bulb" needs an object named "PopUp Bulb Manager"; without
		// it Find returns null and GetComponent throws.
		popUpManager = GameObject.Find(obj.name + " Manager").GetComponent<UIPanelManager>();
		popUpPanel = popUpManager.GetComponentInChildren<UIPanel> ();
		popUpButton = popUpPanel.GetComponentsInChildren<UIButton>();
		SetPopUpDelegate();
		popUpPanel.AddTempTransitionDelegate(PopUpPanelFinish);
		popUpPanel.BringIn();
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
	}
	
	/// <summary>
	/// onPopUp is cleared before CancelInvokePopUpBlink, so that call restarts the scene sparkles.
	/// </summary>
	public void ClosePopUp(IUIObject obj)
	{
		onPopUp = false;
		whichPopUp = string.Empty;
		// Pop-up sparkles exist only on the normal level, so they need cancelling only there.
		if (GlobalDefines.Instance.GAME_LEVEL == GameLevel.normal)
			CancelInvokePopUpBlink();
		ClosePopUp();
	}
	
	/// <summary>
	/// Empty in this class; LoadNow calls it with the clicked object's name as the final step of a
	/// scene change.
	/// </summary>
	public virtual void LoadLevel(string name)
	{
	}

	/// <summary>
	/// Runs after the bring-in transition. The panel's parent is the "... Manager" object, so
	/// removing its last 8 characters gives the pop-up name that hint entries use in their third
	/// field.
	/// </summary>
	public virtual void PopUpPanelFinish(UIPanelBase panel, EZTransition transision)
	{
		if (GlobalDefines.Instance.GAME_LEVEL == GameLevel.normal)
		{
			string popUpNamePrefab = panel.transform.parent.name.Substring(0, panel.transform.parent.name.Length - 8);
			CheckForPopUpPosBlink (popUpNamePrefab);
		}
	}
	
	/// <summary>
	/// Runs when the pop-up dismiss transition ends; it hides the click blocker, the close buttons
	/// and the pop-up's buttons.
	/// </summary>
	public void HidePanel(UIPanelBase panel, EZTransition transition)
	{
		if (preventClick != null)
			preventClick.Hide(true);
		for (int i = 0; i < closePopUp.Length; i++)
		{
			// Close buttons are hidden with the panel and go back to the normal state, so the
			// hover look does not linger on the next opening.
			closePopUp[i].Hide(true);
			closePopUp[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		RemovePopUpDelegate();
	}
	
	/// <summary>
	/// Animation completion callback: releases the input block and closes the pop-up panel.
	/// </summary>
	public void AutoClosePopUp(EZAnimation anim)
	{
		UIManager.instance.blockInput = false;
		ClosePopUp();
	}
	
	/// <summary>
	/// Completion callback that nullifies the animation's sprite and releases the input block.
	/// </summary>
	public void ReleaseInput(EZAnimation anim)
	{
		anim.nullifySprite();
		UIManager.instance.blockInput = false;
	}
	
	/// <summary>
	/// Follow-up after a dialog, chosen by the scene root name; scenes not listed do nothing.
	/// </summary>
	public void DialogFinished()
	{
		switch(transform.parent.parent.name)
		{
		case "Scene 10":
			CustomCursor.HideCursor(true);
			UIManager.instance.LockInput();
			sequence = 150;
			break;
		case "Scene 11":
			_GameSaveLoad.GameData().triggerTask14 = false;
			_GameSaveLoad.Save();
			// A forced load, so the normal-cursor check in LoadLevel(IUIObject) does not block the
			// move after the dialog.
			LoadLevel(nextLocation[0], true);
			sequence = 0;
			break;
		case "Scene 13":
			interfaceController.MarkObjectiveFinished("Task8", "Task9");
			interfaceController.UpdateJournal(8);
			// The full game continues with the menu disabled and the cursor shown; otherwise the
			// first-visit flag is cleared and saved.
			if (GlobalDefines.Instance.GAME_STATUS == GameStatus.Full)
			{
				interfaceController.menu.controlIsEnabled = false;
				CustomCursor.HideCursor(false);
				sequence = 1000;
			}
			else
			{
				_GameSaveLoad.GameData().firstTimeScene13 = false;
				_GameSaveLoad.Save();
				sequence = 0;
			}
			break;
		case "Scene 33":
			// The first dialog finish records journal entry 17 and moves the objectives from
			// Task24 to Task25; later finishes set the soup flag and play the flashback movie.
			if (!_GameSaveLoad.GameData().triggerDialogHans1Scene33)
			{
				interfaceController.UpdateJournal(17);
				_GameSaveLoad.GameData().triggerDialogHans1Scene33 = true;
				_GameSaveLoad.Save();
				interfaceController.MarkObjectiveFinished("Task24");
				interfaceController.MarkAllObjectiveFinished();
				interfaceController.SetObjective("Task25");
				_GameSaveLoad.GameData().isTask25Triggered = true;
				_GameSaveLoad.Save();
			}
			else
			{
				_GameSaveLoad.GameData().triggerDialogHansForSoupScene33 = true;
				_GameSaveLoad.Save();
				interfaceController.PlayMovie("hans_flashback");
			}
			break;
		}
	}
	
	public void CloseJournal()
	{
		interfaceController.CloseJournal();
	}
	
	public void FadeOutSFX (AudioSource AS)
	{
		FadeAudio.Do(AS,
		             EZAnimation.ANIM_MODE.To,
					 0,
					 EZAnimation.linear,
					 1f,
					 0f);
	}
	
	/// <summary>
	/// Fades the black overlay in over one second while the BGM fades out. LoadDemoEnd then
	/// destroys the shared interface, unloads unused assets and loads the "Demo End" level.
	/// </summary>
	public void CallDemoEnd()
	{
		userInterface.bgBlack.Hide(false);
		FadeSprite.Do(userInterface.bgBlack,
		                   EZAnimation.ANIM_MODE.FromTo,
						   new Color (1, 1, 1, 0),
						   new Color (1, 1, 1, 1),
						   EZAnimation.linear,
						   1f,
						   0f,
						   null,
						   LoadDemoEnd);
		GameObject.Find("Prefab_BGM").GetComponent<BGM>().FadeOutBGM ();
	}
	
	/// <summary>
	/// Example: two DisableBack calls followed by one EnableBack leave the count at 1, so the
	/// button stays hidden until the second EnableBack. Only the first button named "Bottom
	/// Location" is affected.
	/// </summary>
	public void DisableBack()
	{
		countHogLock++;
		for (int i = 0; i < nextLocation.Length; i++)
		{
			if (nextLocation[i].name == "Bottom Location") 
			{
				nextLocation[i].Hide(true);
				break;
			}
		}
	}
	
	public void EnableBack()
	{
		countHogLock--;
		if (countHogLock < 1)
		{
			for (int i = 0; i < nextLocation.Length; i++)
			{
				if (nextLocation[i].name == "Bottom Location") 
				{
					nextLocation[i].Hide(false);
					break;
				}
			}
		}
	}
	
	private void LoadDemoEnd(EZAnimation anim)
	{
		Destroy(userInterface.gameObject);
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("Demo End");
	}
	
	/// <summary>
	/// Shows the first mini-game help: texts from GetMiniGameName, a black overlay fading to half
	/// alpha, and texts fading in over 0.2 seconds. UI input stays blocked throughout. When the
	/// overlay fade ends, CanCancelHelpToContinue sets sequenceMGHelp to 100, and Update then waits
	/// for a click to fade everything out.
	/// </summary>
	public void CallHelpForMG()
	{
		// stop blink, lock input mouse
		UIManager.instance.blockInput = true;
		
		interfaceController.helpHint.Text = TextManager.GetText(GetMiniGameName(), true);
		interfaceController.helpClickToContinue.Text = TextManager.GetText("HELP_PRESSTOCONTINUE", false);
		
		userInterface.bgBlackMG.Hide(false);
		interfaceController.helpHint.Hide(false);
		interfaceController.helpClickToContinue.Hide(false);
		
		FadeSprite.Do(userInterface.bgBlackMG,
		                   EZAnimation.ANIM_MODE.FromTo,
						   new Color (1, 1, 1, 0),
						   new Color (1, 1, 1, 0.5f),
						   EZAnimation.linear,
						   0.2f,
						   0f,
						   null,
						   CanCancelHelpToContinue);
		
		FadeText.Do(interfaceController.helpHint,
		            EZAnimation.ANIM_MODE.FromTo,
					new Color (1, 1, 1, 0),
					new Color (1, 1, 1, 1),
					EZAnimation.linear,
					0.2f,
					0f,
					null, null);
		
		FadeText.Do(interfaceController.helpClickToContinue,
		            EZAnimation.ANIM_MODE.FromTo,
					new Color (1, 1, 1, 0),
					new Color (1, 1, 1, 1),
					EZAnimation.linear,
					0.2f,
					0f,
					null, null);
	}
	
	/// <summary>
	/// Second help screen: an image prefab loaded from "MiniGames/Help/" plus the GetMiniGameName
	/// key plus "_Hint", for example MiniGames/Help/Help_MG_Rat_Hint in MiniGame Rat. Its texts
	/// come from GetMiniGameName2. Any previous image is destroyed first. When its fade ends,
	/// sequenceMGHelp2 becomes 200 and Update waits for a click.
	/// </summary>
	public void CallHelp2ForMG()
	{
		// stop blink, lock input mouse
		UIManager.instance.blockInput = true;
		
		interfaceController.helpHint2.Text = TextManager.GetText(GetMiniGameName2(), true);
		interfaceController.helpClickToContinue2.Text = TextManager.GetText("HELP_PRESSTOCONTINUE", false);
		
		interfaceController.helpHint2.Hide(false);
		interfaceController.helpClickToContinue2.Hide(false);
		if (userInterface.bgHelpMG != null)
			Destroy(userInterface.bgHelpMG.gameObject);
		userInterface.bgHelpMG = Instantiate(Resources.Load("MiniGames/Help/" + GetMiniGameName() + "_Hint", 
			typeof(UIButton))) as UIButton;
		FadeSprite.Do(userInterface.bgHelpMG,
		                   EZAnimation.ANIM_MODE.FromTo,
						   new Color (1, 1, 1, 0),
						   new Color (1, 1, 1, 1),
						   EZAnimation.linear,
						   0.2f,
						   0f,
						   null,
						   new EZAnimation.CompletionDelegate(CanCancelHelp2ToContinue));
		
		FadeText.Do(interfaceController.helpHint2,
		            EZAnimation.ANIM_MODE.FromTo,
					new Color (1, 1, 1, 0),
					new Color (1, 1, 1, 1),
					EZAnimation.linear,
					0.2f,
					0f,
					null, null);
		
		FadeText.Do(interfaceController.helpClickToContinue2,
		            EZAnimation.ANIM_MODE.FromTo,
					new Color (1, 1, 1, 0),
					new Color (1, 1, 1, 1),
					EZAnimation.linear,
					0.2f,
					0f,
					null, null);
	}
	
	/// <summary>
	/// Maps the scene root name to a help text key. The soup mini-game picks Soup1 when
	/// ON_MINI_GAME_SOUP is "carrots" and Soup2 otherwise; names not listed give string.Empty.
	/// </summary>
	private string GetMiniGameName()
	{
		string returnValue = string.Empty;
		
		switch(transform.parent.parent.name)
		{
		case "MiniGame Suitcase":
			returnValue = "Help_MG_Suitcase";
			break;
		case "MiniGame Rat":
			returnValue = "Help_MG_Rat";
			break;
		case "MiniGame Bug":
			returnValue = "Help_MG_Bug";
			break;
		case "MiniGame ThrowingCrow":
			returnValue = "Help_MG_ThrowingCrow";
			break;
		case "MiniGame RubberTires":
			returnValue = "Help_MG_RubberTires";
			break;
		case "MiniGame Soup":
			if (GlobalDefines.Instance.ON_MINI_GAME_SOUP == "carrots")
			returnValue = "Help_MG_Soup1";
			else
			returnValue = "Help_MG_Soup2";
			break;
		case "MiniGame Kabel":
			returnValue = "Help_MG_Kabel";
			break;
		case "MiniGame Window":
			returnValue = "Help_MG_Window";
			break;
		case "MiniGame Gembok":
			returnValue = "Help_MG_Gembok";
			break;
		}
		return returnValue;
	}
	
	/// <summary>
	/// Same mapping, to the keys used by the second help screen.
	/// </summary>
	private string GetMiniGameName2()
	{
		string returnValue = string.Empty;
		
		switch(transform.parent.parent.name)
		{
		case "MiniGame Suitcase":
			returnValue = "Minigame_Suitcase_Hint";
			break;
		case "MiniGame Rat":
			returnValue = "Minigame_Rat_Hint";
			break;
		case "MiniGame Bug":
			returnValue = "Minigame_Bug_Hint";
			break;
		case "MiniGame ThrowingCrow":
			returnValue = "Minigame_ThrowingCrow_Hint";
			break;
		case "MiniGame RubberTires":
			returnValue = "Minigame_RubberTires_Hint";
			break;
		case "MiniGame Soup":
			if (GlobalDefines.Instance.ON_MINI_GAME_SOUP == "carrots")
			returnValue = "Minigame_Soup1_Hint";
			else
			returnValue = "Minigame_Soup2_Hint";
			break;
		case "MiniGame Kabel":
			returnValue = "Minigame_Kabel_Hint";
			break;
		case "MiniGame Window":
			returnValue = "Minigame_Window_Hint";
			break;
		case "MiniGame Gembok":
			returnValue = "Minigame_Gembok_Hint";
			break;
		}
		return returnValue;
	}
	
	/// <summary>
	/// Keeps input blocked and arms the click wait in Update.
	/// </summary>
	private void CanCancelHelpToContinue(EZAnimation anim)
	{
		UIManager.instance.blockInput = true;
		sequenceMGHelp = 100;
	}
	
	private void CanCancelHelp2ToContinue(EZAnimation anim)
	{
		UIManager.instance.blockInput = true;
		sequenceMGHelp2 = 200;
	}
	
	/// <summary>
	/// Closes the open pop-up unless it is the one named. State is cleared in the same order as in
	/// ClosePopUp(IUIObject), so the scene sparkles restart.
	/// </summary>
	public void ForceClosePopUp(string name)
	{
		if (onPopUp)
		{
			if (whichPopUp != name)
			{
				onPopUp = false;
				whichPopUp = string.Empty;
				if (GlobalDefines.Instance.GAME_LEVEL == GameLevel.normal)
					CancelInvokePopUpBlink();
				ClosePopUp();
			}
		}
	}
	
	/// <summary>
	/// While tutorial 7 is showing, this acts as if its OK button had been pressed.
	/// </summary>
	public void CheckTutoJournal()
	{
		if (sequenceTutorial == 7)
			CheckTutoButton(GameObject.Find("OK7").GetComponent<UIButton>());
	}
	
	/// <summary>
	/// Takes the tutorial number as a string. Numbers above 14 share the done flag of tutorial 14,
	/// and only numbers below 13 mark themselves done here. Example: "15" checks tutoDone[13],
	/// shows BG15 with no OK or Skip buttons and sets sequenceTutorial to 15. Hints pause while a
	/// tutorial is up, and tutorial 14's background scales back and forth between 0.9 and 1.
	/// </summary>
	public void CallTutorial(string name)
	{
		string oriName = name;
		if (int.Parse(oriName) > 14)
			name = 14.ToString();
		if (!_GameSaveLoad.GameData().tutoDone[int.Parse(name) - 1])
		{
			pauseHint = true;
			if (int.Parse(oriName) < 13)
			{
				_GameSaveLoad.GameData().tutoDone[int.Parse(oriName) - 1] = true;
				_GameSaveLoad.Save();
			}
			bgTuto = GameObject.Find("BG" + oriName).GetComponent<UIButton>();
			bgTuto.Hide(false);
			sequenceTutorial = int.Parse(oriName);
			if (int.Parse(oriName) < 13)
			{
				okTuto = GameObject.Find("OK" + oriName).GetComponent<UIButton>();
				skipTuto = GameObject.Find("Skip" + oriName).GetComponent<UIButton>();
				okTuto.Hide(false);
				skipTuto.Hide(false);
				GameObject.Find("OK" + oriName).GetComponent<UIButton>().SetValueChangedDelegate(CheckTutoButton);
				GameObject.Find("Skip" + oriName).GetComponent<UIButton>().SetValueChangedDelegate(CheckTutoButton);
			}
			if (int.Parse(oriName) == 14)
			{
				animBGTuto14 = AnimateScale.Do(bgTuto.gameObject,
                 EZAnimation.ANIM_MODE.FromTo,
				 new Vector3(0.9f, 0.9f, 1),
				 new Vector3(1, 1, 1),
				 EZAnimation.linear,
				 -0.5f,
				 0f);
				animBGTuto14.pingPong = true;
			}
			GameObject.Find("Tuto Panel").GetComponent<UIPanel>().BringIn();
			// These backgrounds get a BoxCollider of 1024 by 768, so they take clicks over that
			// whole area; Skip turns the collider off again.
			if (bgTuto.name == "BG3" || 
				bgTuto.name.Contains("7") ||
				bgTuto.name.Contains("8") ||
				bgTuto.name.Contains("10") ||
				bgTuto.name.Contains("12"))
			{
				bgTuto.GetComponent<BoxCollider>().enabled = true;
				bgTuto.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 0f);
			}
		}
	}
	
	/// <summary>
	/// Runs after the tutorial panel is dismissed. If any of bgTuto, okTuto or skipTuto is null,
	/// sequenceTutorial becomes 300, so chaining works only for tutorials with both OK and Skip
	/// buttons. Then 210 opens tutorial 2, 230 opens tutorial 8, and 300 returns to 0. Example: OK
	/// on a TakeCarKey button sets 210, and tutorial 2 appears after the fade.
	/// </summary>
	private void TutoFinishedFadeOut(UIPanelBase panel, EZTransition transition)
	{
		if (bgTuto != null)
		{
			bgTuto.Hide(true);
			bgTuto = null;
		}
		else
		{
			sequenceTutorial = 300;
		}
		pauseHint = false;
		if (okTuto != null)
		{
			okTuto.Hide(true);
			okTuto = null;
		}
		else
		{
			sequenceTutorial = 300;
		}
		if (skipTuto != null)
		{
			skipTuto.Hide(true);
			skipTuto = null;
		}
		else
		{
			sequenceTutorial = 300;
		}
		
		if (sequenceTutorial == 210)
			CallTutorial("2");
		else if (sequenceTutorial == 230)
			CallTutorial("8");
		else if (sequenceTutorial == 300)
			sequenceTutorial = 0;
	}
	
	/// <summary>
	/// OK picks the follow-up: TakeCarKey leads to 210, a name containing 3 leads to 230, and a
	/// name containing 8 resumes the hint recharge. Every other OK ends with 300. Skip marks every
	/// tutorial done and saves, turns off the full-area collider on backgrounds that have one, and
	/// ends with 300. Both paths dismiss the panel with TutoFinishedFadeOut.
	/// </summary>
	public void CheckTutoButton(IUIObject obj)
	{
		if (obj.name.Contains("OK"))
		{
			if (obj.name.Contains("TakeCarKey"))
				sequenceTutorial = 210;
			else if (obj.name.Contains("3"))
				sequenceTutorial = 230;
			else if (obj.name.Contains("8"))
			{
				interfaceController.ContinueRechargeHint();
				sequenceTutorial = 300;
			}
			else
				sequenceTutorial = 300;
			GameObject.Find("Tuto Panel").GetComponent<UIPanel>().AddTempTransitionDelegate(TutoFinishedFadeOut);
			GameObject.Find("Tuto Panel").GetComponent<UIPanel>().Dismiss();
		}
		else if (obj.name.Contains("Skip"))
		{
			for (int i = 0; i < _GameSaveLoad.GameData().tutoDone.Length; i++)
				_GameSaveLoad.GameData().tutoDone[i] = true;
			_GameSaveLoad.Save();
			if (obj.name.Contains("3") || obj.name.Contains("7") || obj.name.Contains("8") 
				|| obj.name.Contains("10") || obj.name.Contains("12"))
			{
				bgTuto.GetComponent<BoxCollider>().enabled = false;
			}
			sequenceTutorial = 300;
			GameObject.Find("Tuto Panel").GetComponent<UIPanel>().AddTempTransitionDelegate(TutoFinishedFadeOut);
			GameObject.Find("Tuto Panel").GetComponent<UIPanel>().Dismiss();
		}
	}
	
	/// <summary>
	/// Closes any active tutorial from outside. Tutorial 14's scale animation is stopped and ended
	/// first, and BG15 and BG16 are hidden directly before the panel is dismissed.
	/// </summary>
	public void CloseTutoMerge()
	{
		if (sequenceTutorial != 0)
		{
			if (bgTuto.name.Contains("14"))
			{
				animBGTuto14.Stop();
				animBGTuto14.End();
			}
			GameObject.Find("BG15").GetComponent<UIButton>().Hide(true);
			GameObject.Find("BG16").GetComponent<UIButton>().Hide(true);
			GameObject.Find("Tuto Panel").GetComponent<UIPanel>().AddTempTransitionDelegate(TutoFinishedFadeOut);
			GameObject.Find("Tuto Panel").GetComponent<UIPanel>().Dismiss();
		}
	}
	
	/// <summary>
	/// Completion of the overlay fade-out: hides the overlay and texts, restores the overlay's full
	/// alpha and releases input.
	/// </summary>
	private void SetSettingHelpToDefault(EZAnimation anim)
	{
		userInterface.bgBlackMG.Hide(true);
		userInterface.bgBlackMG.SetColor(new Color (1, 1, 1, 1));
		interfaceController.helpHint.Hide(true);
		interfaceController.helpClickToContinue.Hide(true);
		UIManager.instance.blockInput = false;
	}
	
	private void SetSettingHelp2ToDefault(EZAnimation anim)
	{
		if (userInterface.bgHelpMG != null)
			Destroy(userInterface.bgHelpMG.gameObject);
		interfaceController.helpHint2.Hide(true);
		interfaceController.helpClickToContinue2.Hide(true);
		UIManager.instance.blockInput = false;
	}
	
	public void nullSprite(EZAnimation anim)
	{
		anim.nullifySprite();
	}
	
	/// <summary>
	/// Polls each frame. Help overlays 1 (state 100) and 2 (state 200) wait for a raw mouse click,
	/// because UI input is blocked while they show. The hint recharge is then kept in step with
	/// pauseHint.
	/// </summary>
	private void Update()
	{
		switch (sequenceMGHelp)
		{
		case 0:
			break;
		case 100:
			// Input.GetMouseButtonDown does not go through the blocked UI manager, so the first
			// left click anywhere starts the 0.2-second fade-out. SetSettingHelpToDefault then
			// hides everything and unblocks input.
			if (Input.GetMouseButtonDown(0))
			{
				FadeSprite.Do(userInterface.bgBlackMG,
	                      EZAnimation.ANIM_MODE.To,
						  new Color (1, 1, 1, 0),
						  EZAnimation.linear,
						  0.2f,
						  0f,
						  null,
						  SetSettingHelpToDefault);
				FadeText.Do(interfaceController.helpHint,
	                      EZAnimation.ANIM_MODE.To,
						  new Color (1, 1, 1, 0),
						  EZAnimation.linear,
						  0.2f,
						  0f,
						  null, null);
				FadeText.Do(interfaceController.helpClickToContinue,
	                      EZAnimation.ANIM_MODE.To,
						  new Color (1, 1, 1, 0),
						  EZAnimation.linear,
						  0.2f,
						  0f,
						  null, null);
				// Reset at once, so the fade-out starts only once per help display.
				sequenceMGHelp = 0;
			}
			break;
		}
		switch (sequenceMGHelp2)
		{
		case 0:
			break;
		case 200:
			if (Input.GetMouseButtonDown(0))
			{
				FadeSprite.Do(userInterface.bgHelpMG,
	                      EZAnimation.ANIM_MODE.To,
						  new Color (1, 1, 1, 0),
						  EZAnimation.linear,
						  0.2f,
						  0f,
						  null,
						  new EZAnimation.CompletionDelegate(SetSettingHelp2ToDefault));
				FadeText.Do(interfaceController.helpHint2,
	                      EZAnimation.ANIM_MODE.To,
						  new Color (1, 1, 1, 0),
						  EZAnimation.linear,
						  0.2f,
						  0f,
						  null, null);
				FadeText.Do(interfaceController.helpClickToContinue2,
	                      EZAnimation.ANIM_MODE.To,
						  new Color (1, 1, 1, 0),
						  EZAnimation.linear,
						  0.2f,
						  0f,
						  null, null);
				sequenceMGHelp2 = 0;
			}
			break;
		}
		switch (sequenceTutorial)
		{
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		case 5:
			break;
		case 6:
			break;
		case 7:
			break;
		case 8:
			break;
		case 9:
			break;
		case 10:
			break;
		case 11:
			break;
		case 150:
			break;
		case 210:
			break;
		case 230:
			break;
		case 240:
			break;
		case 250:
			break;
		case 300:
			break;
		}
		// Pauses the recharge while a tutorial is up and the hint is animating, and resumes it
		// when neither holds. With pauseHint false and the hint still animating, neither call is
		// made.
		if (pauseHint && interfaceController.HintIsAnimating())
		{
			interfaceController.PauseRechargeHint();
		}
		else if (!pauseHint && !interfaceController.HintIsAnimating())
		{
			interfaceController.ContinueRechargeHint();
		}
	}
}
