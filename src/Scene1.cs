/*
 * Runs the first car scene. On a first visit, PreviousScene starts a blurred wake-up, and
 * EnableInput then hands control to a repeating WaitForStaticComment poll that plays four dialogue
 * lines before unlocking the controls and saving. While that runs, LateUpdate sways the
 * double-vision effect using a small state machine in urutDizzy. Later, the hand and paper buttons
 * reveal and collect the paper. Dropping the cutter on the seatbelt calls DropEvent, which sets
 * scene1Completed and starts SetFrameAnim. SetFrameAnim closes the popup, and RemovePopUpDelegate
 * then grabs the screen and loads "Scene 2".
 */
using UnityEngine;
using System.Collections;

public class Scene1 : SceneBase {
	public GameObject eye;
	
	/// <summary>
	/// Set only by a successful cutter drop in DropEvent; RemovePopUpDelegate reads it to decide
	/// whether closing the popup leaves the scene.
	/// </summary>
	protected bool scene1Completed;
	/// <summary>
	/// Name of the popup button holding the cutting animation; SetPopUpDelegate keeps it hidden,
	/// and DropEvent shows and plays it.
	/// </summary>
	protected string animCutterName = "AnimCutter";
	protected UIButtonMaxi animSeatbelt;    
    /// <summary>
    /// Counts the dialogue lines started by WaitForStaticComment, from 0 up to 4.
    /// </summary>
    protected int staticCommentCount;
    protected AsyncOperation loadingScene;
    protected CC_DoubleVision dizzyEffect;
    /// <summary>
    /// urutDizzy is the LateUpdate state: 0 idle, 50 starting, 60 picking a target, 70 easing
    /// toward it, 80 easing back to zero. randArah decides how many axes get a new target.
    /// </summary>
    protected int urutDizzy, randArah;
    /// <summary>
    /// Real time at which the current target was picked, so state 70 can hold it for one second.
    /// </summary>
    protected float getTimer;
    protected Vector2 randDisplace;

    public Scene1():base()
    {
    }    

    public override void SetGameMode () {
        base.SetGameMode();
    }

    /// <summary>
    /// Checks for a first visit by testing whether the saved lastScene is empty;
    /// WaitForStaticComment fills lastScene at the end of the intro, so later visits skip it.
    /// </summary>
    public override void PreviousScene () {
    	GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 1";
        if (_GameSaveLoad.GameData().lastScene == string.Empty) {
            this.pauseHint = true;
            this.eye.gameObject.active = true;
            this.mainCam.GetComponent<Animation>().Play();

            mainCam.GetComponent<BlurEffect>().iterations = 2;
            mainCam.GetComponent<BlurEffect>().enabled = true;
            mainCam.GetComponent<EdgeDetectEffectNormals>().enabled = true;
             
            // The controls stay disabled and input stays locked until the last dialogue step in
            // WaitForStaticComment turns them back on.
            nextLocation[0].controlIsEnabled = false;
            popUp[0].controlIsEnabled = false;
            // Close hand button
            GameObject.Find ("Close Hand").GetComponent<UIButton>().controlIsEnabled = false;
            for(int i = 0; i < clickUnusedEvent.Length ; i++) {                
                clickUnusedEvent[i].controlIsEnabled = false;
            }
            UIManager.instance.LockInput();
             
            StartCoroutine(EnableInput());
        }

        if(_GameSaveLoad.GameData().lastScene != string.Empty) {
            // Tutorial "N" is tracked by tutoDone[N-1], so this shows tutorial 12 when it has not
            // been seen yet.
            if(!_GameSaveLoad.GameData().tutoDone[11]) {
                CallTutorial("12");
            }
        }
        // If the paper was already taken, the hand is shown open and no pickup handlers are
        // attached.
        if (_GameSaveLoad.GameData().triggerPaperScene1 == true) {            
            GameObject.Find ("Paper Close").GetComponent<UIButton>().Hide(true);                
            GameObject.Find ("Open Hand").GetComponent<UIButton>().Hide(false);                
        } else {            
            // Close hand listener
            GameObject.Find ("Close Hand").GetComponent<UIButton>().SetInputDelegate(ChangeCursor);
            GameObject.Find ("Close Hand").GetComponent<UIButton>().SetValueChangedDelegate(this.CheckDropItem);
            // Paper open listener
            GameObject.Find ("Paper Open").GetComponent<UIButton>().SetInputDelegate(ChangeCursor);
            GameObject.Find ("Paper Open").GetComponent<UIButton>().SetValueChangedDelegate(this.CheckDropItem);

        }

        dizzyEffect = GameObject.Find("User Interface/Main Camera").GetComponent<CC_DoubleVision>();

    }

