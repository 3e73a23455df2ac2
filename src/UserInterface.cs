/*
 * Runs the in-game interface: a sliding bottom panel with an eight-slot inventory, an objective
 * list, a hint meter, the journal, item merging, hidden-object find lists and found-item pop-ups.
 * Items are kept twice, as buttons in itemCollected and as the saved itemCollected string read
 * through Module by 1-based position, and adding or using an item edits both. Input arrives
 * through button delegates and EZ drag-drop callbacks, animations report back through completion
 * callbacks, and LateUpdate polls for drag release, panel dismissal, cheat keys and skip charging.
 * SwitchGameMode must run after each game-mode change to rebuild which controls show;
 * UpdateInventory then lays items onto slots.
 */
#define LOG

using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Start and SwitchGameMode use most inspector references without null checks, so each public field
/// below must be assigned in the scene before the component starts.
/// </summary>
public class UserInterface : MonoBehaviour {
	
	#region Key-Value Pair
	/**
	 * points to Slot index
	 */
	private static Dictionary<string, int> slotIndexByKey;
	#endregion
	
	
	/// <summary>
	/// Only mainCam is read here: it turns the mouse position into a world point while an item
	/// follows the mouse.
	/// </summary>
	public Camera mainCam;
	public Camera secondCam;
	public Camera screenGrabCam;
	/// <summary>
	/// A dragged item is made a child of this panel while it follows the mouse, and a child of
	/// interfaceManager again when it is returned.
	/// </summary>
	public UIPanel draggingManager;
	/// <summary>
	/// The sliding bottom panel that holds the tabs, slots and items; BringIn and Dismiss move it,
	/// and ShowInterface and LateUpdate test its y position before acting.
	/// </summary>
	public UIPanel interfaceManager;
	/// <summary>
	/// Holds the item and text sprites that ShowConfirmation builds for a found-item pop-up.
	/// </summary>
	public UIPanel confirmationManager;
	public UIButton confirmationBG;
	public UIButton closeConfirmation;
	/// <summary>
	/// The colliders of uiGame and uiMiniGame catch pointer movement over the panel area;
	/// SwitchGameMode, SetInterfaceCollider and DismissInterface resize uiGame's collider as the
	/// panel moves.
	/// </summary>
	public UIButton uiGame;
	public UIButton uiMiniGame;
	public UIButton menu;
	/// <summary>
	/// Frame-based button: frame 5 is shown on hover and during opening, frame 0 at rest.
	/// </summary>
	public UIButtonMaxi journal;
	public UIButton objective;
	public UIButton hint;
	public UIButton hintNightmare;
	public UIButton help;
	public UIButton inventory;
	public UIButton findItem;
	public UIButton bgHelp;
	public UIButtonMaxi itemConfirmation;
	public UIButtonMaxi textConfirmation;
	public Dialog dialog;
	public SpriteText helpHint;
	public SpriteText helpHint2;
	public SpriteText helpClickToContinue;
	public SpriteText helpClickToContinue2;
	/// <summary>
	/// Find-list rows of a hidden-object scene; a found row fades to colorHOGTextDone in
	/// ShowHOGParticle.
	/// </summary>
	public GameObject hogText;
	public SpriteText[] hogTextSlot;
	public UIButton back;
	public UIButton skip;
	/// <summary>
	/// Filled in LateUpdate during mini games at level 0; reaching 1 enables the skip button.
	/// </summary>
	public UIProgressBar skipBar;
	public TextBox showText;
	public LabelItem showLabelItem;
	public Comment showComment;
	public StaticComment showStaticComment;
	public UIButton leftButton;
	public UIButton rightButton;
	/// <summary>
	/// Eight slot anchors; items take their world positions, so slot 0 shows
	/// itemCollected[firstIdxSlot] and slot 7 shows itemCollected[firstIdxSlot + 7]. Slot 7 is
	/// where new items land when the inventory is full.
	/// </summary>
	public UIButton[] slot;
	/// <summary>
	/// Inventory buttons in collection order, in step with the saved itemCollected string; only the
	/// window of maxSlot items starting at firstIdxSlot is ever shown.
	/// </summary>
	[HideInInspector]
	public List<UIButton> itemCollected = new List<UIButton>();
	
	/// <summary>
	/// The item currently following the mouse, or null; hover and click handlers check it so they
	/// leave the item alone or return it instead of acting.
	/// </summary>
	[HideInInspector]
	public UIButton objToDrag;
	
	/// <summary>
	/// Colour of finished rows; Start also gives it to every saved task whose status is not
	/// InProgress, and SwitchGameMode skips rows already in this colour when it restores alpha.
	/// </summary>
	public Color colorHOGTextDone;
	
	public MergeItem mergeItem;
	
	/// <summary>
	/// sfxAS plays short effects; sfxLoopAS plays looping effects and voice-overs, and its object
	/// takes the clip's name so StopSFX can find it by that name.
	/// </summary>
	public AudioSource sfxAS;
	public AudioSource sfxLoopAS;
	
	/// <summary>
	/// Three scratch cells for items being created; GetItem takes the first null cell and clears it
	/// before leaving, so with all three taken a further call does nothing.
	/// </summary>
	protected UIButton[] tempItem = new UIButton[3];
	/// <summary>
	/// Number of visible inventory slots, matching the eight entries expected in slot.
	/// </summary>
	protected int maxSlot = 8;
	
	/// <summary>
	/// Index in itemCollected of the item shown in slot 0; ClickLeft, ClickRight, MoveToLast,
	/// GetItem and UpdateInventory move it, and the arrows are enabled from it.
	/// </summary>
	protected int firstIdxSlot;
	/// <summary>
	/// Flight time in seconds of the found-item particle; WaitForHOGParticle destroys it 0.5 s
	/// after this span.
	/// </summary>
	protected float hogParticleDur = 1.5f;
	
	/// <summary>
	/// True from Start until the first SwitchGameMode in an ordinary scene clears it; while true,
	/// LateUpdate never starts the automatic dismissal.
	/// </summary>
	[HideInInspector]
	public bool firstTimeLoad;
	
	/// <summary>
	/// True while objToDrag should track the mouse in LateUpdate.
	/// </summary>
	protected bool objectFollowMouse;
	protected float speedItem = 100f;
	protected float distanceItem;
	/// <summary>
	/// Length in seconds of item flight and return animations; the code always sets it to 1 before
	/// use.
	/// </summary>
	protected float durationItem;
	/// <summary>
	/// Scratch strings shared by the merge steps: partName holds an item name without or with the
	/// "item_" prefix depending on the caller, recipeParts the remaining parts of the chosen
	/// recipe.
	/// </summary>
	protected string partName = string.Empty;
	protected string recipeParts = string.Empty;
	
	/// <summary>
	/// The item being animated back to its slot; WaitForItemReturnFinished clears it.
	/// </summary>
	protected UIButton objToReturn;
	
	/// <summary>
	/// World position of the slot the dragged item came from, found by matching x coordinates; the
	/// return animation looks up the slot by this x.
	/// </summary>
	protected UnityEngine.Vector3 objOriginPos;
	
	protected UnityEngine.Vector3 mousePos;
	
	public PackedSprite animHint;
	
	/// <summary>
	/// LateUpdate runs a queued SwitchGameMode only while this is true.
	/// </summary>
	[HideInInspector]
	public bool beginBringInUI;
	
	protected BGM bgmProp;
	
	/// <summary>
	/// True only while the pop-up is being closed: SetConfirmationItemUseFor then flies the item
	/// into the inventory instead of only marking it obtained.
	/// </summary>
	[HideInInspector]
	public bool closeConfirmItem;
	
	protected UIButtonMaxi confirmationItem;
	protected UIButtonMaxi confirmationText;
	/// <summary>
	/// Frame shown by both pop-up sprites; only SetHintFinishedHOG changes it, so it stays -1 until
	/// a known item name passes through there.
	/// </summary>
	protected int idxConfirmation = -1;
	/// <summary>
	/// Full-screen blocker whose 1024×768 collider swallows clicks while the pop-up is open.
	/// </summary>
	protected UIButton preventPopUpClick;
	
	/// <summary>
	/// Queue of objective pop-ups waiting to show, as a Module list: plain entries are task keys
	/// such as "Task3", entries starting with "ObjectiveCompleted" are queued completions. The head
	/// is the one being shown.
	/// </summary>
	[HideInInspector]
	public string showObjective = string.Empty;
	
	#region Task
	/// <summary>
	/// Objective rows; a row with empty text is free for SetObjective.
	/// </summary>
	public SpriteText[] task;
	public SpriteText find10;
	#endregion
	
	protected int maxTaskOnList = 3;
	
	/// <summary>
	/// Spin direction of the hint particles, -1 or 1, picked per hint.
	/// </summary>
	protected int rotateDirection;
	protected UIButton objHintToFind;
	/// <summary>
	/// While true DismissInterface leaves the panel up; AutoSwitchToObjective sets it for 2 s and
	/// WaitForDismissInterface clears it.
	/// </summary>
	protected bool preventInventoryToDismiss;
	protected _GameSaveLoad saveGame;
	/// <summary>
	/// 10 means a SwitchGameMode is queued by QueueToSwitchGameMode; LateUpdate runs it and sets 0.
	/// </summary>
	protected int sequence;
	protected bool isEditor;
	/// <summary>
	/// True while merge parts are being returned to the inventory; a second incoming item then
	/// makes room for two slots, and UpdateInventory2 clears it.
	/// </summary>
	protected bool cancelOnMerge;
	/// <summary>
	/// Parallel arrays for up to two items flying into a full inventory; getItemSequence[0] is 0
	/// when idle, 100 while an item flies and 50 after the first flight was redirected.
	/// </summary>
	protected int[] getItemSequence = new int[2];
	protected Vector3[] getItemDestPos = new Vector3[2];
	protected AnimatePosition[] getItemAnimatePos = new AnimatePosition[2];
	
	/// <summary>
	/// Awake runs before the Start methods of the scene, so the hint system exists before
	/// CheckButton or SetHintFinishedHOG call into it.
	/// </summary>
	private void Awake(){
		HintSystem.CreateHintSystem();
	}
	
	private void OnDestroy(){
		// Unregisters the delegates this component attached to objects that may outlive it.
		uiGame.RemoveValueChangedDelegate (LimitToClick);
		for(int i = 0; i < this.itemCollected.Count; ++i){
			this.itemCollected[i].RemoveInputDelegate(this.DismissCoroutine);
		}
		// Drops references to scene objects; for slot, itemCollected, parSkip, parHintFull,
		// parHintMove and taskToShow the elements are cleared one by one while the arrays
		// themselves stay.
		this.mainCam = null;
		this.secondCam = null;
		this.screenGrabCam = null;
		this.draggingManager = null;
		this.interfaceManager = null;
		this.confirmationManager = null;
		this.confirmationBG = null;
		this.closeConfirmation = null;
		this.uiGame = null;
		this.uiMiniGame = null;
		this.menu = null;
		this.journal = null;
		this.objective = null;
		this.hint = null;
		this.hintNightmare = null;
		this.help = null;
		this.inventory = null;
		this.findItem = null;
		this.bgHelp = null;
		this.itemConfirmation = null;
		this.textConfirmation = null;
		this.dialog = null;
		this.helpHint = null;
		this.helpHint2 = null;
		this.helpClickToContinue = null;
		this.helpClickToContinue2 = null;
		this.hogText = null;
		this.hogTextSlot = null;
		this.back = null;
		this.skip = null;
		this.skipBar = null;
		this.showText = null;
		this.showLabelItem = null;
		this.showComment = null;
		this.showStaticComment = null;
		this.leftButton = null;
		this.rightButton = null;
		for(int i = 0; i < this.slot.Length; ++i){
			this.slot[i] = null;
		}
		for(int i = 0; i < this.itemCollected.Count; ++i){
			this.itemCollected[i] = null;
		}
		this.objToDrag = null;
		this.mergeItem = null;
		this.animHint = null;
		this.task = null;
		this.find10 = null;
		for(int i = 0; i < this.parSkip.Length; ++i){
			this.parSkip[i] = null;
		}
		for(int i = 0; i < this.parHintFull.Length; ++i){
			this.parHintFull[i] = null;
		}
		this.parHintParent = null;
		for(int i = 0; i < this.parHintMove.Length; ++i){
			this.parHintMove[i] = null;
		}
		for(int i = 0; i < this.taskToShow.Length; ++i){
			this.taskToShow[i] = null;
		}
	}
	
	/// <summary>
	/// Rebuilds the interface from saved data: hint meter by level, tab delegates, scroll arrows,
	/// inventory buttons and task rows. SwitchGameMode runs before the buttons exist; the
	/// UpdateInventory call near the end lays them out.
	/// </summary>
	private void Start () {
		if(Application.isEditor)
			isEditor = true;
		else
			isEditor = false;
		
		// GameObject.Find returns null when nothing matches, so the scene needs an object named
		// Prefab_BGM with a BGM component or this line throws.
		bgmProp = GameObject.Find ("Prefab_BGM").GetComponent<BGM>();
		this.animHint.Hide(false);
		
		// Level 0 charges the hint: the meter starts transparent, WaitForLoadingEnd fades it in
		// and plays it, and HintFull runs when the animation completes.
		if(_GameSaveLoad.GameData().gameLevel == 0){
			this.animHint.SetColor (new Color (1f, 1f, 1f, 0f));
			this.animHint.SetAnimCompleteDelegate (HintFull);
			StartCoroutine(WaitForLoadingEnd());
		}
		// Level 1 keeps the meter stopped and its sparkle particles off; SwitchGameMode shows
		// hintNightmare there instead.
		if(_GameSaveLoad.GameData().gameLevel == 1){
			this.animHint.StopAnim ();
			for(int i = 0; i < parHintFull.Length; ++i){
				parHintFull[i].emit = false;
			}
		}
		
		this.firstTimeLoad = true;
		
		// While an item is dragged, CancelOverState turns pointer events on these buttons into no
		// change, so they neither highlight nor react.
		menu.SetInputDelegate (CancelOverState);
		menu.SetValueChangedDelegate (CheckButton);
		
		// Hovering switches the journal to frame 5 and leaving returns it to frame 0, both only
		// while nothing is dragged.
		journal.addEventListener (MouseEvent.MOUSEOVER, SetOverJournal);
		journal.addEventListener (MouseEvent.MOUSEOUT, SetNormalJournal);
		journal.SetInputDelegate (CancelOverState);
		journal.SetValueChangedDelegate (CheckButton);
		
		// A tab whose controlIsEnabled is false is the one on display; SwitchGameMode overwrites
		// these values for the current mode.
		this.inventory.controlIsEnabled = true;
		this.objective.controlIsEnabled = false;
		
		SwitchGameMode ();
		
		// Pointer movement over an arrow stops a pending dismissal; a click scrolls the inventory
		// by one item.
		rightButton.SetInputDelegate(DismissCoroutine);
		leftButton.SetInputDelegate(DismissCoroutine);
		rightButton.SetValueChangedDelegate(CheckRightButton);
		leftButton.SetValueChangedDelegate(CheckLeftButton);
		
		// Arrows start unclickable and transparent; UpdateInventory enables and shows each one
		// when items lie beyond that side of the window.
		rightButton.controlIsEnabled = false;
		rightButton.GetComponent<BoxCollider>().enabled = false;
		leftButton.controlIsEnabled = false;
		leftButton.GetComponent<BoxCollider>().enabled = false;
		
		rightButton.SetColor(new Color(1f, 1f, 1f, 0f));
		leftButton.SetColor(new Color(1f, 1f, 1f, 0f));
		
		this.preventPopUpClick = GameObject.Find ("PreventPopUpClick").GetComponent<UIButton>();
		
		// LimitToClick has an empty body, so this registration has no effect on the click.
		uiGame.AddValueChangedDelegate (LimitToClick);
		closeConfirmation.SetValueChangedDelegate (CheckCloseConfirmation);
		
		// When the saved cutter state is Used1, item_cutter is put back into the saved list if it
		// is missing.
		if(_GameSaveLoad.GameData().itemState.cutter.itemState == ItemState.Used1){
			if ((Module.CheckItem ("item_cutter", _GameSaveLoad.GameData().itemCollected) == -1)) {
				_GameSaveLoad.GameData().itemCollected = Module.AddItem (_GameSaveLoad.GameData().itemCollected, "item_cutter");
			}
		}
		
		// Builds one button per saved name, dropping duplicate entries. Example: entries item_a,
		// item_b, item_a; i=0 creates item_a, i=1 creates item_b, i=2 finds item_a already built
		// and cuts entry 3, so the count becomes 2 and the loop ends with each name once.
		if(_GameSaveLoad.GameData().itemCollected != string.Empty){
			itemCollected.Clear();
			bool found = false;
			// i advances only when a button is created; after a cut the next entry has moved into
			// the same position.
			for(int i = 0; i < Module.GetItemCount(_GameSaveLoad.GameData().itemCollected);){
				found = false;
				for(int j = 0; j < this.itemCollected.Count; ++j){
					if(!found)
						if ((Module.GetItemPos (_GameSaveLoad.GameData().itemCollected, i + 1)) == this.itemCollected [j].name) {
							found = true;
							// Removes the duplicate entry from the saved string at position i + 1.
							_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, i + 1);
						}
				}
				
				if (!found) {
					// The prefab path is "Inventory Item/" plus the saved name, so every saved
					// name needs a matching resource.
					tempItem [0] = Instantiate (Resources.Load ("Inventory Item/" + Module.GetItemPos (_GameSaveLoad.GameData().itemCollected, i + 1), typeof(UIButton))) as UIButton;
					
					// The button keeps the saved name so later lookups and Module cuts by name
					// match the saved entries.
					tempItem [0].name = Module.GetItemPos (_GameSaveLoad.GameData().itemCollected, i + 1);
					// Hover shows the item's label, pointer movement stops dismissal, a click runs
					// DragItem.
					tempItem [0].SetInputDelegate (ShowItemName);
					tempItem [0].AddInputDelegate (DismissCoroutine);
					// Loads the item's drop target from saved state into its data.
					SetDropObjectForDrag (tempItem [0]);
					tempItem [0].SetValueChangedDelegate (this.DragItem);
					
					itemCollected.Add(tempItem [0]);
					interfaceManager.MakeChild (tempItem [0].gameObject);
					
					// The first eight get slot positions and the rest are parked at local y 1000;
					// UpdateInventory later re-lays and re-hides every button.
					if(i < maxSlot){
						tempItem [0].transform.localPosition= new Vector3((slot[i].transform.localPosition.x), slot[i].transform.localPosition.y, -2f);
						tempItem [0].Hide(true);
					} else {
						tempItem [0].transform.localPosition = new Vector3(0f, 1000f, -2f);
						tempItem [0].Hide(false);
					}
					++i;
				}
			}
			// Saves the list with duplicates removed.
			_GameSaveLoad.Save();
				
			// With more than eight saved items the right arrow becomes clickable.
			if(Module.GetItemCount(_GameSaveLoad.GameData().itemCollected) > maxSlot) {
				rightButton.controlIsEnabled = true;
				rightButton.GetComponent<BoxCollider>().enabled = true;
				if(!slot[0].IsHidden())
					rightButton.SetColor(new Color(1f, 1f, 1f, 0f));
			}
		}
		
		// Frees the scratch cell for GetItem.
		tempItem[0] = null;
		UpdateInventory();
		
		// The merge button stays disabled until DragItem fills the second part; the cancel control
		// returns parts to the inventory.
		mergeItem.sfbtn_merge.SetValueChangedDelegate(DropTargetMergeItem);
		mergeItem.sfbtn_merge.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		mergeItem.checkCancel.SetValueChangedDelegate (CheckCancelMergeItem);
		
