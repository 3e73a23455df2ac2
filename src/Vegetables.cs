/*
 * Runs a hidden-object minigame in which the player clicks ten carrot buttons and ten tomato
 * buttons. Each click lowers a remaining count, appends the button's name to the saved vegetables
 * string and saves, rewrites the objective text in interfaceController.find10, then fades out and
 * hides the button. SetDelegate wires the buttons and replays saved progress, so a reloaded scene
 * starts with found items hidden and the text already trimmed. When both counts reach zero,
 * CheckWin grants the tomatoes and carrots items and calls MinigameFinished. CallHint flies the
 * hint particles to an unfound item, and three animation callbacks then spin the particles and
 * switch them off.
 */
using UnityEngine;
using System.Collections;

public class Vegetables : SceneBase {

	/// <summary>
	/// Despite their names, FoundTomato and FoundCarrot hold how many of each are still left to
	/// find. Each starts at maxBtVege and counts down to 0.
	/// </summary>
	protected int FoundTomato;
	protected int FoundCarrot;
	
	/// <summary>
	/// maxBtVege must be static because the two array initializers below use it. It also sets how
	/// many buttons SetDelegate looks up per kind, named "Carrot_1" to "Carrot_10" and "Tomato_1"
	/// to "Tomato_10".
	/// </summary>
	protected static int maxBtVege = 10;
	protected UIButton[] bt_Carrot = new UIButton[maxBtVege];
	protected UIButton[] bt_Tomato = new UIButton[maxBtVege];
	
	protected UIButton objectClick;
	/// <summary>
	/// FindPath is a scene hierarchy prefix. GameObject.Find appends a button name to it.
	/// </summary>
	protected string FindPath = "HOG Vegetables/Background Manager/Panel Background/Item/";
	
	protected UIButton objHintToFind;
	protected AnimatePosition animateHintMove;
	protected AnimateRotationEuler animateHintRot;
	/// <summary>
	/// rotateDirection is set to -1 or +1 in HintOnDestination and kept here so
	/// HintSecondDestination spins the same way.
	/// </summary>
	protected int rotateDirection = 0;
	
	public override void SetGameMode()
	{
		GlobalDefines.Instance.GAME_MODE = GameMode.onHOG;
	}
	
