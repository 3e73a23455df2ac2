/*
 * Runs a soup-cooking mini-game. Inventory items dragged onto one drop target (baseButton) are
 * checked in DropEvent against statusGame, and a correct item moves the game to its next stage. A
 * correct sliced carrot or tomato starts a physics round through initCarrot or initTomat.
 * LateUpdate then steps a numeric state machine held in urutSoup: it releases the pieces, waits
 * until countPisah reaches the piece count, confirms the count over seven half-second ticks, sinks
 * the pieces, fades in the water and hands control back. SetDelegate rebuilds any stage from the
 * saved potwithwater item state (Used1 to Used5), and each stage renames baseButton so its hint
 * messages match what is needed next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Soup : SceneBase {
	/// <summary>
	/// Compared against maxGoCarrot or maxGoTomato in LateUpdate steps 20 and 30. Within this class
	/// it is only reset to 0 when a round starts.
	/// </summary>
	[HideInInspector]
	public int countPisah;
	/// <summary>
	/// Indices 0 and 1 are both switched on together, so the array needs at least two emitters.
	/// </summary>
	public ParticleEmitter[] parMendidih;
	public ParticleEmitter parNyala;
	/// <summary>
	/// Shown and played when seasoning is dropped, then faded out by WaitAnimSeasoning.
	/// </summary>
	public UIButton animSeasoning;

    /// <summary>
    /// Its name is used as the path prefix for every child lookup, as in ParentItem.name +
    /// "/water", so the child objects must keep those exact names.
    /// </summary>
    protected GameObject ParentItem;
	protected UIButtonMaxi goStove;
	protected PackedSprite goWaterStove;

	/// <summary>
	/// LateUpdate step code: 10 releases pieces, 20 waits for the count, 30 polls ticks, 40 waits
	/// before fading, 42 finishes a stage, 50 waits before a blink refresh, 70 sets NeedBowl, 100
	/// and 150 leave the scene. Values 0, 41, 60 and 110 have no case, so they hold the machine
	/// idle until a callback or drop sets a new step.
	/// </summary>
	protected int urutSoup;
	/// <summary>
	/// Timestamp from Time.realtimeSinceStartup. Every timed step measures its wait from this
	/// value, so each step that starts a wait resets it.
	/// </summary>
	protected float getTime;
	protected string pathScene = "MiniGames/Soup/";
	[HideInInspector]
	public string statusGame = "carrot";
	[HideInInspector]
	public int countTen;
	/// <summary>
	/// Static so the array field initializers below can use them as lengths.
	/// </summary>
	static protected int maxGoTomato = 6;
	static protected int maxGoCarrot = 8;
	protected UIButtonMaxi[] bt_Tomato = new UIButtonMaxi[maxGoTomato];
	/// <summary>
	/// Twelve slots for eight carrots or six tomatoes, so every piece in a round can have its own
	/// slot. bykPosItem must match this length, because the index list is built from 0 to
	/// bykPosItem - 1.
	/// </summary>
	protected Vector3[] posItemSoup = new Vector3[12];
	protected int bykPosItem = 12;
	protected UIButtonMaxi[] bt_Carrot = new UIButtonMaxi[maxGoCarrot];
	protected GameObject GoAlas;

	/// <summary>
	/// Parked off-screen at z 944; a tap moves it to the tap point and pushes it along +z.
	/// </summary>
	protected Rigidbody bodyForce;
	/// <summary>
	/// The name of this button is the stage marker. CheckDropItem's switch and DropEvent's obj.name
	/// tests compare against it, so every rename has to use exactly those strings.
	/// </summary>
	protected UIButton baseButton;
	override public void SetGameMode(){
		base.SetGameMode();
		interfaceController.beginBringInUI = false;
		// Fills slots 0 and 1 by scene object name; SetDelegate binds them along with slot 2.
		nextLocation[0] = GameObject.Find("Back").GetComponent<UIButton>();
		nextLocation[1] = GameObject.Find("Skip").GetComponent<UIButton>();
	}
	override public void PreviousScene(){
		// Records this scene as the previous one before the UI is brought back in.
		GlobalDefines.Instance.PREVIOUS_SCENE = "MiniGame Soup";
		interfaceController.beginBringInUI = true;
	}
	/// <summary>
	/// Binds the buttons and looks up the scene objects. It parks every movable object at
	/// (1000,1000,1000), fills the slot coordinates, then restores the saved stage. Parking has to
	/// come first, because the restore branches move the stove and water back into view.
	/// </summary>
	override public void SetDelegate(){
		CustomCursor.HideCursor(false);
		nextLocation[0].SetValueChangedDelegate(LoadLevel);
		nextLocation[1].SetValueChangedDelegate(CheckSkip);
        nextLocation[2].SetInputDelegate(ChangeCursor);
		nextLocation[2].SetValueChangedDelegate(LoadLevel);
		ParentItem = GameObject.Find("MiniGame Soup/Background Manager/Panel Background/Item");
		goWaterStove = GameObject.Find(ParentItem.name + "/water").GetComponent<PackedSprite>();
		goWaterStove.transform.position = new Vector3(1000,1000,1000);
        goStove = GameObject.Find(ParentItem.name + "/stove").GetComponent<UIButtonMaxi>();
        goStove.SetInputDelegate(KlikStove);
        goStove.transform.position = new Vector3(1000, 1000, 1000);
		GoAlas = GameObject.Find("MiniGame Soup/alas");
		baseButton = GameObject.Find(ParentItem.name + "/NeedPotWithWater").GetComponent<UIButton>();
		baseButton.GetComponent<BoxCollider>().enabled = true;
		// A 600x400 collider lets a drop anywhere over the pot area reach the target.
		baseButton.GetComponent<BoxCollider>().size = new Vector3(600,400,0);
		SetBaseTrue();

		// Only x and y are set here. initCarrot and initTomat set z to 964 before a slot is used.
		posItemSoup[0].x = -280;
		posItemSoup[0].y = -54;
	
		posItemSoup[1].x = -155;
		posItemSoup[1].y = -88;

		posItemSoup[2].x = -24;
		posItemSoup[2].y = -64;

		posItemSoup[3].x = -158;
		posItemSoup[3].y = 004;

		posItemSoup[4].x = -18;
		posItemSoup[4].y = 33;

		posItemSoup[5].x = 095;
		posItemSoup[5].y = -9;

		posItemSoup[6].x = 091;
		posItemSoup[6].y = 093;

		posItemSoup[7].x = -29;
		posItemSoup[7].y = 133;

		posItemSoup[8].x = -210;
		posItemSoup[8].y = 090;

		posItemSoup[9].x = -327;
		posItemSoup[9].y = 033;

		posItemSoup[10].x = -28;
		posItemSoup[10].y = 132;

		posItemSoup[11].x = -138;
		posItemSoup[11].y = 182;

		for(int i=0;i<maxGoCarrot;i++){
			bt_Carrot[i] = GameObject.Find(ParentItem.name+"/carrot_"+i).GetComponent<UIButtonMaxi>();
			bt_Carrot[i].transform.position = new Vector3(1000,1000,1000);
			// Pieces start on animation code "1", the same code they are set back to when a round
			// ends.
			bt_Carrot[i].playAnimCode("1");
		}
		for(int i=0;i<maxGoTomato;i++){
			bt_Tomato[i] = GameObject.Find(ParentItem.name+"/tomato_"+i).GetComponent<UIButtonMaxi>();
			bt_Tomato[i].transform.position = new Vector3(1000,1000,1000);
            bt_Tomato[i].playAnimCode("1");
		}

		bodyForce = GameObject.Find(ParentItem.name +"/force_it").GetComponent<Rigidbody>();
		bodyForce.transform.position = new Vector3(1000,1000,944);
		// Default for a fresh visit. Any saved pot state below overrides both values.
		statusGame = "start";
		urutSoup = 0;
		// Used1: pot placed, waiting for sliced carrot. No step is queued, so LateUpdate stays
		// idle.
		if(_GameSaveLoad.GameData().itemState.potwithwater.itemState == ItemState.Used1){
			parNyala.emit = true;
			parMendidih[0].emit = true;
			parMendidih[1].emit = true;
			statusGame = "klikCarrot";
			goStove.transform.position = new Vector3(0,0,964);
			baseButton.name = "NeedSlicedCarrot";
			SetBaseTrue();
			nextLocation[2].Hide(false);
			GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
			interfaceController.SwitchGameMode();
		}
		else if(_GameSaveLoad.GameData().itemState.potwithwater.itemState == ItemState.Used2){
			statusGame = "carrot";
			goStove.transform.position = new Vector3(0,0,964);
			baseButton.name = "NeedSlicedTomato";
			parNyala.emit = true;
			parMendidih[0].emit = true;
			parMendidih[1].emit = true;
			goWaterStove.PlayAnim(statusGame);
			goWaterStove.transform.position = new Vector3(-108,75,964);
			SetBaseTrue();
			nextLocation[2].Hide(false);
			GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
			interfaceController.SwitchGameMode();

			getTime = Time.realtimeSinceStartup;
			// 42 reruns the end-of-stage step rather than the round itself.
			urutSoup = 42; 
		}
		else if(_GameSaveLoad.GameData().itemState.potwithwater.itemState == ItemState.Used3){
			statusGame = "tomato";
			goStove.transform.position = new Vector3(0,0,964);
			baseButton.name = "NeedSeasoning";
			parNyala.emit = true;
			parMendidih[0].emit = true;
			parMendidih[1].emit = true;
			goWaterStove.PlayAnim(statusGame);
			goWaterStove.transform.position = new Vector3(-108,75,964);
			SetBaseTrue();
			nextLocation[2].Hide(false);
			GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
			interfaceController.SwitchGameMode();

			getTime = Time.realtimeSinceStartup;
			urutSoup = 42;
		}
		else if(_GameSaveLoad.GameData().itemState.potwithwater.itemState == ItemState.Used4){
			statusGame = "klikBowl";
			goStove.transform.position = new Vector3(0,0,964);
			baseButton.name = "NeedBowl";
			parNyala.emit = true;
			parMendidih[0].emit = true;
			parMendidih[1].emit = true;
			goWaterStove.PlayAnim("tomato");
			goWaterStove.transform.position = new Vector3(-108,75,964);
			SetBaseTrue();
			GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
			interfaceController.SwitchGameMode();
			nextLocation[2].Hide(false);
			urutSoup = 70;
		}
		else if(_GameSaveLoad.GameData().itemState.potwithwater.itemState == ItemState.Used5){
			statusGame = "seasoning";
			parNyala.emit = true;
			parMendidih[0].emit = true;
			parMendidih[1].emit = true;
			urutSoup = 100;
		}
		// The gas loop plays for any pot state except Obtained or Remained. LoadLevel uses the
		// same test to stop it, so the two conditions must stay in step.
		if(_GameSaveLoad.GameData().itemState.potwithwater.itemState != ItemState.Obtained && _GameSaveLoad.GameData().itemState.potwithwater.itemState != ItemState.Remained){
			interfaceController.PlaySFXLoop("MG_Soup_Gas");
		}
	}

	/// <summary>
	/// Bound to the stove, each piece and baseButton during a round. Only a TAP moves bodyForce to
	/// the hit point at depth 944 and applies an acceleration of 1 along +z.
	/// </summary>
	protected void KlikStove(ref POINTER_INFO ptr){
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
			bodyForce.transform.position = new Vector3(ptr.hitInfo.point.x,ptr.hitInfo.point.y,944);
			bodyForce.AddForce(0,0,1,ForceMode.Acceleration);
		}
	}

	/// <summary>
	/// Starts a carrot round. Each carrot takes a slot from the index string, fades in over 0.5 s
	/// and stays kinematic with gravity off, so nothing falls during the fade. Tomatoes are frozen
	/// and the drop handlers are removed. Input stays blocked until the first carrot's fade calls
	/// FinishShowCarrot, which sets step 10.
	/// </summary>
	protected void initCarrot(){
		string stringPos = Module.CreateSequensialNumber(0,bykPosItem - 1);
		stringPos = Module.RandomItemInString(stringPos);
		int intPos = 0;

		UIManager.instance.blockInput = true;
        CustomCursor.HideCursor(true);
        
        GlobalDefines.Instance.ON_MINI_GAME_SOUP = "carrots";
		for(int i=0;i<maxGoCarrot;i++){
			// The position argument is i + 1. If parsing fails, int.TryParse leaves intPos at 0,
			// so that carrot falls back to slot 0.
			int.TryParse(Module.GetItemPos(stringPos,i + 1),out intPos);
			// 964 is the same depth the stove and water are placed at.
			posItemSoup[intPos].z = 964;

            // Only the first carrot gets the completion callback, so FinishShowCarrot runs once
            // per round. All fades share the 0.5 s duration, so they finish together.
            if (i <= 0)
            {
                FadeSprite.Do(bt_Carrot[i], EZAnimation.ANIM_MODE.FromTo, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), EZAnimation.linear, 0.5f, 0, null, FinishShowCarrot);
            }
            else
            {
                FadeSprite.Do(bt_Carrot[i], EZAnimation.ANIM_MODE.FromTo, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), EZAnimation.linear, 0.5f, 0, null, null);
            }
			
			bt_Carrot[i].transform.position = posItemSoup[intPos];

            bt_Carrot[i].SetInputDelegate(KlikStove);
			bt_Carrot[i].GetComponent<Rigidbody>().Sleep();
			bt_Carrot[i].GetComponent<Rigidbody>().useGravity = false;
			bt_Carrot[i].GetComponent<Rigidbody>().isKinematic = true;
		}
		baseButton.SetInputDelegate(KlikStove);
		for(int i=0;i<maxGoTomato;i++){
			bt_Tomato[i].GetComponent<Soup_collid>().RigidBodyFreeze();
		}
		countPisah = 0;
		// Drop handling is off during the round; step 42 turns it back on.
		SetBaseFalse();


		GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;
		interfaceController.SwitchGameMode();
		// Invoke looks the method up by its string name, so renaming CallHelpForMG breaks this
		// call without a compile error.
		Invoke("CallHelpForMG",0.2f);
		// Keeps LateUpdate idle until the fade callback sets step 10.
		urutSoup = 0;
	}
	/// <summary>
	/// Same sequence as initCarrot for the six tomatoes, but it sets statusGame itself and freezes
	/// the carrots instead. It shares FinishShowCarrot to start step 10.
	/// </summary>
	protected void initTomat(){
		statusGame = "tomato";
		string stringPos = Module.CreateSequensialNumber(0,bykPosItem - 1);
		stringPos = Module.RandomItemInString(stringPos);
		int intPos = 0;
		UIManager.instance.blockInput = true;
        CustomCursor.HideCursor(true);
        
        GlobalDefines.Instance.ON_MINI_GAME_SOUP = "tomatoes";
		for(int i=0;i<maxGoTomato;i++){
			int.TryParse(Module.GetItemPos(stringPos,i + 1),out intPos);
			posItemSoup[intPos].z = 964;
			bt_Tomato[i].transform.position = posItemSoup[intPos];

            if (i <= 0)
            {
                FadeSprite.Do(bt_Tomato[i], EZAnimation.ANIM_MODE.FromTo, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), EZAnimation.linear, 0.5f, 0, null, FinishShowCarrot);
            }
            else
            {
                FadeSprite.Do(bt_Tomato[i], EZAnimation.ANIM_MODE.FromTo, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), EZAnimation.linear, 0.5f, 0, null, null);
            }
			
			bt_Tomato[i].SetInputDelegate(KlikStove);
			bt_Tomato[i].GetComponent<Soup_collid>().RigidBodyFreeze();
			bt_Tomato[i].GetComponent<Rigidbody>().useGravity = false;
			bt_Tomato[i].GetComponent<Rigidbody>().isKinematic = true;
		}
		baseButton.SetInputDelegate(KlikStove);
		for(int i=0;i<maxGoCarrot;i++){
			bt_Carrot[i].GetComponent<Soup_collid>().RigidBodyFreeze();
		}
		countPisah = 0;
		SetBaseFalse();

		GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;
		interfaceController.SwitchGameMode();
		Invoke("CallHelpForMG",0.2f);
		urutSoup = 0;
	}
	override public void CheckDropItem(IUIObject obj)
	{
		base.CheckDropItem(obj);
		// While an item is dragged, the drop is judged in DropEvent. A plain click on the target
		// instead shows the hint for the stage its current name marks.
		if (interfaceController.objToDrag != null)
		{
			DropEvent((UIButton)obj);
		}
		else if(interfaceController.objToDrag == null && obj.name == baseButton.name)
		{
			switch(baseButton.name){
                case "NeedPotWithWater": 
					showComment.ShowComment("need_pot_with_water");
                    break;
				case "NeedSlicedCarrot":
					showComment.ShowComment("cook_carrot_first");
					break;
				case "NeedSlicedTomato":
					showComment.ShowComment("cook_tomato");
					break;
				case "NeedSeasoning":
					showComment.ShowComment("add_some_seasoning");
					break;
				case "NeedBowl":
					showComment.ShowComment("need_bowl");
					break;
			}
			return;
		}
	}
	/// <summary>
	/// A match between the dragged item's Data string and the target's name means the item belongs
	/// here. The matched path then branches on the lowercased item name and statusGame. A right
	/// item in the wrong stage gets a message naming the earliest unmet step, checked from the
	/// latest stage back. Items that do not match fall through to the specific wrong-item checks,
	/// then to the base handler.
	/// </summary>
	override public void DropEvent(UIButton obj)
	{
		string namaItem = string.Empty;
		UIButton uibtn = null;
		// `as string` gives null when Data is not a string, which can never equal obj.name, so
		// such items skip the matched path.
		namaItem = interfaceController.objToDrag.Data as string;
		uibtn = interfaceController.objToDrag;

		if(namaItem == obj.name)
		{
			if(uibtn.name.ToLower() == "item_potwithwater")
			{
                // The pot only acts in "start"; in any other stage the drop just saves and
                // returns.
                if (statusGame == "start")
				{
					interfaceController.PlaySFX("MG_Soup_PutPot");
					HintSystem.RemoveThisHint("MiniGame Soup,NeedPotWithWater,");
					statusGame = "klikCarrot";
					goStove.transform.position = new Vector3(0,0,964);
					FadeSprite.Do(goStove,EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1,0), new Color(1,1,1,1), EZAnimation.linear,0.5f,0,null,null);
					baseButton.name = "NeedSlicedCarrot";
					// Saved as Used1 so a reload restores the "klikCarrot" stage.
					_GameSaveLoad.GameData().itemState.potwithwater.itemState = ItemState.Used1;
					interfaceController.UsedItem(uibtn,_GameSaveLoad.GameData().itemState.potwithwater.useFor);
					UIManager.instance.blockInput = true;
                    CustomCursor.HideCursor(true);
					// Input stays blocked until WaitAnimPot ends one second later.
					StartCoroutine(WaitAnimPot());
					RefreshBlink();

				}
			}
			else if(uibtn.name.ToLower() == "item_sliced_carrot")
			{
				if(statusGame == "klikCarrot")
				{
					statusGame = "carrot";
					interfaceController.UsedItem(uibtn,_GameSaveLoad.GameData().itemState.slicedcarrot.useFor);

					// The slice is put back into itemCollected while the round runs. It is cut out
					// when the round completes, either by the seventh tick or by CheckSkip.
					// LoadLevel returns the slice to the inventory if the player leaves before
					// then.
					_GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected,"item_sliced_carrot");
					nextLocation[1] = GameObject.Find("Skip").GetComponent<UIButton>();

					// Skip is bound here so CheckSkip can finish this round early.
					nextLocation[1].SetValueChangedDelegate(CheckSkip);
					initCarrot();
					// Hidden during a round; step 42 shows it again.
					nextLocation[2].Hide(true);
				}
				else if(statusGame == "start")
				{
					showStaticComment.ShowStaticComment("placed_pot_with_water_first");
					interfaceController.PlaySFX("WrongItem");
				}
			}
			else if(uibtn.name.ToLower() == "item_sliced_tomato")
			{
				if(statusGame == "klikTomato")
				{
					statusGame = "tomato";
					
					interfaceController.UsedItem(uibtn,_GameSaveLoad.GameData().itemState.slicedtomato.useFor);
					_GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected,"item_sliced_tomato");
					nextLocation[1] = GameObject.Find("Skip").GetComponent<UIButton>();

					nextLocation[1].SetValueChangedDelegate(CheckSkip);
					initTomat();
					urutSoup = 0;
					nextLocation[2].Hide(true);
				}
				else if(statusGame == "klikCarrot")
				{
					showStaticComment.ShowStaticComment("cook_carrot_first");
					interfaceController.PlaySFX("WrongItem");
				}
				else if(statusGame == "start")
				{
					showStaticComment.ShowStaticComment("placed_pot_with_water_first");
					interfaceController.PlaySFX("WrongItem");
				}
			}
			else if(uibtn.name.ToLower() == "item_seasoning")
			{
				if(statusGame == "klikSeasoning")
				{
					HintSystem.RemoveThisHint("MiniGame Soup,NeedSeasoning,");
					statusGame = "klikBowl";
					// Seasoning skips any physics round and goes straight to the bowl stage. The
					// saved Used4 restores through step 70.
					_GameSaveLoad.GameData().itemState.potwithwater.itemState = ItemState.Used4;
					_GameSaveLoad.GameData().itemState.seasoning.itemState = ItemState.Used1;
					interfaceController.UsedItem(uibtn,_GameSaveLoad.GameData().itemState.seasoning.useFor);

					animSeasoning.Hide(false);
					animSeasoning.GetComponent<Animation>().Play();
					UIManager.instance.blockInput = true;
                    CustomCursor.HideCursor(true);
					StartCoroutine(WaitAnimSeasoning());
					RefreshBlink();
				}
				else if(statusGame == "klikTomato")
				{
					showStaticComment.ShowStaticComment("cook_tomato");
					interfaceController.PlaySFX("WrongItem");
				}
				else if(statusGame == "klikCarrot")
				{
					showStaticComment.ShowStaticComment("cook_carrot_first");
					interfaceController.PlaySFX("WrongItem");
				}
				else if(statusGame == "start")
				{
					showStaticComment.ShowStaticComment("placed_pot_with_water_first");
					interfaceController.PlaySFX("WrongItem");
				}
			}
			else if(uibtn.name.ToLower() == "item_bowl")
			{
				if(statusGame == "klikBowl")
				{
					// Stays blocked until WaitForSFXSoup ends 2.5 s later.
					UIManager.instance.blockInput = true;

					_GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected,"item_tomatosoup");
					// Marked Obtained and saved before the delay; WaitForSFXSoup sets the same
					// values again when it hands over the item.
					_GameSaveLoad.GameData().itemState.tomatoSoup.itemState = ItemState.Obtained;
					_GameSaveLoad.GameData().itemState.tomatoSoup.useFor = "NeedTomatoSoup";
					_GameSaveLoad.Save();
					interfaceController.PlaySFX("MG_Soup_GetSoup");

                    interfaceController.UsedItem(uibtn, _GameSaveLoad.GameData().itemState.bowl.useFor);
				    CustomCursor.HideCursor(true);
					StartCoroutine(WaitForSFXSoup());
				}
				else if(statusGame == "klikSeasoning")
				{
					showStaticComment.ShowStaticComment("add_some_seasoning");
					interfaceController.PlaySFX("WrongItem");
				}
				else if(statusGame == "klikTomato")
				{
					showStaticComment.ShowStaticComment("cook_tomato");
					interfaceController.PlaySFX("WrongItem");
				}
				else if(statusGame == "klikCarrot")
				{
					showStaticComment.ShowStaticComment("cook_carrot_first");
					interfaceController.PlaySFX("WrongItem");
				}
				else if(statusGame == "start")
				{
					showStaticComment.ShowStaticComment("placed_pot_with_water_first");
					interfaceController.PlaySFX("WrongItem");
				}
			}
			// Every matched drop saves, even one that changed nothing.
			_GameSaveLoad.Save();
			return;
		}
		// Common wrong-item pairs get a specific message and return before the base handler. The
		// sliced-tomato check on NeedSlicedCarrot comes first, so it wins over the general checks
		// below.
		if(obj.name == "NeedPotWithWater" && uibtn.name == "item_emptypot")
		{
			showStaticComment.ShowStaticComment("pot_no_water");
			interfaceController.PlaySFX("WrongItem");
			return;
		}
		if(obj.name == "NeedSlicedCarrot" && uibtn.name == "item_sliced_tomato")
		{
			showStaticComment.ShowStaticComment("pot_without_carrot_first");
			interfaceController.PlaySFX("WrongItem");
			return;
		}
		if(obj.name == "NeedSlicedCarrot" || obj.name == "NeedSlicedTomato")
		{
			if(uibtn.name == "item_carrots")
			{
				showStaticComment.ShowStaticComment("carrot_should_be_cut");
				interfaceController.PlaySFX("WrongItem");
				return;
			}
		}
		if(obj.name == "NeedSlicedCarrot" || obj.name == "NeedSlicedTomato")
		{
			if(uibtn.name == "item_tomatoes")
			{
				showStaticComment.ShowStaticComment("tomato_should_be_cut");
				interfaceController.PlaySFX("WrongItem");
				return;
			}
		}
		// Anything not handled above gets the base handling.
		base.DropEvent(obj);			
	}
	/// <summary>
	/// Advances the step machine at most one case per frame. Each round runs in order: 10 release,
	/// 20 count, 30 confirm, 40 sink and fade, 42 finish.
	/// </summary>
	void LateUpdate () {
		switch(urutSoup){
			case 10:
				// Turns on gravity and physics for the active set and calls RigidBodyWake and
				// UpdateCountPisah on each piece, then waits at step 20.
				if(statusGame == "carrot"){
					for(int i=0;i<maxGoCarrot;i++){
						bt_Carrot[i].GetComponent<Rigidbody>().useGravity = true;
						bt_Carrot[i].GetComponent<Rigidbody>().isKinematic = false;
						bt_Carrot[i].GetComponent<Soup_collid>().RigidBodyWake();
						bt_Carrot[i].GetComponent<Soup_collid>().UpdateCountPisah();
					}
					urutSoup = 20;
				}
				else if(statusGame == "tomato"){
					for(int i=0;i<maxGoTomato;i++){
						bt_Tomato[i].GetComponent<Rigidbody>().useGravity = true;
						bt_Tomato[i].GetComponent<Rigidbody>().isKinematic = false;
						bt_Tomato[i].GetComponent<Soup_collid>().RigidBodyWake();
						bt_Tomato[i].GetComponent<Soup_collid>().UpdateCountPisah();
					}
					urutSoup = 20;
				}
			break;
			case 20:
				// Moves on once every piece of the active set is counted, and restarts the tick
				// count.
				if(statusGame == "carrot" && countPisah >= maxGoCarrot){
					getTime = Time.realtimeSinceStartup;
					countTen = 0;
					urutSoup = 30;
				}
				else if(statusGame == "tomato" && countPisah >= maxGoTomato){
					getTime = Time.realtimeSinceStartup;
					countTen = 0;
					urutSoup = 30;
				}
			break;
			case 30:
				// Ticks only every 0.5 s of real time, and not while Time.timeScale is below 1, so
				// a paused game never completes a round. The count must hold for seven ticks: the
				// 7th tick lands about 3.5 s after step 30 began. If countPisah drops below the
				// total on an earlier tick, the machine returns to step 20, and countTen restarts
				// from 0 on the next pass.
				if((Time.realtimeSinceStartup - getTime) >= 0.5f && Time.timeScale >= 1)
				{
					countTen += 1;
					int countSeven = 7;
					getTime = Time.realtimeSinceStartup;
					if(countTen < countSeven)
					{
						if(statusGame == "carrot" && countPisah < maxGoCarrot){
							urutSoup = 20;
						}
						else if(statusGame == "tomato" && countPisah < maxGoTomato){
							urutSoup = 20;
						}
					}
					else if(countTen >= countSeven){
						// Round complete: saves the pot stage and the used slice and removes the
						// slice from itemCollected. It then freezes and runs Tenggelam on each
						// piece, unbinds taps and blocks input. getTime restarts the 5 s wait for
						// step 40.
						if(statusGame == "carrot"){
							_GameSaveLoad.GameData().itemState.potwithwater.itemState = ItemState.Used2;
							_GameSaveLoad.GameData().itemState.slicedcarrot.itemState = ItemState.Used1;
							HintSystem.RemoveThisHint("MiniGame Soup,NeedSlicedCarrot,");
							_GameSaveLoad.GameData().itemCollected = Module.CutText(_GameSaveLoad.GameData().itemCollected,"item_sliced_carrot");
							_GameSaveLoad.Save();
							RefreshBlink();
							getTime = Time.realtimeSinceStartup;
							for(int i=0;i<maxGoCarrot;i++)
							{
								bt_Carrot[i].SetInputDelegate(null);
								bt_Carrot[i].playAnimCode("1");
								bt_Carrot[i].GetComponent<Soup_collid>().RigidBodyFreeze();
								bt_Carrot[i].GetComponent<Soup_collid>().Tenggelam();
							}
							baseButton.RemoveInputDelegate(KlikStove);
							UIManager.instance.blockInput = true;
							urutSoup = 40;
						}
						else if(statusGame == "tomato")
						{
							HintSystem.RemoveThisHint("MiniGame Soup,NeedSlicedTomato,");
							_GameSaveLoad.GameData().itemState.potwithwater.itemState = ItemState.Used3;
							_GameSaveLoad.GameData().itemState.slicedtomato.itemState = ItemState.Used1;
							_GameSaveLoad.GameData().itemCollected = Module.CutText(_GameSaveLoad.GameData().itemCollected,"item_sliced_tomato");
							_GameSaveLoad.Save();
							RefreshBlink();
							getTime = Time.realtimeSinceStartup;
							for(int i=0;i<maxGoTomato;i++)
							{
								bt_Tomato[i].SetInputDelegate(null);
								bt_Tomato[i].playAnimCode("1");
								bt_Tomato[i].GetComponent<Soup_collid>().RigidBodyFreeze();
								bt_Tomato[i].GetComponent<Soup_collid>().Tenggelam();
							}
							baseButton.RemoveInputDelegate(KlikStove);
							UIManager.instance.blockInput = true;
							urutSoup = 40;
						}
					}
				}
			break;
			case 40:
				// Five seconds after completion it fades the pieces out and fades the water in;
				// the water's fade callback moves to step 42. The carrot water fades from alpha 0,
				// and the tomato water from 0.5, since the water is already in place from the
				// carrot stage.
				if((Time.realtimeSinceStartup - getTime) >= 5.0f && statusGame == "carrot"){
					goWaterStove.PlayAnim(statusGame);
					goWaterStove.transform.position = new Vector3(-108,75,964);
					for(int i=0;i<maxGoCarrot;i++){
						FadeSprite.Do(bt_Carrot[i],EZAnimation.ANIM_MODE.To, new Color(1,1,1,0),EZAnimation.linear,0.5f,0,null,null);
					}
					FadeSprite.Do(goWaterStove,EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1,0), new Color(1,1,1,1), EZAnimation.linear,0.7f,0,null,PindahKeUrut42);
					baseButton.name = "NeedSlicedTomato";
					urutSoup = 41;
				}
				else if((Time.realtimeSinceStartup - getTime) >= 5.0f && statusGame == "tomato"){
					goWaterStove.PlayAnim(statusGame);
					for(int i=0;i<maxGoTomato;i++){
						FadeSprite.Do(bt_Tomato[i],EZAnimation.ANIM_MODE.To, new Color(1,1,1,0),EZAnimation.linear,0.5f,0,null,null);
					}
					// The water is not repositioned here because it is already at (-108,75,964)
					// from the carrot stage or from the restore.
					FadeSprite.Do(goWaterStove,EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1,0.5f), new Color(1,1,1,1), EZAnimation.linear,0.7f,0,null,PindahKeUrut42);
					baseButton.name = "NeedSeasoning";
					urutSoup = 41;
				}
			break;
			case 42:
				// Ends the carrot stage: unblocks input, parks and unbinds the carrots, and
				// re-enables drops under the NeedSlicedTomato name. It switches to "klikTomato"
				// and goes idle.
				if(statusGame == "carrot"){
					UIManager.instance.blockInput = false;
					for(int i=0;i<maxGoCarrot;i++){
						bt_Carrot[i].transform.position = new Vector3(1000,1000,1000);
						bt_Carrot[i].SetInputDelegate(null);
					}
					baseButton.RemoveInputDelegate(KlikStove);
					baseButton.name = "NeedSlicedTomato";
					SetBaseTrue();
                    GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
                    interfaceController.SwitchGameMode();
                    RefreshBlink();
					nextLocation[2].Hide(false);
					statusGame = "klikTomato";
					urutSoup = 0;
				}
				else if(statusGame == "tomato"){
					UIManager.instance.blockInput = false;
					for(int i=0;i<maxGoTomato;i++){
						bt_Tomato[i].transform.position = new Vector3(1000,1000,1000);
					}
					getTime = Time.realtimeSinceStartup;
					baseButton.name = "NeedSeasoning";
					statusGame = "klikSeasoning";
					nextLocation[2].Hide(false);
					SetBaseTrue();
					GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
					interfaceController.SwitchGameMode();
					RefreshBlink();
					urutSoup = 50;
				}
			break;

			case 50:
				if((Time.realtimeSinceStartup - getTime) >= 5.0f){
					RefreshBlink();
					urutSoup = 60;
				}
			break;

			// Reached from AnimSeasoningFinished or a Used4 restore.
			case 70:
                baseButton.name = "NeedBowl";
                urutSoup = 60;
                break;
			// Reached from a Used5 restore. It moves to 110 at once so the load is not repeated on
			// later frames.
			case 100:
				LoadLevel(nextLocation[0],true);
				urutSoup = 110;
			break;

			case 150:
				// Set when WaitForSFXSoup ends. It blocks input and leaves one second later
				// through WaitForASecond.
				UIManager.instance.blockInput = true;
				StartCoroutine(WaitForASecond());
				urutSoup = 110;
			break;
		}
	}

	IEnumerator WaitForASecond(){
		yield return new WaitForSeconds(1.0f);
		UIManager.instance.blockInput = false;
		LoadLevel(nextLocation[0],true);
	}
	/// <summary>
	/// Stops the gas loop under the same condition that started it. If the player leaves during a
	/// running round whose slice is not yet Used1, a temporary copy of the item is created, handed
	/// to the inventory and destroyed, so the slice is returned. Both branches load "Scene 32"; for
	/// "Bottom Location", the game-mode switch is skipped when GAME_MODE is onGame3.
	/// </summary>
	override public void LoadLevel(string name){
		if(_GameSaveLoad.GameData().itemState.potwithwater.itemState != ItemState.Obtained && _GameSaveLoad.GameData().itemState.potwithwater.itemState != ItemState.Remained){
			interfaceController.StopSFX("MG_Soup_Gas");
		}
		if(statusGame == "carrot" && _GameSaveLoad.GameData().itemState.slicedcarrot.itemState != ItemState.Used1)
		{
			
			UIButton item = (UIButton)Instantiate(Resources.Load("Inventory Item/item_sliced_carrot",typeof(UIButton)),new Vector3(-300,0,0),Quaternion.identity);
			item.name = "sliced_carrot";
			interfaceController.GetItem(item, "NeedSlicedCarrot", true);
			_GameSaveLoad.GameData().itemState.slicedcarrot.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.slicedcarrot.useFor = "NeedSlicedCarrot";
			_GameSaveLoad.Save();
			Destroy(item.gameObject);
		}
		else if(statusGame == "tomato" && _GameSaveLoad.GameData().itemState.slicedtomato.itemState != ItemState.Used1)
		{
			UIButton item = (UIButton)Instantiate(Resources.Load("Inventory Item/item_sliced_tomato",typeof(UIButton)),new Vector3(-300,0,0),Quaternion.identity);
			item.name = "sliced_tomato";
			interfaceController.GetItem(item, "NeedSlicedTomato", true);
			_GameSaveLoad.GameData().itemState.slicedtomato.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.slicedtomato.useFor = "NeedSlicedTomato";
			_GameSaveLoad.Save();
			Destroy(item.gameObject);
		}
		if(name == "Bottom Location"){
			if(GlobalDefines.Instance.GAME_MODE != GameMode.onGame3)
			{
				GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
				interfaceController.StopAllCoroutines();
				interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
				interfaceController.interfaceManager.Dismiss();
			}

			loadName = "Scene 32";

			Application.LoadLevel(loadName);
		}
		else{
			GlobalDefines.Instance.GAME_MODE = GameMode.onGame7;
			interfaceController.StopAllCoroutines();
			interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
			interfaceController.interfaceManager.Dismiss();

			loadName = "Scene 32";

			Application.LoadLevel(loadName);
		}
	}

	/// <summary>
	/// Only "Bottom Location" changes the cursor and shows text.
	/// </summary>
	override public void SetCursorOrShowTextMode(string name)
	{
		if(name == "Bottom Location")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
			showText.ShowTextBox("farmhouse_dining_room");
		}
	}

	/// <summary>
	/// Skip finishes a running round exactly as the seventh tick of step 30 does and jumps to step
	/// 40 without waiting on countPisah. It also empties the skip bar and stops its particles. In
	/// any stage other than "carrot" or "tomato" it does nothing.
	/// </summary>
	void CheckSkip(IUIObject obj)
	{
		if(statusGame == "carrot")
		{
			UIManager.instance.blockInput = true;
			statusGame = "carrot";
			_GameSaveLoad.GameData().itemState.potwithwater.itemState = ItemState.Used2;
			_GameSaveLoad.GameData().itemState.slicedcarrot.itemState = ItemState.Used1;
			HintSystem.RemoveThisHint("MiniGame Soup,NeedSlicedCarrot,");
			_GameSaveLoad.GameData().itemCollected = Module.CutText(_GameSaveLoad.GameData().itemCollected,"item_sliced_carrot");
			_GameSaveLoad.Save();
			RefreshBlink();
			getTime = Time.realtimeSinceStartup;
			for(int i=0;i<maxGoCarrot;i++)
			{
				bt_Carrot[i].SetInputDelegate(null);
				bt_Carrot[i].playAnimCode("1");
				bt_Carrot[i].GetComponent<Soup_collid>().RigidBodyFreeze();
				bt_Carrot[i].GetComponent<Soup_collid>().Tenggelam();
			}
			baseButton.RemoveInputDelegate(KlikStove);
			urutSoup = 40;
			interfaceController.PlaySFX("Hint_Full");
			interfaceController.skipBar.Value = 0;
			for(int i=0;i<interfaceController.parSkip.Length;i++)
			{
				interfaceController.parSkip[i].emit = false;
			}
		}
		else if(statusGame == "tomato")
		{
			UIManager.instance.blockInput = true;
			statusGame = "tomato";
			HintSystem.RemoveThisHint("MiniGame Soup,NeedSlicedTomato,");
			_GameSaveLoad.GameData().itemState.potwithwater.itemState = ItemState.Used3;
			_GameSaveLoad.GameData().itemState.slicedtomato.itemState = ItemState.Used1;
			_GameSaveLoad.GameData().itemCollected = Module.CutText(_GameSaveLoad.GameData().itemCollected,"item_sliced_tomato");
			_GameSaveLoad.Save();
			RefreshBlink();
			getTime = Time.realtimeSinceStartup;
			for(int i=0;i<maxGoTomato;i++)
			{
				bt_Tomato[i].SetInputDelegate(null);
				bt_Tomato[i].playAnimCode("1");
				bt_Tomato[i].GetComponent<Soup_collid>().RigidBodyFreeze();
				bt_Tomato[i].GetComponent<Soup_collid>().Tenggelam();
			}
			baseButton.RemoveInputDelegate(KlikStove);
			urutSoup = 40;
			interfaceController.PlaySFX("Hint_Full");
			interfaceController.skipBar.Value = 0;
			for(int i=0;i<interfaceController.parSkip.Length;i++)
			{
				interfaceController.parSkip[i].emit = false;
			}
		}
	}

	/// <summary>
	/// Lets the target take drag-over and drop events and hides GoAlas; SetBaseFalse reverses both
	/// for the length of a round.
	/// </summary>
	protected void SetBaseTrue()
	{
		baseButton.SetInputDelegate(CheckOverDropItem);
		baseButton.SetValueChangedDelegate(CheckDropItem);
        GoAlas.SetActiveRecursively(false);
	}
	protected void SetBaseFalse()
	{
		baseButton.RemoveInputDelegate(CheckOverDropItem);
		baseButton.RemoveValueChangedDelegate(CheckDropItem);
        GoAlas.SetActiveRecursively(true);
	}

	/// <summary>
	/// Shared by carrots and tomatoes. Once the pieces are visible it gives input back and starts
	/// step 10.
	/// </summary>
	protected void FinishShowCarrot(EZAnimation anim)
	{
		UIManager.instance.blockInput = false;
        CustomCursor.HideCursor(false);
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		urutSoup = 10;
	}

	/// <summary>
	/// The water fade callback for step 40; it ends the wait at step 41.
	/// </summary>
	protected void PindahKeUrut42(EZAnimation anim)
	{
		UIManager.instance.blockInput = false;
		urutSoup = 42;
	}
	
	/// <summary>
	/// Called when the seasoning fade ends. It queues step 70 and gives input back.
	/// </summary>
	void AnimSeasoningFinished(EZAnimation anim){

		urutSoup = 70;
		anim.nullifySprite();
        CustomCursor.HideCursor(false);
        UIManager.instance.blockInput = false;
	}
	/// <summary>
	/// Plays the seasoning animation for 2 s, then fades it out over 1 s; the fade callback
	/// continues the flow.
	/// </summary>
	IEnumerator WaitAnimSeasoning(){
		yield return new WaitForSeconds(2.0f);
		FadeSprite.Do(animSeasoning, EZAnimation.ANIM_MODE.To, new Color(1,1,1,0),EZAnimation.linear,1.0f,0,null,AnimSeasoningFinished);
		yield return new WaitForSeconds(1.0f);
	}
	/// <summary>
	/// Records "Scene 32" as the previous and last scene and saves, then plays the finish effects.
	/// After 2.5 s it sets the Used5 pot state, gives the tomato soup item through a temporary
	/// instance and queues step 150 to leave the scene. statusGame "seasoning" matches what a Used5
	/// restore sets.
	/// </summary>
	IEnumerator WaitForSFXSoup(){
		HintSystem.RemoveThisHint("MiniGame Soup,NeedBowl,");
        GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 32";
        _GameSaveLoad.GameData().lastScene = GlobalDefines.Instance.PREVIOUS_SCENE;
        _GameSaveLoad.Save();
		interfaceController.PlaySFX("Hint_Full");
		for (int i = 0; i < particleMGFinished.Length; i++)
		{
			particleMGFinished[i].emit = true;
		}
		yield return new WaitForSeconds(2.5f);
		statusGame = "seasoning";
		_GameSaveLoad.GameData().itemState.potwithwater.itemState = ItemState.Used5;
		_GameSaveLoad.GameData().itemState.bowl.itemState = ItemState.Used1;
		UIButton item = (UIButton)Instantiate(Resources.Load("Inventory Item/item_tomatosoup",typeof(UIButton)),new Vector3(-300,0,0),Quaternion.identity);
		item.name = "tomatosoup";
		_GameSaveLoad.GameData().itemState.tomatoSoup.itemState = ItemState.Obtained;
		_GameSaveLoad.GameData().itemState.tomatoSoup.useFor = "NeedTomatoSoup";
		interfaceController.GetItem(item,_GameSaveLoad.GameData().itemState.tomatoSoup.useFor);
		_GameSaveLoad.Save();
		Destroy(item.gameObject);
		urutSoup = 150;
		UIManager.instance.blockInput = false;
        CustomCursor.HideCursor(false);
		RefreshBlink();
	}
	/// <summary>
	/// After a one-second delay it starts the gas loop and the flame and boil particles, then gives
	/// input back.
	/// </summary>
	IEnumerator WaitAnimPot(){
		yield return new WaitForSeconds(1.0f);
		interfaceController.PlaySFX("MG_Soup_Open");
		interfaceController.PlaySFXLoop("MG_Soup_Gas");
		parNyala.emit = true;
		parMendidih[0].emit = true;
		parMendidih[1].emit = true;
        CustomCursor.HideCursor(false);
        UIManager.instance.blockInput = false;
        
	}
    /// <summary>
    /// Adds one case to the base click handling: an object named "Recipe" shows the stove recipe
    /// comment.
    /// </summary>
    public override void ClickEvent(IUIObject obj)
    {
        base.ClickEvent(obj);
        if (obj.name == "Recipe")
        {
			showStaticComment.ShowStaticComment("STOVE_RECIPE");
        }
    }
}