		// Saved tasks are text/status pairs, so row i reads its text at position 2i+1 and its
		// status at 2i+2. Example: TextA, InProgress, TextB, Done gives 4 entries, 2 rows; row 1
		// reads positions 3 and 4 and gets colorHOGTextDone.
		if(_GameSaveLoad.GameData().task != string.Empty){
			for(int i = 0; i < (Module.GetItemCount(_GameSaveLoad.GameData().task) / 2); ++i){
				task[i].Text = Module.GetItemPos (_GameSaveLoad.GameData().task, ((i + 1) * 2) - 1);
				if (Module.GetItemPos (_GameSaveLoad.GameData().task, ((i + 1) * 2)) == "InProgress")
					task[i].SetColor(new Color(1f, 1f, 1f, 1f));
				else
					task[i].SetColor(colorHOGTextDone);
			}
		}
	}
	
	// for the animated HUD on game Control/Character hint
	IEnumerator WaitForLoadingEnd() {
		// Waits frame by frame until loading ends, so the meter's fade-in and charging start on
		// the loaded scene.
		while(GlobalDefines.Instance.IS_LOADING)
			yield return null;
		
		// Fades the meter from transparent to opaque over 1 s.
		FadeSprite.Do(animHint, EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 0f), new Color (1f, 1f, 1f, 1f), EZAnimation.linear, 1f, 0f, null, nullSprite);
		
		// Animation 1 is the quick-charge variant, used only while cheats are active and quick
		// charge is on.
		if(GlobalDefines.Instance.CHEAT_ACTIVATED){
			if(GlobalDefines.Instance.HINT_MODE_CHARGE_QUICKLY)
				this.animHint.PlayAnim (1);
			else
				this.animHint.PlayAnim (0);
		} else
			this.animHint.PlayAnim (0);
	}
	
	// for pausing the animated Control/Character hint
	public void PauseRechargeHint() {
		// Pauses the meter without losing its progress; ContinueRechargeHint resumes it.
		this.animHint.PauseAnim ();
	}
	
	public bool HintIsAnimating() {
		return this.animHint.IsAnimating ();
	}
	
	// for continuing the animated Control/Character hint
	public void ContinueRechargeHint() {
		// Resuming is skipped in mini games, where SwitchGameMode paused and hid the meter.
		if(GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame)
			this.animHint.UnpauseAnim ();
	}
	
	#region Hint Particle 
	public ParticleEmitter[] parSkip;
	public ParticleEmitter[] parHintFull;
	public GameObject parHintParent;
	public ParticleEmitter[] parHintMove;
	
	protected bool hintIsFull;
	protected bool hintAlreadyFull;
	
	/// <summary>
	/// Adapter so HintFull can serve as the meter's animation-complete delegate.
	/// </summary>
	private void HintFull(SpriteBase anim) {
		HintFull ();
	}
	
	/// <summary>
	/// Makes the hint usable: plays the full sound, starts the sparkles and gives the hint button a
	/// 60×80 collider. CheckButton disables the collider again when a hint is spent.
	/// </summary>
	private void HintFull() {
		PlaySFX("Hint_Full");
		hintIsFull = true;
		for(int i = 0; i < parHintFull.Length; ++i){
			parHintFull[i].emit = true;
		}
		
		hint.GetComponent<BoxCollider>().enabled = true;
		hint.GetComponent<BoxCollider>().size = new Vector3 (60f, 80f, 0f);
	}
	
	/// <summary>
	/// Registered on menu and journal so they ignore pointer input while an item is dragged.
	/// </summary>
	private void CancelOverState(ref POINTER_INFO ptr){
		if(this.objToDrag != null)
			ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
	}
	#endregion
	
	/**
	 * Give drop target for an object
	 */
	private void SetDropObjectForDrag(UIButton obj){
		// Copies the item's saved drop-target name (useFor) into its button data by lower-cased
		// button name; DragDropProcess later compares this data with the drop target's name. Names
		// not listed leave data unchanged. Some names share a state: item_cauldron,
		// item_cauldron_hot_water and item_bucket_hot_water all read cauldron, and
		// item_bucket_blacktape_result and item_bucket_empty both read emptyBucket.
		if (obj.name.ToLower () == "item_carkey") {
			obj.data = _GameSaveLoad.GameData().itemState.carKey.useFor;
		} else if (obj.name.ToLower () == "item_carkey2") {
			obj.data = _GameSaveLoad.GameData().itemState.carKey2.useFor;
		} else if (obj.name.ToLower () == "item_cutter") {
			obj.data = _GameSaveLoad.GameData().itemState.cutter.useFor;
		} else if (obj.name.ToLower () == "item_rag") {
			obj.data = _GameSaveLoad.GameData().itemState.rag.useFor;
		} else if (obj.name.ToLower () == "item_wrench") {
			obj.data = _GameSaveLoad.GameData().itemState.wrench.useFor;
		} else if (obj.name.ToLower () == "item_leatherseat") {
			obj.data = _GameSaveLoad.GameData().itemState.leatherSeat.useFor;
		} else if (obj.name.ToLower () == "item_wrench_rag_result") {
			obj.data = _GameSaveLoad.GameData().itemState.wrenchRag.useFor;
		} else if (obj.name.ToLower () == "item_blacktape") {
			obj.data = _GameSaveLoad.GameData().itemState.blacktape.useFor;
		} else if (obj.name.ToLower () == "item_emptyoilcan") {
			obj.data = _GameSaveLoad.GameData().itemState.emptyOilCan.useFor;
		} else if (obj.name.ToLower () == "item_chair") {
			obj.data = _GameSaveLoad.GameData().itemState.chair.useFor;
		} else if (obj.name.ToLower () == "item_lantern") {
			obj.data = _GameSaveLoad.GameData().itemState.lantern.useFor;
		} else if (obj.name.ToLower () == "item_matches") {
			obj.data = _GameSaveLoad.GameData().itemState.matches.useFor;
		} else if (obj.name.ToLower () == "item_candlelight") {
			obj.data = _GameSaveLoad.GameData().itemState.candleWithHolder.useFor;
		} else if (obj.name.ToLower () == "item_chisel_blade") {
			obj.data = _GameSaveLoad.GameData().itemState.chiselBlade.useFor;
		} else if (obj.name.ToLower () == "item_chiselhandle") {
			obj.data = _GameSaveLoad.GameData().itemState.chiselHandle.useFor;
		} else if (obj.name.ToLower () == "item_glue") {
			obj.data = _GameSaveLoad.GameData().itemState.superGlue.useFor;
		}  else if (obj.name.ToLower () == "item_chisel_blade_result") {
			obj.data = _GameSaveLoad.GameData().itemState.chisel.useFor;
		} else if (obj.name.ToLower () == "item_fishingrod") {
			obj.data = _GameSaveLoad.GameData().itemState.fishingRod.useFor;
		} else if (obj.name.ToLower () == "item_batteries") {
			obj.data = _GameSaveLoad.GameData().itemState.batteries.useFor;
		} else if (obj.name.ToLower () == "item_flashlight") {
			obj.data = _GameSaveLoad.GameData().itemState.flashlight.useFor;
		} else if (obj.name.ToLower () == "item_flashlight_batteries_result") {
			obj.data = _GameSaveLoad.GameData().itemState.flashlightWithBatteries.useFor;
		} else if (obj.name.ToLower () == "item_gardenshear") {
			obj.data = _GameSaveLoad.GameData().itemState.gardenShear.useFor;
		} else if (obj.name.ToLower () == "item_gloves") {
			obj.data = _GameSaveLoad.GameData().itemState.gloves.useFor;
		} else if (obj.name.ToLower () == "item_garden_shear_result") {
			obj.data = _GameSaveLoad.GameData().itemState.gardenShearWithGloves.useFor;
		} else if (obj.name.ToLower () == "item_glass_cutter") {
			obj.data = _GameSaveLoad.GameData().itemState.glassCutter.useFor;
		} else if (obj.name.ToLower () == "item_diamond") {
			obj.data = _GameSaveLoad.GameData().itemState.diamond.useFor;
		} else if (obj.name.ToLower () == "item_glass_cutter_diamond_result") {
			obj.data = _GameSaveLoad.GameData().itemState.glassCutterWithDiamond.useFor;
		} else if (obj.name.ToLower () == "item_rubbergloves") {
			obj.data = _GameSaveLoad.GameData().itemState.glove.useFor;
		} else if (obj.name.ToLower () == "item_screwdriver") {
			obj.data = _GameSaveLoad.GameData().itemState.screwdriver.useFor;
		} else if (obj.name.ToLower () == "item_screwdriver_gloves_result") {
			obj.data = _GameSaveLoad.GameData().itemState.screwdriverWithGlove.useFor;
		} else if (obj.name.ToLower () == "item_mousetrap") {
			obj.data = _GameSaveLoad.GameData().itemState.mouseTrap.useFor;
		} else if (obj.name.ToLower () == "item_mousetrapandcheese") {
			obj.data = _GameSaveLoad.GameData().itemState.mouseTrapWithCheese.useFor;
		} else if (obj.name.ToLower () == "item_mouse_trap_result") {
			obj.data = _GameSaveLoad.GameData().itemState.mouseTrapWithMouse.useFor;
		} else if (obj.name.ToLower () == "item_rake") {
			obj.data = _GameSaveLoad.GameData().itemState.rake.useFor;
		} else if (obj.name.ToLower () == "item_twig") {
			obj.data = _GameSaveLoad.GameData().itemState.twig.useFor;
		} else if (obj.name.ToLower () == "item_rake_result") {
			obj.data = _GameSaveLoad.GameData().itemState.twigWithRake.useFor;
		} else if (obj.name.ToLower () == "item_hutkey") {
			obj.data = _GameSaveLoad.GameData().itemState.hutKey.useFor;
		} else if (obj.name.ToLower () == "item_firewood1") {
			obj.data = _GameSaveLoad.GameData().itemState.firewood1.useFor;
		} else if (obj.name.ToLower () == "item_firewood2") {
			obj.data = _GameSaveLoad.GameData().itemState.firewood2.useFor;
		} else if (obj.name.ToLower () == "item_firewood3") {
			obj.data = _GameSaveLoad.GameData().itemState.firewood3.useFor;
		} else if (obj.name.ToLower () == "item_firewood4") {
			obj.data = _GameSaveLoad.GameData().itemState.firewood4.useFor;
		} else if (obj.name.ToLower () == "item_cauldron") {
			obj.data = _GameSaveLoad.GameData().itemState.cauldron.useFor;
		} else if (obj.name.ToLower () == "item_cauldron_hot_water") {
			obj.data = _GameSaveLoad.GameData().itemState.cauldron.useFor;
		} else if (obj.name.ToLower () == "item_bucket_hot_water") {
			obj.data = _GameSaveLoad.GameData().itemState.cauldron.useFor;
		} else if (obj.name.ToLower () == "item_mitten") {
			obj.data = _GameSaveLoad.GameData().itemState.mitten.useFor;
		} else if (obj.name.ToLower () == "item_gasoline") {
			obj.data = _GameSaveLoad.GameData().itemState.gasoline.useFor;
		} else if (obj.name.ToLower () == "item_brokenbucket") {
			obj.data = _GameSaveLoad.GameData().itemState.brokenBucket.useFor;
		} else if (obj.name.ToLower () == "item_bucket_blacktape_result") {
			obj.data = _GameSaveLoad.GameData().itemState.emptyBucket.useFor;
		} else if (obj.name.ToLower () == "item_bucket_empty") {
			obj.data = _GameSaveLoad.GameData().itemState.emptyBucket.useFor;
		} else if (obj.name.ToLower () == "item_bucket_water") {
			obj.data = _GameSaveLoad.GameData().itemState.waterBucket.useFor;
		} else if (obj.name.ToLower () == "item_pliers") {
			obj.data = _GameSaveLoad.GameData().itemState.pliers.useFor;
		} else if (obj.name.ToLower () == "item_nails") {
			obj.data = _GameSaveLoad.GameData().itemState.nails.useFor;
		} else if (obj.name.ToLower () == "item_nails2") {
			obj.data = _GameSaveLoad.GameData().itemState.nails2.useFor;
		} else if (obj.name.ToLower () == "item_cheese") {
			obj.data = _GameSaveLoad.GameData().itemState.cheese.useFor;
		} else if (obj.name.ToLower () == "item_oilcanfilled") {
			obj.data = _GameSaveLoad.GameData().itemState.oilcan.useFor;
		} else if (obj.name.ToLower () == "item_hammer") {
			obj.data = _GameSaveLoad.GameData().itemState.hammer.useFor;
		} else if (obj.name.ToLower () == "item_wood") {
			obj.data = _GameSaveLoad.GameData().itemState.wood.useFor;
		} else if (obj.name.ToLower () == "item_handkerchief") {
			obj.data = _GameSaveLoad.GameData().itemState.handkerchief.useFor;
		} else if (obj.name.ToLower () == "item_iodine") {
			obj.data = _GameSaveLoad.GameData().itemState.iodine.useFor;
		} else if (obj.name.ToLower () == "item_mansion_maindoor_key") {
			obj.data = _GameSaveLoad.GameData().itemState.mansionMainDoorKey.useFor;
		} else if (obj.name.ToLower () == "item_crowbar") {
			obj.data = _GameSaveLoad.GameData().itemState.crowbar.useFor;
		} else if (obj.name.ToLower () == "item_boot") {
			obj.data = _GameSaveLoad.GameData().itemState.boot.useFor;
		} else if (obj.name.ToLower () == "item_fishing_net") {
			obj.data = _GameSaveLoad.GameData().itemState.fishingNet.useFor;
		} else if (obj.name.ToLower () == "item_hammer2") {
			obj.data = _GameSaveLoad.GameData().itemState.hammer2.useFor;
		} else if (obj.name.ToLower () == "item_bulb") {
			obj.data = _GameSaveLoad.GameData().itemState.bulb.useFor;
		} else if (obj.name.ToLower () == "item_bugspray") {
			obj.data = _GameSaveLoad.GameData().itemState.bugspray.useFor;
		} else if (obj.name.ToLower () == "item_ducttape") {
			obj.data = _GameSaveLoad.GameData().itemState.blacktape2.useFor;
		} else if (obj.name.ToLower () == "item_pocketwatch") {
			obj.data = _GameSaveLoad.GameData().itemState.pocketWatch.useFor;
		} else if (obj.name.ToLower () == "item_hammer3") {
			obj.data = _GameSaveLoad.GameData().itemState.hammer3.useFor;
		} else if (obj.name.ToLower () == "item_hammer4") {
			obj.data = _GameSaveLoad.GameData().itemState.hammer4.useFor;
		} else if (obj.name.ToLower () == "item_hammer5") {
			obj.data = _GameSaveLoad.GameData().itemState.hammer5.useFor;
		} else if (obj.name.ToLower () == "item_matches2") {
			obj.data = _GameSaveLoad.GameData().itemState.matches2.useFor;
		} else if (obj.name.ToLower () == "item_matches3") {
			obj.data = _GameSaveLoad.GameData().itemState.matches3.useFor;
		} else if (obj.name.ToLower () == "item_matches4") {
			obj.data = _GameSaveLoad.GameData().itemState.matches4.useFor;
		} else if (obj.name.ToLower () == "item_matches5") {
			obj.data = _GameSaveLoad.GameData().itemState.matches5.useFor;
		} else if (obj.name.ToLower () == "item_firepoker") {
			obj.data = _GameSaveLoad.GameData().itemState.firepoker.useFor;
		} else if (obj.name.ToLower () == "item_woodbucket") {
			obj.data = _GameSaveLoad.GameData().itemState.woodBucket.useFor;
		} else if (obj.name.ToLower () == "item_woodbucketwithsand") {
			obj.data = _GameSaveLoad.GameData().itemState.woodBucketWithSand.useFor;
		} else if (obj.name.ToLower () == "item_kitchenknife") {
			obj.data = _GameSaveLoad.GameData().itemState.knife.useFor;
		} else if (obj.name.ToLower () == "item_wallscraper") {
			obj.data = _GameSaveLoad.GameData().itemState.wallscraper.useFor;
		} else if (obj.name.ToLower () == "item_doorknob") {
			obj.data = _GameSaveLoad.GameData().itemState.doorKnob.useFor;
		} else if (obj.name.ToLower () == "item_ironbrush") {
			obj.data = _GameSaveLoad.GameData().itemState.ironbrush.useFor;
		} else if (obj.name.ToLower () == "item_pocketwatch_clean") {
			obj.data = _GameSaveLoad.GameData().itemState.pocketWatchClean.useFor;
		} else if (obj.name.ToLower () == "item_pocketwatch_clean2") {
			obj.data = _GameSaveLoad.GameData().itemState.pocketWatchClean2.useFor;
		} else if (obj.name.ToLower () == "item_photograph") {
			obj.data = _GameSaveLoad.GameData().itemState.photograph.useFor;
		} else if (obj.name.ToLower () == "item_rock1") {
			obj.data = _GameSaveLoad.GameData().itemState.rock1.useFor;
		} else if (obj.name.ToLower () == "item_rock2") {
			obj.data = _GameSaveLoad.GameData().itemState.rock2.useFor;
		} else if (obj.name.ToLower () == "item_rock3") {
			obj.data = _GameSaveLoad.GameData().itemState.rock3.useFor;
		} else if (obj.name.ToLower () == "item_paperclip") {
			obj.data = _GameSaveLoad.GameData().itemState.paperclip.useFor;
		} else if (obj.name.ToLower () == "item_tincan") {
			obj.data = _GameSaveLoad.GameData().itemState.tincan.useFor;
		} else if (obj.name.ToLower () == "item_basket") {
			obj.data = _GameSaveLoad.GameData().itemState.basket.useFor;
		} else if (obj.name.ToLower () == "item_bowl") {
			obj.data = _GameSaveLoad.GameData().itemState.bowl.useFor;
		} else if (obj.name.ToLower () == "item_emptypot") {
			obj.data = _GameSaveLoad.GameData().itemState.emptypot.useFor;
		} else if (obj.name.ToLower () == "item_rope") {
			obj.data = _GameSaveLoad.GameData().itemState.rope.useFor;
		} else if (obj.name.ToLower () == "item_kitchenknife2") {
			obj.data = _GameSaveLoad.GameData().itemState.knife2.useFor;
		} else if (obj.name.ToLower () == "item_axe") {
			obj.data = _GameSaveLoad.GameData().itemState.axe.useFor;
		} else if (obj.name.ToLower () == "item_dullaxe") {
			obj.data = _GameSaveLoad.GameData().itemState.dullaxe.useFor;
		} else if (obj.name.ToLower () == "item_rubberbelt") {
			obj.data = _GameSaveLoad.GameData().itemState.rubberbelt.useFor;
		} else if (obj.name.ToLower () == "item_treadle") {
			obj.data = _GameSaveLoad.GameData().itemState.treadle.useFor;
		} else if (obj.name.ToLower () == "item_scoop") {
			obj.data = _GameSaveLoad.GameData().itemState.scoop.useFor;
		} else if (obj.name.ToLower () == "item_padlock_key") {
			obj.data = _GameSaveLoad.GameData().itemState.padlockKey.useFor;
		} else if (obj.name.ToLower () == "item_tomatosoup") {
			obj.data = _GameSaveLoad.GameData().itemState.tomatoSoup.useFor;
		} else if (obj.name.ToLower () == "item_seasoning") {
			obj.data = _GameSaveLoad.GameData().itemState.seasoning.useFor;
		} else if (obj.name.ToLower () == "item_potwithwater") {
			obj.data = _GameSaveLoad.GameData().itemState.potwithwater.useFor;
		} else if (obj.name.ToLower () == "item_garden_shear_result2") {
			obj.data = _GameSaveLoad.GameData().itemState.gardenShearWithGloves2.useFor;
		} else if (obj.name.ToLower () == "item_tomatoes") {
			obj.data = _GameSaveLoad.GameData().itemState.tomatoes.useFor;
		} else if (obj.name.ToLower () == "item_carrots") {
			obj.data = _GameSaveLoad.GameData().itemState.carrots.useFor;
		} else if (obj.name.ToLower () == "item_kitchenknife3") {
			obj.data = _GameSaveLoad.GameData().itemState.knife3.useFor;
		} else if (obj.name.ToLower () == "item_files") {
			obj.data = _GameSaveLoad.GameData().itemState.files.useFor;
		} else if (obj.name.ToLower () == "item_branch") {
			obj.data = _GameSaveLoad.GameData().itemState.branch.useFor;
		} else if (obj.name.ToLower () == "item_bulb2") {
			obj.data = _GameSaveLoad.GameData().itemState.bulb2.useFor;
		} else if (obj.name.ToLower () == "item_wire") {
			obj.data = _GameSaveLoad.GameData().itemState.wire.useFor;
		} else if (obj.name.ToLower () == "item_wirecutter") {
			obj.data = _GameSaveLoad.GameData().itemState.wirecutter.useFor;
		} else if (obj.name.ToLower () == "item_cemeterywood") {
			obj.data = _GameSaveLoad.GameData().itemState.board1.useFor;
		} else if (obj.name.ToLower () == "item_board3") {
			obj.data = _GameSaveLoad.GameData().itemState.board3.useFor;
		} else if (obj.name.ToLower () == "item_board4") {
			obj.data = _GameSaveLoad.GameData().itemState.board4.useFor;
		} else if (obj.name.ToLower () == "item_board5") {
			obj.data = _GameSaveLoad.GameData().itemState.board5.useFor;
		} else if (obj.name.ToLower () == "item_paperclipbended") {
			obj.data = _GameSaveLoad.GameData().itemState.paperclipbended.useFor;
		} else if (obj.name.ToLower () == "item_hairpin") {
			obj.data = _GameSaveLoad.GameData().itemState.hairpin.useFor;
		} else if (obj.name.ToLower () == "item_tongs") {
			obj.data = _GameSaveLoad.GameData().itemState.tongs.useFor;
		} else if (obj.name.ToLower () == "item_tongs2") {
			obj.data = _GameSaveLoad.GameData().itemState.tongs2.useFor;
		} else if (obj.name.ToLower () == "item_meat") {
			obj.data = _GameSaveLoad.GameData().itemState.meat.useFor;
		} else if (obj.name.ToLower () == "item_stamp") {
			obj.data = _GameSaveLoad.GameData().itemState.stamp.useFor;
		} else if (obj.name.ToLower () == "item_sedative_pills") {
			obj.data = _GameSaveLoad.GameData().itemState.sedativepills.useFor;
		} else if (obj.name.ToLower () == "item_sedativepowder") {
			obj.data = _GameSaveLoad.GameData().itemState.sedativepowder.useFor;
		} else if (obj.name.ToLower () == "item_pencil") {
			obj.data = _GameSaveLoad.GameData().itemState.pencil.useFor;
		} else if (obj.name.ToLower () == "item_codebox1") {
			obj.data = _GameSaveLoad.GameData().itemState.codeBox1.useFor;
		} else if (obj.name.ToLower () == "item_codebox2") {
			obj.data = _GameSaveLoad.GameData().itemState.codeBox2.useFor;
		} else if (obj.name.ToLower () == "item_codeblank") {
			obj.data = _GameSaveLoad.GameData().itemState.codeBlank.useFor;
		} else if (obj.name.ToLower () == "item_codepaper") {
			obj.data = _GameSaveLoad.GameData().itemState.codePaper.useFor;
		} else if (obj.name.ToLower () == "item_musicsheet1") {
			obj.data = _GameSaveLoad.GameData().itemState.musicsheet1.useFor;
		} else if (obj.name.ToLower () == "item_pianokey1") {
			obj.data = _GameSaveLoad.GameData().itemState.pianokey1.useFor;
		} else if (obj.name.ToLower () == "item_sedativemeat") {
			obj.data = _GameSaveLoad.GameData().itemState.sedativemeat.useFor;
		} else if (obj.name.ToLower () == "item_palette") {
			obj.data = _GameSaveLoad.GameData().itemState.palleteKnife.useFor;
		} else if (obj.name.ToLower () == "item_pianokey2") {
			obj.data = _GameSaveLoad.GameData().itemState.pianokey2.useFor;
		} else if (obj.name.ToLower () == "item_pianokey3") {
			obj.data = _GameSaveLoad.GameData().itemState.pianokey3.useFor;
		} else if (obj.name.ToLower () == "item_musicsheet2") {
			obj.data = _GameSaveLoad.GameData().itemState.musicsheet2.useFor;
		} else if (obj.name.ToLower () == "item_casketkey") {
			obj.data = _GameSaveLoad.GameData().itemState.casketkey.useFor;
		} else if (obj.name.ToLower () == "item_nails3") {
			obj.data = _GameSaveLoad.GameData().itemState.nails3.useFor;
		} else if (obj.name.ToLower () == "item_sliced_carrot") {
			obj.data = _GameSaveLoad.GameData().itemState.slicedcarrot.useFor;
		} else if (obj.name.ToLower () == "item_sliced_tomato") {
			obj.data = _GameSaveLoad.GameData().itemState.slicedtomato.useFor;
		} else if (obj.name.ToLower () == "item_box") {
			obj.data = _GameSaveLoad.GameData().itemState.box.useFor;
		}
	}
	
	/// <summary>
	/// Checking whether show interface will be queued or not if the game is switching game mode
	/// </summary>
	public void QueueToSwitchGameMode(UIPanelBase panel, EZTransition transition) {
		// Only queues: LateUpdate runs SwitchGameMode once beginBringInUI is true, and a call
		// while a switch is already queued changes nothing.
		if (this.sequence == 0)
			this.sequence = 10;
	}
	
	/// <summary>
	/// Play SFX
	/// </summary>
	/// <param name="name">SFX Name</param>
	public void PlaySFX(string name){
		// Loads the clip from Resources/Audio/SFX by name, plays it on sfxAS and also as a
		// one-shot at the world origin at the saved effect volume.
		sfxAS.clip = null;
		sfxAS.clip = Resources.Load ("Audio/SFX/" + name, typeof(AudioClip)) as AudioClip;
		sfxAS.Play();
		
		AudioSource.PlayClipAtPoint(sfxAS.clip, Vector3.zero, _SettingSaveLoad.SettingData().sfxVolume);
		sfxAS.clip = null;
	}
	
	/// <summary>
	/// Plays a voice-over once on sfxLoopAS at the voice volume, replacing whatever that source was
	/// playing.
	/// </summary>
	public void PlayVoiceOver(string name){
		sfxLoopAS.clip = null;
		// Assets no longer referenced are unloaded before loading the new clip; the previous clip
		// was detached from sfxLoopAS just before.
		Resources.UnloadUnusedAssets ();
		
		sfxLoopAS.clip = Resources.Load ("Audio/SFX/" + name, typeof(AudioClip)) as AudioClip;
		// Renaming the AudioSource renames its GameObject, which is how StopSFX(name) finds this
		// source later.
		sfxLoopAS.name = name;
		sfxLoopAS.loop = false;
		sfxLoopAS.volume = _SettingSaveLoad.SettingData().voiceVolume;
		sfxLoopAS.Play();
	}
	
	/// <summary>
	/// Play Loop SFX. It will loop until we change it or silence it
	/// </summary>
	/// <param name="name">Name.</param>
	public void PlaySFXLoop(string name){
		// Replaces whatever sfxLoopAS was playing; outside the editor unused assets are unloaded
		// first.
		sfxLoopAS.clip = null;
		
		if(!Application.isEditor)
			Resources.UnloadUnusedAssets ();
		
		sfxLoopAS.clip = Resources.Load ("Audio/SFX/" + name, typeof(AudioClip)) as AudioClip;
		sfxLoopAS.name = name;
		// loop stays true on sfxLoopAS until PlayVoiceOver or PlaySFXWithoutLoop resets it.
		sfxLoopAS.loop = true;
		// Looping effects use the effect volume, not the voice volume.
		sfxLoopAS.volume = _SettingSaveLoad.SettingData().sfxVolume;
		sfxLoopAS.Play();
	}
	
	/// <summary>
	/// Same as PlaySFXLoop but plays once.
	/// </summary>
	public void PlaySFXWithoutLoop(string name){
		sfxLoopAS.clip = null;
		
		if(!Application.isEditor)
			Resources.UnloadUnusedAssets ();
		
		sfxLoopAS.clip = Resources.Load ("Audio/SFX/" + name, typeof(AudioClip)) as AudioClip;
		sfxLoopAS.name = name;
		sfxLoopAS.loop = false;
		sfxLoopAS.volume = _SettingSaveLoad.SettingData().sfxVolume;
		sfxLoopAS.Play();
	}
	
	/// <summary>
	/// Stops the SFX.
	/// </summary>
	/// <param name="name">Name.</param>
	public void StopSFX(string name){
		// Stops the AudioSource on the object named name; when no such object or source exists the
		// resulting exception is caught and ignored.
		try {
			GameObject.Find(name).GetComponent<AudioSource>().Stop();
		} catch(Exception e){
			e.ToString ();
		}
	}
	
	public void PlayDialog(string name){
		// Passes the dialog name straight to the Dialog component.
		dialog.playDialog (name);
	}
	
	#region Inventory System
	/// <summary>
	/// True while an automatic dismissal is running or is being held off; LateUpdate starts a
	/// dismissal only while it is false.
	/// </summary>
	protected bool isDismissInterface;
	/// <summary>
	/// Switchs the game mode. Used in each scene.
	/// </summary>
	public void SwitchGameMode(){
		// A mode switch cancels any pending dismissal first.
		isDismissInterface = false;
		StopCoroutine ("DismissInterface");
		
		// The skip-ready particles are stopped in every mode; LateUpdate restarts them when a mini
		// game's skip bar fills.
		for(int i = 0; i < parSkip.Length; ++i){
			parSkip[i].emit = false;
		}
		
		// Three layouts: ordinary scenes show inventory or objectives, hidden-object scenes show
		// the find list, mini games show back, skip and help.
		switch(GlobalDefines.Instance.GAME_MODE){
		case GameMode.onGame1:
		case GameMode.onGame2:
		case GameMode.onGame3:
		case GameMode.onGame4:
		case GameMode.onGame5:
		case GameMode.onGame6:
		case GameMode.onGame7:
		case GameMode.onGame8:
		case GameMode.onGame9:
		case GameMode.onGame10:
		case GameMode.onGame11:
		case GameMode.onGame12:
			// Ordinary scenes: journal and inventory tabs visible, mini-game controls and skip bar
			// hidden and reset.
			journal.Hide(false);
			bgHelp.Hide (true);
			find10.Hide(true);
			skip.Hide (true);
			skipBar.Value = 0f;
			skipBar.Hide (true);
			back.Hide(true);
			this.uiGame.Hide(false);
			this.uiGame.GetComponent<BoxCollider> ().enabled = true;
			// Large catch area while the panel is away; SetInterfaceCollider shrinks it after the
			// panel comes in.
			this.uiGame.GetComponent<BoxCollider> ().center = new Vector3(0f, -23f, 1f);
			this.uiGame.GetComponent<BoxCollider> ().size = new Vector3(700f, 128f, 1f);
			this.uiGame.SetInputDelegate (CheckBack);
			this.uiMiniGame.Hide(true);
			this.findItem.Hide (true);
			this.inventory.Hide (false);
			// Removing CheckBack before adding it keeps it registered once when this method runs
			// again.
			this.inventory.SetInputDelegate (DismissCoroutine);
			this.inventory.RemoveInputDelegate (CheckBack);
			this.inventory.AddInputDelegate (CheckBack);
			this.inventory.SetValueChangedDelegate(CheckButton);
			this.objective.Hide(false);
			this.objective.SetInputDelegate (DismissCoroutine);
			this.objective.RemoveInputDelegate (CheckBack);
			this.objective.AddInputDelegate (CheckBack);
			this.objective.SetValueChangedDelegate(CheckButton);
			
			// At level 0 the hint button shows, but its collider is zero-sized and off until the
			// meter is full; other levels show hintNightmare.
			if(_GameSaveLoad.GameData().gameLevel == 0){
				this.hint.Hide (false);
				if(!hintIsFull){
					this.hint.GetComponent<BoxCollider> ().enabled = false;
					this.hint.GetComponent<BoxCollider> ().size = new Vector3 (0f, 0f, 0f);
				} else {
					this.hint.GetComponent<BoxCollider> ().enabled = true;
					this.hint.GetComponent<BoxCollider> ().size = new Vector3 (60f, 80f, 0f);
				}
				this.hint.SetValueChangedDelegate(CheckButton);
			} else {
				this.hintNightmare.Hide (false);
			}

			this.help.Hide (true);
			
			// Charging resumes only at normal difficulty; it was paused in mini games.
			if(GlobalDefines.Instance.GAME_LEVEL == GameLevel.normal){
				this.animHint.UnpauseAnim ();
			}
			this.animHint.Hide (false);
			
			// Ordinary scenes open on the inventory tab.
			this.inventory.controlIsEnabled = false;
			this.objective.controlIsEnabled = true;
			
			// Sparkles suspended by a mini game while the meter was full are restarted.
			if(hintAlreadyFull && _GameSaveLoad.GameData().gameLevel == 0){
				hintAlreadyFull = false;
				for(int i = 0; i < parHintFull.Length; ++i){
					parHintFull[i].emit = true;
				}
			}
			
			if(firstTimeLoad){
				this.inventory.controlIsEnabled = false;
				this.objective.controlIsEnabled = true;
			}
		
			// Inventory tab on display: task rows off, slots, arrows and items visible, and the
			// objective tab is the clickable one.
			if(!this.inventory.controlIsEnabled){
					
				foreach(SpriteText t in this.task){
					t.gameObject.SetActiveRecursively(false);
				}
	
				this.inventory.GetComponent<BoxCollider> ().enabled = false;
				this.objective.GetComponent<BoxCollider> ().enabled = true;
				this.leftButton.Hide (false);
				this.rightButton.Hide (false);
				
				foreach (UIButton s in this.slot) {
					s.Hide(false);
				}
				
				foreach (UIButton u in this.itemCollected) {
					u.Hide (false);
				}
			}
	
			// Objective tab on display: task rows on, inventory widgets hidden, the inventory tab
			// clickable.
			if(!this.objective.controlIsEnabled){
				foreach(SpriteText t in this.task){
					t.gameObject.SetActiveRecursively(true);
				}
	
				this.objective.GetComponent<BoxCollider> ().enabled = false;
				this.inventory.GetComponent<BoxCollider> ().enabled = true;
				this.rightButton.Hide (true);
				this.leftButton.Hide (true);

				foreach (UIButton s in this.slot) {
					s.Hide(true);
				}

				foreach (UIButton u in this.itemCollected) {
					u.Hide (true);
				}
			}
			
			foreach (SpriteText s in this.hogTextSlot) {
				s.Hide (true);
			}
			
			this.UpdateInventory ();
			
			// The first switch after Start also makes each existing item button bring the panel in
			// on pointer movement.
			if(firstTimeLoad){
				firstTimeLoad = false;
				foreach (UIButton u in this.itemCollected) {
					u.AddInputDelegate (CheckBack);
				}
			}
			
			break;
		// Hidden-object scenes: the find list replaces the inventory and the panel is brought in.
		case GameMode.onHOG:
			this.uiGame.Hide(false);
			this.uiGame.GetComponent<BoxCollider> ().enabled = false;
			this.uiGame.SetInputDelegate (CheckBack);
			this.uiMiniGame.Hide(true);
			this.inventory.Hide (true);
			this.findItem.Hide (false);
			this.findItem.SetValueChangedDelegate (this.CheckButton);
			
			// findItem starts as the tab on display; the Objective button switches to tasks.
			this.findItem.controlIsEnabled = false;
			
			this.objective.controlIsEnabled = true;
			this.objective.GetComponent<BoxCollider> ().enabled = true;
			this.objective.Hide (false);
			this.objective.RemoveInputDelegate (DismissCoroutine);
			this.objective.SetValueChangedDelegate (this.CheckButton);
			
			foreach(SpriteText t in this.task){
				t.gameObject.SetActiveRecursively(false);
			}
			
			if(_GameSaveLoad.GameData().gameLevel == 0){
				this.animHint.SetColor (new Color(1f, 1f, 1f, 1f));
				this.hint.Hide (false);
				this.hint.SetValueChangedDelegate(CheckButton);
			} else {
				this.hintNightmare.Hide (false);
			}
			
			this.hogText.SetActiveRecursively(true);
			
			foreach (UIButton s in this.slot) {
				s.Hide(true);
			}
			
			foreach (UIButton u in this.itemCollected) {
				u.Hide (true);
			}
			
			
			// After ENTER_MG the single find10 text replaces the row list.
			if(!GlobalDefines.Instance.ENTER_MG){
				foreach (SpriteText s in this.hogTextSlot) {
					s.Hide (false);
					// Rows not yet found get full alpha; finished rows keep colorHOGTextDone.
					if(s.color != this.colorHOGTextDone){
						s.SetColor(new Color(s.color.r, s.color.g, s.color.b, 1f));
					}
				}
			} else {
				find10.Hide(false);
			}
			
			this.rightButton.Hide(true);
			this.leftButton.Hide(true);
			
			this.interfaceManager.BringIn();
			break;
		// Mini games: tabs and journal hidden, back, skip bar, skip and help shown, meter paused
		// and hidden.
		case GameMode.onMiniGame:
			
			foreach(SpriteText t in this.task){
				t.gameObject.SetActiveRecursively(false);
			}
			
			this.journal.Hide(true);
			
			this.bgHelp.Hide (false);
			this.findItem.Hide (true);
			this.objective.Hide (true);
			this.inventory.Hide (true);
			this.uiGame.Hide(true);
			this.uiGame.GetComponent<BoxCollider> ().enabled = false;
			this.uiMiniGame.Hide(false);
			this.uiMiniGame.GetComponent<BoxCollider> ().center = new Vector3(0f, 0f, 1f);
			// The mini-game background gets a zero-sized collider, so it catches no pointer input.
			this.uiMiniGame.GetComponent<BoxCollider> ().size = new Vector3(0f, 0f, 1f);
			this.uiMiniGame.SetInputDelegate (CheckBack);
			this.back.Hide (false);
			this.skipBar.Hide (false);
			this.skipBar.Value = 0f;
			// Skip starts disabled; LateUpdate charges the bar while it stays disabled.
			this.skip.controlIsEnabled = false;
			this.skip.Hide (false);
			this.help.Hide (false);
			this.help.SetValueChangedDelegate(CheckButton);
			this.hint.Hide (false);
			// In mini games the hint button is always clickable; CheckButton routes it to the mini
			// game's help.
			this.hint.GetComponent<BoxCollider> ().enabled = true;
			this.hint.GetComponent<BoxCollider> ().size = new Vector3(60f, 80f, 0f);
			this.hint.SetValueChangedDelegate(CheckButton);
			this.hintNightmare.Hide (true);
			this.animHint.PauseAnim ();
			this.animHint.Hide (true);
			
			foreach (UIButton s in this.slot) {
				s.Hide(true);
			}
			
			foreach (UIButton u in this.itemCollected) {
				u.Hide (true);
			}
			
			// If the sparkles were on at level 0 they stop and hintAlreadyFull remembers to
			// restart them when an ordinary scene returns.
			if(this.parHintFull[0].emit && _GameSaveLoad.GameData().gameLevel == 0){
				for(int i = 0; i < parHintFull.Length; ++i){
					parHintFull[i].emit = false;
				}
				this.hintAlreadyFull = true;
			}
			
			this.rightButton.Hide(true);
			this.leftButton.Hide(true);
			
			this.interfaceManager.BringIn();
			break;
		}
	}
	
	/// <summary>
	/// Hover handlers for the journal; both do nothing while an item is dragged so the frame shows
	/// dragging feedback unchanged.
	/// </summary>
	private void SetOverJournal(IObjMaxi obj) {
		if(objToDrag == null)
			journal.gotoAndStop (5);
	}
	private void SetNormalJournal(IObjMaxi obj) {
		if(objToDrag == null)
			journal.gotoAndStop (0);
	}
	
	/// <summary>
	/// Dismisses the coroutine.
	/// </summary>
	/// <param name="ptr">Pointer info.</param>
	private void DismissCoroutine(ref POINTER_INFO ptr){
		// Only pointer movement counts: it holds the panel up by cancelling a pending
		// DismissInterface, and while dragging it also turns the event into no change.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE){
			if(this.objToDrag != null)
				ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
			isDismissInterface = false;
	        StopCoroutine ("DismissInterface");
		}
	}
	
	/// <summary>
	/// Checks the back. Will bring in user interface.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void CheckBack(IUIObject obj){
		// Value-changed and pointer variants; the pointer one reacts only to movement. Both bring
		// the panel in through ShowInterface.
		ShowInterface ();
	}
	
	public void CheckBack(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE){
			ShowInterface ();
		}
	}
    
	/// <summary>
	/// taskToShow[0] shows new objectives, taskToShow[1] completed ones; each element's frame is
	/// the task number minus one.
	/// </summary>
	public UIButtonMaxi[] taskToShow;
	
	/// <summary>
	/// Cancels dismissal, resets the cursor, hides text boxes and brings the panel in, but only
	/// when the panel's world y is exactly -389; any other position skips the bring-in.
	/// </summary>
	private void ShowInterface() {
		isDismissInterface = false;
		StopCoroutine ("DismissInterface");
		
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		
		if(showText != null)
			showText.HideTextBox (true);
		if(showLabelItem != null)
			showLabelItem.HideLabelItem (true);
		if(showComment != null)
			showComment.HideComment (true);
		
		if(interfaceManager.transform.position.y == -389f){
			this.uiGame.GetComponent<BoxCollider> ().center = new Vector3(0f, -40f, 1f);
			this.uiGame.GetComponent<BoxCollider> ().size = new Vector3(620f, 90f, 1f);
			
			// With both tab controls enabled neither tab counts as on display; the slots appear
			// unless the inventory button is visible, in which case its state resets and slots and
			// arrows hide again.
			if(this.inventory.controlIsEnabled && this.objective.controlIsEnabled){
				this.objective.SetControlState (UIButton.CONTROL_STATE.DISABLED);
				
				foreach(UIButton u in this.slot) {
					u.Hide (false);
				}
				this.rightButton.Hide (false);
				this.leftButton.Hide (false);
				
				if(!inventory.IsHidden()){
					this.inventory.SetControlState (UIButton.CONTROL_STATE.NORMAL);
					foreach(UIButton u in this.slot) {
						u.Hide (true);
					}
					this.rightButton.Hide (true);
					this.leftButton.Hide (true);
				}
			}
			this.interfaceManager.BringIn();
		}
	}
	
	/// <summary>
	/// Transition callback that starts the 0.1 s dismissal.
	/// </summary>
	private void DismissInterfaceNow(UIPanelBase panel, EZTransition transition) {
		StartCoroutine ("DismissInterface");
	}
	
	/// <summary>
	/// Holds off automatic dismissal for 2 s; a new call restarts the timer.
	/// </summary>
	public void PendingDismissInterfaceNow() {
		isDismissInterface = true;
		StopCoroutine ("PendingDismissInterface");
		StartCoroutine ("PendingDismissInterface");
	}
	
	IEnumerator PendingDismissInterface() {
		yield return new WaitForSeconds(2f);
		isDismissInterface = false;
	}
	
	/// <summary>
	/// Stops the 2 s timer, leaving isDismissInterface true until another method clears it.
	/// </summary>
	public void StopCountingDismissInterface() {
		StopCoroutine ("PendingDismissInterface");
	}
	
	/// <summary>
	/// Starts DismissInterface after 10 s.
	/// </summary>
	IEnumerator CountingDismissInterface(){
		yield return new WaitForSeconds (10f);
		StartCoroutine ("DismissInterface");
	}
	
	/// <summary>
	/// Started by name so ShowInterface, DismissCoroutine and SwitchGameMode can stop it during its
	/// 0.1 s wait.
	/// </summary>
	IEnumerator DismissInterface(){
		yield return new WaitForSeconds (0.1f);
		// While preventInventoryToDismiss is true the panel stays and isDismissInterface stays
		// true, so LateUpdate does not retry until something clears it.
		if(!preventInventoryToDismiss){
			this.interfaceManager.Dismiss();
			// The panel slides away and uiGame gets its large catch area again.
			this.uiGame.GetComponent<BoxCollider> ().center = new Vector3(0f, -23f, 1f);
			this.uiGame.GetComponent<BoxCollider> ().size = new Vector3(700f, 128f, 1f);
			isDismissInterface = false;
		}
	}
	
	/// <summary>
	/// [Custom cursor] Detect left or right button is enabled.
	/// </summary>
	protected AnimateScale animateRightButton;
	/// <summary>
	/// Pulsing scale animations of the arrows; null means no pulse is running. UpdateInventory and
	/// CheckLeftOrRightCursor create them, UpdateInventory ends them.
	/// </summary>
	protected AnimateScale animateLeftButton;
	private void CheckRightButton(IUIObject obj){
		ClickRight ();
	}
	private void CheckLeftButton(IUIObject obj){
		ClickLeft ();
	}
	
	/// <summary>
	/// Checks the button clicked.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void CheckButton(IUIObject obj){
		// Menu
		if (obj.name == "Menu") {
			// Remembers whether the custom cursor was hidden, then shows it while the pause
			// options are open.
			GlobalDefines.Instance.IS_HIDDEN_CURSOR_TEMP = CustomCursor.HideCursor();
			CustomCursor.HideCursor(false);
			PlaySFX ("Interface");
			GameObject.Find("Pause Controller").GetComponent<Pause>().ShowOption ();
		// Inventory
		} else if (obj.name == "Inventory") {
			PlaySFX ("Interface");
			
			// The tab flags below follow the rule that the tab on display has its control
			// disabled.
			preventInventoryToDismiss = false; // To prevent crash if we go from objective to inventory after we get item and the popup bonus appears.
			
			this.inventory.controlIsEnabled = false;
			this.objective.controlIsEnabled = true;
			this.inventory.GetComponent<BoxCollider> ().enabled = false;
			this.objective.GetComponent<BoxCollider> ().enabled = true;
			
			foreach (UIButton u in this.slot) {
				u.Hide (false);
			}
			
			foreach(SpriteText t in this.task){
				t.gameObject.SetActiveRecursively(false);
			}

			this.rightButton.Hide (false);
			this.leftButton.Hide (false);
			
			foreach (UIButton u in this.itemCollected) {
				u.Hide (false);
			}
			
			// The panel is brought in only from the world y -389 position, as in ShowInterface.
			if(interfaceManager.transform.position.y == -389f){
				this.interfaceManager.BringIn();
			}
			// Re-lays the window so the now visible item buttons sit on their slots.
			UpdateInventory();
		// HOG find item list
		} else if (obj.name == "FindItem") {
			// Hidden-object find list: tasks hidden, find rows or find10 shown, objective tab
			// clickable.
			PlaySFX ("Interface");
			
			this.findItem.controlIsEnabled = false;
			this.objective.controlIsEnabled = true;
			this.findItem.GetComponent<BoxCollider> ().enabled = false;
			this.objective.GetComponent<BoxCollider> ().enabled = true;
			
			this.hogText.SetActiveRecursively(true);
			
			foreach(SpriteText t in this.task){
				t.gameObject.SetActiveRecursively(false);
			}
			
			if(!GlobalDefines.Instance.ENTER_MG){
				foreach (SpriteText s in this.hogTextSlot) {
					s.Hide (false);
				}
			} else {
				find10.Hide(false);
			}
		// Objective
		} else if (obj.name == "Objective") {
			// Clicking Objective while an item is dragged returns the item instead of switching
			// tabs.
			if(objToDrag == null){
				PlaySFX ("Interface");
				find10.Hide(true);
				
				this.findItem.controlIsEnabled = true;
				this.findItem.GetComponent<BoxCollider> ().enabled = true;
				this.objective.controlIsEnabled = false;
				this.objective.GetComponent<BoxCollider> ().enabled = false;
				
				// Each visible tab other than Objective becomes clickable again.
				if (!this.inventory.IsHidden()) {
					this.inventory.controlIsEnabled = true;
					this.inventory.GetComponent<BoxCollider> ().enabled = true;
				}
				
				if (!this.findItem.IsHidden()) {
					this.findItem.controlIsEnabled = true;
					this.hogText.SetActiveRecursively(false);
					foreach (SpriteText s in this.hogTextSlot) {
						s.Hide (true);
					}
				}
				
				foreach (UIButton u in this.slot) {
					u.Hide (true);
				}
				
				foreach(SpriteText t in this.task){
					t.gameObject.SetActiveRecursively(true);
				}

				this.rightButton.Hide (true);
				this.leftButton.Hide (true);
				
				foreach (UIButton u in this.itemCollected) {
					u.Hide (true);
				}
				
				if(interfaceManager.transform.position.y == -389f){
					this.interfaceManager.BringIn();
				}
			} else {
				ReleaseObjDrag();
			}
		} else if (obj.name == "Skip") {
			// Nothing
		} else if (obj.name == "Hint") {
			// If this is Mini Game, then this will call Help at Mini Game
			PlaySFX ("HintTrigger");
			// In mini games the hint button asks the scene for its second help instead of spending
			// the meter.
			if(GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame){
				UIButton u = obj as UIButton;
				u.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				GameObject.Find("Controller").GetComponent<SceneBase>().CallHelp2ForMG();
			} else {
				// Use the hint mechanism from HintSystem
				bool performHint = false;
				// In ordinary scenes HintSystem names the object to click next; an empty name
				// means nothing can be hinted, the pop-up is force-closed and the meter is kept.
				if(GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame){
					string nameItemToBeClicked = HintSystem.FindItem();
					// Close the popup if nothing to click, only hinted at Game
					if(nameItemToBeClicked == string.Empty){
						/*
						 * For example the key in living game mode 2,
						 * the player clicked the entrance door,
						 * then popup appears to take the key.
						 * before the popup appears,
						 * the player clicked the hint,
						 * then the hint will show the key while the popup stil exists.
						 * the solution is to forcefully close the popup in this situation
						 */
						GameObject.Find("Controller").GetComponent<SceneBase>().ForceClosePopUp(nameItemToBeClicked);
						performHint = false;
					} else {
						// When the target is a pop-up or hidden-object view it is closed before
						// the particles fly to it.
						if(nameItemToBeClicked.Contains("PopUp") || nameItemToBeClicked.Contains("HOG"))
							GameObject.Find("Controller").GetComponent<SceneBase>().ForceClosePopUp(nameItemToBeClicked);
						// Call Hint Particle
						CallParticleHint(nameItemToBeClicked);
						performHint = true;
					}
				}
				else if(GlobalDefines.Instance.GAME_MODE == GameMode.onHOG){
					// call Hint from SceneBase (Game)
					GameObject.Find("Controller").GetComponent<SceneBase>().CallHint();
					// In hidden-object scenes the scene shows its own hint and the meter is spent.
					performHint = true;
				}
				// Spending the hint empties the meter: collider off, sparkles off, and the charge
				// animation plays from the start with HintFull as its completion.
				if(performHint){
					hintIsFull = false;
					this.hint.GetComponent<BoxCollider>().enabled = false;
					// Reset Hint Particle
					for(int i = 0; i < parHintFull.Length; ++i){
						parHintFull[i].emit = false;
					}
					this.animHint.SetAnimCompleteDelegate (HintFull);
					// Cheat: Hint mode charge quickly
					if(GlobalDefines.Instance.CHEAT_ACTIVATED){
						if(GlobalDefines.Instance.HINT_MODE_CHARGE_QUICKLY)
							this.animHint.PlayAnim (1);
						else
							this.animHint.PlayAnim (0);
					} else
						this.animHint.PlayAnim (0);
				}
			}
		// Back
		} else if (obj.name == "Back") {
			// Nothing
		// Journal
		} else if (obj.name == "Journal") {
			// Opening the journal: frame 5, input blocked, frames 0 to 4 play, then CallJournal
			// loads the journal scene.
			GameObject.Find("Controller").GetComponent<SceneBase>().CheckTutoJournal();
			UIButtonMaxi u = obj as UIButtonMaxi;
			PlaySFX("BookOpen");
			u.gotoAndStop(5);
			this.journal.SetAnimCompleteDelegate (CallJournal);
			UIManager.instance.blockInput = true;
			this.journal.gotoAndPlayThenStop(0, 4);
			// Removing the mouse-out listener keeps the hover handler from resetting the frame
			// during the opening; CloseJournal adds it back.
			journal.removeEventListener (MouseEvent.MOUSEOUT);
		// Help at Mini Game
		} else if(obj.name == "Help") {
			// The help button's state is reset to normal so it can be clicked again.
			UIButton u = obj as UIButton;
			u.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			
			GameObject.Find("Controller").GetComponent<SceneBase>().CallHelpForMG();
		}
	}
	
	/// <summary>
	/// Called when hint triggered
	/// </summary>
	/// <param name="name">name of hinted object</param>
	private void CallParticleHint(string name){
		// The particle group restarts from the same local point for each hint and emits while
		// flying.
		parHintParent.transform.localPosition = new Vector3 (420f, -381f, -61f);
		// GameObject.Find must find an object with a UIButton under this name, otherwise
		// GetComponent throws.
		this.objHintToFind = GameObject.Find (name).GetComponent<UIButton>();
		for(int i = 0; i < parHintMove.Length; ++i){
			parHintMove[i].emit = true;
		}
		
		// A few targets use adjusted end points: carkey is aimed 70 units above its position, the
		// rear glass 60 right and 130 up, the hut door a fixed point; every other target its own
		// position. Each flight takes 1 s.
		if(name == "carkey"){
			AnimatePosition.Do(parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(objHintToFind.transform.position.x, objHintToFind.transform.position.y + 70, parHintParent.transform.position.z), EZAnimation.linear, 1f, 0f, null, this.ParticleHintOnDestination);
		} else if(name == "Rear Glass" || name == "brokenRearGlass"){
			AnimatePosition.Do(parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(objHintToFind.transform.position.x + 60, objHintToFind.transform.position.y + 130, parHintParent.transform.position.z), EZAnimation.linear, 1f, 0f, null, this.ParticleHintOnDestination);
		} else if(name == "Hut Door"){
			AnimatePosition.Do(parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(-100f, -10f, parHintParent.transform.position.z), EZAnimation.linear, 1f, 0f, null, this.ParticleHintOnDestination);
		} else {
			AnimatePosition.Do(parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(objHintToFind.transform.position.x, objHintToFind.transform.position.y, parHintParent.transform.position.z), EZAnimation.linear, 1f, 0f, null, this.ParticleHintOnDestination);
		}
	}
	
	private void ParticleHintOnDestination (EZAnimation anim) {
		rotateDirection = UnityEngine.Random.Range (0, 2);// 0 becomes -1 (CW), 1 stays (CCW), then * 360 = 360 degrees
		if(rotateDirection == 0){
			rotateDirection = -1;
		}
		// First spin: a full turn by rotateDirection over 0.5 s.
		AnimateRotationEuler.Do(parHintParent.gameObject, EZAnimation.ANIM_MODE.By, rotateDirection * Vector3.forward * 360f, EZAnimation.linear, 0.5f, 0f, null, this.ParticleHintRotationContinue);
	}
	
	private void ParticleHintRotationContinue (EZAnimation anim) {
		// Second 0.5 s turn to the absolute angle rotateDirection × 360, after which emission
		// stops.
		AnimateRotationEuler.Do(parHintParent.gameObject, EZAnimation.ANIM_MODE.To, rotateDirection * Vector3.forward * 360f, EZAnimation.linear, 0.5f, 0f, null, this.ParticleHintRotationFinished);
	}
	
	private void ParticleHintRotationFinished (EZAnimation anim) {
		for(int i = 0; i < parHintMove.Length; ++i){
			parHintMove[i].emit = false;
		}
	}
	
	/// <summary>
	/// Unblocks input and clears the delegate so later journal animations don't load the scene
	/// again.
	/// </summary>
	private void CallJournal(SpriteBase sprite){
		UIManager.instance.blockInput = false;
		this.journal.SetAnimCompleteDelegate (null);
		// Loaded additively, so the current scene and this interface stay loaded underneath.
		Application.LoadLevelAdditive("Journal");
	}
    
	public void UpdateJournal(int idx){
		// Only the first unlock of a picture saves and animates; idx must be inside
		// journalPicAvailable.
		if(!_GameSaveLoad.GameData().journalPicAvailable[idx]){
			_GameSaveLoad.GameData().journalPicAvailable[idx] = true;
			_GameSaveLoad.Save();
			PlaySFX ("BookOpen");
			// At frame 6 of the unlock animation the close-book sound plays.
			journal.addFrameEventListener(6, this.PlaySFXCloseBook);
			this.journal.playAnimCode (0);
		}
	}
	
	private void PlaySFXCloseBook(IObjMaxi obj) {
		PlaySFX ("BookClose");
	}
	
	/// <summary>
	/// Plays the closing animation and restores the mouse-out handler removed when the journal
	/// opened.
	/// </summary>
	public void CloseJournal (){
		PlaySFX ("BookClose");
		this.journal.playAnimCode (1);
		this.journal.addEventListener (MouseEvent.MOUSEOUT, SetNormalJournal);
	}
	#endregion
	/// <summary>
	/// [Task] Common code for setting objective once again when calling SetObjective or MarkObjectiveFinished.
	/// </summary>
	private void AutoSwitchToObjective() {
		// Shows the objective tab and keeps the panel from dismissing for 2 s. If an item is being
		// dragged, the Objective branch of CheckButton returns the item instead.
		preventInventoryToDismiss = true;
		this.CheckButton (this.objective);
		StartCoroutine(PreventInventoryDismiss());
	}
	
	/// <summary>
	/// Add objective.
	/// </summary>
	/// <param name="taskName">Task name.</param>
	/// <param name="slot">Slot of the task list to write into.</param>
	public void SetObjective(string taskName, int slot){
		// The row is filled one frame later in WaitEndOfFrame, at the given row index.
		AutoSwitchToObjective();
		
		StartCoroutine (WaitEndOfFrame (taskName, slot));
	}
	
	/// <summary>
	/// Add objective.
	/// </summary>
	/// <param name="taskName">Task name.</param>
	public void SetObjective(string taskName){
		// Fills the first empty row, one frame later.
		AutoSwitchToObjective();
		
		StartCoroutine (WaitEndOfFrame (taskName, -1));
	}
	
	IEnumerator PreventInventoryDismiss(){
		yield return new WaitForSeconds (2f);
		preventInventoryToDismiss = false;
	}
		
	/// <summary>
	/// Queues the pop-up for taskName and writes the localised text to a row, saving it as a
	/// text/InProgress pair.
	/// </summary>
	IEnumerator WaitEndOfFrame(string taskName, int slot){
		yield return new WaitForEndOfFrame();
		
		// An empty queue means no pop-up is showing, so this one starts now; otherwise it waits
		// for the ones ahead.
		if(showObjective == string.Empty) {
			showObjective = Module.AddItem(showObjective, taskName);
			ShowObjectiveNow();
		} else
			showObjective = Module.AddItem(showObjective, taskName);

		// Rows and the save hold the localised text, so CheckObjective and GetTaskIndex localise
		// the key before comparing.
		taskName = TextManager.GetText(taskName, true);
		
		// Without a slot the first empty row is used; with no empty row nothing is written or
		// saved.
		if(slot < 0){
			for(int i = 0; i < task.Length; ++i){
				if(task[i].Text == string.Empty){
					task[i].Text = taskName;
					FadeText.Do(task[i], EZAnimation.ANIM_MODE.FromTo, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), EZAnimation.linear, 0.5f, 0.5f, null, null);
					_GameSaveLoad.GameData().task = Module.AddItem(_GameSaveLoad.GameData().task, task[i].text);
					_GameSaveLoad.GameData().task = Module.AddItem(_GameSaveLoad.GameData().task, "InProgress");
					_GameSaveLoad.Save();
					break;
				}
			}
		} else {
			task[slot].Text = taskName;
			FadeTextAlpha.Do(task[slot], EZAnimation.ANIM_MODE.FromTo, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), EZAnimation.linear, 0.5f, 0.5f, null, null);
			// Row s owns save positions 2s+1 and 2s+2. Example: slot 2 writes positions 5 and 6;
			// slot 0 writes 1 and 2, the same as the general formula.
			if(slot == 0){
				_GameSaveLoad.GameData().task = Module.SwapItemByPos(_GameSaveLoad.GameData().task, 1, task[slot].text);
				_GameSaveLoad.GameData().task = Module.SwapItemByPos(_GameSaveLoad.GameData().task, 2, "InProgress");
			} else {
				_GameSaveLoad.GameData().task = Module.SwapItemByPos(_GameSaveLoad.GameData().task, (slot * 2 + 1), task[slot].text);
				_GameSaveLoad.GameData().task = Module.SwapItemByPos(_GameSaveLoad.GameData().task, (slot * 2 + 2), "InProgress");
			}
			_GameSaveLoad.Save();
		}
	}
	
	private void ShowObjectiveNow() {
    	PlaySFX ("Objective");
    	
    	// Shows the head of the queue; heads without "Task" show nothing here.
    	string taskName = Module.GetItemPos(showObjective, 1);
    	
    	if(taskName.Contains("Task")) {
    		// The number after "Task" picks the frame. Example: "Task3" gives 3 - 1 = frame 2. A
    		// suffix that is not a number makes int.Parse throw.
    		int showIdx = int.Parse(taskName.Substring(4, taskName.Length - 4)) - 1;
	    	if(taskToShow[0] != null){
	    		taskToShow[0].gotoAndStop(showIdx);
	    		taskToShow[0].Hide(false);
		    	// 1 s fade-in, then FadeOutNewObjective.
		    	FadeSprite.Do(taskToShow[0], EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 0f), new Color (1f, 1f, 1f, 1f), EZAnimation.linear, 1f, 0f, null, this.FadeOutNewObjective);
		    	
	    	}
    	}
    }
    
    /// <summary>
    /// Hides both pop-up sprites at once.
    /// </summary>
    public void HideObjectiveNow(){
	    taskToShow[1].Hide(true);
	    taskToShow[0].Hide(true);
	}
    
    private void FadeOutNewObjective(EZAnimation anim) {
    	anim.nullifySprite ();
    	// Stays visible for 3.5 s, fades out over 1 s, then NextNewObjective moves the queue on.
    	FadeSprite.Do(taskToShow[0], EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 1f), new Color (1f, 1f, 1f, 0f), EZAnimation.linear, 1f, 3.5f, null, this.NextNewObjective);
    }
    
    
    private void NextNewObjective(EZAnimation anim) {
    	if(anim != null)
    		anim.nullifySprite();
    	// The shown entry is removed from the queue. The next one shows (a queued completion is
    	// marked finished), or the pop-up hides when none is left.
    	showObjective = Module.CutText(showObjective, 1);
    	
    	if(showObjective != string.Empty){
	    	// Substring(18) strips "ObjectiveCompleted", leaving the task key such as "Task3".
	    	if(Module.GetItemPos(showObjective, 1).Contains("ObjectiveCompleted"))
	    		MarkObjectiveFinished(Module.GetItemPos(showObjective, 1).Substring(18));
	    	else
	    		ShowObjectiveNow();
	    } else {
	    	if(taskToShow[0] != null)
	    		taskToShow[0].Hide(true);
	    }
    }
    
	/// <summary>
	/// Checks the objective already exists or not at Objective tab.
	/// </summary>
	/// <returns><c>true</c>, if objective was already set, <c>false</c> otherwise.</returns>
	/// <param name="taskName">Task name.</param>
	public bool CheckObjective(string taskName){
		// Compares localised text with the rows; true when any row holds it.
		taskName = TextManager.GetText(taskName, true);
		
		for(int i = 0; i < task.Length; ++i){
			if(task[i].Text == taskName){
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns the row holding the localised task text, or 0 when no row matches, the same value as
	/// the first row.
	/// </summary>
	public int GetTaskIndex(string taskName){
		taskName = TextManager.GetText(taskName, true);
		
		for(int i = 0; i < task.Length; ++i){
			if(task[i].Text == taskName){
				return i;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Mark objective finished.
	/// </summary>
	/// <param name="taskName">Task name.</param>
	public void MarkObjectiveFinished(string taskName){
		// Marks the task finished and greys its row.
		MarkObjectiveFinished(taskName, string.Empty);
	}
    
	/// <summary>
	/// If another pop-up is showing, this completion is queued as "ObjectiveCompletedTask…" and
	/// handled when it ends. With newTaskName set, the row is given the new task instead of being
	/// greyed.
	/// </summary>
	public void MarkObjectiveFinished(string taskName, string newTaskName) {
		AutoSwitchToObjective();
		PlaySFX ("Objective");
		
		// A different pop-up at the head means this completion waits in the queue; when the head
		// already names this task, it is being processed from the queue and continues.
		if(showObjective != string.Empty){
			if(!Module.GetItemPos(showObjective, 1).Contains (taskName)){
				showObjective = Module.AddItem(showObjective, "ObjectiveCompleted" + taskName);
				return;
			}
		} else
			showObjective = "ObjectiveCompleted" + taskName;
		
		// An empty taskName shows nothing and empties the queue.
		if(taskName != string.Empty) {
	    	// Same frame rule as ShowObjectiveNow: "Task3" shows frame 2 of taskToShow[1].
	    	int showIdx = int.Parse(taskName.Substring(4, taskName.Length - 4)) - 1;

	    	taskName = TextManager.GetText(taskName, true);
	    	this.taskToShow[1].gotoAndStop(showIdx);
	    	this.taskToShow[1].Hide(false);
	    	FadeSprite.Do(taskToShow[1], EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 0f), new Color (1f, 1f, 1f, 1f), EZAnimation.linear, 1f, 0f, null, this.FadeOutCompletedObjective);
			
			for(int j = 0; j < task.Length; ++j){
				// Finds the row by its localised text; with no matching row the pop-up still shows
				// but nothing is saved.
				if(task[j].Text == taskName){
					if(newTaskName == string.Empty)
						task[j].SetColor (colorHOGTextDone);
					// The row's text is at the position CheckItem returns, so one past it is its
					// status entry, which becomes "Done".
					_GameSaveLoad.GameData().task = Module.SwapItemByPos(_GameSaveLoad.GameData().task, Module.CheckItem(task[j].text, _GameSaveLoad.GameData().task) + 1, "Done");
					_GameSaveLoad.Save();
					
					// With newTaskName the same row is reused for the new task, which SetObjective
					// writes one frame later.
					if(newTaskName != string.Empty)
						SetObjective(newTaskName, j);
					
					break;
				}
			}
		} else {
			showObjective = string.Empty;
		}
	}
	
	
	/// <summary>
	/// Completed pop-up stays 3.5 s, fades over 1 s, then CheckAnyObjectivePending runs.
	/// </summary>
	private void FadeOutCompletedObjective(EZAnimation anim) {
		anim.nullifySprite ();
		FadeSprite.Do(taskToShow[1], EZAnimation.ANIM_MODE.FromTo, new Color (1f, 1f, 1f, 1f), new Color (1f, 1f, 1f, 0f), EZAnimation.linear, 1f, 3.5f, null, this.CheckAnyObjectivePending);
	}
	
	
	/// <summary>
	/// Drops the finished head and starts the next entry: a queued completion goes back through
	/// MarkObjectiveFinished, anything else through ShowObjectiveNow.
	/// </summary>
	private void CheckAnyObjectivePending(EZAnimation anim) {
		anim.nullifySprite();
		showObjective = Module.CutText(showObjective, 1);
		
		if(showObjective != string.Empty){
			if(Module.GetItemPos(showObjective, 1).Contains("ObjectiveCompleted")){
				MarkObjectiveFinished(Module.GetItemPos(showObjective, 1).Substring(18, Module.GetItemPos(showObjective, 1).Length - 18));
			} else {
				ShowObjectiveNow();
			}
		}
	}
	
	/// <summary>
	/// Marks all objective to finished.
	/// </summary>
	public void MarkAllObjectiveFinished(){
	    // Empties every row and the saved task list; the zero-length fade only resets each row's
	    // colour to white.
	    for(int i = 0; i < task.Length; ++i){
	    	task[i].Text = string.Empty;
	    	FadeText.Do(task[i], EZAnimation.ANIM_MODE.FromTo, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), EZAnimation.linear, 0f, 0f, null, this.nullSprite);
    	}
    	_GameSaveLoad.GameData().task = string.Empty;
    	_GameSaveLoad.Save();
	}
	
	/// <summary>
	/// Gets the item you see. Skip the animation if the parameter "skipAnimation" is true. Example GetItem(item, true)
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="skipAnimation">If set to <c>true</c> then skip animation.</param>
	public void GetItem(UIButton item, String useTo, bool skipAnimation){
		// Instant variant: the item appears at slot 7's position and is added without a flight.
		if(skipAnimation){
			for(int i = 0; i < tempItem.Length; ++i){
				if(tempItem[i] == null){
					// Loads "Inventory Item/item_" plus the lower-cased source name. Example: a
					// source named Cutter loads item_cutter.
					tempItem [i] = Instantiate (Resources.Load ("Inventory Item/item_" + (item.name).ToLower (), typeof(UIButton)), slot [7].transform.localPosition, Quaternion.identity) as UIButton;
					tempItem [i].name = "item_" + (item.name).ToLower ();
					tempItem[i].GetComponent<BoxCollider>().enabled = false;
					interfaceManager.MakeChild (tempItem [i].gameObject);
					
					// The view shifts one item right here, with no check on the inventory size.
					firstIdxSlot++;
				
					tempItem [i].data = useTo;
					tempItem [i].SetInputDelegate (ShowItemName);
					tempItem [i].AddInputDelegate (DismissCoroutine);
	            
					// EZ dragging is off; a click runs DragItem, which moves the item by hand in
					// LateUpdate.
					tempItem [i].isDraggable = false;
					tempItem [i].SetValueChangedDelegate (this.DragItem);
					
					this.inventory.SetControlState(UIButton.CONTROL_STATE.DISABLED);
					this.objective.SetControlState(UIButton.CONTROL_STATE.NORMAL);
					this.objective.GetComponent<BoxCollider>().enabled = true;
					
					foreach (UIButton u in this.slot) {
						u.Hide(false);
					}
	
					foreach(SpriteText t in this.task){
						t.gameObject.SetActiveRecursively(false);
					}
	
					// Keeps LateUpdate from dismissing the panel right after the item arrives.
					isDismissInterface = true;
					
					this.rightButton.Hide (false);
					this.leftButton.Hide (false);
					
					// Once the panel has come in, its collider shrinks to the shown size.
					this.interfaceManager.AddTempTransitionDelegate(this.SetInterfaceCollider);
					this.interfaceManager.BringIn ();
		        
					// With room left the other items are laid out before the new one joins the
					// list.
					if (itemCollected.Count < maxSlot)
					{
						this.UpdateInventoryWithoutSort ();
					}
	
					itemCollected.Add (tempItem [i]);
					// Cutting the name first keeps it from being listed twice and puts it last,
					// matching its place in itemCollected.
					_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, tempItem [i].name);
					_GameSaveLoad.GameData().itemCollected = Module.AddItem (_GameSaveLoad.GameData().itemCollected, tempItem [i].name);
					_GameSaveLoad.Save();
	
					tempItem[i] = null;
					break;
				}
			}
		} else {
			StartCoroutine (QueueGetItem(item, useTo));
		}
	}
	
	/// <summary>
	/// Always animated.
	/// </summary>
	public void GetItem(UIButton item, String useTo){
		StartCoroutine (QueueGetItem(item, useTo));
	}
	
	/// <summary>
	/// Flies a new item into the inventory. StartCoroutine runs it without pause up to the first
	/// yield, which only the full-inventory branch reaches, so otherwise the item is added in the
	/// same frame as the call.
	/// </summary>
	IEnumerator QueueGetItem(UIButton item, String useTo){
		int index = 0;
		for(int i = 0; i < tempItem.Length; ++i){
			if(tempItem[i] == null){
				// The flight starts at the source object's local position.
				tempItem [i] = Instantiate (Resources.Load ("Inventory Item/item_" + (item.name).ToLower (), typeof(UIButton)), item.transform.localPosition, Quaternion.identity) as UIButton;
				tempItem [i].name = "item_" + (item.name).ToLower ();
				tempItem[i].GetComponent<BoxCollider>().enabled = false;
				interfaceManager.MakeChild (tempItem [i].gameObject);
				tempItem [i].transform.localPosition =  new Vector3(tempItem [i].transform.localPosition.x, tempItem [i].transform.localPosition.y, -24f);
		
				durationItem = 1f;
				
				// When the inventory is full, the items are moved to make room in the last slot
				if (itemCollected.Count >= maxSlot) {
					// Type 0: a single item is coming in
					if (getItemSequence [0] == 0) {
						// Full inventory, nothing else in flight: MoveToLast shows the last seven
						// items in slots 0 to 6 so slot 7 is free. Example: 10 items set
						// firstIdxSlot to 3, items 3 to 9 fill slots 0 to 6.
						index = 0;
						MoveToLast ();
						getItemSequence [index] = 100;
						// Input is locked for 0.1 s while the items jump.
						UIManager.instance.LockInput ();
						yield return new WaitForSeconds (0.1f);
						UIManager.instance.UnlockInput ();
					} else {
						// Type 1: a second item comes in while the first is still moving (MergeItem etc.)
						index = 1;
						// While merge parts come back, MoveToLast(3) frees slots 6 and 7 for two
						// incoming items.
						if(cancelOnMerge)
							MoveToLast(3);
						else
							MoveToLast ();
						UIManager.instance.LockInput ();
						yield return new WaitForSeconds (0.1f);
						UIManager.instance.UnlockInput ();
						
						// 50 tells UpdateInventory(anim) to ignore the second item's completion;
						// the first item's redirected flight ends in UpdateInventory2, which
						// resets both entries.
						getItemSequence [0] = 50;
						getItemAnimatePos [0].Stop ();
						// The first item is restarted toward slot 6, since the new one takes slot
						// 7.
						getItemAnimatePos [0] = AnimatePosition.Do (getItemAnimatePos [0].GetSubject () as GameObject, EZAnimation.ANIM_MODE.To, slot [6].transform.localPosition, EZAnimation.expInOut, durationItem, 0f, null, this.UpdateInventory2);
					}

					getItemAnimatePos [index] = null; // if using Do (), then get animateposition reference and set it here otherwise it will accumulate too much EZAnimation (memory leak)
					// Flight to slot 7 over 1 s; its completion calls UpdateInventory(anim).
					getItemAnimatePos [index] = AnimatePosition.Do (tempItem [i].gameObject, EZAnimation.ANIM_MODE.To, new Vector3 (slot [7].transform.localPosition.x, slot [7].transform.localPosition.y, slot [7].transform.localPosition.z - 1f), EZAnimation.expInOut, durationItem, 0f, null, this.UpdateInventory);
				} else {
					// With room left the item flies to the slot after the last shown item.
					// Example: 5 items and firstIdxSlot 0 target slot 5; the count is read before
					// the item is added.
					getItemSequence [0] = 100;
					
					getItemAnimatePos [0] = AnimatePosition.Do (tempItem [i].gameObject, EZAnimation.ANIM_MODE.To, slot [(itemCollected.Count - firstIdxSlot)].transform.localPosition, EZAnimation.expInOut, durationItem, 0f, null, this.UpdateInventory);
				}
		
				tempItem [i].data = useTo;
				tempItem [i].SetInputDelegate (ShowItemName);
				tempItem [i].AddInputDelegate (DismissCoroutine);
		
				tempItem [i].isDraggable = false;
				tempItem [i].SetValueChangedDelegate (this.DragItem);
				
				// The objective tab becomes clickable and the inventory tab the one on display.
				if(objective.controlState != UIButton.CONTROL_STATE.NORMAL){
					objective.SetControlState(UIButton.CONTROL_STATE.NORMAL);
					objective.GetComponent<BoxCollider>().enabled = true;
				}
				
				inventory.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				
				foreach (UIButton u in this.slot) {
					u.Hide(false);
				}

				foreach(SpriteText t in this.task){
					t.gameObject.SetActiveRecursively(false);
				}

				isDismissInterface = true;
				
				this.rightButton.Hide (false);
				this.leftButton.Hide (false);
				
				this.interfaceManager.AddTempTransitionDelegate(SetInterfaceCollider);
				this.interfaceManager.BringIn ();
		        
				if (itemCollected.Count < maxSlot)
				{
					this.UpdateInventoryWithoutSort ();
				}

				// Added only after the flight starts, so counts above describe the inventory
				// before this item.
				itemCollected.Add (tempItem [i]);
				_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, tempItem [i].name);
				_GameSaveLoad.GameData().itemCollected = Module.AddItem (_GameSaveLoad.GameData().itemCollected, tempItem [i].name);
				_GameSaveLoad.Save();

				tempItem[i] = null;
				break;
			}
		}
	}
	
	/// <summary>
	/// Runs after the bring-in transition; a destroyed uiGame tests false, so the resize is then
	/// skipped.
	/// </summary>
	void SetInterfaceCollider(UIPanelBase panel, EZTransition transition){
		if (uiGame) {
			this.uiGame.GetComponent<BoxCollider> ().center = new Vector3 (0f, -40f, 1f);
			this.uiGame.GetComponent<BoxCollider> ().size = new Vector3 (620f, 90f, 1f);
		}
	}
	
	/// <summary>
	/// Removes the merged parts from the saved inventory and gives the merge result.
	/// </summary>
	/// <param name="itemMergeCount">Number of parts in the merge.</param>
	public void GetItemMerge(int itemMergeCount){
		// Collects the merge result: journal and menu colliders, turned off by dragging, come back
		// on.
		journal.GetComponent<BoxCollider>().enabled = true;
		menu.GetComponent<BoxCollider>().enabled = true;
		
		// Each filled result slot's frame k names the part at position k + 1 of listFinal, whose
		// "item_" entry is cut from the save; the third part is cut only for three-part recipes.
		partName = "item_" + Module.GetItemPos (mergeItem.listFinal, mergeItem.final1.GetCurrentFrame () + 1);
		_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, partName);
		partName = "item_" + Module.GetItemPos (mergeItem.listFinal, mergeItem.final2.GetCurrentFrame () + 1);
		_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, partName);
		if(itemMergeCount == 3){
			partName = "item_" + Module.GetItemPos (mergeItem.listFinal, mergeItem.final3.GetCurrentFrame () + 1);
			_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, partName);
		}
		
		string useFor = string.Empty;
		// The chosen recipe decides which result state becomes Obtained and its drop target;
		// values outside 0 to 6 leave the state alone and useFor empty.
		switch(mergeItem.idxMergeChoose){
		case 0:
			useFor = "BG_CemeteryPost";
			_GameSaveLoad.GameData().itemState.flashlightWithBatteries.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.flashlightWithBatteries.useFor = useFor;
			break;
		case 1:
			useFor = "wastafel";
			_GameSaveLoad.GameData().itemState.emptyBucket.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.emptyBucket.useFor = useFor;
			break;
		case 2:
			useFor = "annie_bedroom_door";
			_GameSaveLoad.GameData().itemState.glassCutterWithDiamond.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.glassCutterWithDiamond.useFor = useFor;
			break;
		case 3:
			useFor = "HOG Vegetables";
			_GameSaveLoad.GameData().itemState.gardenShearWithGloves.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.gardenShearWithGloves.useFor = useFor;
			break;
		case 4:
			useFor = "BautCover";
			_GameSaveLoad.GameData().itemState.screwdriverWithGlove.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.screwdriverWithGlove.useFor = useFor;
			break;
		case 5:
			useFor = "Rear Glass";
			_GameSaveLoad.GameData().itemState.wrenchRag.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.wrenchRag.useFor = useFor;
			break;
		case 6:
			useFor = "minigame_rat";
			_GameSaveLoad.GameData().itemState.mouseTrapWithCheese.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.mouseTrapWithCheese.useFor = useFor;
			break;
		}
		
		// The result flies in through the animated GetItem, so its button name must be the bare
		// item name.
		GetItem (mergeItem.result, useFor);
		mergeItem.HideMergeItem ();
	}
	
    /// <summary>
    /// Shows item popup if you hover it.
    /// </summary>
    /// <param name="ptr">Ptr.</param>
    private void ShowItemName(ref POINTER_INFO ptr){
		// Pointer over an item shows its label unless something is dragged.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE) {
			if(objToDrag == null)
				showLabelItem.ShowLabelItem (ptr.targetObj.name, ptr.targetObj);
		} else if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) {
			// Leaving the item hides label and comment, cancels a pending dismissal, and
			// re-registers this handler 0.4 s later so quick repeated leave events run it once.
			if(objToDrag == null){
				showLabelItem.FadeLabelText();
				showComment.HideComment (true);
				ptr.targetObj.RemoveInputDelegate(ShowItemName);
				isDismissInterface = false;
				StopCoroutine ("DismissInterface");
				StartCoroutine(SetInputDelegate(ptr.targetObj));
			}
		}
    }
    
    /// <summary>
    /// Shows item popup if you touch it. Similar to the one above.
    /// </summary>
    /// <param name="obj">Object.</param>
    private void ShowItemName(IUIObject obj){
    	// Touch variant: shows the label, fades it after 0.5 s and hides any comment.
    	showLabelItem.ShowLabelItem (obj.name, obj);
    	StartCoroutine (WaitFadingLabelText());
    	showComment.HideComment (true);
    }
    
	IEnumerator WaitFadingLabelText(){
    	yield return new WaitForSeconds(0.5f);
    	showLabelItem.FadeLabelText();
    }

	/// <summary>
	/// Restores the hover handler removed on move-off.
	/// </summary>
	IEnumerator SetInputDelegate(IUIObject obj){
		yield return new WaitForSeconds (0.4f);
		obj.AddInputDelegate(ShowItemName);
	}

	/// <summary>
	/// Click handler of inventory items: items outside the merge list start a drag, merge parts
	/// fill the merge window.
	/// </summary>
	private void DragItem (IUIObject obj)
	{
		// While another dragging mode is active, inventory clicks do nothing.
		if(GlobalDefines.Instance.SPECIAL_DRAGGING)
			return;
		
		UIButton u = (obj as UIButton);
		if (objToDrag == null) {
			// Drops the "item_" prefix and lower-cases. Example: item_Wrench gives wrench.
			partName = u.name.Substring(5, obj.name.Length-5).ToLower();
			
			if (Module.CheckItem (partName, mergeItem.listItem) == -1) {
				// A plain item can't be dragged while the merge window is open.
				if(mergeItem.background.IsHidden()){
					this.SetObjectDrag (u);
				} else {
					showStaticComment.ShowStaticComment ("not_merge_item");
				}
			} else {
				// The first part goes to the left side.
				if (mergeItem.leftSideItem.IsHidden () && mergeItem.final1.IsHidden ()) {
					mergeItem.leftDataItem = string.Empty;
					mergeItem.leftDataItem = obj.Data as string;
					
					showLabelItem.HideLabelItem (true);
					
					// The button is destroyed but the save entry is cut and re-added at the end,
					// so the part stays saved until GetItemMerge removes it.
					itemCollected.Remove (u);
					_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, obj.name);
					string itemName = u.name;
					Destroy (u.gameObject);
					UpdateInventory ();
					_GameSaveLoad.GameData().itemCollected = Module.AddItem (_GameSaveLoad.GameData().itemCollected, obj.name);
            
					// Picks the first recipe that contains this part.
					for (int i = 0; i < mergeItem.itemMerge.Count; ++i) {
						if (Module.CheckItem (partName, mergeItem.itemMerge [i]) != -1) {
							mergeItem.idxMergeChoose = i;
							recipeParts = mergeItem.itemMerge [i];
							break;
						}
					}
					recipeParts = Module.CutText (recipeParts, partName);
					// Tutorial steps tied to tutoDone[12] and tutoDone[13]; which one is called
					// depends on whether the wrench is still in scene and which part was chosen.
					if(!_GameSaveLoad.GameData().tutoDone[12]){
						if(_GameSaveLoad.GameData().itemState.wrench.itemState == ItemState.Remained){
							GameObject.Find("Controller").GetComponent<SceneBase>().CallTutorial("13");
						} else {
							// Done
							_GameSaveLoad.GameData().tutoDone[12] = true; 
							_GameSaveLoad.Save();

							// Operate 1 by 1
							if(itemName == "item_wrench")
								GameObject.Find("Controller").GetComponent<SceneBase>().CallTutorial("15");
							else
								GameObject.Find("Controller").GetComponent<SceneBase>().CallTutorial("16");
						}
					} else if(!_GameSaveLoad.GameData().tutoDone[13]){
						if(itemName == "item_wrench")
							GameObject.Find("Controller").GetComponent<SceneBase>().CallTutorial("15");
						else
							GameObject.Find("Controller").GetComponent<SceneBase>().CallTutorial("16");
					}
					// A two-part recipe leaves one other part and shows two places; a three-part
					// recipe leaves two and shows three.
					if(Module.GetItemCount (recipeParts) > 1)
						mergeItem.ShowMergeItem (partName, Module.GetItemPos(recipeParts, 1), Module.GetItemPos(recipeParts, 2));
					else
						mergeItem.ShowMergeItem (partName, Module.GetItemPos(recipeParts, 1), string.Empty);
					mergeItem.sfbtn_merge.Hide(false);
					mergeItem.sfbtn_merge.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				} else if (mergeItem.middleSideItem.IsHidden () && mergeItem.final2.IsHidden ()) {
			
					mergeItem.middleDataItem = string.Empty;
					mergeItem.middleDataItem = obj.Data as string;
					// The second part is accepted when the left part's drop target is this item's
					// name or both parts share a drop target. Example: a wrench from a pop-up has
					// target item_rag, so a rag named item_rag is accepted.
					if(mergeItem.leftDataItem != obj.name && mergeItem.middleDataItem != mergeItem.leftDataItem){
						showStaticComment.ShowStaticComment ("not_merge_item");
						return;
					}
					showLabelItem.HideLabelItem (true);
        
					itemCollected.Remove (u);
					_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, obj.name);
					Destroy (u.gameObject);
					UpdateInventory ();
					_GameSaveLoad.GameData().itemCollected = Module.AddItem (_GameSaveLoad.GameData().itemCollected, obj.name);
	            
					for (int i = 0; i < mergeItem.itemMerge.Count; ++i) {
						// Picks the first recipe holding both the left part and this one.
						if (Module.CheckItem (partName, mergeItem.itemMerge [i]) != -1 && Module.CheckItem (Module.GetItemPos(mergeItem.listItem, mergeItem.leftSideItem.GetCurrentFrame() + 1), mergeItem.itemMerge [i]) != -1) {
							mergeItem.idxMergeChoose = i;
							recipeParts = mergeItem.itemMerge [i];
							break;
						}
					}
					// Example: recipe a,b,c with left a and dragged b: removing a leaves b,c,
					// count 2, so b is cut too and the window shows a, b, c. Recipe a,b leaves b,
					// count 1, and shows a, b.
					recipeParts = Module.CutText (recipeParts, Module.GetItemPos (mergeItem.listItem, mergeItem.leftSideItem.GetCurrentFrame () + 1));
					if(!_GameSaveLoad.GameData().tutoDone[13]){
						GameObject.Find("Controller").GetComponent<SceneBase>().CallTutorial("14");
						GameObject.Find("BG15").GetComponent<UIButton>().Hide (true);
						GameObject.Find("BG16").GetComponent<UIButton>().Hide (true);
					}
					if(Module.GetItemCount (recipeParts) > 1){
						recipeParts = Module.CutText (recipeParts, partName);
						mergeItem.ShowMergeItem (Module.GetItemPos(mergeItem.listItem, mergeItem.leftSideItem.GetCurrentFrame () + 1), partName, recipeParts);
					} else 
						mergeItem.ShowMergeItem (Module.GetItemPos(mergeItem.listItem, mergeItem.leftSideItem.GetCurrentFrame () + 1), Module.GetItemPos(recipeParts, 1), string.Empty);
        
					// With both parts placed the merge button becomes clickable.
					mergeItem.sfbtn_merge.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
			}
		}
	}
    
	/// <summary>
	/// Picks up a part inside the merge window: plays the pick-up sound and drags it on draw layer
	/// 5.
	/// </summary>
	private void DragItemMerge(IUIObject obj) {
		UIButton u = (obj as UIButton);
		if (objToDrag == null) {
			mergeItem.sfxPopUpMerge.volume = _SettingSaveLoad.SettingData().sfxVolume;
			mergeItem.sfxPopUpMerge.PlayOneShot(mergeItem.sfxPopUpMergeClip[1]);
			SetObjectDrag (u);
			objToDrag.SetDrawLayer(5);
		}
	}
	/// <summary>
	/// Runs the merge: each side part's frame in listItem is mapped to its frame in listFinal, both
	/// side items shrink to nothing over 0.5 s and the left one's completion calls
	/// mergeItem.ScaleUpObject.
	/// </summary>
	public void DropTargetMergeItem(IUIObject obj) {
		CustomCursor.HideCursor (false);
		mergeItem.sfbtn_merge.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		this.mergeItem.final1.SetDrawLayer(2);
		this.mergeItem.final2.SetDrawLayer(2);
		
		partName = Module.GetItemPos (mergeItem.listItem, mergeItem.leftSideItem.GetCurrentFrame () + 1);
		// Positions count from 1 and frames from 0, hence the minus one; frame 13 is drawn on
		// layer 3 instead of 2.
		mergeItem.final1.gotoAndStop (Module.CheckItem (partName, mergeItem.listFinal) - 1);
		if((Module.CheckItem (partName, mergeItem.listFinal) - 1) == 13)
			mergeItem.final1.SetDrawLayer(3);
		mergeItem.final1.GetComponent<BoxCollider>().enabled = false;
		
		partName = Module.GetItemPos (mergeItem.listItem, mergeItem.middleSideItem.GetCurrentFrame () + 1);
		mergeItem.final2.gotoAndStop (Module.CheckItem (partName, mergeItem.listFinal) - 1);
		if((Module.CheckItem (partName, mergeItem.listFinal) - 1) == 13)
			mergeItem.final2.SetDrawLayer(3);
		mergeItem.final2.GetComponent<BoxCollider>().enabled = false;
		
		GameObject.Find("Controller").GetComponent<SceneBase>().CloseTutoMerge();

		mergeItem.sfxPopUpMerge.volume = _SettingSaveLoad.SettingData().sfxVolume;
		mergeItem.sfxPopUpMerge.PlayOneShot(mergeItem.sfxPopUpMergeClip[3]);

		// Input stays locked from here; the code that unlocks it is not in this method.
		UIManager.instance.LockInput();
		AnimateScale.Do (mergeItem.leftSideItem.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0f, 0f, 1f), EZAnimation.linear, 0.5f, 0f, null, this.mergeItem.ScaleUpObject);
		AnimateScale.Do (mergeItem.middleSideItem.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0f, 0f, 1f), EZAnimation.linear, 0.5f, 0f, null, null);
	}
	/// <summary>
	/// Cancels merging. With a part on the mouse it flies back to its place in the window;
	/// otherwise every visible part returns to the inventory.
	/// </summary>
	private void CheckCancelMergeItem(IUIObject obj) {
		PlaySFX ("Item_Return");
		mergeItem.sfbtn_merge.Hide(true);
		if(objToDrag != null){
			CustomCursor.HideCursor (false);
			Vector3 destAnim = new Vector3();
			// Return points by part count and name; a count other than 2 or 3 sends the part to
			// the local origin.
			if(mergeItem.itemMergeCount == 2){
				if (objToDrag.name == "Left Side Item")
					destAnim = new Vector3 (-70f, 45f, -1f);
				else
					destAnim = new Vector3 (40f, 45f, -1f);
			} else if (mergeItem.itemMergeCount == 3){
				if (objToDrag.name == "Left Side Item")
					destAnim = new Vector3 (-100f, 45f, -1f);
				else if (objToDrag.name == "Middle Side Item")
					destAnim = new Vector3 (0f, 45f, -1f);
				else
					destAnim = new Vector3 (100f, 45f, -1f);
			}
			AnimatePosition.Do(objToDrag.gameObject, EZAnimation.ANIM_MODE.To, destAnim, EZAnimation.linear, 0.2f, 0f, null, this.SetActiveMergeItem);
			objToDrag = null;
			objectFollowMouse = false;
		} else {
			CustomCursor.HideCursor (false);
			GameObject.Find("Controller").GetComponent<SceneBase>().CloseTutoMerge();
			// Makes a second returning item use the two-slot layout in QueueGetItem.
			cancelOnMerge = true;
			if(!mergeItem.leftSideItem.IsHidden()){
				// Keeps UpdateInventory from jumping to the end of the list until the returns
				// finish.
				GlobalDefines.Instance.MERGE_ITEM_RETURN = true;
				// The part button takes the bare item name so GetItem loads the matching "item_"
				// prefab.
				partName = Module.GetItemPos (mergeItem.listItem, mergeItem.leftSideItem.GetCurrentFrame () + 1);
				mergeItem.leftSideItem.name = partName;
				GetItem (mergeItem.leftSideItem, mergeItem.leftDataItem);
			}
			
			if(!mergeItem.final1.IsHidden()){
				GlobalDefines.Instance.MERGE_ITEM_RETURN = true;
				partName = Module.GetItemPos (mergeItem.listFinal, mergeItem.final1.GetCurrentFrame () + 1);
				mergeItem.final1.name = partName;
				GetItem (mergeItem.final1, mergeItem.leftDataItem);
			}
			
			if(!mergeItem.middleSideItem.IsHidden()){
				GlobalDefines.Instance.MERGE_ITEM_RETURN = true;
				partName = Module.GetItemPos (mergeItem.listItem, mergeItem.middleSideItem.GetCurrentFrame () + 1);
				mergeItem.middleSideItem.name = partName;
				GetItem (mergeItem.middleSideItem, mergeItem.middleDataItem);
			}
			
			if(!mergeItem.final2.IsHidden()){
				GlobalDefines.Instance.MERGE_ITEM_RETURN = true;
				partName = Module.GetItemPos (mergeItem.listFinal, mergeItem.final2.GetCurrentFrame () + 1);
				mergeItem.final2.name = partName;
				GetItem (mergeItem.final2, mergeItem.middleDataItem);
			}
			
			mergeItem.HideMergeItem();
		}
	}
	
	/// <summary>
	/// Animation completion that re-enables the merge window's colliders.
	/// </summary>
	private void SetActiveMergeItem (EZAnimation anim) {
		mergeItem.EnableColliderItem ();
	}
    
    #region Drag Object
	/// <summary>
	/// Starts a drag: hides the cursor, moves the item under draggingManager and turns off journal,
	/// menu, item and arrow colliders so nothing reacts while it follows the mouse.
	/// </summary>
	private void SetObjectDrag(UIButton objDrag){
		CustomCursor.HideCursor (true);
			
		PlaySFX ("GotItem");
		showStaticComment.FadeTextBox();
		
		objToDrag = objDrag;
		draggingManager.MakeChild (objToDrag.gameObject);
		journal.GetComponent<BoxCollider>().enabled = false;
		menu.GetComponent<BoxCollider>().enabled = false;
		objToDrag.GetComponent<BoxCollider>().enabled = false;
		
		foreach(UIButton u in slot){
			// The origin slot is found by exact world x; with no match objOriginPos keeps its old
			// value.
			if(u.transform.position.x == objDrag.transform.position.x){
				objOriginPos = u.transform.position;
				break;
			}
		}
		
		foreach (UIButton u in itemCollected) {
			u.GetComponent<BoxCollider>().enabled = false;
		}
		
		this.rightButton.GetComponent<BoxCollider> ().enabled = false;
		this.leftButton.GetComponent<BoxCollider> ().enabled = false;
		
		objectFollowMouse = true;
		showLabelItem.HideLabelItem(true);
		
		mousePos = mainCam.ScreenToWorldPoint(Input.mousePosition);
		objToDrag.transform.position = new Vector3(mousePos.x, mousePos.y, mousePos.z + 24f);
		// Release is allowed only 0.2 s later, so the click that picked the item up does not drop
		// it.
		StartCoroutine ("CanReleaseObject");
	}
	protected bool canRelease = false;
	IEnumerator CanReleaseObject(){
		yield return new WaitForSeconds (0.2f);
		canRelease = true;
	}
	
	/// <summary>
	/// Release used by LateUpdate: restores colliders and, when the merge window is closed, flies
	/// the item back to its origin slot over 1 s.
	/// </summary>
	public void ReleaseObjDrag2(){
		StopCoroutine ("CanReleaseObject");
		canRelease = false;
		isDismissInterface = true;
		PlaySFX ("Item_Return");
		journal.GetComponent<BoxCollider>().enabled = true;
		menu.GetComponent<BoxCollider>().enabled = true;
		
		if(mergeItem.background.IsHidden()){
			CustomCursor.HideCursor (false);
			objToReturn = objToDrag;
			durationItem = 1f;
			
			this.interfaceManager.MakeChild (objToReturn.gameObject);
			for(int i = 0; i < slot.Length; i++){
				if(slot[i].transform.position.x == objOriginPos.x) {
					objToReturn.GetComponent<BoxCollider>().enabled = false;
					AnimatePosition.Do (objToReturn.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(slot[i].transform.localPosition.x, slot[i].transform.localPosition.y, slot[i].transform.localPosition.z - 2f), EZAnimation.expInOut, durationItem, 0f, null, WaitForItemReturnFinished);
					break;
				}
			}
			objToDrag = null;
			objectFollowMouse = false;
			
			this.interfaceManager.BringIn();
		}
	}
	
	/// <summary>
	/// Same release as ReleaseObjDrag2, but with the merge window open the part is handed to
	/// CheckCancelMergeItem.
	/// </summary>
	public void ReleaseObjDrag(){
		StopCoroutine ("CanReleaseObject");
		canRelease = false;
		isDismissInterface = true;
		PlaySFX ("Item_Return");
		journal.GetComponent<BoxCollider>().enabled = true;
		menu.GetComponent<BoxCollider>().enabled = true;
		
		if(mergeItem.background.IsHidden()){
			CustomCursor.HideCursor (false);
			objToReturn = objToDrag;
			durationItem = 1f;
			
			this.interfaceManager.MakeChild (objToReturn.gameObject);
			for(int i = 0; i < slot.Length; i++){
				if(slot[i].transform.position.x == objOriginPos.x) {
					objToReturn.GetComponent<BoxCollider>().enabled = false;
					AnimatePosition.Do (objToReturn.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(slot[i].transform.localPosition.x, slot[i].transform.localPosition.y, slot[i].transform.localPosition.z - 2f), EZAnimation.expInOut, durationItem, 0f, null, WaitForItemReturnFinished);
					break;
				}
			}
			objToDrag = null;
			objectFollowMouse = false;
			
			this.interfaceManager.BringIn();
		} else {
			CheckCancelMergeItem(objToDrag);
		}
	}
	
	/// <summary>
	/// Lets other code block or allow the menu button.
	/// </summary>
	public void SetMenuCollider(bool value){
		menu.GetComponent<BoxCollider>().enabled = value;
	}
	
	/// <summary>
	/// After the return flight the visible items become clickable again and the window is re-laid.
	/// </summary>
	private void WaitForItemReturnFinished(EZAnimation anim) {
		isDismissInterface = false;
		if(objToReturn != null)
			objToReturn.GetComponent<BoxCollider>().enabled = false;
		
		foreach (UIButton u in itemCollected) {
			if(!u.IsHidden())
				u.GetComponent<BoxCollider>().enabled = true;
		}
		objToReturn = null;
		UpdateInventory();
	}
	#endregion
	#region Loop Something
	/// <summary>
	/// Limits to click. Prevent for sliding inventory when you clicked inventory
	/// </summary>
	/// <param name="obj">Object.</param>
	private void LimitToClick(IUIObject obj) {
	}
	
	/// <summary>
	/// EZ drag-drop handler for merge parts: layer 5 while dragging, layer 2 after a cancel, and a
	/// release over checkItemDrop runs the merge.
	/// </summary>
	public void DragDropMergeItemProcess(EZDragDropParams parms) {
		UIButton u = parms.dragObj as UIButton;
		switch (parms.evt) {
        case EZDragDropEvent.Begin: // We start to drag the item
			u.SetDrawLayer(5);
            break;
        case EZDragDropEvent.Update:
            break;
        case EZDragDropEvent.DragEnter:
            break;
        case EZDragDropEvent.DragExit:
            break;
        case EZDragDropEvent.CancelDone: // Check where the item has landed
			if(u.DropTarget == mergeItem.checkItemDrop.gameObject){
				u.DropHandled = true;
				DropTargetMergeItem(u);
			}
            break;
        case EZDragDropEvent.Dropped:
            break;
        case EZDragDropEvent.Cancelled: // The drag was cancelled
			u.SetDrawLayer (2);
            break;
        }
	}
	
	/// <summary>
	/// EZ drag-drop handler for inventory items: the item leaves the panel when the drag begins and
	/// rejoins it if the drag is cancelled.
	/// </summary>
	public void DragDropProcess(EZDragDropParams parms) {
		UIButton u = parms.dragObj as UIButton;
		switch (parms.evt) {
        case EZDragDropEvent.Begin: // We start to drag the item
			interfaceManager.RemoveChild(u.gameObject);
            break;
        case EZDragDropEvent.Update:
            break;
        case EZDragDropEvent.DragEnter:
            break;
        case EZDragDropEvent.DragExit:
            break;
        case EZDragDropEvent.CancelDone: // Check where the item has landed
			UnityEngine.MonoBehaviour.print(u.DropTarget.name + " " + u.Data);
            // A drop counts only when the target's name equals the drop target stored in the
            // item's data.
            if (u.DropTarget.name == u.Data.ToString()) {
				// The firewood target refuses the item while gasoline is used but the water bucket
				// isn't, with a comment chosen by whether the cauldron is placed.
				if(u.DropTarget.name == "firewood" && _GameSaveLoad.GameData().itemState.waterBucket.itemState != ItemState.Used1 && _GameSaveLoad.GameData().itemState.gasoline.itemState == ItemState.Used1){
					if(_GameSaveLoad.GameData().itemState.cauldron.itemState != ItemState.Used1){
						showStaticComment.ShowStaticComment("fireplace_without_cauldron");
					} else {
						showStaticComment.ShowStaticComment("cauldron_without_water");
					}
					PlaySFX("WrongItem");
					return;
				}
			
				u.DropHandled = true;
				// UsedItem destroys the button, but Destroy takes effect at the end of the frame,
				// so the target can still receive it and DropEvent can read it now.
				this.UsedItem(u);
				
				u.DropTarget.GetComponent<UIButton>().data = u;
				GameObject.Find("Controller").GetComponent<SceneBase>().DropEvent(u.DropTarget.GetComponent<UIButton>());
			} else if (u.DropTarget.name == "CheckDropWood") {
				if(u.name == "item_hammer"){
					showStaticComment.ShowStaticComment("chair_without_wood");
					PlaySFX("WrongItem");
				} else if (u.name == "item_nails"){
					showStaticComment.ShowStaticComment("chair_without_wood");
					PlaySFX("WrongItem");
				} else
					GameObject.Find("Controller").GetComponent<SceneBase>().WrongItem();
			} 
			// Special Condition for Art Atelier, need slicedCarrot before slicedTomato
			else if (u.DropTarget.name == "NeedSlicedCarrot" && u.Data.ToString() == "NeedSlicedTomato"){
				showStaticComment.ShowStaticComment("cook_carrot_first");
				PlaySFX("WrongItem");
			}
            // Special Condition for the butler
			else if (u.DropTarget.name == "Old Butler" && u.Data.ToString() == "NeedPocketWatch"){
				showStaticComment.ShowStaticComment("dirty_pocketwatch");
				PlaySFX("WrongItem");
			}
			// Special Condition for HOG Hut
			else if (u.DropTarget.name == "Check Wound" && u.Data.ToString() == "Table Hut"){
				if(u.name == "item_iodine"){
					showStaticComment.ShowStaticComment("iodine_to_wound");
					PlaySFX("WrongItem");
				} else if (u.name.ToLower () == "item_handkerchief") {
					showStaticComment.ShowStaticComment ("handkie_to_wound");
					PlaySFX("WrongItem");
				} else if (u.name.ToLower () == "item_bucket_hot_water") {
					showStaticComment.ShowStaticComment ("handkie_to_wound");
					PlaySFX("WrongItem");
				}
				else
					GameObject.Find("Controller").GetComponent<SceneBase>().WrongItem();
			} else {
				GameObject.Find("Controller").GetComponent<SceneBase>().WrongItem();
			}

			break;
        case EZDragDropEvent.Dropped:
            break;
        case EZDragDropEvent.Cancelled: // The drag was cancelled
			interfaceManager.MakeChild(u.gameObject);
            break;
        }
	}
	#endregion
	
	// Get the HOG Item
	public void ShowHOGParticle(Vector3 fromPos, Vector3 toPos, int indexText, bool thisItemIsDone, bool isMultipleItem){
		// Shows the find list, then flies a particle from the found object to its row over
		// hogParticleDur; the back button and objective tab stay off until it lands.
		this.CheckButton (findItem);
		
		GameObject.Find("Controller").GetComponent<SceneBase>().DisableBack();
		
		this.objective.GetComponent<BoxCollider>().enabled = false;
		
		GameObject go = Instantiate (Resources.Load("Particles/Particle_Item_Find"), fromPos, Quaternion.identity) as GameObject;
		go.name = "Particle_Item_Find";
		
		GameObject smoke = Instantiate(Resources.Load("Particles/Particle_Item_Find_Smoke"), fromPos, Quaternion.identity) as GameObject;
		smoke.name = "Particle_Item_Find_Smoke";
		
		this.interfaceManager.MakeChild (go);
		this.interfaceManager.MakeChild (smoke);
		
		go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y, -3f);
		AnimatePosition.Do(go, EZAnimation.ANIM_MODE.To, toPos, EZAnimation.sinusOut, hogParticleDur, 0f, null, WaitForHOGParticle);
		
		// A finished row fades to the done colour after a 1 s delay; otherwise, or for a finished
		// row of a multi-item entry, the scene advances that entry's index.
		if(thisItemIsDone){
			if(isMultipleItem)
				GameObject.Find("Controller").GetComponent<SceneBase>().ChangeTheIndexOfItem();
			FadeText.Do(hogTextSlot[indexText], EZAnimation.ANIM_MODE.To, colorHOGTextDone, EZAnimation.linear, 1f, 1f, null, null);
		} else
			GameObject.Find("Controller").GetComponent<SceneBase>().ChangeTheIndexOfItem();
		
		
		// if item is hammer2 or chairpart then add item by itself when the hammer2 or chairpart part is done.
		if(GlobalDefines.Instance.HOG_ALL_ITEM_MODE)
			GameObject.Find("Controller").GetComponent<SceneBase>().ChangeItem (indexText);
		
		// Smoke is removed after 0.5 s, independent of the flight.
		Destroy (smoke, 0.5f);
	}
	
	/// <summary>
	/// On landing emission stops, the tab and back button return, and the object is destroyed 0.5 s
	/// after the flight's own length so live particles fade out.
	/// </summary>
	private void WaitForHOGParticle(EZAnimation anim) {
		this.objective.GetComponent<BoxCollider>().enabled = true;
		GameObject go = anim.GetSubject() as GameObject;

		ParticleEmitter[] particles = go.GetComponentsInChildren<ParticleEmitter>();

		foreach(var p in particles) {
			p.emit = false;
		}
		
		if(anim != null)
			anim.nullifySprite();
		GameObject.Find("Controller").GetComponent<SceneBase>().EnableBack();

		Destroy (go, hogParticleDur + 0.5f);
	}
	
	#region Confirmation
	/// <summary>
	/// Closes the pop-up: blockers off, panel dismissed, HidePanelConfirmation runs after the
	/// transition, and the item is taken into the inventory.
	/// </summary>
	private void CheckCloseConfirmation(IUIObject obj) {
		PlaySFX ("GotItem");
		preventPopUpClick.GetComponent<BoxCollider>().enabled = false;
		closeConfirmation.GetComponent<BoxCollider>().enabled = false;
		confirmationManager.AddTempTransitionDelegate (HidePanelConfirmation);
		confirmationManager.Dismiss ();
		menu.GetComponent<BoxCollider>().enabled = true;
		
		UIButton u = obj as UIButton;
		u.controlIsEnabled = false;
		closeConfirmItem = true;
		SetConfirmationItemUseFor ();
		// The pop-up item's data is loaded from the state just written.
		SetDropObjectForDrag (confirmationItem);
	}
	
	/// <summary>
	/// Uses the item shown in the pop-up.
	/// </summary>
	private void SetConfirmationItemUseFor() {
		SetConfirmationItemUseFor (string.Empty);
	}
	
	/// <summary>
	/// Registers the item of the confirmation popup. With an empty name the shown confirmation item is used.
	/// </summary>
	/// <param name="name">Item name without the "item_" prefix.</param>
	public void SetConfirmationItemUseFor(string name) {
		// SetHintFinishedHOG runs first, so a known name also sets idxConfirmation and removes
		// that hidden-object hint.
		SetHintFinishedHOG (name);
		
		// The save entry is cut and re-added so the name is listed once, at the end.
		if(name == string.Empty){
			_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, "item_" + confirmationItem.name.ToLower ());
			_GameSaveLoad.GameData().itemCollected = Module.AddItem (_GameSaveLoad.GameData().itemCollected, "item_" + confirmationItem.name.ToLower ());
			
			string itemName = confirmationItem.name.ToLower ();
			string useFor = GetConfirmationUseFor (itemName);
			// Items unknown to GetConfirmationUseFor get no state and no flight, though their save
			// entry is written.
			if(useFor != string.Empty){
				if(closeConfirmItem)
					GetItem (confirmationItem, useFor);
				else
					SetConfirmationItemObtained (itemName);
			}
			
			closeConfirmItem = false;
			_GameSaveLoad.Save ();
		} else {
			// Named path: saves the entry and marks the state obtained without animating anything.
			_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, "item_" + name.ToLower ());
			_GameSaveLoad.GameData().itemCollected = Module.AddItem (_GameSaveLoad.GameData().itemCollected, "item_" + name.ToLower ());
			SetConfirmationItemObtained (name.ToLower ());
			_GameSaveLoad.Save ();
		}
	}
	
	/// <summary>
	/// Drop target of an item that comes from a confirmation popup. Empty if the item is unknown.
	/// </summary>
	private string GetConfirmationUseFor(string itemName) {
		// Takes names without the "item_" prefix; some targets are other items' names, which is
		// what lets DragItem accept them as merge partners.
		switch(itemName){
		case "cutter": return "Seatbelt";
		case "wrench": return "item_rag";
		case "matches": return "firewood";
		case "cheese": return "item_mousetrap";
		case "fishingrod": return "BackgroundWindow";
		case "nails": return "CheckDropNails";
		case "nails3": return "ladderSyal";
		case "iodine": return "Table Hut";
		case "crowbar": return "Stone Trace";
		case "ducttape": return "brokenWire";
		case "screwdriver": return "item_rubbergloves";
		case "bugspray": return "MiniGame Bug";
		case "rubbergloves": return "item_screwdriver";
		case "wirecutter": return "tree";
		case "flashlight": return "item_batteries";
		case "batteries": return "item_flashlight";
		case "board3": return "rockBridge";
		case "rake": return "rake_result";
		case "kitchenknife": return "Sack";
		case "doorknob": return "NeedDoorKnob";
		case "sedative_pills": return "tableAnnie";
		case "ironbrush": return "AnimPocketWatch";
		case "rope": return "NeedRope";
		case "scoop": return "NeedScoop";
		case "seasoning": return "NeedSeasoning";
		case "glue": return "chiselblade";
		case "palette": return "AnimCanvas";
		case "gardenshear": return "item_gloves";
		case "gloves": return "item_gardenshear";
		case "files": return "ironGate";
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Marks an item from a confirmation popup as obtained and stores its drop target.
	/// </summary>
	private void SetConfirmationItemObtained(string itemName) {
		// Some names map to differently named states: ducttape to blacktape2, rubbergloves to
		// glove, kitchenknife to knife, glue to superGlue, palette to palleteKnife.
		string useFor = GetConfirmationUseFor (itemName);
		switch(itemName){
		case "cutter":
			_GameSaveLoad.GameData().itemState.cutter.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.cutter.useFor = useFor;
			break;
		case "wrench":
			_GameSaveLoad.GameData().itemState.wrench.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.wrench.useFor = useFor;
			break;
		case "matches":
			_GameSaveLoad.GameData().itemState.matches.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.matches.useFor = useFor;
			break;
		case "cheese":
			_GameSaveLoad.GameData().itemState.cheese.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.cheese.useFor = useFor;
			break;
		case "fishingrod":
			_GameSaveLoad.GameData().itemState.fishingRod.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.fishingRod.useFor = useFor;
			break;
		case "nails":
			_GameSaveLoad.GameData().itemState.nails.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.nails.useFor = useFor;
			break;
		case "nails3":
			_GameSaveLoad.GameData().itemState.nails3.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.nails3.useFor = useFor;
			break;
		case "iodine":
			_GameSaveLoad.GameData().itemState.iodine.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.iodine.useFor = useFor;
			break;
		case "crowbar":
			_GameSaveLoad.GameData().itemState.crowbar.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.crowbar.useFor = useFor;
			break;
		case "ducttape":
			_GameSaveLoad.GameData().itemState.blacktape2.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.blacktape2.useFor = useFor;
			break;
		case "screwdriver":
			_GameSaveLoad.GameData().itemState.screwdriver.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.screwdriver.useFor = useFor;
			break;
		case "bugspray":
			_GameSaveLoad.GameData().itemState.bugspray.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.bugspray.useFor = useFor;
			break;
		case "rubbergloves":
			_GameSaveLoad.GameData().itemState.glove.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.glove.useFor = useFor;
			break;
		case "wirecutter":
			_GameSaveLoad.GameData().itemState.wirecutter.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.wirecutter.useFor = useFor;
			break;
		case "flashlight":
			_GameSaveLoad.GameData().itemState.flashlight.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.flashlight.useFor = useFor;
			break;
		case "batteries":
			_GameSaveLoad.GameData().itemState.batteries.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.batteries.useFor = useFor;
			break;
		case "board3":
			_GameSaveLoad.GameData().itemState.board3.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.board3.useFor = useFor;
			break;
		case "rake":
			_GameSaveLoad.GameData().itemState.rake.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.rake.useFor = useFor;
			break;
		case "kitchenknife":
			_GameSaveLoad.GameData().itemState.knife.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.knife.useFor = useFor;
			break;
		case "doorknob":
			_GameSaveLoad.GameData().itemState.doorKnob.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.doorKnob.useFor = useFor;
			break;
		case "sedative_pills":
			_GameSaveLoad.GameData().itemState.sedativepills.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.sedativepills.useFor = useFor;
			break;
		case "ironbrush":
			_GameSaveLoad.GameData().itemState.ironbrush.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.ironbrush.useFor = useFor;
			break;
		case "rope":
			_GameSaveLoad.GameData().itemState.rope.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.rope.useFor = useFor;
			break;
		case "scoop":
			_GameSaveLoad.GameData().itemState.scoop.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.scoop.useFor = useFor;
			break;
		case "seasoning":
			_GameSaveLoad.GameData().itemState.seasoning.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.seasoning.useFor = useFor;
			break;
		case "glue":
			_GameSaveLoad.GameData().itemState.superGlue.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.superGlue.useFor = useFor;
			break;
		case "palette":
			_GameSaveLoad.GameData().itemState.palleteKnife.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.palleteKnife.useFor = useFor;
			break;
		case "gardenshear":
			_GameSaveLoad.GameData().itemState.gardenShear.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.gardenShear.useFor = useFor;
			break;
		case "gloves":
			_GameSaveLoad.GameData().itemState.gloves.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.gloves.useFor = useFor;
			break;
		case "files":
			_GameSaveLoad.GameData().itemState.files.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.files.useFor = useFor;
			break;
		}
	}
	
	/// <summary>
	/// Runs once the pop-up's dismiss transition ends: removes blocker and close button, destroys
	/// the built sprites and dismisses the panel 1.5 s later.
	/// </summary>
	private void HidePanelConfirmation(UIPanelBase panel, EZTransition transition) {
		if(preventPopUpClick != null){
			preventPopUpClick.Hide (true);
			preventPopUpClick.GetComponent<BoxCollider>().enabled = false;
		}
		closeConfirmation.Hide (true);
		closeConfirmation.SetControlState (UIButton.CONTROL_STATE.NORMAL);
		confirmationBG.Hide (true);
		Destroy (confirmationItem.gameObject);
		Destroy (confirmationText.gameObject);
		StartCoroutine (WaitForDismissInterface ());
	}
	
	IEnumerator WaitForDismissInterface() {
		yield return new WaitForSeconds (1.5f);
		preventInventoryToDismiss = false;
		// Started from an enumerator rather than by name, so StopCoroutine("DismissInterface")
		// cannot cancel this run.
		StartCoroutine (DismissInterface ());
	}
	
	/// <summary>
	/// Picks the confirmation frame of the item and removes the hint of the HOG it came from.
	/// </summary>
	private void SetHintFinishedHOG(string name) {
		// Picks the pop-up frame for a found item and removes the hint of the hidden-object scene
		// it came from; fuse, largefile and scissors only set a frame.
		switch(name){
		case "batteries":
			idxConfirmation = 0;
			HintSystem.RemoveThisHint ("Scene 45,HOG Church Hall,");
			break;
		case "board3":
			idxConfirmation = 1;
			HintSystem.RemoveThisHint ("Scene 51,HOG Church Bridge,");
			break;
		case "bugspray":
			idxConfirmation = 2;
			HintSystem.RemoveThisHint ("Scene 16,HOG Basement,");
			break;
		case "crowbar":
			idxConfirmation = 3;
			HintSystem.RemoveThisHint ("Scene 10,HOG Gerobak,");
			break;
		case "cutter":
			idxConfirmation = 4;
			HintSystem.RemoveThisHint ("Scene 2,HOG Dashboard Rect,");
			break;
		case "files":
			idxConfirmation = 5;
			HintSystem.RemoveThisHint ("Scene 22,HOG Secret Room,");
			break;
		case "fishingrod":
			idxConfirmation = 6;
			HintSystem.RemoveThisHint ("Scene 6,HOG Toolbox Rect,");
			break;
		case "flashlight":
			idxConfirmation = 7;
			HintSystem.RemoveThisHint ("Scene 43,HOG Church Dorm,");
			break;
		case "fuse":
			idxConfirmation = 8;
			break;
		case "gardenshear":
			idxConfirmation = 9;
			HintSystem.RemoveThisHint ("Scene 31,HOG FarmHouse Living Room,");
			break;
		case "gloves":
			idxConfirmation = 10;
			HintSystem.RemoveThisHint ("Scene 31,HOG FarmHouse Living Room,");
			break;
		case "glue":
			idxConfirmation = 11;
			HintSystem.RemoveThisHint ("Scene 40,HOG Dressing Table,");
			break;
		case "ducttape":
			idxConfirmation = 12;
			HintSystem.RemoveThisHint ("Scene 15,HOG Storage,");
			break;
		case "iodine":
			idxConfirmation = 13;
			HintSystem.RemoveThisHint ("Scene 8,HOG Hut Aid Box,");
			// Taking the iodine while the empty bucket is in state Used2 also finishes Task3,
			// once.
			if(_GameSaveLoad.GameData().itemState.emptyBucket.itemState == ItemState.Used2 && !_GameSaveLoad.GameData().isTask3Finished){
				_GameSaveLoad.GameData().isTask3Finished = true;
				_GameSaveLoad.Save ();
				MarkObjectiveFinished ("Task3");
			}
			break;
		case "ironbrush":
			idxConfirmation = 14;
			HintSystem.RemoveThisHint ("Scene 16,HOG Basement,");
			break;
		case "kitchenknife":
			idxConfirmation = 15;
			HintSystem.RemoveThisHint ("Scene 24,HOG Dinner Table,");
			break;
		case "largefile":
			idxConfirmation = 16;
			break;
		case "matches":
			idxConfirmation = 17;
			HintSystem.RemoveThisHint ("Scene 7,HOG Hut Cupboard,");
			break;
		case "nails3":
			idxConfirmation = 18;
			HintSystem.RemoveThisHint ("Scene 47,HOG Cemetery Post,");
			break;
		// nails2 and nails3 share frame 18.
		case "nails2":
			idxConfirmation = 18;
			HintSystem.RemoveThisHint ("Scene 47,HOG Cemetery Post,");
			break;
		case "nails":
			idxConfirmation = 19;
			HintSystem.RemoveThisHint ("Scene 6,HOG Toolbox Rect,");
			break;
		case "palette":
			idxConfirmation = 20;
			HintSystem.RemoveThisHint ("Scene 37,HOG Annie Living Room,");
			break;
		case "rake":
			idxConfirmation = 21;
			HintSystem.RemoveThisHint ("Scene 51,HOG Church Bridge,");
			break;
		case "rope":
			idxConfirmation = 22;
			HintSystem.RemoveThisHint ("Scene 29,HOG Barn,");
			break;
		case "scissors":
			idxConfirmation = 23;
			break;
		case "scoop":
			idxConfirmation = 24;
			HintSystem.RemoveThisHint ("Scene 29,HOG Barn,");
			break;
		case "screwdriver":
			idxConfirmation = 25;
			HintSystem.RemoveThisHint ("Scene 15,HOG Storage,");
			break;
		case "seasoning":
			idxConfirmation = 26;
			HintSystem.RemoveThisHint ("Scene 32,HOG Cupboard,");
			break;
		case "sedative_pills":
			idxConfirmation = 27;
			HintSystem.RemoveThisHint ("Scene 38,HOG Annie Office,");
			break;
		case "wirecutter":
			idxConfirmation = 28;
			HintSystem.RemoveThisHint ("Scene 45,HOG Church Hall,");
			break;
		case "wrench":
			idxConfirmation = 29;
			HintSystem.RemoveThisHint ("Scene 2,HOG Dashboard Rect,");
			break;
		case "cheese":
			idxConfirmation = 30;
			HintSystem.RemoveThisHint ("Scene 7,HOG Hut Cupboard,");
			break;
		case "rubbergloves":
			idxConfirmation = 31;
			HintSystem.RemoveThisHint ("Scene 19,HOG Toilet Mansion,");
			break;
		case "doorknob":
			idxConfirmation = 32;
			HintSystem.RemoveThisHint ("Scene 19,HOG Toilet Mansion,");
			break;
		}
	}
	
	/// <summary>
	/// Shows the popup of an item that was found.
	/// </summary>
	/// <param name="name">Item name.</param>
	public void ShowConfirmation(string name) {
		// Builds the found-item pop-up. Its frame comes from idxConfirmation, which the trailing
		// SetConfirmationItemUseFor() does not set, so SetConfirmationItemUseFor(name) must run
		// beforehand for the right frame.
		PlaySFX ("HOG_PopUp");
		confirmationBG.Hide (false);
		closeConfirmation.Hide (false);
		
		// Lower-cased so the pop-up item's name matches the keys of GetConfirmationUseFor and the
		// inventory prefab names.
		name = name.ToLower ();
		confirmationItem = Instantiate (itemConfirmation) as UIButtonMaxi;
		confirmationItem.name = name;
		confirmationText = Instantiate (textConfirmation) as UIButtonMaxi;
		confirmationText.name = "text_" + name;
		confirmationItem.gotoAndStop (idxConfirmation);
		confirmationText.gotoAndStop (idxConfirmation);
		
		confirmationManager.MakeChild (confirmationItem.gameObject);
		confirmationManager.MakeChild (confirmationText.gameObject);
		confirmationItem.transform.localPosition = new Vector3 (0f, 0f, -1f);
		confirmationItem.transform.localScale = new Vector3 (1f, 1f, 1f);
		confirmationText.transform.localPosition = new Vector3 (0f, -150f, -1f);
		confirmationText.transform.localScale = new Vector3 (1f, 1f, 1f);
		
		// Input is unlocked once the pop-up has come in.
		confirmationManager.AddTempTransitionDelegate (InputPreventPopUp);
		confirmationManager.BringIn ();
		
		preventPopUpClick.Hide (false);
		preventPopUpClick.GetComponent<BoxCollider>().enabled = true;
		preventPopUpClick.GetComponent<BoxCollider>().size = new Vector3 (1024f, 768f, 0f);
		closeConfirmation.GetComponent<BoxCollider>().enabled = true;
		
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		closeConfirmItem = false;
		// While the pop-up shows, the item is already marked obtained; closing it adds the
		// inventory flight.
		SetConfirmationItemUseFor ();
	}
	
	/// <summary>
	/// Transition callback that unlocks input.
	/// </summary>
	private void InputPreventPopUp(UIPanelBase pb, EZTransition tr) {
		UIManager.instance.UnlockInput ();
	}
	#endregion
	
	/**
	 * For moving the last items of the inventory to the end of the slots based on idxLast
	 */
	private void MoveToLast(){
		// Frees slot 7 for one incoming item.
		MoveToLast (2);
	}
	/// <summary>
	/// Shows the last maxSlot - idxLast + 1 items ending at slot maxSlot - idxLast. Example:
	/// idxLast 2 with 10 items puts items 3 to 9 in slots 0 to 6 and sets firstIdxSlot to 10 + 1 -
	/// 8 = 3; idxLast 3 puts items 4 to 9 in slots 0 to 5 and sets it to 4.
	/// </summary>
	private void MoveToLast(int idxLast){
		for(int i = 0; i < itemCollected.Count; ++i){
			itemCollected[i].Hide (true);
		}
		// Needs at least maxSlot - idxLast + 1 items; QueueGetItem calls it only with a full
		// inventory.
		for(int i = 0; i < maxSlot - (idxLast - 1); ++i){
			itemCollected[itemCollected.Count - 1 - i].transform.position = new Vector3((slot[maxSlot - idxLast - i].transform.position.x), slot[maxSlot - idxLast - i].transform.position.y, slot[maxSlot - idxLast - i].transform.position.z - 2f);
			itemCollected[itemCollected.Count - 1 - i].Hide (false);
			FadeSprite.Do (itemCollected [itemCollected.Count - 1 - i], EZAnimation.ANIM_MODE.To, new Color (1f, 1f, 1f, 1f), EZAnimation.linear, 0.1f, 0f, null, this.nullSprite);
		}
		
		firstIdxSlot = ((itemCollected.Count + (idxLast - 1)) - maxSlot);
		
		// Earlier items are now off-screen, so the left arrow works and the right one is off.
		leftButton.controlIsEnabled = true;
		leftButton.GetComponent<BoxCollider>().enabled = true;
		
		rightButton.controlIsEnabled = false;
		rightButton.GetComponent<BoxCollider>().enabled = false;
		
		rightButton.SetColor(new Color(1f, 1f, 1f, 0f));
		if(!slot[0].IsHidden())
			leftButton.SetColor(new Color(1f, 1f, 1f, 1f));
	}
	
	private void nullSprite(EZAnimation anim) {
		anim.nullifySprite ();
	}
	
	/// <summary>
	/// Scrolls one item left when items lie before the window, or returns a dragged item.
	/// </summary>
	private void ClickLeft() {
		isDismissInterface = false;
		if(this.objToDrag == null){
			if(firstIdxSlot > 0){
				PlaySFX("Interface");
				UIManager.instance.blockInput = true;
				InventoryItemFade(true);
			}
		} else {
			ReleaseObjDrag();
		}
	}
	
	/// <summary>
	/// Scrolls one item right while more than maxSlot items remain from firstIdxSlot on, or returns
	/// a dragged item.
	/// </summary>
	private void ClickRight() {
		isDismissInterface = false;
		
		if(this.objToDrag == null){
			if(itemCollected.Count > maxSlot){
				PlaySFX("Interface");
				if((itemCollected.Count - firstIdxSlot) > maxSlot){
					UIManager.instance.blockInput = true;
					InventoryItemFade(false);
				}
			}
		} else {
			ReleaseObjDrag();
		}
	}
	
	/// <summary>
	/// Fades out the first visible item, moves the window by one and fades out up to nine items
	/// from the new start; the first fade's completion lays them out again and unblocks input.
	/// Example: 10 items at firstIdxSlot 0 scrolled right fade items 1 to 9.
	/// </summary>
	private void InventoryItemFade(bool left) {
		FadeSprite.Do(itemCollected[firstIdxSlot], EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f), EZAnimation.linear, 0.1f, 0f, null, this.UpdateInventory);
		if(left)
			firstIdxSlot--;
		else
			firstIdxSlot++;

		for(int i = firstIdxSlot; i < maxSlot + firstIdxSlot + 1; ++i){
			if(i < itemCollected.Count) {
				FadeSprite.Do(itemCollected[i], EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f), EZAnimation.linear, 0.1f, 0f, null, null);
			}
		}
    }
    
	/// <summary>
	/// Flight completion: unless the first item's flight was redirected (50), resets both flight
	/// markers, allows dismissal, unblocks input while the cursor is shown, ends a merge return and
	/// re-lays the window.
	/// </summary>
	void UpdateInventory(EZAnimation anim) {
		if (getItemSequence [0] != 50) {
			for (int i = 0; i < getItemSequence.Length; ++i) {
				getItemSequence [i] = 0;
			}
			isDismissInterface = false;
			if (!CustomCursor.HideCursor ())
				UIManager.instance.blockInput = false;
			
			if (GlobalDefines.Instance.MERGE_ITEM_RETURN)
				GlobalDefines.Instance.MERGE_ITEM_RETURN = false;
			
			UpdateInventory ();
		}
    }
    
    /// <summary>
    /// Completion of a redirected first item: ends the merge return and resets everything without
    /// checking the markers.
    /// </summary>
    void UpdateInventory2(EZAnimation anim) {
			cancelOnMerge = false;
			for (int i = 0; i < getItemSequence.Length; ++i) {
				getItemSequence [i] = 0;
			}
			isDismissInterface = false;
			if (!CustomCursor.HideCursor ())
				UIManager.instance.blockInput = false;
			
			if (GlobalDefines.Instance.MERGE_ITEM_RETURN)
				GlobalDefines.Instance.MERGE_ITEM_RETURN = false;
			
			UpdateInventory ();
    }
    
    /// <summary>
    /// [Custom cursor] Detect left or right button is enabled.
    /// </summary>
    public void CheckLeftOrRightCursor() {
		// Restarts the pulse on each enabled arrow from full size toward 80%.
		if(rightButton.controlIsEnabled){
			rightButton.transform.localScale = new Vector3(1f, 1f, 1f);
			animateRightButton = AnimateScale.Do(rightButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.8f, 0.8f, 1f), EZAnimation.linear, -0.5f, 0f, null, nullSprite);
			animateRightButton.pingPong = true;
		}
		if(leftButton.controlIsEnabled){
			leftButton.transform.localScale = new Vector3(1f, 1f, 1f);
			animateLeftButton = AnimateScale.Do(leftButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.8f, 0.8f, 1f), EZAnimation.linear, -0.5f, 0f, null, nullSprite);
			animateLeftButton.pingPong = true;
		}
    }
    
    /// <summary>
    /// Same layout as UpdateInventory without its re-entry guard and without jumping to the end of
    /// a short window.
    /// </summary>
    private void UpdateInventoryWithoutSort(){
    	if(itemCollected.Count > 0){
		    for(int i = 0; i < itemCollected.Count; ++i){
		    	itemCollected[i].Hide(true);
	    	}
	    	int idxPos = 0;
		    // Items firstIdxSlot to firstIdxSlot + 7 take slots 0 to 7; each is shown only in
		    // ordinary scenes while the objective tab is clickable, which means the inventory is
		    // on display.
		    for(int i = firstIdxSlot; i < maxSlot + firstIdxSlot; ++i){
		    	if(itemCollected.Count > i){
			    	itemCollected[i].transform.position = new Vector3((slot[idxPos].transform.position.x), slot[idxPos].transform.position.y, slot[idxPos].transform.position.z - 1f);
			    	if(GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame && objective.GetComponent<BoxCollider>().enabled)
			    		itemCollected[i].Hide(false);
			    	if(objToDrag != null){
			    		if(objToDrag != itemCollected[i]){
			    			itemCollected[i].GetComponent<BoxCollider>().enabled = true;
			    		} else {
			    			itemCollected[i].GetComponent<BoxCollider>().enabled = false;
			    		}
			    	} else
						itemCollected[i].GetComponent<BoxCollider>().enabled = true;
					FadeSprite.Do (itemCollected [i], EZAnimation.ANIM_MODE.To, new Color (1f, 1f, 1f, 1f), EZAnimation.linear, 0.1f, 0f, null, this.nullSprite);
				
					idxPos++;
				}
			}
		    if(GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame){
				leftButton.controlIsEnabled = false;
				leftButton.GetComponent<BoxCollider>().enabled = false;
				rightButton.controlIsEnabled = false;
				rightButton.GetComponent<BoxCollider>().enabled = false;
				
				leftButton.SetColor(new Color(1f, 1f, 1f, 0f));
				rightButton.SetColor(new Color(1f, 1f, 1f, 0f));
				
				if((itemCollected.Count - firstIdxSlot) > maxSlot){
					if(animateRightButton == null) {
						rightButton.Hide(false);
						rightButton.SetColor(new Color(1f, 1f, 1f, 1f));
						animateRightButton = AnimateScale.Do(rightButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.8f, 0.8f, 1f), EZAnimation.linear, -0.5f, 0f, null, nullSprite);
						animateRightButton.pingPong = true;
					}
					
					rightButton.controlIsEnabled = true;
					rightButton.GetComponent<BoxCollider>().enabled = true;
					if(!slot[0].IsHidden())
						rightButton.SetColor(new Color(1f, 1f, 1f, 1f));
				} else {
					if(animateRightButton != null){
						animateRightButton.Stop();
						animateRightButton.End();
						animateRightButton = null;
						AnimateScale.Do(rightButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), EZAnimation.linear, 0.5f, 0f, null, nullSprite);
					}
				}
				
				if(firstIdxSlot > 0){
					if(animateLeftButton == null) {
						leftButton.Hide(false);
						leftButton.SetColor(new Color(1f, 1f, 1f, 1f));
						animateLeftButton = AnimateScale.Do(leftButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.8f, 0.8f, 1f), EZAnimation.linear, -0.5f, 0f, null, nullSprite);
						animateLeftButton.pingPong = true;
					}
					
					leftButton.controlIsEnabled = true;
					leftButton.GetComponent<BoxCollider>().enabled = true;
					leftButton.SetColor(new Color(1f, 1f, 1f, 1f));
				} else {
					if(animateLeftButton != null){
						animateLeftButton.Stop();
						animateLeftButton.End();
						animateLeftButton = null;
						AnimateScale.Do(leftButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), EZAnimation.linear, 0.5f, 0f, null, null);
					}
				}
			}
		}
    }

    protected bool isUpdating;
    /// <summary>
    /// Lays the window of items onto the slots and sets up the arrows; isUpdating stops a call made
    /// during the layout from running it again.
    /// </summary>
    private void UpdateInventory(){
    	if(itemCollected.Count > 0 && !isUpdating){
    		isUpdating = true;
		    for(int i = 0; i < itemCollected.Count; ++i){
		    	if(itemCollected[i]) {
		    		itemCollected[i].Hide(true);
		    	}
	    	}
	    	int idxPos = 0;
		    for(int i = firstIdxSlot; i < maxSlot + firstIdxSlot; ++i){
		    	if(itemCollected != null && itemCollected.Count > i){
			    	itemCollected[i].transform.position = new Vector3((slot[idxPos].transform.position.x), slot[idxPos].transform.position.y, slot[idxPos].transform.position.z - 1f);
			    	if(GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame && objective.GetComponent<BoxCollider>().enabled)
			    		itemCollected[i].Hide(false);
			    	// Every shown item is clickable except the one being dragged.
			    	if(objToDrag != null){
			    		if(objToDrag != itemCollected[i]){
			    			itemCollected[i].GetComponent<BoxCollider>().enabled = true;
			    		} else {
			    			itemCollected[i].GetComponent<BoxCollider>().enabled = false;
			    		}
			    	} else
						itemCollected[i].GetComponent<BoxCollider>().enabled = true;
					FadeSprite.Do (itemCollected [i], EZAnimation.ANIM_MODE.To, new Color (1f, 1f, 1f, 1f), EZAnimation.linear, 0.1f, 0f, null, this.nullSprite);
				
					idxPos++;
				}
			}
		    // Arrows are handled only in ordinary scenes: each starts off and transparent, then is
		    // enabled and pulsed when items lie past its side.
		    if(GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame){
				leftButton.controlIsEnabled = false;
				leftButton.GetComponent<BoxCollider>().enabled = false;
				rightButton.controlIsEnabled = false;
				rightButton.GetComponent<BoxCollider>().enabled = false;
				
				leftButton.SetColor(new Color(1f, 1f, 1f, 0f));
				rightButton.SetColor(new Color(1f, 1f, 1f, 0f));
				
				// Right arrow when items remain past the window. Example: 10 items at firstIdxSlot
				// 0 leave 10 > 8, so it turns on.
				if((itemCollected.Count - firstIdxSlot) > maxSlot){
					if(animateRightButton == null) {
						rightButton.Hide(false);
						rightButton.SetColor(new Color(1f, 1f, 1f, 1f));
						animateRightButton = AnimateScale.Do(rightButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.8f, 0.8f, 1f), EZAnimation.linear, -0.5f, 0f, null, nullSprite);
						animateRightButton.pingPong = true;
					}
					
					rightButton.controlIsEnabled = true;
					rightButton.GetComponent<BoxCollider>().enabled = true;
					if(!slot[0].IsHidden())
						rightButton.SetColor(new Color(1f, 1f, 1f, 1f));
				} else {
					if(animateRightButton != null){
						animateRightButton.Stop();
						animateRightButton.End();
						animateRightButton = null;
						AnimateScale.Do(rightButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), EZAnimation.linear, 0.5f, 0f, null, nullSprite);
					}
				}
				
				if(firstIdxSlot > 0){
					if(animateLeftButton == null) {
						leftButton.Hide(false);
						leftButton.SetColor(new Color(1f, 1f, 1f, 1f));
						animateLeftButton = AnimateScale.Do(leftButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(0.8f, 0.8f, 1f), EZAnimation.linear, -0.5f, 0f, null, nullSprite);
						animateLeftButton.pingPong = true;
					}
					
					leftButton.controlIsEnabled = true;
					leftButton.GetComponent<BoxCollider>().enabled = true;
					leftButton.SetColor(new Color(1f, 1f, 1f, 1f));
				} else {
					if(animateLeftButton != null){
						animateLeftButton.Stop();
						animateLeftButton.End();
						animateLeftButton = null;
						AnimateScale.Do(leftButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), EZAnimation.linear, 0.5f, 0f, null, null);
					}
				}
			}
			
			// When the window runs past the end of a full list it jumps to the last eight, except
			// during a merge return. Example: 9 items at firstIdxSlot 3 give 11 > 9, so
			// firstIdxSlot becomes 1 and items 1 to 8 fill slots 0 to 7.
			if(!GlobalDefines.Instance.MERGE_ITEM_RETURN && itemCollected.Count >= maxSlot && (firstIdxSlot + maxSlot) > itemCollected.Count){
				for(int i = 0; i < itemCollected.Count; ++i){
					itemCollected[i].Hide (true);
				}
				firstIdxSlot = itemCollected.Count - maxSlot;
				idxPos = 7;
				int j = 1;
				for(int i = maxSlot - 1; i >= 0; --i){
					itemCollected[itemCollected.Count - j].transform.position =  new Vector3((slot[idxPos].transform.position.x), slot[idxPos].transform.position.y, slot[idxPos].transform.position.z - 1f);
					if(GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame && objective.GetComponent<BoxCollider>().enabled)
			    		itemCollected[itemCollected.Count - j].Hide(false);
					if(objToDrag != null){
			    		if(objToDrag != itemCollected[itemCollected.Count - j]){
			    			itemCollected[itemCollected.Count - j].GetComponent<BoxCollider>().enabled = true;
			    		} else {
			    			itemCollected[itemCollected.Count - j].GetComponent<BoxCollider>().enabled = false;
			    		}
			    	} else
						itemCollected[itemCollected.Count - j].GetComponent<BoxCollider>().enabled = true;
					FadeSprite.Do(itemCollected[itemCollected.Count - j], EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 1f), EZAnimation.linear, 0.1f, 0f, null, this.nullSprite);
					idxPos--;
					j++;
				}
				
				// At the start of the list the left pulse ends and the arrow is turned off.
				if(firstIdxSlot < 1){
					if(animateLeftButton != null){
						leftButton.SetColor(new Color(1f, 1f, 1f, 0f));
						leftButton.controlIsEnabled = false;
						leftButton.GetComponent<BoxCollider>().enabled = false;
						animateLeftButton.Stop();
						animateLeftButton.End();
						animateLeftButton = null;
						AnimateScale.Do(leftButton.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), EZAnimation.linear, 0.5f, 0f, null, null);
					}
				}
			}
			
			isUpdating = false;
		}
    }
    
    #region Use/Return Item
    /// <summary>
    /// Overrides the item's drop target before using it.
    /// </summary>
    public void UsedItem(UIButton obj, string useFor){
    	obj.data = useFor;
    	UsedItem (obj);
    }
    
    /// <summary>
    /// Consumes an item: removes it from the list and the save, destroys the button, ends the drag
    /// and holds off dismissal for 2 s.
    /// </summary>
    public void UsedItem(UIButton obj){
		PendingDismissInterfaceNow();
		canRelease = false;
		journal.GetComponent<BoxCollider>().enabled = true;
		menu.GetComponent<BoxCollider>().enabled = true;
		CustomCursor.HideCursor (false);
		itemCollected.Remove (obj);
		_GameSaveLoad.GameData().itemCollected = Module.CutText (_GameSaveLoad.GameData().itemCollected, obj.name);
		_GameSaveLoad.Save();
		Destroy (obj.gameObject);
		objectFollowMouse = false;
		
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		UpdateInventory();
    }
    #endregion
	
	private void LateUpdate(){
		// Dragged item: release it on a click at the inventory bar or on a right click
		if(objectFollowMouse && canRelease && objToDrag != null){
			// A left click releases the item only near the bottom of the screen while the panel is
			// up; a right click releases it anywhere.
			if(Input.GetMouseButtonDown(0)){
				if(Input.mousePosition.y < 100f && interfaceManager.transform.localPosition.y >= -298f)
					ReleaseObjDrag2();
			} else if(Input.GetMouseButtonDown(1)){
				ReleaseObjDrag2();
			}
		}
		
		// The dragged item follows the mouse each frame, 24 units further along z than the mouse
		// point.
		if(objectFollowMouse && objToDrag != null){
			showLabelItem.HideLabelItem(true);
			mousePos = mainCam.ScreenToWorldPoint(Input.mousePosition);
			objToDrag.transform.position = new Vector3(mousePos.x, mousePos.y, mousePos.z + 24f);
		}
		
		// Cheat keys
		if(GlobalDefines.Instance.CHEAT_MODE){
			// With cheat mode on, the insert key toggles cheats; while active, Ctrl+Shift+F2
			// toggles collecting whole find lists and Ctrl+Shift+F1 toggles quick hint charging,
			// or in mini games nearly fills the skip bar.
			if(GlobalDefines.Instance.CHEAT_ACTIVATED){
				if(Input.GetKeyUp(GlobalDefines.Instance.CHEAT_INSERT)){
					PlaySFX("Item_Return");
					GlobalDefines.Instance.CHEAT_ACTIVATED = false;
				} else {
					bool ctrlShift = Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift);
					if(ctrlShift && Input.GetKeyDown(KeyCode.F2))
						GlobalDefines.Instance.HOG_ALL_ITEM_MODE = !GlobalDefines.Instance.HOG_ALL_ITEM_MODE;
					
					if(GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame){
						if(ctrlShift && Input.GetKeyDown(KeyCode.F1)){
							GlobalDefines.Instance.HINT_MODE_CHARGE_QUICKLY = !GlobalDefines.Instance.HINT_MODE_CHARGE_QUICKLY;
							// A running meter switches to the chosen speed at once.
							if(animHint.IsAnimating())
								animHint.PlayAnim(GlobalDefines.Instance.HINT_MODE_CHARGE_QUICKLY ? 1 : 0);
						}
					} else if(ctrlShift && Input.GetKey(KeyCode.F1) && skipBar.Value < 1f){
						skipBar.Value = 0.95f;
					}
				}
			} else if(Input.GetKeyUp(GlobalDefines.Instance.CHEAT_INSERT)){
				PlaySFX("GotItem");
				GlobalDefines.Instance.CHEAT_ACTIVATED = true;
			}
		}
		
		// Dismiss the interface when the mouse leaves the inventory bar
		if(!isDismissInterface && Input.mousePosition.y > 130f){
			// Leaving the bar area starts the 0.1 s dismissal once, in ordinary scenes while the
			// panel is up, nothing is dragged and the first load has finished.
			if(interfaceManager.transform.localPosition.y >= -298f && !firstTimeLoad && objToDrag == null && GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame){
				isDismissInterface = true;
				StartCoroutine("DismissInterface");
			}
		}
		
		// Charge the skip bar of the mini game
		if(GlobalDefines.Instance.GAME_MODE == GameMode.onMiniGame && skip.controlState == UIButton.CONTROL_STATE.DISABLED && _GameSaveLoad.GameData().gameLevel == 0){
			// Rises 0.02 per second, so an empty bar fills in 50 s; once skip is enabled the
			// charging stops.
			skipBar.Value += 0.02f * Time.deltaTime;
			if(skipBar.Value >= 1f){
				PlaySFX("Hint_Full");
				for(int i = 0; i < parSkip.Length; ++i){
					parSkip[i].emit = true;
				}
				skip.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
		}
		
		// Runs the switch queued by QueueToSwitchGameMode.
		if(sequence == 10 && beginBringInUI){
			sequence = 0;
			SwitchGameMode();
		}
	}
	
	/// <summary>
	/// Stores the movie name and interface flag globally, removes the object two levels above this
	/// one and loads the Decoy scene.
	/// </summary>
	public void PlayMovie(string name){
		GlobalDefines.Instance.CREATE_INTERFACE = false;
		GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = name;
		Destroy(transform.parent.parent.gameObject);
		Application.LoadLevel("Decoy");
	}
	
	private void OnApplicationQuit(){
	}
}