	public override void SetDelegate()
	{
		CustomCursor.HideCursor(false);
		
		for(int i=0; i<nextLocation.Length; i++)
		{
			nextLocation[i].SetInputDelegate(ChangeCursor);
			nextLocation[i].SetValueChangedDelegate(LoadLevel);
		}

		// A GameObject.Find that returns null here throws on GetComponent, so every numbered
		// button from 1 to maxBtVege must exist under FindPath.
		for(int i=0; i<maxBtVege; i++)
		{
			bt_Carrot[i] = GameObject.Find(FindPath+"Carrot_"+(i+1)).GetComponent<UIButton>();
			bt_Carrot[i].SetValueChangedDelegate(KlikCarrot);
			bt_Tomato[i] = GameObject.Find(FindPath+"Tomato_"+(i+1)).GetComponent<UIButton>();
			bt_Tomato[i].SetValueChangedDelegate(KlikTomat);
		}	
		
		FoundTomato = maxBtVege;
		FoundCarrot = maxBtVege;
		
		// Saved progress is replayed from the vegetables string. Entries are read by 1-based
		// position (i+1), and each one whose name contains "Tomato_" or "Carrot_" lowers the
		// matching count.
		if(Module.GetItemCount(_GameSaveLoad.GameData().miniGameState.vegetables) > 0)
		{
			for(int i=0; i<Module.GetItemCount(_GameSaveLoad.GameData().miniGameState.vegetables); i++)
			{
				if(Module.GetItemPos(_GameSaveLoad.GameData().miniGameState.vegetables,i+1).Contains("Tomato_"))
				{ FoundTomato -= 1; }
				else if(Module.GetItemPos(_GameSaveLoad.GameData().miniGameState.vegetables,i+1).Contains("Carrot_"))
				{ FoundCarrot -= 1; }
			}
			
			// The objective text is assumed to still read with the localized "10" before each
			// noun, so the replace swaps in the remaining count. For example, 3 saved tomatoes
			// give FoundTomato 7 and "10 Tomatoes" becomes "7 Tomatoes". With exactly 1 left the
			// singular noun is used, and with 0 left the phrase is removed.
			if(FoundTomato > 1)			{ interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("10")+" "+TextManager.GetText("Tomatoes"),TextManager.GetText(FoundTomato.ToString())+" "+TextManager.GetText("Tomatoes")); }
			else if(FoundTomato == 0)	{ interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("10")+" "+TextManager.GetText("Tomatoes"),string.Empty); }
			else						{ interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("10")+" "+TextManager.GetText("Tomatoes"),TextManager.GetText(FoundTomato.ToString())+" "+TextManager.GetText("Tomato")); }

			if(FoundCarrot > 1)			{ interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("10")+" "+TextManager.GetText("Carrots"),TextManager.GetText(FoundCarrot.ToString())+" "+TextManager.GetText("Carrots")); }
			else if(FoundCarrot == 0)	{ interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("10")+" "+TextManager.GetText("Carrots"),string.Empty); }
			else						{ interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("10")+" "+TextManager.GetText("Carrots"),TextManager.GetText(FoundCarrot.ToString())+" "+TextManager.GetText("Carrot")); }
			
			// Buttons already found are hidden again by their saved names.
			for(int i=0; i<Module.GetItemCount(_GameSaveLoad.GameData().miniGameState.vegetables); i++)
			{
				GameObject.Find(Module.GetItemPos(_GameSaveLoad.GameData().miniGameState.vegetables,i+1)).GetComponent<UIButton>().Hide(true);
			}
			
			// Once either kind is finished, the joining "And" word is dropped. Once both are
			// finished, "Find" is dropped too.
			if(FoundCarrot == 0 || FoundTomato == 0)
			{
				interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("And"), string.Empty);
			}
			
			if(FoundCarrot == 0 && FoundTomato == 0)
			{
				interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("Find"), string.Empty);
			}
		}
		
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;	
	}
		
	public override void SetCursorOrShowTextMode(string name)
	{
		if(name == "Bottom Location")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
		}
	}
	
	/// <summary>
	/// Every number in the objective text passes through TextManager.GetText, so the replace
	/// targets the localized form. For example, going from 2 left to 1 turns "2 Carrots" into "1
	/// Carrot", and going from 1 to 0 removes "1 Carrot" along with "And".
	/// </summary>
	protected void KlikCarrot(IUIObject obj)
	{
		FoundCarrot -= 1;
		
		// Progress is stored and saved on each click before any visual change, so leaving mid-fade
		// still counts the carrot.
		_GameSaveLoad.GameData().miniGameState.vegetables = Module.AddItem(_GameSaveLoad.GameData().miniGameState.vegetables, obj.name);
		_GameSaveLoad.Save();
		
		if(FoundCarrot <= 0)
		{
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText((FoundCarrot+1).ToString())+" "+TextManager.GetText("Carrot"), string.Empty);
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("And"), string.Empty);
		}
		else if(FoundCarrot == 1)
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText((FoundCarrot+1).ToString())+" "+TextManager.GetText("Carrots"),TextManager.GetText(FoundCarrot.ToString())+" "+TextManager.GetText("Carrot"));
		else
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText((FoundCarrot+1).ToString())+" "+TextManager.GetText("Carrots"),TextManager.GetText(FoundCarrot.ToString())+" "+TextManager.GetText("Carrots"));		
		
		
		if(FoundCarrot == 0 && FoundTomato == 0)
		{
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("Find"), string.Empty);
		}
		
		objectClick = (UIButton)obj;
		interfaceController.PlaySFX("S35_UseGardenShear");
		Instantiate(Resources.Load("MiniGames/Vegetables/ParticleObj",typeof(PackedSprite)),new Vector3(objectClick.transform.localPosition.x, objectClick.transform.localPosition.y, 963),Quaternion.identity);
		FadeSprite.Do(objectClick, EZAnimation.ANIM_MODE.FromTo , new Color(1, 1, 1, 1f), new Color(1, 1, 1, 0.0f), EZAnimation.linear, 0.5f, 0f, null, null);
		// The collider is disabled at once so a second click during the 0.5 s fade cannot count
		// the same carrot twice. HideObjectNow hides the button after that same 0.5 s.
		objectClick.GetComponent<BoxCollider>().enabled = false;
       	StartCoroutine(HideObjectNow(objectClick));
		
		CheckWin();
	}
	
	/// <summary>
	/// Works the same way as KlikCarrot, but for tomatoes and their singular and plural text keys.
	/// </summary>
	protected void KlikTomat(IUIObject obj)
	{
		FoundTomato -= 1;
		
		_GameSaveLoad.GameData().miniGameState.vegetables = Module.AddItem(_GameSaveLoad.GameData().miniGameState.vegetables, obj.name);
		_GameSaveLoad.Save();
		
		if(FoundTomato <= 0)
		{
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText((FoundTomato+1).ToString())+" "+TextManager.GetText("Tomato"), string.Empty);
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("And"), string.Empty);
		}
		else if(FoundTomato == 1)
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText((FoundTomato+1).ToString())+" "+TextManager.GetText("Tomatoes"),TextManager.GetText(FoundTomato.ToString())+" "+TextManager.GetText("Tomato"));
		else
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText((FoundTomato+1).ToString())+" "+TextManager.GetText("Tomatoes"),TextManager.GetText(FoundTomato.ToString())+" "+TextManager.GetText("Tomatoes"));

		
		if(FoundCarrot == 0 && FoundTomato == 0)
		{
			interfaceController.find10.Text = interfaceController.find10.Text.Replace(TextManager.GetText("Find"), string.Empty);
		}

			
		objectClick = (UIButton)obj;
		interfaceController.PlaySFX("S35_UseGardenShear");
		Instantiate(Resources.Load("MiniGames/Vegetables/ParticleObj",typeof(PackedSprite)),new Vector3(objectClick.transform.localPosition.x, objectClick.transform.localPosition.y, 963),Quaternion.identity);
		FadeSprite.Do(objectClick, EZAnimation.ANIM_MODE.FromTo , new Color(1, 1, 1, 1f), new Color(1, 1, 1, 0.0f), EZAnimation.linear, 0.5f, 0f, null, null);
		objectClick.GetComponent<BoxCollider>().enabled = false;
       	StartCoroutine(HideObjectNow(objectClick));
		
		CheckWin();
	}
	
	/// <summary>
	/// The test uses &lt;= 0 rather than == 0, so a count that somehow drops below zero still
	/// finishes the game. On a win, both items become Obtained with useFor "NeedCuttingBoard", both
	/// are added to itemCollected, and the game is saved before MinigameFinished runs.
	/// </summary>
	protected void CheckWin()
	{
		if(FoundCarrot <= 0 && FoundTomato <= 0)
		{
			GlobalDefines.Instance.FINISH_MG	= true;
			
			HintSystem.RemoveThisHint("Scene 28,HOG Vegetables,");

			_GameSaveLoad.GameData().itemState.tomatoes.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.tomatoes.useFor = "NeedCuttingBoard";
			_GameSaveLoad.GameData().itemState.carrots.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.carrots.useFor = "NeedCuttingBoard";
			_GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected, "item_tomatoes");
			_GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected, "item_carrots");
			
			_GameSaveLoad.Save();
			
			MinigameFinished();
		}
	}
	
	/// <summary>
	/// The name argument is ignored. The scene always goes back to
	/// GlobalDefines.Instance.PREVIOUS_SCENE after the interface is dismissed and the journal and
	/// menu colliders are turned back on.
	/// </summary>
	public override void LoadLevel(string name)
	{
		SetGameMode();
		interfaceController.StopAllCoroutines();
		interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
		interfaceController.interfaceManager.Dismiss();
		interfaceController.journal.GetComponent<BoxCollider>().enabled 	= true;
        interfaceController.menu.GetComponent<BoxCollider>().enabled 		= true;
		CustomCursor.HideCursor(false);
		GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
		loadName = GlobalDefines.Instance.PREVIOUS_SCENE;
        Application.LoadLevel(loadName);
	}
	
	/// <summary>
	/// The 0.5 s wait matches the FadeSprite duration in the click handlers, so the button is
	/// hidden only after it has faded.
	/// </summary>
	IEnumerator HideObjectNow(UIButton obj)
	{
        yield return new WaitForSeconds(0.5f);
		obj.Hide(true);
	}
	
	public override void CallHint()
	{
		interfaceController.parHintParent.transform.localPosition = new Vector3(420.0f,-381.0f,-61f);
		
		// namesLeft starts as every button name, carrots first. Each saved name is cut from it,
		// and position 1 of what is left becomes the hint target. The hint therefore points to the
		// lowest-numbered unfound carrot first, and only then to tomatoes.
		string namesLeft = "Carrot_1,Carrot_2,Carrot_3,Carrot_4,Carrot_5,Carrot_6,Carrot_7,Carrot_8,Carrot_9,Carrot_10,Tomato_1,Tomato_2,Tomato_3,Tomato_4,Tomato_5,Tomato_6,Tomato_7,Tomato_8,Tomato_9,Tomato_10";
		if(_GameSaveLoad.GameData().miniGameState.vegetables != string.Empty)
		{
			for(int i=0; i<Module.GetItemCount(_GameSaveLoad.GameData().miniGameState.vegetables); i++)
			{
				namesLeft = Module.CutText(namesLeft, Module.GetItemPos(_GameSaveLoad.GameData().miniGameState.vegetables,i+1));
			}
		}
		
		objHintToFind = GameObject.Find(Module.GetItemPos(namesLeft,1)).GetComponent<UIButton>();
		
		for(int i=0; i<interfaceController.parHintMove.Length; i++)
			interfaceController.parHintMove[i].emit = true;
		
		interfaceController.PlaySFX("HintTrigger");
		
		// The parent keeps its own z, so only x and y move toward the target over 1 s.
		// HintOnDestination then runs when the move ends.
		animateHintMove = AnimatePosition.Do(interfaceController.parHintParent.gameObject,
                                            EZAnimation.ANIM_MODE.To,
											new Vector3(objHintToFind.transform.localPosition.x,objHintToFind.transform.localPosition.y,interfaceController.parHintParent.transform.localPosition.z),
											EZAnimation.linear, 1.0f, 0f,
											null,
											HintOnDestination
										);
	}

	private void HintOnDestination( EZAnimation anim )		
	{
		// Random.Range with int arguments excludes the upper bound, so it returns 0 or 1, which
		// maps to a spin of -1 or +1.
		rotateDirection = Random.Range(0, 2);
		
		if(rotateDirection == 0) rotateDirection = -1;
		else rotateDirection = 1;

		animateHintRot = AnimateRotationEuler.Do(interfaceController.parHintParent.gameObject, 
											EZAnimation.ANIM_MODE.By,
											Vector3.zero, (rotateDirection*Vector3.forward*360f),
											EZAnimation.linear, 0.5f,0, null,
											HintSecondDestination 
											);
	}
	
	private void HintSecondDestination( EZAnimation anim )		
	{	
		animateHintRot = AnimateRotationEuler.Do(interfaceController.parHintParent.gameObject, 
											EZAnimation.ANIM_MODE.To,
											(rotateDirection*Vector3.forward*360f),
											EZAnimation.linear, 0.5f,0, null,
											HintRotationFinished
											);		
	}

	
	/// <summary>
	/// This is the last step of the chain CallHint → HintOnDestination → HintSecondDestination, and
	/// it stops the particles that CallHint started.
	/// </summary>
	private void HintRotationFinished( EZAnimation anim )		
	{
		for(int i=0; i<interfaceController.parHintMove.Length; i++)
			interfaceController.parHintMove[i].emit = false;
	}
}
