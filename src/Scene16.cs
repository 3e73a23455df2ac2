/*
 * Runs a basement scene that starts dark. Dropping the matches on the candle popup plays a timed
 * lighting sequence; the lit room then offers a bucket, a wall scraper and a sack, the knife opens
 * the sack, and the bucket is filled with sand. Every click or drop goes from CheckDropItem to
 * DropEvent, which saves the new item states and starts a coroutine or a chain of fade callbacks;
 * that chain ends by lifting the input block and giving the new item to the inventory.
 * CheckCandleOn rebuilds the lit or dark layout from the saved states, both on entry and after
 * lighting. SetPopUpDelegate and RemovePopUpDelegate must read the knife state the same way.
 */
using UnityEngine;
using System.Collections;

public class Scene16 : SceneBase {
	
	public UIButton animWoodBucket;
	public UIButton hogBasement;
	public UIButton matches;
	/// <summary>
	/// Match-lighting particle objects that CandleAnimation switches on one at a time; it reads
	/// indexes 0 to 4, so the array needs at least five entries, and it switches all of them off
	/// again when the candle takes over.
	/// </summary>
	public GameObject[] matchesPar;
	/// <summary>
	/// Candle flame particles, switched on at the end of CandleAnimation and by CheckCandleOn
	/// whenever the save says matches2 was used.
	/// </summary>
	public GameObject[] candlePar;
	/// <summary>
	/// These five are looked up by name in PreviousScene rather than set in the inspector, so they
	/// stay null until PreviousScene has run; DropEvent, CandleAnimation, CheckCandleOn and the
	/// fade callbacks all rely on them.
	/// </summary>
	protected UIButton lightCandle;
	protected UIButton bgOff;
	protected UIButton sack;
	protected UIButton sackOpen;
	protected UIButton woodBucketWithSand; 
	
	public override void SetGameMode () {
		base.SetGameMode();
	}
	
	public override void PreviousScene () {
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 16";
		
		lightCandle = GameObject.Find("Light").GetComponent<UIButton>();
		bgOff = GameObject.Find("BackgroundOff").GetComponent<UIButton>();
		sack = GameObject.Find("AnimSack").GetComponent<UIButton>();
		sackOpen = GameObject.Find("AnimSackOpen").GetComponent<UIButton>();
        woodBucketWithSand = GameObject.Find("woodbucketwithsand").GetComponent<UIButton>();
        // Clicks on the dark overlay reach CheckDropItem, whose BackgroundOff branch shows the
        // no-light comment.
        bgOff.SetValueChangedDelegate(CheckDropItem);
		// CheckCandleOn waits for the end of the frame before it changes anything, so the layout
		// is not set within this call.
		StartCoroutine(CheckCandleOn());
	}
	
	public override IEnumerator LoadAllSound() {
		return base.LoadAllSound();
	}

	public override void SetCursorOrShowTextMode (string name) {
		// Sets the cursor from the name of the hovered object and, for the location spots, shows a
		// text box; any name not listed here leaves CURSOR_STATUS unchanged.
		if (name == "Bottom Location") {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
			showText.ShowTextBox("mansion_storage");
		}
		
		// The HOG spot only shows a zoom cursor while bugspray or ironbrush is still Remained, the
		// same test CheckDropItem uses before it loads the level.
		if (name == "HOG Basement") {
			if (_GameSaveLoad.GameData().itemState.bugspray.itemState == ItemState.Remained
				|| _GameSaveLoad.GameData().itemState.ironbrush.itemState == ItemState.Remained) {
                GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.zoom;
                showText.ShowTextBox("hog_basement");
            }
		}
		
		// Both popups show a zoom cursor while the candle is unlit, and after that only while the
		// sand bucket or the wall scraper is still Remained; in every other case the cursor is
		// left as it was.
		if (name == "PopUp CandleBasement" || name == "PopUp SackBasement") {
			if (_GameSaveLoad.GameData().itemState.matches2.itemState != ItemState.Used1) {
				GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.zoom;
			}
			if (_GameSaveLoad.GameData().itemState.woodBucketWithSand.itemState == ItemState.Remained
				|| _GameSaveLoad.GameData().itemState.wallscraper.itemState == ItemState.Remained) {
				GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.zoom;
			}
		}
		
		if (name == "PopUp Carpet") {
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.zoom;
		}
		if (name == "Prevent PopUp Click") {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
		}
	}
	