    public override System.Collections.IEnumerator LoadAllSound() {
        yield return null;
    }

    /// <summary>
    /// Sets the cursor shape for the hovered object. It offers the matching tutorial only once
    /// tutorial 12 is done, no tutorial is running (sequenceTutorial is 0), and that tutorial is
    /// not yet done.
    /// </summary>
    public override void SetCursorOrShowTextMode( string name ) {
        if (name == "Left Location") {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.left;
            showText.ShowTextBox("driver_seat");
            if(_GameSaveLoad.GameData().tutoDone[11] && sequenceTutorial == 0 && !_GameSaveLoad.GameData().tutoDone[8]) {
                CallTutorial("9");
            }
        }
        if ((name == "Close Hand") || (name == "Paper Open")) {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.item;
            if(_GameSaveLoad.GameData().tutoDone[11] && sequenceTutorial == 0 && !_GameSaveLoad.GameData().tutoDone[4]) {
                CallTutorial("5");
            }
        }
        if (name == "PopUp Seatbelt") {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.zoom;
            if(_GameSaveLoad.GameData().tutoDone[11] && sequenceTutorial == 0 && !_GameSaveLoad.GameData().tutoDone[10]) {
                CallTutorial("11");
            }
        }

        if (name == "Prevent PopUp Click") {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
        }

    }

    // Drop event
    public override void  CheckDropItem (IUIObject obj) {
        // A seatbelt drop goes to DropEvent only while an item is being dragged; a plain click
        // shows a comment instead.
        if (obj.name == "Seatbelt")
        {
            if (interfaceController.objToDrag != null) {
                DropEvent((UIButton)obj);
            } else {
                showComment.ShowComment("seatbelt_without_cutter");
            }
        } else if (obj.name == "Paper Open") {
            // The handlers are removed first so the paper cannot be collected twice during its
            // fade.
            GameObject.Find ("Paper Open").GetComponent<UIButton>().RemoveInputDelegate(ChangeCursor);
            GameObject.Find ("Paper Open").GetComponent<UIButton>().RemoveValueChangedDelegate(this.CheckDropItem);
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
            
            interfaceController.UpdateJournal(1);
            _GameSaveLoad.GameData().triggerPaperScene1 = true;
            
			// Fades the paper to alpha 0 over 0.5 seconds; FadePaperFinished then hides the
			// button.
			FadeSprite.Do((UIButton)obj, EZAnimation.ANIM_MODE.To, new Color(1,1,1,0.0f), EZAnimation.linear, 0.5f, 0.0f, null, FadePaperFinished);
            interfaceController.PlaySFX("S1_GetPaper");

        } else if (obj.name == "Close Hand") {
            // Performing the action that tutorial 5 describes dismisses it through its OK button.
            if (sequenceTutorial == 5) {
                CheckTutoButton(GameObject.Find ("OK5").GetComponent<UIButton>());
            }            
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
            GameObject.Find ("Close Hand").GetComponent<UIButton>().RemoveInputDelegate(ChangeCursor);
            GameObject.Find ("Close Hand").GetComponent<UIButton>().RemoveValueChangedDelegate(this.CheckDropItem);
            // Turning off the collider stops further clicks on the closed hand. Paper Open, shown
            // next, keeps the handlers set in PreviousScene.
            obj.gameObject.GetComponent<BoxCollider>().enabled = false;
            obj.gameObject.GetComponent<UIButton>().RemoveInputDelegate(ChangeCursor);
            obj.gameObject.GetComponent<UIButton>().RemoveValueChangedDelegate(CheckDropItem);

            GameObject.Find ("Paper Close").GetComponent<UIButton>().Hide(true);                
            GameObject.Find ("Paper Open").GetComponent<UIButton>().Hide(false);                
            GameObject.Find ("Open Hand").GetComponent<UIButton>().Hide(false);                
        }
    }

