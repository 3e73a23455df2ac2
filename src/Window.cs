/*
 * Runs the window scene's fishing puzzle. Until the fishing rod's state is Used1, a drop area
 * waits for the rod item. Dropping it, or loading the scene with the rod already used, sets
 * sequence to 150, and LateUpdate then eases a target sprite toward the mouse. Clicking with the
 * target inside a set rectangle, or pressing Skip, calls CallParticleSolve. That plays the rod and
 * key animations, and WaitAnimFishingRod then awards the hut key through GetItem. GetItem saves,
 * blocks input and starts WaitAWhileToChangeLevel, which unblocks input and leaves the scene after
 * 3 s.
 */
using UnityEngine;
using System.Collections;

public class Window : SceneBase {

	public UIButton target;
	public UIButton rod;
	public UIButton bait1;
	public UIButton bait2;
	public UIButton itemHutKey;
	
	public UIButton checkDropFishingRod;
	public UIButton popUpWindow;
	protected bool targetMode = false;
	
	protected Vector3 startLerp;
	protected Vector3 endLerp;
	protected float lerpTime = 5f;
	
	/// <summary>
	/// The saved rod state chooses between two modes. With Used1 the drop area is disabled and the
	/// scene starts in minigame mode. Otherwise the drop area gets a 300 by 500 collider and the
	/// drag-and-drop delegates. Slots 1 and 2 of nextLocation are filled here by object name, and
	/// SetDelegate wires them.
	/// </summary>
	public override void SetGameMode()
	{
		base.SetGameMode();
		
		itemHutKey.Hide(false);
		GlobalDefines.Instance.ON_MINIGAME_WINDOW	= true;
		
		if(_GameSaveLoad.GameData().itemState.fishingRod.itemState == ItemState.Used1)
		{
			checkDropFishingRod.GetComponent<BoxCollider>().enabled			= false;
			checkDropFishingRod.Hide(true);
			popUpWindow.Hide(true);
			GlobalDefines.Instance.GAME_MODE	= GameMode.onMiniGame;
		}
		else
		{
			checkDropFishingRod.Hide(false);
			checkDropFishingRod.GetComponent<BoxCollider>().enabled			= true;
			checkDropFishingRod.GetComponent<BoxCollider>().size			= new Vector3(300, 500, 0);
			checkDropFishingRod.SetInputDelegate(CheckOverDropItem);
			checkDropFishingRod.SetValueChangedDelegate(CheckDropItem);		
			GlobalDefines.Instance.GAME_MODE				= GameMode.onGame1;
		}
		
		interfaceController.beginBringInUI = false;
		nextLocation[1]=GameObject.Find("Back").GetComponent<UIButton>();
		nextLocation[2]=GameObject.Find("Skip").GetComponent<UIButton>();
	}
	
	public override void PreviousScene()
	{
		interfaceController.beginBringInUI = true;
	}
	
	public override void SetDelegate()
	{
		CustomCursor.HideCursor(false);
		nextLocation[0].SetInputDelegate(ChangeCursor);
		nextLocation[0].SetValueChangedDelegate(LoadLevel);
		nextLocation[1].SetValueChangedDelegate(LoadLevel);
		nextLocation[2].SetValueChangedDelegate(CheckSkip);
		
		// This repeats the entry into target mode from DropEvent, so a reload after the rod was
		// used goes straight back to aiming.
		if(_GameSaveLoad.GameData().itemState.fishingRod.itemState == ItemState.Used1)
		{
			GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;
			nextLocation[0].Hide(true);
			interfaceController.SwitchGameMode();
			Invoke("CallHelpForMG", 0.2f);
			
			target.Hide(false);
			target.transform.localPosition = new Vector3(0,0,target.transform.localPosition.z);
			targetMode = true;
			CustomCursor.HideCursor(true);
			
			sequence = 150;
		}
	}
	
	public override void RemoveDelegate()
	{
		nextLocation[0].RemoveInputDelegate(ChangeCursor);
		nextLocation[0].RemoveValueChangedDelegate(LoadLevel);
		nextLocation[1].RemoveValueChangedDelegate(LoadLevel);
		nextLocation[2].RemoveValueChangedDelegate(CheckSkip);
	}
	