	public override void CheckDropItem (IUIObject obj) {
		// Base handling runs first. Each branch then treats a plain click (nothing dragged) apart
		// from a drop (an item dragged, passed on to DropEvent).
		base.CheckDropItem(obj);
        if (obj.name == "HOG Basement")
        {
            if (_GameSaveLoad.GameData().itemState.bugspray.itemState == ItemState.Remained
                || _GameSaveLoad.GameData().itemState.ironbrush.itemState == ItemState.Remained)
            {
                // The HOG scene only loads when nothing is being dragged, so dropping an item on
                // the spot does nothing.
                if (interfaceController.objToDrag == null)
                {
                    LoadLevel(obj);
                }
            }
        }
		else if (obj.name == "BackgroundOff") {
			if (interfaceController.objToDrag == null) {
				showComment.ShowComment("mansionbasement_without_light");
			}
		}
        else if (obj.name == "NeedMatches")
        {
            if (interfaceController.objToDrag == null) {
                showComment.ShowComment("candlebasement_without_light");
            }
            else
            {
                DropEvent((UIButton)obj);
            }
        }
        else if (obj.name == "Sack")
        {
            if (interfaceController.objToDrag == null)
            {
                showComment.ShowComment("sack_without_knife");
            }
            else
            {
                DropEvent((UIButton)obj);
            }
        }
        else if (obj.name == "SackOpen") {
			if (interfaceController.objToDrag == null) {
				showComment.ShowComment("sacksand_without_woodbucket");
			} else {
				DropEvent((UIButton)obj);
			}
		}
	}
	