    /// <summary>
    /// A drop succeeds only when the target's name equals the dragged item's Data string and the
    /// dragged item is item_cutter, compared case-insensitively. Anything else goes to the base
    /// handling.
    /// </summary>
    public override void DropEvent(UIButton obj) {
        string targetName = string.Empty;
        UIButton dragObj = null;
        targetName = interfaceController.objToDrag.Data as string;
        dragObj = interfaceController.objToDrag;
        if (obj.name == targetName  && dragObj.name.ToLower() == "item_cutter") {
            if (sequenceTutorial == 4) {
                CheckTutoButton(GameObject.Find ("OK4").GetComponent<UIButton>());
            }
            animSeatbelt = GameObject.Find ("Seatbelt").GetComponent<UIButton>() as UIButtonMaxi;
            // Input stays blocked until SetFrameAnim finishes the animation and unblocks it.
            UIManager.instance.blockInput = true;
            //disable hint
            HintSystem.RemoveThisHint("Scene 1,Seatbelt,PopUp Seatbelt");

            for(int i = 0; i < popUpButton.Length; i++) {
                if(popUpButton[i].name == animCutterName) {
                    popUpButton[i].Hide(false);
                    popUpButton[i].GetComponent<Animation>().playAutomatically = true;
                    popUpButton[i].GetComponent<Animation>().Play();
                    StartCoroutine(SetFrameAnim());
                }
                else if(popUpButton[i].name == "Seatbelt") {
                    popUpButton[i].Hide(false);
                }
            }
            
            _GameSaveLoad.GameData().itemState.cutter.itemState = ItemState.Used1;
            _GameSaveLoad.GameData().itemState.cutter.useFor = "leatherseat";
            
            // Drop cutter
            interfaceController.UsedItem( dragObj, _GameSaveLoad.GameData().itemState.cutter.useFor );
            CustomCursor.HideCursor(true);
            _GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected, "item_cutter");
            // Saves before the cutter animation plays, so the used cutter and its inventory change
            // are already stored.
            _GameSaveLoad.Save(); //save dulu sebelum anim cutter
            
            // Setting this makes the next RemovePopUpDelegate move on to Scene 2.
            scene1Completed = true;
			CancelInvokePopUpBlink();
        }
        else
        {
            base.DropEvent(obj);
        }
    }
    
    public override void SetDelegate () {
        base.SetDelegate();
    }

    public override void RemoveDelegate () {
        base.RemoveDelegate();
    }
    
    public override void ShowPopUp(IUIObject obj)
    {
        base.ShowPopUp(obj);
        if (sequenceTutorial == 11) {
            CheckTutoButton(GameObject.Find ("OK11").GetComponent<UIButton>());
        }
    }
    
    /// <summary>
    /// Shows every popup button except the cutter animation. The seatbelt is kept in animSeatbelt
    /// and gets the hover and drop handlers that route drops to CheckDropItem.
    /// </summary>
    public override void SetPopUpDelegate()
    {
        for(int i = 0; i < popUpButton.Length; i++) {
            if(popUpButton[i].name != "Seatbelt") {
                if(popUpButton[i].name != animCutterName) {
                    popUpButton[i].Hide(false);
                }
            }
            else {
                popUpButton[i].Hide(false);
                animSeatbelt = popUpButton[i] as UIButtonMaxi;
                animSeatbelt.SetInputDelegate(CheckOverDropItem);
                animSeatbelt.SetValueChangedDelegate(CheckDropItem);
            }
        }
    }

    public override void PopUpPanelFinish(UIPanelBase panel, EZTransition transision) {
        base.PopUpPanelFinish(panel, transision);
        // Brings the seatbelt collider back to 436 by 226; RemovePopUpDelegate shrinks it to zero
        // so the seatbelt cannot be hit while the popup is closed.
        GameObject.Find("Seatbelt").GetComponent<BoxCollider>().size = new Vector3(436, 226, 0);

        // Offers tutorial 4 once the cutter's state is anything other than Remained and tutorial
        // 12 is done.
        if(_GameSaveLoad.GameData().itemState.cutter.itemState != ItemState.Remained &&
            _GameSaveLoad.GameData().tutoDone[11] && !_GameSaveLoad.GameData().tutoDone[3]) {
            CallTutorial("4");
        }
    }
    
    public override void RemovePopUpDelegate()
    {
        base.RemovePopUpDelegate();
        if (sequenceTutorial == 4) {
            CheckTutoButton(GameObject.Find ("OK4").GetComponent<UIButton>());
        }
        for(int i = 0; i < popUpButton.Length; i++) {
            if(popUpButton[i].name == "Seatbelt") {
                popUpButton[i].RemoveInputDelegate(CheckOverDropItem);
                popUpButton[i].RemoveValueChangedDelegate(CheckDropItem);
                popUpButton[i].GetComponent<BoxCollider>().size = new Vector3(0, 0, 0);
            }
        }
        
        // After a completed drop, closing the popup restores the cursor, marks this object's
        // grandparent as the scene to destroy, and starts loading Scene 2 from a grabbed render
        // texture.
        if(scene1Completed) {
            CustomCursor.HideCursor(false);
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
            destroyScene = gameObject.transform.parent.parent.gameObject;
            interfaceController.screenGrabCam.enabled = true;
            showText.HideTextBox(true);
            StartCoroutine(GrabAndLoadRenderTexture("Scene 2"));
        }
    }
    
    public override void ClosePopUp()
    {
        base.ClosePopUp();
    }
    
    /// <summary>
    /// The base click handling runs first, then the door and hand get their static comments.
    /// </summary>
    public override void ClickEvent( IUIObject obj )
    {
        base.ClickEvent(obj);
        if (obj.name == "Locked Door") {
            showStaticComment.ShowStaticComment("door_handle");
        } else if (obj.name == "Wounded Hand") {
            showStaticComment.ShowStaticComment("wounds");
        }
    }
    
    /// <summary>
    /// load level
    /// </summary>
    /// <param name="name">name of world</param>
    public override void LoadLevel(string name)
    {
        // Leaving through the next location dismisses tutorial 9 if it is showing.
        if (sequenceTutorial == 9) {
            CheckTutoButton(GameObject.Find ("OK9").GetComponent<UIButton>());
        }
        
        // Always loads "Scene 2", whatever name is passed in.
        loadName = "Scene 2";
        Application.LoadLevel(loadName);
    }
    public override void PreventToNextLocation(IUIObject obj) {
        base.PreventToNextLocation(obj);
    }
    
	private void FadePaperFinished(EZAnimation anim) {
   		(anim.GetSubject() as UIButton).Hide(true);
		anim.nullifySprite();
	}

    /// <summary>
    /// Called again and again by InvokeRepeating, and does nothing until the current static comment
    /// reports isDone. Each step starts the next line and restarts the repeat. For example, a line
    /// shown at time t is checked at t+0.5, t+1.5, and so on.
    /// </summary>
    private void WaitForStaticComment() {
        if (interfaceController.showStaticComment.isDone == true) {
            if (staticCommentCount == 0) {
                staticCommentCount = 1;
                showStaticComment.ShowStaticComment("jessica_1_1", false, true);
                CancelInvoke("WaitForStaticComment");
                InvokeRepeating("WaitForStaticComment",0.5f,1.0f);
            }
            else if (staticCommentCount == 1) {
                staticCommentCount = 2;
                showStaticComment.ShowStaticComment("jessica_1_2", false, true);
                CancelInvoke("WaitForStaticComment");
                InvokeRepeating("WaitForStaticComment",0.5f,1.0f);
            }
            else if (staticCommentCount == 2) {
                staticCommentCount = 3;
                showStaticComment.ShowStaticComment("jessica_1_3", false, true);
                CancelInvoke("WaitForStaticComment");
                InvokeRepeating("WaitForStaticComment",0.5f,1.0f);
            }
            else if (staticCommentCount == 3) {
                // The fourth line sets urutDizzy to 80, so LateUpdate starts easing the sway back
                // to zero while the line plays.
                urutDizzy = 80;
                staticCommentCount = 4;
                showStaticComment.ShowStaticComment("jessica_1_4", false, true);
                CancelInvoke("WaitForStaticComment");
                InvokeRepeating("WaitForStaticComment",0.5f,1.0f);
            }
            else if (staticCommentCount == 4) {
                interfaceController.UpdateJournal(0);
                // Resets the sway directly and sets the state to 0, whether or not state 80 has
                // reached zero yet.
                dizzyEffect.displace = Vector2.zero;
                dizzyEffect.enabled = false;
                urutDizzy = 0;

                nextLocation[0].controlIsEnabled = true;
                popUp[0].controlIsEnabled = true;
                // Close hand button
                GameObject.Find ("Close Hand").GetComponent<UIButton>().controlIsEnabled = true;
                for(int i = 0; i < clickUnusedEvent.Length ; i++) {                
                    clickUnusedEvent[i].controlIsEnabled = true;
                }
                
                CancelInvoke("WaitForStaticComment");
                interfaceController.SetObjective("Task1");
                interfaceController.SetObjective("Task2");

                // Stores "Scene 1", set at the start of PreviousScene, as lastScene and saves, so
                // the next visit skips the intro.
                _GameSaveLoad.GameData().lastScene = GlobalDefines.Instance.PREVIOUS_SCENE;
                _GameSaveLoad.Save();
                CustomCursor.HideCursor(false);
                UIManager.instance.UnlockInput();                
                
                CallTutorial("12");
            }
        }
    }

    /// <summary>
    /// The intro takes five seconds: the cursor is hidden after one second, and after four more the
    /// blur and edge effects end and double vision begins.
    /// </summary>
    private IEnumerator EnableInput() {
        //init to reset counter
        urutDizzy = 50;
        yield return new WaitForSeconds(1f);
        CustomCursor.HideCursor(true);
        yield return new WaitForSeconds(4f);                            
        GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
        mainCam.GetComponent<BlurEffect>().enabled = false;
        mainCam.GetComponent<EdgeDetectEffectNormals>().enabled = false;
		dizzyEffect.enabled = true;
		// The first dialogue check comes 0.5 seconds later, then once every second.
		InvokeRepeating("WaitForStaticComment", 0.5f, 1.0f);
	}

	/// <summary>
	/// Steps the seatbelt through frames 1 to 4, 3.25 seconds in all, in time with the cutter
	/// animation. It then fades in the open seatbelt and runs a temporary cutter instance through
	/// GetItem with "leatherseat" before destroying it.
	/// </summary>
	private IEnumerator SetFrameAnim() {
		yield return new WaitForSeconds(1.6f);
		animSeatbelt.gotoAndStop(1);
		yield return new WaitForSeconds(0.15f);
		animSeatbelt.gotoAndStop(2);
		yield return new WaitForSeconds(1.2f);
		animSeatbelt.gotoAndStop(3);
		yield return new WaitForSeconds(0.3f);
		animSeatbelt.gotoAndStop(4);
		GameObject.Find("Seatbelt Open").GetComponent<UIButton>().Hide(false);
		FadeSprite.Do(GameObject.Find("Seatbelt Open").GetComponent<UIButton>(), EZAnimation.ANIM_MODE.By, new Color(1,1,1,0.0f), new Color(1,1,1,1.0f), EZAnimation.linear, 0.5f, 0.0f, null, nullSprite);
		UIButton item_cutter = Object.Instantiate(Resources.Load("Inventory Item/item_cutter", typeof(UIButton)),Vector3.zero, Quaternion.identity) as UIButton;
		item_cutter.name = "cutter"; 
		interfaceController.GetItem(item_cutter, "leatherseat");
		
		Destroy(item_cutter.gameObject);
		yield return new WaitForSeconds(1f);
		// Unblocks input one second after the last frame, then closes the popup, which leads to
		// RemovePopUpDelegate and the move to Scene 2.
		UIManager.instance.blockInput = false;
		GameObject.Find("PopUp Seatbelt").GetComponent<UIButton>().Hide(true);
		
		this.ClosePopUp();            
	}