	/// <summary>
	/// The drop area only reacts to a drop on "BackgroundWindow". With nothing being dragged, it
	/// shows a comment unless the rod is already used. With an item being dragged, it hands off to
	/// DropEvent.
	/// </summary>
	public override void CheckDropItem(IUIObject obj)
	{
		base.CheckDropItem (obj);
		
		if(obj.name == "BackgroundWindow")
		{
			if(interfaceController.objToDrag == null)
			{
				if(_GameSaveLoad.GameData().itemState.fishingRod.itemState != ItemState.Used1)
					showComment.ShowComment("item_hutkey_without_rod");
			}
			else
			{
				DropEvent((UIButton)obj);
			}
		}
	}

	public override void DropEvent(UIButton obj)
	{
		string itemString		= string.Empty;
		UIButton btItemBeingUsed = null;
			
		itemString				= interfaceController.objToDrag.Data as string;
		btItemBeingUsed			= interfaceController.objToDrag;
		
		// The drop counts only when the dragged item's Data string equals the drop target's name
		// and the item's name is "item_fishingrod" in any letter case. Any other drop falls
		// through to base.DropEvent.
		if(itemString == obj.name && btItemBeingUsed.name.ToLower() == "item_fishingrod")
		{
			_GameSaveLoad.GameData().itemState.fishingRod.itemState	= ItemState.Used1;
			_GameSaveLoad.Save();
			
			interfaceController.UsedItem(btItemBeingUsed);
			
			target.Hide(false);
			target.transform.localPosition = new Vector3(0,0,target.transform.localPosition.z);
			targetMode = true;
			sequence = 150;
			
			nextLocation[0].Hide(true);	
			Invoke("CallHelpForMG", 0.2f);
			GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;	
			interfaceController.SwitchGameMode();
			
			popUpWindow.Hide(true);
			
			RefreshBlink();
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
			CustomCursor.HideCursor(true);
			return;
		}
		
		
		base.DropEvent (obj);
	}
	
	private void CheckSkip(IUIObject obj)
	{
		CallParticleSolve();
	}
	
	/// <summary>
	/// This serves both the Skip button and a successful aim. Setting sequence to 0 stops
	/// LateUpdate's target handling, and input stays blocked until WaitAnimFishingRod finishes.
	/// </summary>
	private void CallParticleSolve()
	{
		UIManager.instance.blockInput = true;
		HintSystem.RemoveThisHint("Scene 5,hutkey,PopUp Window");
		sequence = 0;
		target.Hide(true);
        rod.Hide(false);
        bait1.Hide(false);
        bait2.Hide(false);
        target.Hide(true);
        rod.GetComponent<Animation>().Play();
        itemHutKey.GetComponent<Animation>().Play();
		StartCoroutine(WaitAnimFishingRod());
	}

    /// <summary>
    /// The waits add up to 5 s, with the two sounds played 1 s and 2 s in. After that the animated
    /// props are hidden, game mode returns to onGame1, and the key is granted.
    /// </summary>
    IEnumerator WaitAnimFishingRod()
    {
        yield return new WaitForSeconds(1f);
		interfaceController.PlaySFX("S5_RodLine");
		
		yield return new WaitForSeconds(1f);
		interfaceController.PlaySFX("S5_GetKey");
		yield return new WaitForSeconds(3f);
		
        UIManager.instance.blockInput = false; 
        rod.Hide(true);
        bait1.Hide(true);
        bait2.Hide(true);
		itemHutKey.Hide(true);
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame1;
		interfaceController.SwitchGameMode();
		
        GetItem(GameObject.Find("hutkey").GetComponent<UIButton>());
    }
	
	IEnumerator WaitAWhileToChangeLevel()
	{
		yield return new WaitForSeconds(3f);
		UIManager.instance.blockInput = false; 
		LoadLevel(nextLocation[0],true);
	}