	/// <summary>
	/// A drop counts only when the dragged item's Data equals the target's name. The useFor strings
	/// this class saves name those targets: GetItem aims the woodbucket at SackOpen, so dropping it
	/// on SackOpen matches. A mismatch or an unhandled item falls through to base.DropEvent. Each
	/// handled branch saves the new states at once, blocks input and hides the cursor; the
	/// animation it starts restores them later.
	/// </summary>
	public override void DropEvent (UIButton obj) {
		string btnName = string.Empty;
		UIButton itemObj = null;
		
		btnName = interfaceController.objToDrag.Data as string;
		itemObj = interfaceController.objToDrag;
		if (btnName == obj.name) {
			if (itemObj.name.ToLower() == "item_matches2") {
				interfaceController.PlaySFX("UseMatches");
				// Hint keys join the scene name, the target button and the popup with commas.
				HintSystem.RemoveThisHint("Scene 16,NeedMatches,PopUp CandleBasement");
				for (int i = 0; i < popUpButton.Length; i++) {
					if (popUpButton[i].name == "Matches Item") {
						popUpButton[i].Hide(false);
						// Shows the match sprites and fades them in from fully transparent over
						// half a second.
						FadeSprite.Do(popUpButton[i], EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 0.5f, 0, null, nullSprite);
					} else if (popUpButton[i].name == "Matches Piece Item") {
						popUpButton[i].Hide(false);
						FadeSprite.Do(popUpButton[i], EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 0.5f, 0, null, nullSprite);
					}
				}
				// CandleAnimation runs for about eight seconds and ends by closing the popup,
				// lifting the input block and calling CheckCandleOnNow.
				StartCoroutine(CandleAnimation());
				// The dark overlay fades out over one second after a five-second delay, which
				// overlaps the end of the candle sequence.
				FadeSprite.Do(GameObject.Find("BackgroundOff").GetComponent<UIButton>(), EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), EZAnimation.linear, 1, 5, null, nullSprite);
				sack.Hide(false);
				// matches3 and matches2 Used1 are written to the save now, before the animation
				// finishes.
				_GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected, "item_matches3");
				_GameSaveLoad.GameData().itemState.matches3.itemState = ItemState.Obtained;
                _GameSaveLoad.GameData().itemState.matches3.useFor = "NeedMatches";
                _GameSaveLoad.GameData().itemState.matches2.itemState = ItemState.Used1;
				_GameSaveLoad.Save();
				interfaceController.UsedItem(itemObj);
				// Input stays blocked until CandleAnimation reaches its end.
				UIManager.instance.blockInput = true;
				CustomCursor.HideCursor(true);
                // The popup whose blink is refreshed is the grandparent of the drop target.
                RefreshPopUpBlink(obj.transform.parent.parent.name);
				return;
			}
			else if (itemObj.name.ToLower() == "item_kitchenknife") {
				UIManager.instance.blockInput = true;
				HintSystem.RemoveThisHint("Scene 16,Sack,PopUp SackBasement");
				// SackOpen is shown fully transparent so that the fade below can bring it in. That
				// fade completes in FadingInSackOpenFinished, which leads on to HideSackNow, and
				// HideSackNow lifts the input block.
				GameObject.Find("SackOpen").GetComponent<UIButton>().Hide(false);
				GameObject.Find("SackOpen").GetComponent<UIButton>().SetColor(new Color(1, 1, 1, 0));
				GameObject.Find("AnimKnife").GetComponent<UIButton>().Hide(false);
				GameObject.Find("AnimKnife").GetComponent<Animation>().Play();
				sackOpen.Hide(false);
				// A 1.5-second fade that starts after a one-second delay, while the knife
				// animation plays.
				FadeSprite.Do(GameObject.Find("SackOpen").GetComponent<UIButton>(), EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 1.5f, 1, null, FadingInSackOpenFinished);
				FadeSprite.Do(sackOpen, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 1, 0, null, nullSprite);
				_GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected, "item_kitchenknife2");
				_GameSaveLoad.GameData().itemState.knife2.itemState = ItemState.Obtained;
                // The second knife is aimed at NeedCuttingBoard, the name HideSackNow also passes
                // to the inventory.
                _GameSaveLoad.GameData().itemState.knife2.useFor = "NeedCuttingBoard";
				_GameSaveLoad.GameData().itemState.knife.itemState = ItemState.Used1;
				_GameSaveLoad.Save();
				interfaceController.UsedItem(itemObj);
				CustomCursor.HideCursor(true);
				RefreshPopUpBlink(obj.transform.parent.parent.name);
				return;
			}
			else if (itemObj.name.ToLower() == "item_woodbucket") {
				UIManager.instance.blockInput = true;
				HintSystem.RemoveThisHint("Scene 16,SackOpen,PopUp SackBasement");
				animWoodBucket.Hide(false);
				animWoodBucket.GetComponent<Animation>().Play();
				// The filled bucket reaches the inventory through WaitAnimWoodBucketFinished about
				// four seconds later, and input stays blocked until then.
				StartCoroutine(WaitAnimWoodBucketFinished());
				_GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected, "item_woodbucketwithsand");
				_GameSaveLoad.GameData().itemState.woodBucket.itemState = ItemState.Used1;
				_GameSaveLoad.GameData().itemState.woodBucketWithSand.itemState = ItemState.Obtained;
                _GameSaveLoad.GameData().itemState.woodBucketWithSand.useFor = "NeedSand";
                _GameSaveLoad.Save();
				interfaceController.UsedItem(itemObj);
				CustomCursor.HideCursor(true);
				RefreshPopUpBlink(obj.transform.parent.parent.name);
				return;
			}
		}
		base.DropEvent(obj);
	}
	
	/// <summary>
	/// Ignores clicks while an item is being dragged. For the three items of this scene it saves
	/// the state and the target name the item fits; any other item reaches
	/// interfaceController.GetItem with an empty useFor. The clicked button is then hidden and the
	/// save is written.
	/// </summary>
	public override void GetItem (IUIObject obj) {
		if (interfaceController.objToDrag != null) {
			return;
		}
		base.GetItem(obj);
		UIButton objBtn = obj as UIButton;
		string useFor = string.Empty;
		if (obj.name == "woodbucket") {
			// This hint key has an empty popup part, and the room-level RefreshBlink is used here
			// rather than RefreshPopUpBlink.
			HintSystem.RemoveThisHint("Scene 16,woodbucket,");
			useFor = "SackOpen";
			_GameSaveLoad.GameData().itemState.woodBucket.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.woodBucket.useFor = useFor;
			RefreshBlink();
		}
		else if (obj.name == "wallscraper") {
			HintSystem.RemoveThisHint("Scene 16,wallscraper,PopUp SackBasement");
			useFor = "wall";
			_GameSaveLoad.GameData().itemState.wallscraper.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.wallscraper.useFor = useFor;
			RefreshPopUpBlink(obj.transform.parent.parent.name);
			GameObject.Find("item_wallscraper").GetComponent<UIButton>().Hide(true);
			// The sack popup holds two items to take. It is hidden and closed once the other item
			// is no longer Remained, so whichever item is taken last closes it.
			if (_GameSaveLoad.GameData().itemState.woodBucketWithSand.itemState != ItemState.Remained) {
				GameObject.Find("PopUp SackBasement").GetComponent<UIButton>().Hide(true);
				ClosePopUp();
			}
		}
		else if (obj.name == "woodbucketwithsand") {
			useFor = "NeedSand";
			_GameSaveLoad.GameData().itemState.woodBucketWithSand.itemState = ItemState.Obtained;
			_GameSaveLoad.GameData().itemState.woodBucketWithSand.useFor = useFor;
			RefreshPopUpBlink(obj.transform.parent.parent.name);
			// This is the branch WaitAnimWoodBucketFinished reaches, because the object it passes
			// is found by the name woodbucketwithsand. By then DropEvent has already saved the
			// bucket as Obtained.
			if (_GameSaveLoad.GameData().itemState.wallscraper.itemState != ItemState.Remained) {
				GameObject.Find("PopUp SackBasement").GetComponent<UIButton>().Hide(true);
				ClosePopUp();
			}
		}
		
		interfaceController.GetItem(objBtn, useFor);
		objBtn.Hide(true);
		_GameSaveLoad.Save();
	}
	
	public override void SetDelegate () {
		base.SetDelegate();
	}
	
	public override void RemoveDelegate () {
		base.RemoveDelegate();
	}
	
	public override void ShowPopUp (IUIObject obj) {
		base.ShowPopUp(obj);
	}
	
	public override void SetPopUpDelegate () {
		base.SetPopUpDelegate();
		// The open popup is identified by the grandparent of its first button, so popUpButton must
		// hold at least one entry.
		if (popUpButton[0].transform.parent.parent.name == "PopUp CandleBasement Manager") {
			for (int i = 0; i < popUpButton.Length; i++) {
				// Light and the match sprites start hidden; DropEvent and CandleAnimation show
				// them later.
				if (popUpButton[i].name == "Light") {
					popUpButton[i].Hide(true);
				} else if (popUpButton[i].name == "Matches Item") {
					popUpButton[i].Hide(true);
				} else if (popUpButton[i].name == "Matches Piece Item") {
					popUpButton[i].Hide(true);
				} else if (popUpButton[i].name == "NeedMatches") {
					popUpButton[i].GetComponent<BoxCollider>().enabled = true;
					// NeedMatches gets its collider enabled and sized to 284 by 500, and only then
					// starts taking hovers and drops.
					popUpButton[i].GetComponent<BoxCollider>().size = new Vector3(284, 500, 0);
					popUpButton[i].AddInputDelegate(CheckOverDropItem);
					popUpButton[i].AddValueChangedDelegate(CheckDropItem);
				}
			}
		} else if (popUpButton[0].transform.parent.parent.name == "PopUp SackBasement Manager") {
			for (int i = 0; i < popUpButton.Length; i++) {
				if (popUpButton[i].name == "AnimWoodBucket") {
					popUpButton[i].Hide(true);
				} else if (popUpButton[i].name == "AnimKnife") {
					popUpButton[i].Hide(true);
				} else if (popUpButton[i].name == "woodbucketwithsand") {
					popUpButton[i].Hide(true);
				} else if (popUpButton[i].name == "Sack") {
					// Sack and SackOpen exclude each other by knife state: before the knife is
					// used only Sack takes drops, and after that only SackOpen does.
					if (_GameSaveLoad.GameData().itemState.knife.itemState == ItemState.Used1) {
						popUpButton[i].Hide(true);
					} else {
						popUpButton[i].AddInputDelegate(CheckOverDropItem);
						popUpButton[i].AddValueChangedDelegate(CheckDropItem);
					}
				} else if (popUpButton[i].name == "SackOpen") {
					if (_GameSaveLoad.GameData().itemState.knife.itemState != ItemState.Used1) {
						popUpButton[i].Hide(true);
					} else {
						popUpButton[i].AddInputDelegate(CheckOverDropItem);
						popUpButton[i].AddValueChangedDelegate(CheckDropItem);
					}
				} else if (popUpButton[i].name == "wallscraper") {
					// The scraper is visible only while it is still to be collected.
					if (_GameSaveLoad.GameData().itemState.wallscraper.itemState != ItemState.Remained) {
						popUpButton[i].Hide(true);
					}
				}
			}
		}
	}
	
	public override void PopUpPanelFinish (UIPanelBase panel, EZTransition transision) {
		base.PopUpPanelFinish(panel, transision);
	}

	public override void RemovePopUpDelegate () {
		base.RemovePopUpDelegate();
		// Removes the delegates SetPopUpDelegate added, using the same knife tests, so each button
		// is unwired under the same condition it was wired.
		if (popUpButton[0].transform.parent.parent.name == "PopUp CandleBasement Manager") {
			for (int i = 0; i < popUpButton.Length; i++) {
				if (popUpButton[i].name == "NeedMatches") {
					// Disables the collider that SetPopUpDelegate enabled.
					popUpButton[i].GetComponent<BoxCollider>().enabled = false;
					popUpButton[i].RemoveInputDelegate(CheckOverDropItem);
					popUpButton[i].RemoveValueChangedDelegate(CheckDropItem);
				}
			}
		} else if (popUpButton[0].transform.parent.parent.name == "PopUp SackBasement Manager") {
			for (int i = 0; i < popUpButton.Length; i++) {
				if (popUpButton[i].name == "Sack") {
					if (_GameSaveLoad.GameData().itemState.knife.itemState != ItemState.Used1) {
						popUpButton[i].RemoveInputDelegate(CheckOverDropItem);
						popUpButton[i].RemoveValueChangedDelegate(CheckDropItem);
					}
				} else if (popUpButton[i].name == "SackOpen") {
					if (_GameSaveLoad.GameData().itemState.knife.itemState == ItemState.Used1) {
						popUpButton[i].RemoveInputDelegate(CheckOverDropItem);
						popUpButton[i].RemoveValueChangedDelegate(CheckDropItem);
					}
				}
			}
		}
	}
	
	public override void ClosePopUp () {
		base.ClosePopUp();
		
	}
	
	public override void ClickEvent (IUIObject obj) {
		base.ClickEvent(obj);
	}
	
	public override void LoadLevel (string name) {
		// The HOG scene calls CallHOG before it loads, and Bottom Location leads back to Scene 15;
		// any other name loads nothing.
		if (name == "HOG Basement") {
            CallHOG();
            loadName = "HOG Basement";
			Application.LoadLevel(loadName);
		}
		
		if (name == "Bottom Location") {
			loadName = "Scene 15";
			Application.LoadLevel(loadName);
		}
	}
	
	public override void PreventToNextLocation (IUIObject obj) {
		base.PreventToNextLocation(obj);
	}
	
	/// <summary>
	/// Runs when CandleAnimation ends. It hides the match sprites, restores the cursor and gives
	/// the player matches3: a copy of the prefab is made, passed to interfaceController.GetItem and
	/// destroyed right after. CheckCandleOn then lays out the lit room.
	/// </summary>
	private void CheckCandleOnNow () {
		for (int i = 0; i < popUpButton.Length; i++) {
			if (popUpButton[i].name == "Matches Item") {
				popUpButton[i].Hide(true);
			} else if (popUpButton[i].name == "Matches Piece Item") {
				popUpButton[i].Hide(true);
			}
		}
		CustomCursor.HideCursor(false);
		UIButton matchesObj = Instantiate(Resources.Load("Inventory Item/item_matches3", typeof(UIButton)), Vector3.zero, Quaternion.identity) as UIButton;
		matchesObj.name = "matches3";
		interfaceController.GetItem(matchesObj, "NeedMatches");
		// These repeat the states DropEvent already saved, and no Save call follows here.
		_GameSaveLoad.GameData().itemState.matches3.itemState = ItemState.Obtained;
        _GameSaveLoad.GameData().itemState.matches3.useFor = "NeedMatches";
		Destroy(matchesObj.gameObject);
		RefreshBlink();
		StartCoroutine(CheckCandleOn());
	}
	
	/// <summary>
	/// Second step of the knife chain. It hides the knife animation and runs a one-second fade on
	/// Sack, whose completion calls HideSackNow.
	/// </summary>
	private void FadingInSackOpenFinished (EZAnimation anim) {
		anim.nullifySprite();
		GameObject.Find("AnimKnife").GetComponent<UIButton>().Hide(true);
		FadeSprite.Do(GameObject.Find("Sack").GetComponent<UIButton>(), EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 1, 0, null, HideSackNow);
		sack.Hide(true);
	}
	
	/// <summary>
	/// Last step of the knife chain. It hides Sack, adds kitchenknife2 to the inventory through a
	/// temporary prefab copy, saves, and lifts the input block that DropEvent set.
	/// </summary>
	private void HideSackNow (EZAnimation anim) {
		GameObject.Find("Sack").GetComponent<UIButton>().Hide(true);
		UIButton itemObj = Instantiate(Resources.Load("Inventory Item/item_kitchenknife2", typeof(UIButton)), Vector3.zero, Quaternion.identity) as UIButton;
		itemObj.name = "kitchenknife2";
		interfaceController.GetItem(itemObj, "NeedCuttingBoard");
		_GameSaveLoad.GameData().itemState.knife2.itemState = ItemState.Obtained;
        _GameSaveLoad.GameData().itemState.knife2.useFor = "NeedCuttingBoard";
        _GameSaveLoad.Save();
		Destroy(itemObj.gameObject);
		anim.nullifySprite();
		CustomCursor.HideCursor(false);
		UIManager.instance.blockInput = false;
		// SetPopUpDelegate only wires SackOpen when the popup opens after the knife was used, so
		// it has to be wired here for the popup that is already open, and Sack unwired, as
		// RemovePopUpDelegate no longer will.
		GameObject.Find("Sack").GetComponent<UIButton>().RemoveInputDelegate(CheckOverDropItem);
		GameObject.Find("Sack").GetComponent<UIButton>().RemoveValueChangedDelegate(CheckDropItem);
		GameObject.Find("SackOpen").GetComponent<UIButton>().AddInputDelegate(CheckOverDropItem);
		GameObject.Find("SackOpen").GetComponent<UIButton>().AddValueChangedDelegate(CheckDropItem);
	}
	
	/// <summary>
	/// Timed lighting sequence of about eight seconds. Particles 0, 1 and 2 start at 0, 1 and 3
	/// seconds. At 4 seconds the bucket and the scraper fade in over two seconds, along with
	/// particle 3. At 6 the lit candle fades in with particle 4. At 8 every match particle switches
	/// off and the candle particles switch on.
	/// </summary>
	private IEnumerator CandleAnimation () {
		matches.Hide(false);
		matches.GetComponent<Animation>().Play();
		matchesPar[0].gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(1);
		matchesPar[1].gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(2);
		matchesPar[2].gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(1);
		GameObject.Find("woodbucket").GetComponent<UIButton>().Hide(false);
		GameObject.Find("item_wallscraper").GetComponent<UIButton>().Hide(false);
		FadeSprite.Do(GameObject.Find("woodbucket").GetComponent<UIButton>(), EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 2, 0, null, nullSprite);
		FadeSprite.Do(GameObject.Find("item_wallscraper").GetComponent<UIButton>(), EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 2, 0, null, nullSprite);
		matchesPar[3].gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(2);
		lightCandle.Hide(false);
		FadeSprite.Do(lightCandle, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 1, 0, null, nullSprite);
		matchesPar[4].gameObject.SetActiveRecursively(true);
		yield return new WaitForSeconds(2);
		for (int i = 0; i < matchesPar.Length; i++) {
			matchesPar[i].SetActiveRecursively(false);
		}
		for (int i = 0; i < candlePar.Length; i++) {
			candlePar[i].SetActiveRecursively(true);
		}
		matches.Hide(true);
		// The popup is closed and the input block lifted before CheckCandleOnNow rebuilds the
		// room.
		ClosePopUp();
		UIManager.instance.blockInput = false;
		CheckCandleOnNow();
	}
	
	/// <summary>
	/// Rebuilds the room from the saved states once the frame ends. When lit (matches2 Used1) it
	/// sets a full-screen 1024 by 768 background collider, hides the overlay and the candle popup,
	/// and shows the sack popup while either sack item is still Remained. It also shows any items
	/// not yet taken and the right sack sprite. When dark, the background collider is shrunk to
	/// zero size.
	/// </summary>
	private IEnumerator CheckCandleOn () {
		yield return new WaitForEndOfFrame();
		if (_GameSaveLoad.GameData().itemState.matches2.itemState == ItemState.Used1) {
			background.GetComponent<BoxCollider>().enabled = true;
			background.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 0);
			GameObject.Find("BackgroundOff").GetComponent<UIButton>().Hide(true);
			GameObject.Find("PopUp CandleBasement").GetComponent<UIButton>().Hide(true);
			// Example: with the sand bucket Obtained and the scraper Remained, the first two tests
			// fail, so the else branch shows the popup.
			if (_GameSaveLoad.GameData().itemState.woodBucketWithSand.itemState == ItemState.Remained) {
				GameObject.Find("PopUp SackBasement").GetComponent<UIButton>().Hide(false);
				GameObject.Find("PopUp SackBasement").GetComponent<BoxCollider>().enabled = true;
				GameObject.Find("PopUp SackBasement").GetComponent<BoxCollider>().size = new Vector3(100, 200, 0);
			} else if (_GameSaveLoad.GameData().itemState.wallscraper.itemState != ItemState.Remained) {
				GameObject.Find("PopUp SackBasement").GetComponent<UIButton>().Hide(true);
			} else {
				GameObject.Find("PopUp SackBasement").GetComponent<UIButton>().Hide(false);
				GameObject.Find("PopUp SackBasement").GetComponent<BoxCollider>().enabled = true;
				GameObject.Find("PopUp SackBasement").GetComponent<BoxCollider>().size = new Vector3(100, 200, 0);
			}
			if (_GameSaveLoad.GameData().itemState.woodBucket.itemState == ItemState.Remained) {
				GameObject.Find("woodbucket").GetComponent<UIButton>().Hide(false);
			}
			if (_GameSaveLoad.GameData().itemState.wallscraper.itemState == ItemState.Remained) {
				GameObject.Find("item_wallscraper").GetComponent<UIButton>().Hide(false);
			}
			// Exactly one of the two sack sprites is shown: the closed one until the knife is
			// used, then the open one.
			if (_GameSaveLoad.GameData().itemState.knife.itemState != ItemState.Used1) {
				sack.Hide(false);
			} else {
				sackOpen.Hide(false);
			}
			for (int i = 0; i < candlePar.Length; i++) {
				candlePar[i].SetActiveRecursively(true);
			}
			// The HOG spot opens while bugspray is Remained, or once the door knob is used and the
			// iron brush is Remained; otherwise this code leaves it as it is.
			if (_GameSaveLoad.GameData().itemState.bugspray.itemState == ItemState.Remained) {
				hogBasement.Hide(false);
				hogBasement.GetComponent<BoxCollider>().enabled = true;
				hogBasement.SetInputDelegate(ChangeCursor);
				hogBasement.SetValueChangedDelegate(CheckDropItem);
                ShowParticleHOGSparkle(true);
			} else if (_GameSaveLoad.GameData().itemState.doorKnob.itemState == ItemState.Used1
				&& _GameSaveLoad.GameData().itemState.ironbrush.itemState == ItemState.Remained) {
				hogBasement.Hide(false);
				hogBasement.GetComponent<BoxCollider>().enabled = true;
				hogBasement.SetInputDelegate(ChangeCursor);
				hogBasement.SetValueChangedDelegate(CheckDropItem);
                ShowParticleHOGSparkle(true);
			}
		} else {
			background.GetComponent<BoxCollider>().size = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Waits two seconds for the bucket animation, fades in the filled bucket over half a second
	/// and waits two more seconds. It then hides both sprites and restores the cursor and input.
	/// Last, GetItem collects the filled bucket through its woodbucketwithsand branch, which also
	/// closes the popup if the scraper was already taken.
	/// </summary>
	private IEnumerator WaitAnimWoodBucketFinished () {
		yield return new WaitForSeconds(2);
		woodBucketWithSand.Hide(false);
		FadeSprite.Do(woodBucketWithSand, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 0.5f, 0, null, nullSprite);	
		yield return new WaitForSeconds(2);
		animWoodBucket.Hide(true);
		woodBucketWithSand.Hide(true);
		CustomCursor.HideCursor(false);
		UIManager.instance.blockInput = false;
		GetItem(woodBucketWithSand);
	}	
}