private void LateUpdate() {
	// Runs once per frame and only in the states listed below; state 0 leaves the effect alone.
	switch (urutDizzy) {
	case 0:
		break;
	case 50:
		// State 50 waits one frame and then moves to target picking.
		urutDizzy = 60;
		break;
	case 60:
		// Random.Range with integer bounds excludes 3, so randArah is 0, 1 or 2. With 0, the
		// previous target is kept; with 1, only x changes; with 2, both x and y change.
		randArah = Random.Range(0, 3);
		if (randArah > 0) {
			// The new value has the opposite sign to the current displacement, so the sway
			// alternates sides. For example, at x = 0.3 the new target lies between -0.8 and -0.1.
			if (dizzyEffect.displace.x <= 0.0f) {
				randDisplace.x = Random.Range(0.1f, 0.8f);
			} else {
				randDisplace.x = -Random.Range(0.1f, 0.8f);
			}
			randArah--;
		}
		if (randArah > 0) {
			if (dizzyEffect.displace.y <= 0.0f) {
				randDisplace.y = Random.Range(0.1f, 0.8f);
			} else {
				randDisplace.y = -Random.Range(0.1f, 0.8f);
			}
			randArah--;
		}
		getTimer = Time.realtimeSinceStartup;
		urutDizzy = 70;
		break;
	case 70:
		// Each frame moves 0.8 times deltaTime of the remaining gap. At 60 fps that is about 1.3
		// percent, so the target is only partly reached before a new one is picked.
		dizzyEffect.displace = Vector2.Lerp(dizzyEffect.displace, randDisplace, 0.8f * Time.deltaTime);
		// Uses real time, so the one-second hold does not depend on timeScale.
		if (Time.realtimeSinceStartup - getTimer >= 1.0f) {
			urutDizzy = 60;
		}
		break;
	case 80:
		dizzyEffect.displace = Vector2.Lerp(dizzyEffect.displace, Vector2.zero, 0.8f * Time.deltaTime);
		// Turns the effect off and returns to idle once both components are exactly zero.
		if ((dizzyEffect.displace.x == 0.0f) && (dizzyEffect.displace.y == 0.0f)) {
			dizzyEffect.enabled = false;
			urutDizzy = 0;
		}
		break;
	}
}    
}