	public override void SetCursorOrShowTextMode(string name)
	{
		if(name == "Bottom Location")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
			showText.ShowTextBox("old_house_outside");
		}
	}

	/// <summary>
	/// The name argument is ignored. The mode is set to onGame10 and the previous scene is loaded.
	/// </summary>
	public override void LoadLevel(string name)
	{
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame10;
		interfaceController.StopAllCoroutines();
		interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
		interfaceController.interfaceManager.Dismiss();
		loadName = GlobalDefines.Instance.PREVIOUS_SCENE;
        Application.LoadLevel(loadName);
	}

	void LateUpdate()
	{
		switch(sequence)
		{
			case 0:	// default
				break;
			case 100:
				
				break;
			// Target mode runs only while both sequenceMGHelp values are 0.
			case 150:	// for target mode
			
			// animate target
				if(sequenceMGHelp == 0 && sequenceMGHelp2 == 0)
				{
					startLerp = target.transform.localPosition;
					// The mouse position is shifted by half the screen size so it is measured from
					// the screen's center, which matches the target's local coordinates. Lerp with
					// Time.deltaTime*1.5 eases toward the mouse: at 60 fps the target covers about
					// 2.5% of the remaining gap each frame.
					endLerp = new Vector3(Input.mousePosition.x-Screen.width/2,Input.mousePosition.y-Screen.height/2,-4.0f);
					target.transform.localPosition = Vector3.Lerp(startLerp, endLerp, Time.deltaTime*1.5f);
					
				//hide target if cursor at bottom
					if(GlobalDefines.Instance.OPTION_STATE != OptionState.onGame)
					{
						// When the mouse drops below 200 pixels from the bottom, the target is
						// hidden and the cursor shown. Moving back up swaps them again. The
						// HideCursor() checks make each swap happen only once per crossing.
						if(Input.mousePosition.y < 200.0f)
						{
							if(CustomCursor.HideCursor() == true)
							{
								target.Hide(true);
								CustomCursor.HideCursor(false);
							}
						}
						else
						{
							if (!CustomCursor.HideCursor())
							{
								target.Hide(false);
								CustomCursor.HideCursor(true);
							}
						}
					}
				
				// if click target destination
					if(Input.GetMouseButtonDown(0))
					{
						// The hit test uses world position, while the movement above uses
						// localPosition. All four bounds are strict, so the target must lie
						// strictly between 100 and 200 in x and between -150 and -90 in y.
						if(target.transform.position.x > 100f) 		{
						if(target.transform.position.x < 200f) 		{
						if(target.transform.position.y > -150.0f) 	{
						if(target.transform.position.y < -90.0f) 	
						{
							_GameSaveLoad.GameData().itemState.hutKey.itemState	= ItemState.Obtained;
							_GameSaveLoad.GameData().itemState.hutKey.useFor	= "Up1 Location";
							
							_GameSaveLoad.GameData().itemCollected	= Module.AddItem(_GameSaveLoad.GameData().itemCollected, "item_hutkey");
							
							interfaceController.PlaySFX("S5_TargetDrop");
							RefreshBlink();
							CallParticleSolve();
							sequence = 0;
						}}}}
					}
				}
				break;
			case 200:
				break;
		}
	}

	/// <summary>
	/// GetItem does nothing while an item is being dragged. Only "hutkey" gets a saved state and
	/// the "Up1 Location" target. Input stays blocked until WaitAWhileToChangeLevel clears it 3 s
	/// later.
	/// </summary>
	public override void GetItem(IUIObject obj)
	{
		if(interfaceController.objToDrag != null)
			return;
		UIButton item = obj as UIButton;
		string onPosition = string.Empty;
		if(obj.name == "hutkey"){
			onPosition = "Up1 Location";
			_GameSaveLoad.GameData().itemState.hutKey.itemState	= ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.hutKey.useFor	= onPosition;
		}
		interfaceController.GetItem(item,onPosition);
		item.Hide(true);
		_GameSaveLoad.Save();
		UIManager.instance.blockInput = true;
		
		for(int i=0; i<particleMGFinished.Length; i++)
			particleMGFinished[i].emit = true;
		
		interfaceController.PlaySFX("Hint_Full");
		StartCoroutine(WaitAWhileToChangeLevel());
	}
}
