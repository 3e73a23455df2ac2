/*
 * Runs one point-and-click scene: it restores the scene from saved item states, reacts to clicks
 * and item drops, and drives the cutscene on the first visit. SetDelegate runs first: it rebuilds
 * visuals and colliders from _GameSaveLoad, wires input delegates, then starts WaitEndOfFrame. On
 * a first visit, that method chains WaitGhostAWhile, DisableAnnie and WaitAWhileForZoomOut, and
 * these set the shared `sequence` field that Update reads to zoom the camera in (400) and back out
 * (500). Dropping the cutter, the wrench rag result and then the leather seat on their targets
 * unlocks Up Location, and LoadLevel then loads Scene 4.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic; 

public class Scene3 : SceneBase 
{

    /// <summary>
    /// At runtime this object is renamed to "brokenRearGlass", so click and drop handling matches
    /// it by that name once the glass is broken.
    /// </summary>
    public UIButtonMaxi rearGlass;
    public UIButton leatherSeat;
    public UIButtonMaxi animLeatherSeat;
    public UIButton animCutter;
    /// <summary>
    /// Active only while SetFrameAnimRearGlass steps the glass through its breaking frames.
    /// </summary>
    public GameObject kacaParticle;
    public UIButton animWrenchRag;
    public PackedSprite annie;
    /// <summary>
    /// Kept inactive during the first-visit cutscene and activated about 1.2 s after the ghost
    /// animation ends.
    /// </summary>
    public GameObject eventObj;


    #region OVERRIDE METHOD SCENE BASE


    public override void SetGameMode()
    {  
        base.SetGameMode();
    }
    
    public override void PreviousScene()
    {
        // The next scene can read this value to know where the player came from.
        GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 3";
        
        // The first-visit cutscene is still pending, so this object stays hidden until
        // WaitAWhileForZoomOut turns it back on.
        if(_GameSaveLoad.GameData().firstTimeScene3)
            eventObj.SetActiveRecursively(false); 
    }
    
    public override void SetCursorOrShowTextMode(string name)
    {
        // Hovering over an exit sets the cursor arrow and shows that exit's hover text; any other
        // name changes nothing.
        if(name == "Up Location")
        {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.up;
            showText.ShowTextBox("Collision"); 
        } 
        else if(name == "Bottom Location")
        {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;  
            showText.ShowTextBox("driver_seat");  
        }
    }
    
    public override void CheckDropItem(IUIObject obj)
    {
        // A dragged item takes priority, so a release over an object is handled as a drop rather
        // than as a click.
        if(interfaceController.objToDrag != null)
        { 
            DropEvent(obj as UIButton); 
        }
        else if(obj.name == "leatherseat")
        {
            // The comment is shown only while the seat is on frame 0, its uncut state; which
            // comment appears depends on whether the wrench rag has already been used on the
            // glass.
            if((obj as UIButtonMaxi).GetCurrentFrame() == 0)
            { 
                if(_GameSaveLoad.GameData().itemState.wrenchRag.itemState == ItemState.Used1)
                    showComment.ShowComment("leatherseat_cutter");
                else
                    showComment.ShowComment("leatherseat_without_cutter");
                        
            }
        } 
        else if(obj.name == "Rear Glass")
        {
            showComment.ShowComment("rear_glass_without_wrench_rag");
            interfaceController.UpdateJournal(2);
        }
        else if(obj.name == "brokenRearGlass")
        {
            // The broken glass comments only until the leather seat has been placed on it.
            if(_GameSaveLoad.GameData().itemState.leatherSeat.itemState != ItemState.Used1)
                showComment.ShowComment("broken_glass_without_leatherseat");
        }
    }
 
    public override void DropEvent(UIButton obj)
    {
        string dataObj = string.Empty;
        UIButton dragObj = null;
        
        // The dragged item's Data string names the object it belongs on, so a drop counts only
        // when that name equals the target's name; any other drop goes to the base handler.
        dataObj = interfaceController.objToDrag.Data as string;
        dragObj = interfaceController.objToDrag; 
            
        if(dataObj == obj.name)
        {
            if(dragObj.name.ToLower() == "item_cutter")
            {
                HintSystem.RemoveThisHint("Scene 3,leatherseat,");
            
                // Input stays locked through the cutter animation and the seat animation started
                // 4.5 s later, until EnableInput unlocks it.
                UIManager.instance.LockInput();
                animCutter.Hide(false);
                animCutter.GetComponent<Animation>().playAutomatically = true;
                animCutter.GetComponent<Animation>().Play(); 
                
                // The seat is recorded as obtained and bound to "brokenRearGlass", and the cutter
                // moves to Used2, which SetDelegate later reads to show the seat already cut
                // (frame 3).
                _GameSaveLoad.GameData().itemState.leatherSeat.itemState = ItemState.Obtained;
                _GameSaveLoad.GameData().itemState.leatherSeat.useFor = "brokenRearGlass";  
                _GameSaveLoad.GameData().itemCollected = Module.AddItem(_GameSaveLoad.GameData().itemCollected, "item_leatherseat");
                StartCoroutine(SetFrameAnimLeatherSeat());
                
                _GameSaveLoad.GameData().itemState.cutter.itemState = ItemState.Used2;
                _GameSaveLoad.Save();
                interfaceController.UsedItem(dragObj);
                CustomCursor.HideCursor(true);
                  
                // Unhooking both delegates means the cut seat no longer reacts to hovers, clicks
                // or drops.
                animLeatherSeat.RemoveInputDelegate(CheckOverDropItem);
                animLeatherSeat.RemoveValueChangedDelegate(CheckDropItem); 
 
                RefreshBlink();
            }
            else if(dragObj.name.ToLower() == "item_wrench_rag_result")
            {
                HintSystem.RemoveThisHint("Scene 3,Rear Glass,");
            
                // Input stays blocked until HideAnimWrenchRag runs, about 4.16 s later (1.83 +
                // 0.92 + 0.91 + 0.5 s of waits in SetFrameAnimRearGlass).
                UIManager.instance.blockInput = true;
                animWrenchRag.Hide(false);
                animWrenchRag.GetComponent<Animation>().playAutomatically = true;
                animWrenchRag.GetComponent<Animation>().Play();  
                StartCoroutine(SetFrameAnimRearGlass());
        
                // Used1 on the wrench rag is the flag that SetDelegate uses to rebuild the broken
                // glass on later loads.
                _GameSaveLoad.GameData().itemState.wrenchRag.itemState = ItemState.Used1; 
                interfaceController.UsedItem(dragObj);
                CustomCursor.HideCursor(true);
                   
                RefreshBlink();
            }    
            else if(dragObj.name.ToLower() == "item_leatherseat")
            {
                HintSystem.RemoveThisHint("Scene 3,brokenRearGlass,");
                
                interfaceController.PlaySFX("S3_UseLeatherSeat");
            
                // Used1 on the leather seat is the condition SetDelegate checks to show the placed
                // seat and the Up Location exit.
                _GameSaveLoad.GameData().itemState.leatherSeat.itemState = ItemState.Used1;   
                leatherSeat.Hide(false); 
                interfaceController.UsedItem(dragObj);
                
                // The placed seat fades in over 0.2 s, and the completion callback reveals the Up
                // Location exit.
                FadeSprite.Do(leatherSeat, EZAnimation.ANIM_MODE.By, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, .2f, 0f, null,ShowNextLocation);
   
                // Only the hover delegate is removed, so clicks still reach CheckDropItem and show
                // the broken-glass handling.
                rearGlass.RemoveInputDelegate(CheckOverDropItem);
                RefreshBlink();
            }
            else
                base.DropEvent(obj);
        }
        else
            base.DropEvent(obj);
    }
    
    public override void GetItem(IUIObject obj)
    { 
        // While an item is being dragged, clicks do not pick anything up.
        if(interfaceController.objToDrag != null)
            return; 
 
        base.GetItem(obj);   
 
        itemToGetNow = obj as UIButton; 
        // The collider is turned off at once so the same object cannot be picked up twice while it
        // fades.
        itemToGetNow.GetComponent<BoxCollider>().enabled = false; 
 
        if(obj.name.ToLower() == "rag")
        { 
 
            HintSystem.RemoveThisHint("Scene 3,rag,"); 
 
            string itemName = "item_wrench";
            interfaceController.GetItem(itemToGetNow, itemName);
            // The rag fades to alpha 0 over 0.5 s, and HideItem then hides it.
            FadeSprite.Do(itemToGetNow, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0f), EZAnimation.linear, .5f, 0f, null, HideItem);

            _GameSaveLoad.GameData().itemState.rag.itemState = ItemState.Obtained;
            _GameSaveLoad.GameData().itemState.rag.useFor = itemName;

            RefreshBlink();
        }
        else if(obj.name.ToLower() == "leatherseat")
        {
            // The picked-up seat is recorded as meant for the broken rear glass, matching the
            // binding made when the cutter is used.
            string itemName = "brokenRearGlass";
            interfaceController.GetItem(itemToGetNow, itemName);
             
            _GameSaveLoad.GameData().itemState.leatherSeat.itemState = ItemState.Obtained;
            _GameSaveLoad.GameData().itemState.leatherSeat.useFor = itemName;
            
            RefreshBlink();
        }


		// Saving runs for every click that gets past the drag check, whether or not a branch
		// matched.
		_GameSaveLoad.Save();
    }

    #endregion

    public override void SetDelegate()
    { 
        base.SetDelegate();

        // The rag becomes visible only while it has not yet been collected.
        if(_GameSaveLoad.GameData().itemState.rag.itemState == ItemState.Remained)
        {
            for(int count = 0; count < itemToGet.Length; count++)
            {
                if(itemToGet[count].name == "rag")
                {
                    itemToGet[count].Hide(false);
                    break;
                }
            }
        }

        if (_GameSaveLoad.GameData().itemState.cutter.itemState == ItemState.Used2)
        {
            // Frame 3 is the seat's cut state, so a reload skips the cutting animation.
            animLeatherSeat.gotoAndStop(3);
        }

        if (_GameSaveLoad.GameData().itemState.leatherSeat.itemState == ItemState.Used1)
        {
            // Up Location is visible only after the seat is placed; otherwise its collider is
            // turned off so the exit cannot be used early.
            for (int count = 0; count < nextLocation.Length; count++)
            {
                if(nextLocation[count].name == "Up Location")
                {
                    nextLocation[count].Hide(false);
                    break;
                } 
            }
        }
        else
        {
            for (int count = 0; count < nextLocation.Length; count++)
            {
                if(nextLocation[count].name == "Up Location")
                {
                    nextLocation[count].GetComponent<BoxCollider>().enabled = false;
                    break;
                } 
            }
        }

        if (_GameSaveLoad.GameData().itemState.wrenchRag.itemState == ItemState.Used1)
        {
            rearGlass.gotoAndStop(3);
            // These collider values are the same ones HideAnimWrenchRag sets, so the broken glass
            // has the same hit area on a reload as after the live animation.
            rearGlass.GetComponent<BoxCollider>().center = new Vector3(70, 225, 0);
            rearGlass.GetComponent<BoxCollider>().size = new Vector3(800, 300, 1);
            rearGlass.name = "brokenRearGlass";
        }

        if (_GameSaveLoad.GameData().itemState.leatherSeat.itemState == ItemState.Used1)
        {
            leatherSeat.Hide(false);
            ShowNextLocation();
        }

        // The seat takes hover and drop input only until the cutter has been used on it.
        if (_GameSaveLoad.GameData().itemState.cutter.itemState != ItemState.Used2)
        {
            animLeatherSeat.SetInputDelegate(CheckOverDropItem);
            animLeatherSeat.SetValueChangedDelegate(CheckDropItem);
        }

        // Until the seat is placed, the glass takes both hover and click input; after that it
        // takes only clicks.
        if (_GameSaveLoad.GameData().itemState.leatherSeat.itemState == ItemState.Remained)
        {
            rearGlass.SetInputDelegate(CheckOverDropItem);
            rearGlass.SetValueChangedDelegate(CheckDropItem); 
        }
        else if (_GameSaveLoad.GameData().itemState.leatherSeat.itemState != ItemState.Used1)
        {
            rearGlass.SetInputDelegate(CheckOverDropItem);  
            rearGlass.SetValueChangedDelegate(CheckDropItem);
        }
        else
        {
            rearGlass.SetValueChangedDelegate(CheckDropItem);
        } 

        // The first-visit check is deferred to the end of the frame, after the setup above has
        // been applied.
        StartCoroutine(WaitEndOfFrame());
    }  
    
    
    public override void RemoveDelegate()
	{ 
        base.RemoveDelegate(); 
    }
    
    #region OVERRIDE METHOD POP UP 
    
    public override void ShowPopUp(IUIObject obj)
    {
        base.ShowPopUp(obj);
    }

    public override void SetPopUpDelegate()
    {
        base.SetPopUpDelegate();
    }

    public override void PopUpPanelFinish(UIPanelBase panel, EZTransition transision)
    {
        base.PopUpPanelFinish(panel, transision);
    } 
 
    
    public override void RemovePopUpDelegate()
    {
        base.RemovePopUpDelegate();
    }
    
    public override void ClosePopUp()
    {
        base.ClosePopUp();
    }  
    
    public override void ClickEvent(IUIObject obj)
    {
        base.ClickEvent(obj);  
    }

    #endregion

    #region OVERRIDE METHOD HELPER

	public override void LoadLevel(string name)
    {  
        // These are two separate ifs; each name loads its scene immediately.
        if(name == "Bottom Location")
        {
            loadName = "Scene 2";
            Application.LoadLevel(loadName); //load to Level Name

        }
        if(name == "Up Location")
        {
			// Only the move forward to Scene 4 fades the ambience audio before loading.
			GameObject.Find("Prefab_Ambience").GetComponent<Ambience>().FadeAudioOff();

            loadName = "Scene 4";
            Application.LoadLevel(loadName); //load to Level Name
        }
    }

    public override void PreventToNextLocation(IUIObject obj)
    {
        base.PreventToNextLocation(obj); 
    }


    #endregion

    #region OTHER METHOD

    /// <summary>
    /// Runs when the ghost animation completes; it hides the sprite and starts the zoom-out stage.
    /// </summary>
    void DisableAnnie(SpriteBase anim)
    {
        annie.Hide(true);
        StartCoroutine(WaitAWhileForZoomOut());
    }

    /// <summary>
    /// This is the fade-completion overload: it releases the animation's sprite and then reveals
    /// the exit.
    /// </summary>
    void ShowNextLocation(EZAnimation anim)
    {
        anim.nullifySprite();
        ShowNextLocation();
    }

    void ShowNextLocation()
    {
        // Only the first object named "Up Location" is shown and made clickable again.
        for (int count = 0; count < nextLocation.Length; count++)
        {
            if (nextLocation[count].name == "Up Location")
            {
                nextLocation[count].Hide(false);
                nextLocation[count].GetComponent<BoxCollider>().enabled = true;
                break;
            }
        }
    }

    /// <summary>
    /// Runs when the rag fade ends; it enlarges the glass collider for the broken state and gives
    /// input and the normal cursor back.
    /// </summary>
    void HideAnimWrenchRag(EZAnimation anim)
    {
        anim.nullifySprite();
        rearGlass.GetComponent<BoxCollider>().center = new Vector3(70, 225, 0);
        rearGlass.GetComponent<BoxCollider>().size = new Vector3(800, 300, 1);
        animWrenchRag.Hide(true);
        CustomCursor.HideCursor(false);
        GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
        UIManager.instance.blockInput = false;
    }
    
    void EnableInput(SpriteBase sprite)
    {
        UIManager.instance.UnlockInput();
        CustomCursor.HideCursor(false);
        GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
        // Sends the finished seat animation through GetItem, which handles it by its object name.
        GetItem(animLeatherSeat);
    }
    
    void HideItem(EZAnimation anim)
    {
        anim.nullifySprite();
        itemToGetNow.Hide(true);
    } 
    
    #endregion 

    #region COROUTINE METHOD
    
    IEnumerator WaitEndOfFrame()
    { 
        yield return new WaitForEndOfFrame();

        // The flag is cleared and saved before the cutscene plays, so the cutscene runs once even
        // if the game is left partway through.
        if(_GameSaveLoad.GameData().firstTimeScene3)
        {
            UIManager.instance.blockInput = true;

            // The cursor is locked and hidden so the player cannot act during the zoom.
            Screen.lockCursor = true;
            CustomCursor.HideCursor(true);
            
            _GameSaveLoad.GameData().firstTimeScene3 = false;
            _GameSaveLoad.Save();
            annie.gameObject.SetActiveRecursively(true);
            annie.Hide(false);
            StartCoroutine(WaitGhostAWhile());
        }
    }

    IEnumerator WaitAWhileForZoomOut()
    {
        yield return new WaitForSeconds(0.2f);
        showStaticComment.ShowStaticComment("scene3_annie");
        // Setting 500 makes Update start zooming the camera back out; input and the cursor return
        // at the same moment.
        sequence = 500;
        UIManager.instance.blockInput = false;
        Screen.lockCursor = false;
        CustomCursor.HideCursor(false);
        yield return new WaitForSeconds(1f);
        eventObj.SetActiveRecursively(true);

        // Fades the animated seat's alpha by 0 to 1 over 0.5 s once the scene becomes interactive.
        FadeSpriteAlpha.Do(animLeatherSeat, EZAnimation.ANIM_MODE.By, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, 0.5f, 0, null, nullSprite);
    }

    IEnumerator WaitGhostAWhile()
    {
        yield return new WaitForSeconds(0.5f);
        interfaceController.PlaySFX("S3_GhostAppear");
        // Setting 400 makes Update zoom in; the ghost animation starts 1 s later, and its
        // completion runs DisableAnnie.
        sequence = 400;
        yield return new WaitForSeconds(1f); 
        annie.SetAnimCompleteDelegate(DisableAnnie);
        annie.PlayAnim(0);  
    }

    IEnumerator SetFrameAnimLeatherSeat()
    {
        // The seat animation waits 4.5 s so that it starts after the cutter animation.
        yield return new WaitForSeconds(4.5f);

        interfaceController.PlaySFX("S3_Get_LeatherSeat");
        
        animLeatherSeat.SetAnimCompleteDelegate(EnableInput); 
        animLeatherSeat.playAnimCode(0); 
    }
    
    IEnumerator SetFrameAnimRearGlass()
    {
        // The glass steps to frames 1, 2 and 3 at 1.83 s, 2.75 s and 3.66 s, and the rag starts
        // fading 0.5 s after that.
        yield return new WaitForSeconds(1.83f);
        kacaParticle.SetActiveRecursively(true);
        rearGlass.gotoAndStop(1);

        yield return new WaitForSeconds(.92f);
        rearGlass.gotoAndStop(2);

        yield return new WaitForSeconds(.91f);
        rearGlass.gotoAndStop(3); 

        yield return new WaitForSeconds(.5f);
        FadeSprite.Do(animWrenchRag, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0f), EZAnimation.linear, .5f, 0f, null, HideAnimWrenchRag);

        kacaParticle.SetActiveRecursively(false);

        // Renaming the glass sends later clicks to the "brokenRearGlass" handling in
        // CheckDropItem.
        rearGlass.name = "brokenRearGlass"; 
    } 
    #endregion

    void Update()
    {
        // `sequence` is a small state machine: 0 does nothing, 400 zooms in and 500 zooms out,
        // each running every frame until it sets 0.
        switch(sequence)
        {
            case 0:
                break; 
            case 400: 
                // Each frame the camera moves a 3·deltaTime fraction of the remaining distance
                // toward its target; at 60 fps that is 5%. The field of view drops 40 per second
                // and is clamped at 23.
                userInterface.mainCam.transform.localPosition = Vector3.Lerp(userInterface.mainCam.transform.localPosition, new Vector3(90f, 170f, -10f), 3f * Time.deltaTime);
                userInterface.mainCam.fieldOfView -= 40f * Time.deltaTime;
                if(userInterface.mainCam.fieldOfView < 23f)
                    userInterface.mainCam.fieldOfView = 23f;
        
                if(userInterface.mainCam.transform.localPosition == new Vector3(80f, 180f, -10f))
                {
                    userInterface.mainCam.fieldOfView = 23f;
                    sequence = 0;
                }
                break;
            case 500: 
                // Zooming out moves faster, at a 7·deltaTime fraction per frame, and the field of
                // view rises back to at most 43.
                userInterface.mainCam.transform.localPosition = Vector3.Lerp(userInterface.mainCam.transform.localPosition, new Vector3(0, 0f, -10f), 7f * Time.deltaTime);
                userInterface.mainCam.fieldOfView += 40f * Time.deltaTime;
                if(userInterface.mainCam.fieldOfView > 43f)
                    userInterface.mainCam.fieldOfView = 43f;
        
                // Unity's Vector3 equality is approximate, so the lerp ends once the camera is
                // close enough to the origin.
                if(userInterface.mainCam.transform.localPosition == new Vector3(0,0,-10f))
                {
                    userInterface.mainCam.fieldOfView = 43f;
                    interfaceController.UpdateJournal(2);
                    
                    // tutoDone is zero-based, so entry 6 tracks tutorial "7".
                    if(!_GameSaveLoad.GameData().tutoDone[6])
                    {
                        CallTutorial("7");
                    }
                    sequence = 0;
                }
                break;  
        } 
    }
}
