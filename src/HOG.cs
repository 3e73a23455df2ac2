using System.Collections.Generic;
using UnityEngine;

public class HOG : SceneBase
{
    /// <summary>
    /// Compared with the literal "Toolbox" in PreviousScene to pick a setup for stages after the
    /// first.
    /// </summary>
    public string hogName;
    public List<Material> materials;
    [HideInInspector]
    public List<SpriteText> objectToFind;
    /// <summary>
    /// Puzzle setup indexed by stage: each entry holds PuzzleObjects (a target objectToCheck with
    /// its requirements) and a puzzleObjectToCheck group that CheckPuzleObjectToShowNow completes.
    /// </summary>
    public List<StagePuzzleObjects> stagePuzzleObjects;
    /// <summary>
    /// One reward object per stage, indexed by stage. RandomText forces the current stage's reward
    /// into the list, and the first PreviousScene takes its lowercase name as
    /// objectConfirmationName.
    /// </summary>
    public List<UIButtonCheckPixel> objectToGet;
    /// <summary>
    /// Per stage, objects that only appear through a puzzle. RandomText forces them into the list
    /// from position 3 on, and SettingForDropTarget turns off a target's collider when the target
    /// reveals one of them.
    /// </summary>
    public List<StageObjectPuzzleToGet> stageObjectPuzzleToGet;
    /// <summary>
    /// Every clickable object in the scene. SetItemName replaces each GameObject name with its
    /// TextManager text, so all matching against slot text and saved lists uses those texts.
    /// </summary>
    public List<UIButtonCheckPixel> item;
    /// <summary>
    /// Index into hogState and the selector for scene-specific branches in PreviousScene,
    /// SetObjectVisible, LateUpdate, CallHint, HintRotationFinished and WaitForOneSecondToCheck.
    /// </summary>
    public int whichHOG;
    /// <summary>
    /// Indexed by stage: the button a stage's puzzle produces. A slot naming it is tinted in
    /// PreviousScene, and CallHint treats a hint that lands on it as a two-target puzzle hint.
    /// </summary>
    public UIButtonCheckPixel[] yellowTextColor;
    /// <summary>
    /// Per stage, a group of objects listed as one counted entry. The label is the TextManager text
    /// for the number still missing, a space, and member 1's name; when one member is left the
    /// entry turns into member 0's name.
    /// </summary>
    public List<ListObject> multipleObject;
    [HideInInspector]
    public UIButton objToDrag;
    /// <summary>
    /// World position of the mouse through uiCam, refreshed by FixedUpdate while an object is
    /// carried.
    /// </summary>
    protected Vector3 mousePos;
    /// <summary>
    /// True from DragItem until ReleaseObjDrag. FixedUpdate moves objToDrag only while it is set,
    /// and OverDrag swallows pointer events on required items while it is set.
    /// </summary>
    protected bool objectFollowMouse;
    /// <summary>
    /// Local position the carried object started from; ReleaseObjDrag animates it back here.
    /// </summary>
    protected Vector3 objOriginPos;
    /// <summary>
    /// The object being animated home by ReleaseObjDrag, kept after objToDrag is cleared so
    /// SettingDragToOriginal can restore its collider and draw layer.
    /// </summary>
    protected UIButton objToReturn;
    /// <summary>
    /// Button the hint particles fly to; CallHint sets it and HintRotationFinished may swap in a
    /// second target.
    /// </summary>
    protected UIButton objHintToFind;
    protected string listOfTextIndex;
    /// <summary>
    /// Comma-joined names still to find on this stage, written back to hogState remaining[stage]
    /// after each change; an empty string means nothing is left to find.
    /// </summary>
    protected string listofItemToFind;
    protected bool isDropped;
    /// <summary>
    /// Seconds for the fade and growth of a collected object; DisableObject waits the same time
    /// before deactivating it, and FinishWaited waits this plus one second.
    /// </summary>
    protected float transitionDuration = 0.7f;
    protected float particleDuration = 1f;
    /// <summary>
    /// Current stage of this scene, read from the save in PreviousScene; it indexes every per-stage
    /// list and every per-stage saved list.
    /// </summary>
    protected int stage = 0;
    /// <summary>
    /// Scratch flag for CheckPuzleObjectToShowNow, reset for each group.
    /// </summary>
    protected bool checkHidden;
    /// <summary>
    /// Camera of the exPixelPerfectCamera under userInterface, used to turn the mouse position into
    /// world space while carrying.
    /// </summary>
    protected Camera uiCam;
    /// <summary>
    /// Makes PreviousScene localize item names and set objectConfirmationName only once for this
    /// instance.
    /// </summary>
    protected bool firstTime = true;
    /// <summary>
    /// Requirement whose sprite animations are playing; CheckAnimDone shows its objectToShow when
    /// one completes, then clears it.
    /// </summary>
    protected Requirement targetDrop;
    /// <summary>
    /// Last requirement whose playAnim objects SetObjectVisible started; CheckAnimPlay fades them
    /// out and CheckAnimDone hides them and clears it.
    /// </summary>
    protected Requirement targetAnimDrop;
    /// <summary>
    /// Per-object flag in SettingForDropTarget: true when the revealed object is one of any stage's
    /// stageObjectPuzzleToGet objects.
    /// </summary>
    protected bool disableColliderObjectCheck;
    /// <summary>
    /// Lowercase name of the stage's reward set on the first PreviousScene; HOGFinish hands it on
    /// through GlobalDefines HOG_ITEM_IN_SCENE.
    /// </summary>
    protected string objectConfirmationName = string.Empty;
    /// <summary>
    /// Draw layer of an object before it is raised to 61 for carrying; restored by the Cancelled
    /// event and by SettingDragToOriginal.
    /// </summary>
    protected int originalDragLayer;
    /// <summary>
    /// -1 or 1, picked in HintOnDestination; the sign of every spin of the current hint.
    /// </summary>
    protected int rotateDirection;
    /// <summary>
    /// True while a hint has a second target: CallHint sets it when the first target is the stage's
    /// puzzle button and a per-scene lookup succeeds, and HintRotationFinished clears it after
    /// choosing the second target.
    /// </summary>
    protected bool isPuzzle;
    protected AnimatePosition animateHintMove;
    protected AnimateRotationEuler animateHintRot;
    /// <summary>
    /// Set by SetObjectVisible so SettingDragToOriginal deactivates the used object once it is back
    /// home; cleared there.
    /// </summary>
    protected bool setInactiveObjDrag;
    /// <summary>
    /// Lets HOGFinish run only once for this instance, even if both WaitForBlend and FinishWaited
    /// reach it.
    /// </summary>
    protected bool isAlreadyCall;
    protected int hogIdxForCheat;

    public HOG() {
    }

    /// <summary>
    /// Holds back the interface bring-in while the scene is set up; PreviousScene sets
    /// beginBringInUI back to true near its end.
    /// </summary>
    public override void SetGameMode()
    {
        interfaceController.beginBringInUI = false;
        GlobalDefines.Instance.GAME_MODE = GameMode.onHOG;
    }

    /// <summary>
    /// Rebuilds the scene from the save. Order matters: slots are bound before text is written,
    /// item names are localized before any comparison with saved names, and the list is built
    /// before handlers are attached, because attachment depends on membership in listofItemToFind.
    /// </summary>
    public override void PreviousScene()
    {
        uiCam = userInterface.GetComponentInChildren<exPixelPerfectCamera>().GetComponent<UnityEngine.Camera>();

        // hogTextSlot must hold at least objectToFind.Count entries; the list keeps its length and
        // only its entries change.
        for (int i = 0; i < objectToFind.Count; i++)
        {
            objectToFind[i] = interfaceController.hogTextSlot[i];
        }

        // Every slot starts opaque white, so no done or puzzle tint remains before the list is
        // written.
        for (int i = 0; i < objectToFind.Count; i++)
        {
            objectToFind[i].SetColor(new Color(1f, 1f, 1f, 1f));
        }

        stage = _GameSaveLoad.GameData().hogState[whichHOG].stage;

        // Localization renames the objects themselves, so it runs once; objectConfirmationName
        // uses objectToGet[stage] before the rename.
        if (firstTime)
        {
            objectConfirmationName = objectToGet[stage].name.ToLower();
            SetItemName();
            firstTime = false;
        }

        //check textbox character item to find, if empty means first time to play this game
        listofItemToFind = _GameSaveLoad.GameData().hogState[whichHOG].remaining[stage];
        // Both the saved full list and the remaining list empty means this stage has never been
        // drawn: RandomText fills the slots and listofItemToFind, and the result is stored as both
        // lists and saved.
        if (_GameSaveLoad.GameData().hogState[whichHOG].listItem[stage] == string.Empty && listofItemToFind == string.Empty)
        {
            RandomText();
            _GameSaveLoad.GameData().hogState[whichHOG].remaining[stage] = listofItemToFind;
            _GameSaveLoad.GameData().hogState[whichHOG].listItem[stage] = listofItemToFind;
            _GameSaveLoad.Save();    
            // Stage 0 has nothing earlier to restore; later stages still replay what earlier
            // stages found or used, since SelectionItem walks stages 0 through the current one.
            if (stage != 0)
                SelectionItem();                
        }
        else
        {
            // A stage drawn before: GenerateList reshuffles the saved full list into the slots,
            // then SelectionItem hides what is found and replays puzzle results.
            GenerateList();
            SelectionItem();
        }
        // Locks required objects of other stages before colliders are set.
        SettingItem();
        
        // Colliders are set one frame later by WaitForEndFrame, after all of this setup has run.
        StartCoroutine("WaitForEndFrame");

        //set delegate to check object to get.
        for (int i = 0; i < item.Count; i++)
        {
            if (Module.CheckItem(item[i].name, listofItemToFind) != -1)
            {
                item[i].SetValueChangedDelegate(CheckItem);
                item[i].AddValueChangedDelegate(CheckDragItem);
            }

        }
        // Objects in the leftover pool allItem get CheckItem too, so one that
        // WaitForOneSecondToCheck later moves into the list already answers clicks; CheckItem
        // ignores them while they are not listed.
        for (int i = 0; i < item.Count; i++)
        {
            if (Module.CheckItem(item[i].name, _GameSaveLoad.GameData().hogState[whichHOG].allItem) != -1)
            {
                item[i].SetValueChangedDelegate(CheckItem);
            }
        }
        // Group members not yet named in multipleObjectDone[stage] get CheckItem; collected ones
        // are left without a handler.
        if (stage < multipleObject.Count)
        {
            for (int i = 0; i < multipleObject[stage].multipleObjectToGet.Count; i++)
            {
                if (Module.CheckItem(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage], multipleObject[stage].multipleObjectToGet[i].name) == -1)
                {
                    multipleObject[stage].multipleObjectToGet[i].SetValueChangedDelegate(CheckItem);
                }
            }
        }

        GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;


        // Nothing left to find on this stage: WaitForBlend calls HOGFinish after two seconds.
        if (listofItemToFind == string.Empty)
        {
            StartCoroutine(WaitForBlend());
        }



        // Tints the slot naming this stage's puzzle button, only while that name is still to be
        // found; the Length check guards the index.
        for (int i = 0; i < objectToFind.Count; i++)
        {
            if (yellowTextColor.Length > stage)
                if (yellowTextColor[stage].name == objectToFind[i].text)
                {
                    if (Module.CheckItem(objectToFind[i].text, listofItemToFind) != -1)
                    {
                        objectToFind[i].SetColor(new Color(0.9411765f, 0.8235294f, 0.19607843f));
                    }
                }
        }
        // A background click goes to CheckDragItem, which only acts on names of current-stage
        // targets.
        background.SetValueChangedDelegate(CheckDragItem);
        interfaceController.beginBringInUI = true;


        // Scene fixes for objects an earlier stage used up: "Toolbox" hides its first target from
        // stage 1 on, and scene 0 on stage 1 hides that target, moves it to y = -1000, turns off
        // its first required object's collider and shows stage 1's first puzzle-only object.
        if (hogName == "Toolbox" && stage > 0)
        {
            stagePuzzleObjects[0].puzzleObjects[0].objectToCheck.Hide(true);            
        }
        if (whichHOG == 0)
        {
            if (stage == 1)
            {
                stagePuzzleObjects[0].puzzleObjects[0].objectToCheck.Hide(true);
                stagePuzzleObjects[0].puzzleObjects[0].objectToCheck.transform.localPosition = new Vector3(0, -1000, 0);
                stagePuzzleObjects[0].puzzleObjects[0].requirement[0].itemRequire.GetComponent<MeshCollider>().enabled = false;
                stageObjectPuzzleToGet[1].objectPuzzleToGet[0].Hide(false);
            }
        }
        // From stage 1 on, stage 0's reward is hidden.
        if (stage > 0)
        {
            objectToGet[0].Hide(true);
        }
        showText.HideTextBox(true);
    }

    /// <summary>
    /// Hides the text box one second after SetDelegate starts it.
    /// </summary>
    private System.Collections.IEnumerator WaitForSecond()
    {
        yield return new WaitForSeconds(1);
        showText.HideTextBox(true);
    }
    
    /// <summary>
    /// Marks tutorial step 1 done at once, then opens tutorial "3" while tutoDone[2] is false,
    /// otherwise tutorial "8" while tutoDone[7] is false; each string is one more than the index it
    /// checks.
    /// </summary>
    public override void SetDelegate()
    {
        base.SetDelegate();
        interfaceController.PlaySFX("PopUp_Click");
        if (!_GameSaveLoad.GameData().tutoDone[1])
        {
            _GameSaveLoad.GameData().tutoDone[1] = true;
            _GameSaveLoad.Save();
        }
        if (!_GameSaveLoad.GameData().tutoDone[2])
        {
            CallTutorial("3");
        }
        else if (!_GameSaveLoad.GameData().tutoDone[7])
        {
            CallTutorial("8");
        }
        StartCoroutine("WaitForSecond");
    }
    
    public override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Renames each object to its TextManager text, so the name written into a slot and the clicked
    /// object's name are the same string and CheckItem can match them directly.
    /// </summary>
    private void SetItemName()
    {
        for (int i = 0; i < item.Count; i++)
        {            
            item[i].name = TextManager.GetText(item[i].name, false);
        }
    }
    /// <summary>
    /// Detaches the two handlers from objects still listed, skipping destroyed entries. Found
    /// objects, pool objects, group members and the background keep what PreviousScene gave them,
    /// apart from the background's CheckDragItem, which is removed here.
    /// </summary>
    public override void RemoveDelegate()
    {
        base.RemoveDelegate();

        for (int i = 0; i < item.Count; i++)
        {   
            if (item[i] != null)
            {
                if (Module.CheckItem(item[i].name, listofItemToFind) != -1)
                {
                    item[i].RemoveValueChangedDelegate(CheckItem);
                    item[i].RemoveValueChangedDelegate(CheckDragItem);
                }
            }
        }

        background.RemoveValueChangedDelegate(CheckDragItem);
        
    }

    /// <summary>
    /// Only the "Bottom Location" target changes the cursor; any other name leaves it as it is.
    /// </summary>
    public override void SetCursorOrShowTextMode(string name)
    {
        if (name == "Bottom Location")
        {
            GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
        }
    }
    /// <summary>
    /// Runs after the first frame ends and sets colliders from the save. Later steps override
    /// earlier ones on the same object: listed objects and open puzzles are switched on first, then
    /// finished targets, hidden objects, unsolved puzzle buttons and next-stage required objects
    /// are switched off.
    /// </summary>
    private System.Collections.IEnumerator WaitForEndFrame()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < item.Count; i++)
        {
            item[i].pointOnSprite = 0;
        }

        // The current stage's targets become clickable.
        if (stage < stagePuzzleObjects.Count)
        {
            for (int i = 0; i < stagePuzzleObjects[stage].puzzleObjects.Count; i++)
            {
                // Objects carry either a MeshCollider or a BoxCollider; every collider switch in
                // this class checks the mesh one first and falls back to the box one.
                if (stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.GetComponent<MeshCollider>())
                {
                    stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.GetComponent<MeshCollider>().enabled = true;
                }
                else
                {
                    stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }

        // Objects still to be found become clickable.
        for (int i = 0; i < item.Count; i++)
        {
            if (Module.CheckItem(item[i].name, listofItemToFind) != -1)
            {
                if (item[i].GetComponent<MeshCollider>())
                {
                    item[i].GetComponent<MeshCollider>().enabled = true;
                }
                else
                {
                    item[i].GetComponent<BoxCollider>().enabled = true;
                }
            }
        }

        // Group members not yet collected on this stage become clickable.
        if (stage < multipleObject.Count)
        {
            for (int i = 0; i < multipleObject[stage].multipleObjectToGet.Count; i++)
            {
                if (Module.CheckItem(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage], multipleObject[stage].multipleObjectToGet[i].name) == -1)
                {
                    if (multipleObject[stage].multipleObjectToGet[i].GetComponent<MeshCollider>())
                    {
                        multipleObject[stage].multipleObjectToGet[i].GetComponent<MeshCollider>().enabled = true;
                    }
                    else
                    {
                        multipleObject[stage].multipleObjectToGet[i].GetComponent<BoxCollider>().enabled = true;
                    }
                }
            }
        }

        // For each object, every stage's targets and requirements are checked to decide whether it
        // stays clickable.
        for (int i = 0; i < item.Count; i++)
        {
            for (int j = 0; j < stagePuzzleObjects.Count; j++)
            {
                for (int k = 0; k < stagePuzzleObjects[j].puzzleObjects.Count; k++)
                {
                    // The object is a target. With no drop on it recorded for this stage it stays
                    // clickable.
                    if (stagePuzzleObjects[j].puzzleObjects[k].objectToCheck.name == item[i].name)
                    {
                        if (Module.CheckItem(item[i].name, _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage]) == -1)
                        {
                            if (item[i].GetComponent<MeshCollider>())
                            {
                                item[i].GetComponent<MeshCollider>().enabled = true;
                            }
                            else
                            {
                                item[i].GetComponent<BoxCollider>().enabled = true;
                            }
                        }
                        else if (item[i].name == stagePuzzleObjects[j].puzzleObjects[k].objectToCheck.name)
                        {
                            // Already used: it stays clickable only while fewer revealed names are
                            // recorded on this stage than numToCheck. With a group of 3 pieces
                            // numToCheck is 3 + 1 = 4; with no group it is the target's
                            // requirement count, say 2, so 1 recorded name keeps it on and 2
                            // switch it off.
                            int numToCheck = 0;
                            if (stagePuzzleObjects[j].puzzleObjectToCheck.objectToCheck.Count > 0)
                            {
                                numToCheck = stagePuzzleObjects[j].puzzleObjectToCheck.objectToCheck.Count + 1;
                            }
                            else
                            {
                                numToCheck = stagePuzzleObjects[j].puzzleObjects[k].requirement.Count;
                            }
                            if (Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDone[stage]) < numToCheck)
                            {
                                if (item[i].GetComponent<MeshCollider>())
                                {
                                    item[i].GetComponent<MeshCollider>().enabled = true;
                                }
                                else
                                {
                                    item[i].GetComponent<BoxCollider>().enabled = true;
                                }
                            }
                            else if (item[i].GetComponent<MeshCollider>())
                            {
                                item[i].GetComponent<MeshCollider>().enabled = false;
                            }
                            else
                            {
                                item[i].GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                        else if (item[i].GetComponent<MeshCollider>())
                        {
                            item[i].GetComponent<MeshCollider>().enabled = false;
                        }
                        else
                        {
                            item[i].GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    // Required objects of the current stage (j == stage) are made clickable so
                    // they can be picked up.
                    for (int l = 0; l < stagePuzzleObjects[j].puzzleObjects[k].requirement.Count; l++)
                    {
                        if (stagePuzzleObjects[j].puzzleObjects[k].requirement[l].itemRequire)
                            if (stagePuzzleObjects[j].puzzleObjects[k].requirement[l].itemRequire.name == item[i].name && j == stage)
                            {
                                if (item[i].GetComponent<MeshCollider>())
                                {
                                    item[i].GetComponent<MeshCollider>().enabled = true;
                                }
                                else
                                {
                                    // The box centre's z is set to -1 while x and y are kept.
                                    item[i].GetComponent<BoxCollider>().enabled = true;
                                    Vector3 center = item[i].GetComponent<BoxCollider>().center;
                                    center.z = -1;
                                    item[i].GetComponent<BoxCollider>().center = center;
                                }
                            }
                        // Objects a puzzle reveals are made clickable, on any stage.
                        for (int m = 0; m < stagePuzzleObjects[j].puzzleObjects[k].requirement[l].objectToShow.Count; m++)
                        {
                            if (stagePuzzleObjects[j].puzzleObjects[k].requirement[l].objectToShow[m])
                                if (stagePuzzleObjects[j].puzzleObjects[k].requirement[l].objectToShow[m].name == item[i].name)
                                {
                                    if (item[i].GetComponent<MeshCollider>())
                                    {
                                        item[i].GetComponent<MeshCollider>().enabled = true;
                                    }
                                    else
                                    {
                                        item[i].GetComponent<BoxCollider>().enabled = true;
                                    }
                                }
                        }
                    }
                }
            }
            // Objects hidden by earlier drops are hidden again, and their colliders turned off, so
            // they stay gone after a reload. On later stages the hide lists of the earlier stages are
            // read too, each to its own length.
            for (int s1 = 0; s1 <= stage; s1++)
            {
                // Positions in the hide list are read from 1 to its count.
                for (int i1 = 0; i1 < Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectHide[s1]); i1++)
                {
                    if (Module.GetItemPos(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectHide[s1], i1 + 1) == item[i].name)
                    {
                        item[i].Hide(true);
                        if (item[i].GetComponent<MeshCollider>())
                        {
                            item[i].GetComponent<MeshCollider>().enabled = false;
                        }
                        else
                        {
                            item[i].GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                }
            }
            
        }

        // Puzzle buttons not tinted done and not recorded as revealed on this stage lose their
        // collider, so they cannot be collected before their puzzle shows them.
        for (int i = 0; i < yellowTextColor.Length; i++)
        {
            if (yellowTextColor[i].color != interfaceController.colorHOGTextDone)
            {
                if (Module.CheckItem(yellowTextColor[i].name, _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDone[stage]) == -1)
                {
                    if (yellowTextColor[i].GetComponent<MeshCollider>())
                    {
                        yellowTextColor[i].GetComponent<MeshCollider>().enabled = false;
                    }
                    else
                    {
                        yellowTextColor[i].GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
        }

        // On stage 0, stage 1's required objects are made unclickable.
        if (stage == 0)
        {
            if (stagePuzzleObjects.Count > 1)
            {
                for (int i = 0; i < stagePuzzleObjects[1].puzzleObjects.Count; i++)
                {
                    for (int j = 0; j < stagePuzzleObjects[1].puzzleObjects[i].requirement.Count; j++)
                    {
                        if (stagePuzzleObjects[1].puzzleObjects[i].requirement[j].itemRequire)
                        {
                            if (stagePuzzleObjects[1].puzzleObjects[i].requirement[j].itemRequire.GetComponent<MeshCollider>())
                            {
                                stagePuzzleObjects[1].puzzleObjects[i].requirement[j].itemRequire.GetComponent<MeshCollider>().enabled = false;
                            }
                            else
                            {
                                stagePuzzleObjects[1].puzzleObjects[i].requirement[j].itemRequire.GetComponent<BoxCollider>().enabled = false;
                            }
                        }
                    }
                }
            }
        }
        // Completion groups are checked once colliders are set.
        CheckPuzleObjectToShowNow();
    }

    /// <summary>
    /// Used when PreviousScene finds nothing left to find; the two-second delay comes before
    /// HOGFinish.
    /// </summary>
    private System.Collections.IEnumerator WaitForBlend()
    {
        yield return new WaitForSeconds(2);
        HOGFinish();
    }

    /// <summary>
    /// Leaves for GlobalDefines PREVIOUS_SCENE; the name argument is not used for the load.
    /// Interface coroutines are stopped, the mode switch is queued for the transition, menu and
    /// journal colliders go off and the cursor is shown again.
    /// </summary>
    public override void LoadLevel(string name)
    {
        SetGameMode();
        interfaceController.StopAllCoroutines();
        interfaceController.interfaceManager.AddTempTransitionDelegate(interfaceController.QueueToSwitchGameMode);
        interfaceController.interfaceManager.Dismiss();
        interfaceController.journal.GetComponent<BoxCollider>().enabled = false;
        interfaceController.menu.GetComponent<BoxCollider>().enabled = false;
        CustomCursor.HideCursor(false);
        GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;

        loadName = GlobalDefines.Instance.PREVIOUS_SCENE;
        Application.LoadLevel(loadName);
    }

    /// <summary>
    /// Restores a drawn stage: the saved full list, found names included, is shuffled and written
    /// into the slots, so slot order can differ between visits; SelectionItem tints found names
    /// afterwards. Slot i gets the name at position i + 1.
    /// </summary>
    public void GenerateList()
    {
        string tempListOfItem = _GameSaveLoad.GameData().hogState[whichHOG].listItem[stage];
        tempListOfItem = Module.RandomItemInString(tempListOfItem);

        for (int i = 0; i < Module.GetItemCount(tempListOfItem); i++)
        {
            objectToFind[i].Text = Module.GetItemPos(tempListOfItem, i + 1);
        }

        // Drag handlers for the current stage are attached after the slots are filled.
        SetDelegateForDrag();
    }

    /// <summary>
    /// Locks required objects of every stage but the current one: disabled and not draggable, and
    /// those of earlier stages also hidden. Requirements without an object are skipped.
    /// </summary>
    public void SettingItem()
    {
        for (int i = 0; i < stagePuzzleObjects.Count; i++)
        {
            for (int j = 0; j < stagePuzzleObjects[i].puzzleObjects.Count; j++)
            {
                for (int k = 0; k < stagePuzzleObjects[i].puzzleObjects[j].requirement.Count; k++)
                {
                    if (i != stage)
                    {
                        if (stagePuzzleObjects[i].puzzleObjects[j].requirement[k].itemRequire != null)
                            stagePuzzleObjects[i].puzzleObjects[j].requirement[k].itemRequire.SetControlState(UIButton.CONTROL_STATE.DISABLED);
						if (stagePuzzleObjects[i].puzzleObjects[j].requirement[k].itemRequire != null)
                            stagePuzzleObjects[i].puzzleObjects[j].requirement[k].itemRequire.isDraggable = false;
                        if (i < stage)
                        {
                            if (stagePuzzleObjects[i].puzzleObjects[j].requirement[k].itemRequire != null)
                            {
                                stagePuzzleObjects[i].puzzleObjects[j].requirement[k].itemRequire.Hide(true);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Click handler for listed objects and group members; ignored while an object is carried.
    /// </summary>
    public void CheckItem(IUIObject obj)
    {
        UIButton tempObj = obj as UIButton;
        if (objToDrag == null)
        {
            // A listed object: it fades to transparent and grows to 1.2 times its scale over
            // transitionDuration, DisableObject deactivates it after the same time, its name is
            // cut from the list and the save, and a particle flies to its slot.
            if (Module.CheckItem(tempObj.name, listofItemToFind) != -1)
            {
                interfaceController.PlaySFX("HOG_Click");
                // The collider goes off at once so a second click during the fade cannot count
                // twice.
                if (tempObj.GetComponent<MeshCollider>())
                {
                    tempObj.GetComponent<MeshCollider>().enabled = false;
                }
                else
                {
                    tempObj.GetComponent<BoxCollider>().enabled = false;
                }
                FadeSprite.Do(tempObj, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, transitionDuration, 0f, null, nullSprite);
                AnimateScale.Do(tempObj.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(tempObj.transform.localScale.x * 1.2f, tempObj.transform.localScale.y * 1.2f, 1), EZAnimation.linear, transitionDuration, 0f, null, null);
                
                StartCoroutine(DisableObject(tempObj));
                listofItemToFind = Module.CutText(listofItemToFind, tempObj.name);
                SetItemDoneParticle(tempObj);
                _GameSaveLoad.GameData().hogState[whichHOG].remaining[stage] = listofItemToFind;
                _GameSaveLoad.Save();
                // Last name found: input is blocked and FinishWaited calls HOGFinish after
                // transitionDuration + 1 seconds, 1.7 with the default.
                if (listofItemToFind == string.Empty)
                {
                    UIManager.instance.blockInput = true;
                    StartCoroutine(FinishWaited());
                }
            }
            else
            {
                // Not listed by name: it may belong to this stage's group, which the list shows as
                // one counted label.
                if (multipleObject.Count > 0)
                    if (stage < multipleObject.Count)
                        if (multipleObject[stage].multipleObjectToGet.Count > 0)
                        {
                            bool sameMultiple = false;
                            for (int i = 0; i < multipleObject[stage].multipleObjectToGet.Count; i++)
                            {
                                if (tempObj.name == multipleObject[stage].multipleObjectToGet[i].name)
                                {
                                    sameMultiple = true;
                                    break;
                                }
                            }

                            if (sameMultiple)
                            {
                                interfaceController.PlaySFX("HOG_Click");
                                if (tempObj.GetComponent<MeshCollider>())
                                {
                                    tempObj.GetComponent<MeshCollider>().enabled = false;
                                }
                                else
                                {
                                    tempObj.GetComponent<BoxCollider>().enabled = false;
                                }
                                FadeSprite.Do(tempObj, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, transitionDuration, 0f, null, nullSprite);
                                AnimateScale.Do(tempObj.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(tempObj.transform.localScale.x * 1.2f, tempObj.transform.localScale.y * 1.2f, 1), EZAnimation.linear, transitionDuration, 0f, null, null);
                                StartCoroutine(DisableObject(tempObj));

                                // Records the member, then renames the label in both the remaining
                                // list and the saved full list.
                                _GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage] = Module.AddItem(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage], tempObj.name);
                                // With N = 4 members and d the count after this click, X being
                                // member 1's name: d = 1 turns the label for 4 X into the one for
                                // 3 X (counts N - d + 1 to N - d); d = 2 turns 3 X into 2 X; d = 3
                                // is not below N - 1 = 3, so 2 X becomes member 0's name; d = 4
                                // equals N, and that name is cut below, finishing the entry.
                                if (Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) < multipleObject[stage].multipleObjectToGet.Count - 1)
                                {
                                    listofItemToFind = Module.SwapItem(listofItemToFind, TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) + 1).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name, TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage])).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name);
                                    _GameSaveLoad.GameData().hogState[whichHOG].listItem[stage] = Module.SwapItem(_GameSaveLoad.GameData().hogState[whichHOG].listItem[stage], TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) + 1).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name, TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage])).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name);
                                }
                                else
                                {
                                    listofItemToFind = Module.SwapItem(listofItemToFind, TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) + 1).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name, multipleObject[stage].multipleObjectToGet[0].name);
                                    _GameSaveLoad.GameData().hogState[whichHOG].listItem[stage] = Module.SwapItem(_GameSaveLoad.GameData().hogState[whichHOG].listItem[stage], TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) + 1).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name, multipleObject[stage].multipleObjectToGet[0].name);
                                }
                                if (Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) == multipleObject[stage].multipleObjectToGet.Count)
                                {
                                    listofItemToFind = Module.CutText(listofItemToFind, multipleObject[stage].multipleObjectToGet[0].name);
                                }

                                // With multiple set, the particle target is found by the text the
                                // slot still shows.
                                SetItemDoneParticle(tempObj, true);
                                _GameSaveLoad.GameData().hogState[whichHOG].remaining[stage] = listofItemToFind;
                                _GameSaveLoad.Save();
                                if (listofItemToFind == string.Empty)
                                {
                                    UIManager.instance.blockInput = true;
                                    StartCoroutine(FinishWaited());
                                }
                            }
                        }
            }
        }
    }
    
    /// <summary>
    /// Handler for drag-and-drop events of a dragged button. Begin remembers the draw layer and
    /// raises the object to 61; Cancelled puts the layer back. Update, DragEnter, DragExit and
    /// Dropped do nothing.
    /// </summary>
    public void DragDropProcess(EZDragDropParams parms)
    {
        UIButton tempObj = parms.dragObj as UIButton;
        switch (parms.evt)
        {
            case EZDragDropEvent.Begin:
                {
                    originalDragLayer = tempObj.drawLayer;
                    tempObj.SetDrawLayer(61);
                    break;
                }
            case EZDragDropEvent.Update:
                {
                    break;
                }
            case EZDragDropEvent.DragEnter:
                {
                    break;
                }
            case EZDragDropEvent.DragExit:
                {
                    break;
                }
            case EZDragDropEvent.CancelDone:
                {
                    // Points the dragged object's data at the PuzzleObject whose visible target
                    // needs it, because the cast below expects a PuzzleObject there while
                    // SetDelegateForDrag stores the target's GameObject.
                    for (int i = 0; i < stagePuzzleObjects[stage].puzzleObjects.Count; i++)
                    {
                        for (int j = 0; j < stagePuzzleObjects[stage].puzzleObjects[i].requirement.Count; j++)
                        {
                            if (stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.IsHidden() == false && stagePuzzleObjects[stage].puzzleObjects[i].requirement[j].itemRequire.name == parms.dragObj.name)
                            {                
                                stagePuzzleObjects[stage].puzzleObjects[i].requirement[j].itemRequire.data = stagePuzzleObjects[stage].puzzleObjects[i];
                                break;
                            }
                        }
                    }
                    PuzzleObject dropTarget = (parms.dragObj as IEZDragDrop).Data as PuzzleObject;
                    // A drop on the right target: the object is deactivated, the drop is marked
                    // handled, its name is recorded, and SetObjectVisible records the target's
                    // name after it.
                    if (dropTarget.objectToCheck.gameObject == (parms.dragObj as IEZDragDrop).DropTarget)
                    {
                        parms.dragObj.gameObject.active = false;
                        (parms.dragObj as IEZDragDrop).DropHandled = true;
                        _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage] = Module.AddItem(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage], parms.dragObj.gameObject.name);
                        SetObjectVisible(dropTarget, tempObj);

                    }

                    // The button returns to its normal state whether or not the drop matched.
                    tempObj.SetControlState(UIButton.CONTROL_STATE.NORMAL);
                    break;
                }
            case EZDragDropEvent.Dropped:
                {
                    break;
                }
            case EZDragDropEvent.Cancelled:
                {
                    tempObj.SetDrawLayer(originalDragLayer);
                    break;
                }
        }
    }

    /// <summary>
    /// Click handler for targets that need no object. The literal "null" is recorded where a
    /// carried object's name would go, so puzzleObjectDraggingDone keeps its object-then-target
    /// pairs for the parity test in SelectionItem.
    /// </summary>
    public void CheckPuzzleObject(IUIObject obj)
    {
        PuzzleObject dropTarget = (obj as IEZDragDrop).Data as PuzzleObject;        
        _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage] = Module.AddItem(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage], "null");
        SetObjectVisible(dropTarget, objToDrag);
    }
    /// <summary>
    /// End of a reveal fade: releases the animation's sprite reference, then rechecks completion
    /// groups.
    /// </summary>
    public void CheckPuzzleObjectToShow(EZAnimation anim)
    {
        anim.nullifySprite();        
        CheckPuzleObjectToShowNow();
    }
    /// <summary>
    /// End of a playAnim fade: releases the sprite reference and runs CheckAnimDone.
    /// </summary>
    public void CheckAnimation(EZAnimation anim)
    {
        anim.nullifySprite();
        CheckAnimDone();
    }
    /// <summary>
    /// End of a sprite animation set in SettingForDropTarget.
    /// </summary>
    public void CheckAnim(SpriteBase sprite)
    {
        CheckAnimDone();
    }
    /// <summary>
    /// Input delegate on required objects. With nothing carried, moving over one shows the item
    /// cursor and moving off restores the normal cursor; while carrying, every event on them is
    /// turned into NO_CHANGE so they ignore it.
    /// </summary>
    public void OverDrag(ref POINTER_INFO ptr)
    {
        if (!objectFollowMouse)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
                GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.item;
            else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
                GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
        }
        else
        {
            ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
        }
    }

	/// <summary>
	/// In every scene but 0 it first waits for the animation to stop; then, after half a second,
	/// every playAnim object of targetAnimDrop fades from opaque to clear over 0.5 s, each calling
	/// CheckAnimation at the end.
	/// </summary>
	private System.Collections.IEnumerator CheckAnimPlay(Animation anim){
		if(whichHOG != 0)
			while(anim.isPlaying){
				yield return null;
			}
		yield return new WaitForSeconds(.5f);
		for(int i = 0; i < targetAnimDrop.playAnim.Count; i++){
			FadeSprite.Do(targetAnimDrop.playAnim[i],EZAnimation.ANIM_MODE.FromTo,new Color(targetAnimDrop.playAnim[i].color.r,targetAnimDrop.playAnim[i].color.g,targetAnimDrop.playAnim[i].color.b,1), new Color(targetAnimDrop.playAnim[i].color.r,targetAnimDrop.playAnim[i].color.g,targetAnimDrop.playAnim[i].color.b,0),EZAnimation.linear,.5f,0,null,CheckAnimation);
		}
	}
    /// <summary>
    /// Waits for the fade to finish, then hides and deactivates the object and its children.
    /// </summary>
    private System.Collections.IEnumerator DisableObject(UIButton objectToDisable)
    {
        yield return new WaitForSeconds(transitionDuration);
        objectToDisable.Hide(true);
        objectToDisable.gameObject.SetActiveRecursively(false);
        objectToDisable.gameObject.active = false;
    }
    /// <summary>
    /// Gives the last collect animation and particle time to finish before leaving.
    /// </summary>
    private System.Collections.IEnumerator FinishWaited()
    {
        yield return new WaitForSeconds(transitionDuration + 1.0f);
        HOGFinish();
    }

    /// <summary>
    /// Replays saved progress onto the scene objects for stages 0 through the current one, then
    /// re-shows group and puzzle results of the current stage.
    /// </summary>
    private void SelectionItem()
    {
        int checkIndex = -1;
        string entry = string.Empty;
        for (int i = 0; i < item.Count; i++)
        {        
            item[i].controlIsEnabled = true;
            for (int j = 0; j <= stage; j++)
            {
                
                // Objects revealed by a puzzle are reactivated; on stage 0 they are also shown.
                if (Module.CheckItem(item[i].name, _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDone[j]) != -1)
                {
                    item[i].gameObject.SetActiveRecursively(true);
                    if (stage == 0)
                    {
                        item[i].Hide(false);
                    }
                }                
                // Position of the object in the saved object/target pairs; an even position is
                // read as a target, an odd one as a used object.
                checkIndex = Module.CheckItem(item[i].name, _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[j]);
                entry = Module.GetItemPos(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[j], checkIndex);
                if (checkIndex != -1)
                {                   
                    if (checkIndex % 2 == 0)
                    {
                        for (int k = 0; k < stagePuzzleObjects[j].puzzleObjects.Count; k++)
                        {
                            if (stagePuzzleObjects[j].puzzleObjects[k].objectToCheck.name == entry)
                            {
                                // A target that vanishes when used is removed again; scene 0 on
                                // stage 1 also hides its first required object.
                                if (stagePuzzleObjects[j].puzzleObjects[k].disable)
                                {
                                    item[i].gameObject.SetActiveRecursively(false);
                                    item[i].Hide(true);       
                                    if (whichHOG == 0 & stage == 1)
                                    {
                                        stagePuzzleObjects[j].puzzleObjects[k].requirement[0].itemRequire.Hide(true);
                                    }
                                    
                                }            
                                else
                                {
                                
                                    // A target that stays: once as many revealed names are
                                    // recorded for that stage as it has requirements, it stops
                                    // taking clicks.
                                    if (stagePuzzleObjects[j].puzzleObjects[k].requirement.Count == Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDone[j]))
                                    {
                                        item[i].controlIsEnabled = false;
                                        if (item[i].GetComponent<MeshCollider>())
                                        {
                                            item[i].GetComponent<MeshCollider>().enabled = false;
                                        }
                                        else
                                        {
                                            item[i].GetComponent<BoxCollider>().enabled = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A used object is removed again.
                        item[i].gameObject.SetActiveRecursively(false);
                        item[i].Hide(true);
                    }
                }

                // Listed on stage j but no longer remaining there means found: removed, and its
                // slot tinted done.
                if (Module.CheckItem(item[i].name, _GameSaveLoad.GameData().hogState[whichHOG].listItem[j]) != -1 && Module.CheckItem(item[i].name, _GameSaveLoad.GameData().hogState[whichHOG].remaining[j]) == -1)
                {                    
                    item[i].gameObject.SetActiveRecursively(false);
                    item[i].Hide(true);
                    SetItemDone(i);
                }
            }
        }

        // Collected members of this stage, and of stage 0 on later stages, are hidden; the slot
        // showing member 0's name is tinted done once every member of this stage is collected.
        if (multipleObject.Count > 0)
        {
            for (int i = 0; i < Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]); i++)
            {
                for (int j = 0; j < multipleObject[stage].multipleObjectToGet.Count; j++)
                {
                    if (multipleObject[stage].multipleObjectToGet[j].name == Module.GetItemPos(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage], i + 1))
                    {
                        multipleObject[stage].multipleObjectToGet[j].Hide(true);
                    }
                }
            }
            if (stage > 0)
            {
                for (int i = 0; i < Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[0]); i++)
                {
                    for (int j = 0; j < multipleObject[0].multipleObjectToGet.Count; j++)
                    {
                        if (multipleObject[0].multipleObjectToGet[j].name == Module.GetItemPos(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[0], i + 1))
                        {
                            multipleObject[0].multipleObjectToGet[j].Hide(true);
                        }
                    }
                }
            }
            if (stage < multipleObject.Count)
            {
                for (int i = 0; i < objectToFind.Count; i++)
                {
                    if (objectToFind[i].Text == multipleObject[stage].multipleObjectToGet[0].name)
                    {
                        if (Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) == multipleObject[stage].multipleObjectToGet.Count)
                        {
                            objectToFind[i].SetColor(interfaceController.colorHOGTextDone);
                        }
                    }
                }
            }
        }
        // With more than one stage configured: where a current-stage target and its required
        // object are both recorded, that requirement's revealed objects are shown again.
        if (stagePuzzleObjects.Count > 1)
        {
            for (int j = 0; j < stagePuzzleObjects[stage].puzzleObjects.Count; j++)
            {
                for (int j1 = 0; j1 < stagePuzzleObjects[stage].puzzleObjects[j].requirement.Count; j1++)
                {                    
                    if (Module.CheckItem(stagePuzzleObjects[stage].puzzleObjects[j].objectToCheck.name, _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage]) != -1)
                    {
                        if (stagePuzzleObjects[stage].puzzleObjects[j].requirement[j1].itemRequire != null)
                        {
                            if (Module.CheckItem(stagePuzzleObjects[stage].puzzleObjects[j].requirement[j1].itemRequire.name, _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage]) != -1)
                            {
                                for (int k = 0; k < stagePuzzleObjects[stage].puzzleObjects[j].requirement[j1].objectToShow.Count; k++)
                                {
                                    stagePuzzleObjects[stage].puzzleObjects[j].requirement[j1].objectToShow[k].Hide(false);
                                }                                
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws a new list. From all object names it removes group members, names already in stage 0's
    /// list, every puzzle object and other stages' rewards; the shuffled rest is saved as the
    /// leftover pool allItem. The first objectToFind.Count names are kept, this stage's reward,
    /// puzzle-only objects and group label are forced in, the result is shuffled into the slots,
    /// and the chosen names leave the pool.
    /// </summary>
    private void RandomText()
    {
        string tempItemList = string.Empty;
        // Stage 0's full list; still empty while stage 0 itself is drawn, so it only removes names
        // on later stages.
        string letterTaken = _GameSaveLoad.GameData().hogState[whichHOG].listItem[0];
        for (int i = 0; i < item.Count; i++)
        {
            tempItemList = Module.AddItem(tempItemList, item[i].name);            
        }

        // Every stage's group members are cut from the pool.
        for (int s1 = 0; s1 < multipleObject.Count; s1++)
        {
            for (int i = 0; i < multipleObject[s1].multipleObjectToGet.Count; i++)
            {
                tempItemList = Module.CutText(tempItemList, multipleObject[s1].multipleObjectToGet[i].name);
            }
        }

        if (letterTaken != string.Empty)
        {
            for (int i = 0; i < Module.GetItemCount(letterTaken); i++)
            {
                tempItemList = Module.CutText(tempItemList, Module.GetItemPos(letterTaken, i + 1));
            }
        }

        // Targets, required objects and revealed objects of every stage are removed, so puzzle
        // parts are never drawn as plain finds.
        for (int i = 0; i < stagePuzzleObjects.Count; i++)
        {
            if (stagePuzzleObjects[i] != null)
            {
                for (int j = 0; j < stagePuzzleObjects[i].puzzleObjects.Count; j++)
                {

                    tempItemList = Module.CutText(tempItemList, stagePuzzleObjects[i].puzzleObjects[j].objectToCheck.name);
                    for (int k = 0; k < stagePuzzleObjects[i].puzzleObjects[j].requirement.Count; k++)
                    {
                        if (stagePuzzleObjects[i].puzzleObjects[j].requirement[k].itemRequire != null)
                        {
                            tempItemList = Module.CutText(tempItemList, stagePuzzleObjects[i].puzzleObjects[j].requirement[k].itemRequire.name);
                        }
                        for (int l = 0; l < stagePuzzleObjects[i].puzzleObjects[j].requirement[k].objectToShow.Count; l++)
                        {
                            tempItemList = Module.CutText(tempItemList, stagePuzzleObjects[i].puzzleObjects[j].requirement[k].objectToShow[l].name);
                        }
                    }
                }
            }
        }

        // Rewards of other stages are removed; this stage's reward stays.
        for (int i = 0; i < objectToGet.Count; i++)
        {
            if (i != stage)
            {
                tempItemList = Module.CutText(tempItemList, objectToGet[i].name);
            }
        }

        tempItemList = Module.RandomItemInString(tempItemList);
        if (stage > 0)
        {
            if (Module.CheckItem(objectToGet[(stage + 1) % 2].name, tempItemList) != -1)
            {
                tempItemList = Module.CutText(tempItemList, objectToGet[(stage + 1) % 2].name);
            }
        }
        //save remaining item in hog
        _GameSaveLoad.GameData().hogState[whichHOG].allItem = tempItemList;
        _GameSaveLoad.Save();


        // Keeps only the first objectToFind.Count names by cutting positions Count + 1 to the end.
        tempItemList = Module.CutText(tempItemList, objectToFind.Count + 1, Module.GetItemCount(tempItemList));
        // A won item drawn at position 3 or later trades places with position 2 (via the swap below),
        // so the forced rewards and the group label cannot overwrite it.
        tempItemList = Module.SwapItemByPos(tempItemList, Module.CheckItem(objectToGet[stage].name, tempItemList), Module.GetItemPos(tempItemList, 2));
        // If the reward was not drawn, it replaces the name at position 2.
        if (Module.CheckItem(objectToGet[stage].name, tempItemList) == -1)
        {
            tempItemList = Module.SwapItem(tempItemList, Module.GetItemPos(tempItemList, 2), objectToGet[stage].name);
        }

        // This stage's puzzle-only objects that were not drawn replace positions 3, 4 and on, one
        // per object.
        if (stage < stageObjectPuzzleToGet.Count)
        {
            for (int i = 0; i < stageObjectPuzzleToGet[stage].objectPuzzleToGet.Count; i++)
            {
                if (Module.CheckItem(stageObjectPuzzleToGet[stage].objectPuzzleToGet[i].name, tempItemList) == -1)
                {
                    tempItemList = Module.SwapItem(tempItemList, Module.GetItemPos(tempItemList, 3 + i), stageObjectPuzzleToGet[stage].objectPuzzleToGet[i].name);
                }
            }
        }
        // The group label goes after those: with 2 puzzle-only objects it replaces position 3 + 2
        // + 1 = 6, leaving 5 as drawn; with no puzzle-only entry for this stage it replaces
        // position 4. Its count is members minus those done, e.g. 4 - 0 = 4.
        if (stage < multipleObject.Count)
        {
            if (stageObjectPuzzleToGet.Count > stage)
            {
                tempItemList = Module.SwapItem(tempItemList, Module.GetItemPos(tempItemList, 3 + stageObjectPuzzleToGet[stage].objectPuzzleToGet.Count + 1), TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage])).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name);
            }
            else
            {
                tempItemList = Module.SwapItem(tempItemList, Module.GetItemPos(tempItemList, 4), TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage])).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name);
            }
        }
        // Shuffled again so forced entries do not always land in the same slots.
        tempItemList = Module.RandomItemInString(tempItemList);
        // Names now shown are cut from the pool, which stays as the source for
        // WaitForOneSecondToCheck.
        for (int i = 0; i < Module.GetItemCount(tempItemList); i++)
        {
            _GameSaveLoad.GameData().hogState[whichHOG].allItem = Module.CutText(_GameSaveLoad.GameData().hogState[whichHOG].allItem, Module.GetItemPos(tempItemList, i + 1));
        }
        // Slot i gets position i + 1 and listofItemToFind, empty on entry, gets the comma-joined
        // names: three slots showing A, B and C give "A,B,C".
        for (int i = 0; i < objectToFind.Count; i++)
        {
            objectToFind[i].Text = Module.GetItemPos(tempItemList, i + 1);
            if (i < objectToFind.Count - 1)
            {
                listofItemToFind = listofItemToFind + objectToFind[i].Text + ",";
            }
            else
            {
                listofItemToFind += objectToFind[i].Text;
            }
        }
        
        SetDelegateForDrag();
    }

    /// <summary>
    /// Wires the current stage's puzzles, when stageObjectPuzzleToGet has an entry for this stage.
    /// </summary>
    private void SetDelegateForDrag()
    {
        if (stage < stageObjectPuzzleToGet.Count)
        {
            for (int i = 0; i < stagePuzzleObjects[stage].puzzleObjects.Count; i++)
            {
                for (int j = 0; j < stagePuzzleObjects[stage].puzzleObjects[i].requirement.Count; j++)
                {
                    // A requirement with an object: the object is picked up by clicking
                    // (IsDraggable off, DragItem), the target answers clicks with CheckDragItem,
                    // and OverDrag filters input on the object.
                    if (stagePuzzleObjects[stage].puzzleObjects[i].requirement[j].itemRequire != null)
                    {
                        stagePuzzleObjects[stage].puzzleObjects[i].requirement[j].itemRequire.data = stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.gameObject;
                        stagePuzzleObjects[stage].puzzleObjects[i].requirement[j].itemRequire.IsDraggable = false;
                        stagePuzzleObjects[stage].puzzleObjects[i].requirement[j].itemRequire.SetValueChangedDelegate(DragItem);                        
                        stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.SetValueChangedDelegate(CheckDragItem);
                        stagePuzzleObjects[stage].puzzleObjects[i].requirement[j].itemRequire.SetInputDelegate(OverDrag);
                    }
                    else
                    {
                        // No object needed: clicking the target alone solves it through
                        // CheckPuzzleObject, which reads the PuzzleObject stored here.
                        stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.data = stagePuzzleObjects[stage].puzzleObjects[i];
                        stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.SetValueChangedDelegate(CheckPuzzleObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Click on a target while carrying: if the carried object's name matches one of that target's
    /// requirements on this stage, it is hidden, its name recorded, and SetObjectVisible applies
    /// the result. A wrong object changes nothing and stays carried; the first match returns.
    /// </summary>
    private void CheckDragItem(IUIObject obj)
    {
        if (objToDrag != null)
        {
            for (int i = 0; i < stagePuzzleObjects[stage].puzzleObjects.Count; i++)
            {
                if (obj.name == stagePuzzleObjects[stage].puzzleObjects[i].objectToCheck.name)
                {
                    for (int j = 0; j < stagePuzzleObjects[stage].puzzleObjects[i].requirement.Count; j++)
                    {
                        if (objToDrag.name == stagePuzzleObjects[stage].puzzleObjects[i].requirement[j].itemRequire.name)
                        {
                            objToDrag.Hide(true);
                            _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage] = Module.AddItem(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage], objToDrag.gameObject.name);
                            SetObjectVisible(stagePuzzleObjects[stage].puzzleObjects[i], objToDrag);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks up a required object on click, unless one is already carried.
    /// </summary>
    private void DragItem(IUIObject obj)
    {
        UIButton tempObj = obj as UIButton;
        if (objToDrag == null)
        {
            tempObj.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
            objectFollowMouse = true;
            originalDragLayer = tempObj.drawLayer;
            tempObj.SetDrawLayer(61);
            SetObjectDrag(tempObj);
        }
    }

    /// <summary>
    /// Tutorial "10" opens while tutoDone[9] is false. Menu and journal stop taking clicks, the
    /// background routes clicks to CheckDragItem, and the carried object's own collider goes off so
    /// clicks reach objects under it.
    /// </summary>
    private void SetObjectDrag(UIButton objDrag)
    {
        if (!_GameSaveLoad.GameData().tutoDone[9])
        {
            CallTutorial("10");
        }
        interfaceController.journal.GetComponent<BoxCollider>().enabled = false;
        interfaceController.menu.GetComponent<BoxCollider>().enabled = false;
        GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.normal;
        interfaceController.PlaySFX("GotItem");
        background.SetValueChangedDelegate(CheckDragItem);
        objToDrag = objDrag;
        objOriginPos = objDrag.transform.localPosition;
        CustomCursor.HideCursor(true);
        if (objToDrag.GetComponent<MeshCollider>())
        {
            objToDrag.GetComponent<MeshCollider>().enabled = false;
        }
        else
        {
            objToDrag.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Sends the carried object home: tutorial step 10 is confirmed if it is showing, menu and
    /// journal take clicks again, and the object moves to objOriginPos over 0.5 s before
    /// SettingDragToOriginal finishes. objToDrag is cleared at once, so clicks are accepted during
    /// the move.
    /// </summary>
    private void ReleaseObjDrag()
    {
        if (objToDrag != null)
        {
            if (sequenceTutorial == 10)
            {
                CheckTutoButton(GameObject.Find("OK10").GetComponent<UIButton>());
            }
            interfaceController.journal.GetComponent<BoxCollider>().enabled = true;
            interfaceController.menu.GetComponent<BoxCollider>().enabled = true;

            objectFollowMouse = false;
            objToReturn = objToDrag;
            AnimatePosition.Do(objToReturn.gameObject, EZAnimation.ANIM_MODE.FromTo, objToReturn.transform.localPosition, objOriginPos, EZAnimation.linear, .5f, 0f, null, SettingDragToOriginal);
            objToReturn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            CustomCursor.HideCursor(false);
            objToDrag = null;
        }
    }

    /// <summary>
    /// End of the return move: collider back on, original draw layer restored, and the object
    /// deactivated if a drop used it.
    /// </summary>
    private void SettingDragToOriginal(EZAnimation anim)
    {
        if (objToReturn.GetComponent<MeshCollider>())
        {
            objToReturn.GetComponent<MeshCollider>().enabled = true;
        }
        else
        {
            objToReturn.GetComponent<BoxCollider>().enabled = true;
        }
        objToReturn.SetDrawLayer(originalDragLayer);

        if (setInactiveObjDrag)
        {
            setInactiveObjDrag = false;
            objToReturn.gameObject.active = false;
        }
    }

    /// <summary>
    /// Applies a solved drop or click to its target; the parameter objToDrag shadows the field of
    /// the same name. A target marked disable fades out and is deactivated; otherwise scene 1 only
    /// turns its collider off.
    /// </summary>
    private void SetObjectVisible(PuzzleObject dropTarget, UIButton objToDrag)
    {
        if (dropTarget.disable)
        {
            if (dropTarget.objectToCheck.GetComponent<MeshCollider>())
            {
                dropTarget.objectToCheck.GetComponent<MeshCollider>().enabled = false;
            }
            else
            {
                dropTarget.objectToCheck.GetComponent<BoxCollider>().enabled = false;
            }
            FadeSprite.Do(dropTarget.objectToCheck, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, transitionDuration, 0f, null, nullSprite);
            StartCoroutine(DisableObject(dropTarget.objectToCheck));
        }
        else
        {
            if (whichHOG == 1)
            {
                if (dropTarget.objectToCheck.GetComponent<MeshCollider>())
                {
                    dropTarget.objectToCheck.GetComponent<MeshCollider>().enabled = false;
                }
                else
                {
                    dropTarget.objectToCheck.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }
        // The cover is hidden and stored once in puzzleObjectHide[stage]: cutting before adding
        // keeps a repeated solve from writing a duplicate name.
        if (dropTarget.objectToHide)
        {
            dropTarget.objectToHide.Hide(true);
            _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectHide[stage] = Module.CutText(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectHide[stage], dropTarget.objectToHide.name);
            _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectHide[stage] = Module.AddItem(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectHide[stage], dropTarget.objectToHide.name);
            _GameSaveLoad.Save();
            if (dropTarget.objectToHide.GetComponent<MeshCollider>())
            {
                dropTarget.objectToHide.GetComponent<MeshCollider>().enabled = false;
            }
            else
            {
                dropTarget.objectToHide.GetComponent<BoxCollider>().enabled = false;
            }
        }



        // Per-scene drop sound; scenes 16 and 17 play theirs only on one stage.
        switch (whichHOG){
        case 1:
			interfaceController.PlaySFX("HOG_Gerobak_Paint");
			break;
        case 2:
			interfaceController.PlaySFX("HOG_Toolbox_DropPuzzle");
			break;
        case 3:
			interfaceController.PlaySFX("HOG_AidBox_Mail");
			break;
        case 4:
			interfaceController.PlaySFX("HOG_Teapot_DropPuzzle");
			break;
        case 9:
			interfaceController.PlaySFX("HOG_Puzzle_Jack_In_The_Box");
			break;
        case 12:
			interfaceController.PlaySFX("HOG_Dwarf_DropPuzzle");
			break;
        case 16:
			if(stage == 1)
			interfaceController.PlaySFX("HOG_Hall_NutCraker");
			break;
        case 17:
			if(stage == 0)
			interfaceController.PlaySFX("HOG_Puzzle_Heel");
			break;
		}
        interfaceController.journal.GetComponent<BoxCollider>().enabled = true;
        interfaceController.menu.GetComponent<BoxCollider>().enabled = true;
		
		// The target's name goes in after the object's name, completing the pair.
		_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage] = Module.AddItem(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage], dropTarget.objectToCheck.name);

        // Requirements needing no object, and the one matching the carried object, reveal their
        // objects.
        for (int i = 0; i < dropTarget.requirement.Count; i++)
        {
            if(dropTarget.requirement[i].itemRequire == null)
            {
                SettingForDropTarget(dropTarget, i);
            }
            else if (dropTarget.requirement[i].itemRequire.name == objToDrag.name)
            {
                SettingForDropTarget(dropTarget, i); 
            }            
        }

        targetAnimDrop = null;
        // Every playAnim object is shown and played; input stays blocked until CheckAnimDone, and
        // one CheckAnimPlay runs per animation.
        for (int i = 0; i < dropTarget.requirement.Count; i++)
        {
            for (int j = 0; j < dropTarget.requirement[i].playAnim.Count; j++)
            {
                dropTarget.requirement[i].playAnim[j].Hide(false);
                dropTarget.requirement[i].playAnim[j].animation.playAutomatically = true;
                dropTarget.requirement[i].playAnim[j].animation.Play();
                targetAnimDrop = dropTarget.requirement[i];
                UIManager.instance.blockInput = true;
                
				StartCoroutine(CheckAnimPlay(dropTarget.requirement[i].playAnim[j].animation));
			}
		}
        // The carried object, already hidden, is sent home and then deactivated by
        // SettingDragToOriginal.
        setInactiveObjDrag = true;
        ReleaseObjDrag();
        _GameSaveLoad.Save();
    }
    /// <summary>
    /// Reveals requirement i's objects and records their names in puzzleObjectDone[stage].
    /// </summary>
    private void SettingForDropTarget(PuzzleObject dropTarget, int i)
    {
        for (int j = 0; j < dropTarget.requirement[i].objectToShow.Count; j++)
        {
            disableColliderObjectCheck = false;
            // The search covers every stage's puzzle-only objects; revealing one of them makes the
            // target unclickable.
            for (int k = 0; k < stageObjectPuzzleToGet.Count; k++)
            {
                for (int l = 0; l < stageObjectPuzzleToGet[k].objectPuzzleToGet.Count; l++)
                {
                    if (dropTarget.requirement[i].objectToShow[j].name == stageObjectPuzzleToGet[k].objectPuzzleToGet[l].name)
                    {
                        disableColliderObjectCheck = true;
                        break;
                    }
                }
            }
            if (disableColliderObjectCheck)
            {
                if (dropTarget.objectToCheck.GetComponent<MeshCollider>())
                {
                    dropTarget.objectToCheck.GetComponent<MeshCollider>().enabled = false;
                }
                else
                {
                    dropTarget.objectToCheck.GetComponent<BoxCollider>().enabled = false;
                }
            }
            _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDone[stage] = Module.AddItem(_GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDone[stage], dropTarget.requirement[i].objectToShow[j].name);
            // Without animations the object appears at once, becomes clickable and fades in from
            // clear to opaque over transitionDuration, calling CheckPuzzleObjectToShow at the end.
            if (dropTarget.requirement[i].animToShow.Count < 1)
            {
                dropTarget.requirement[i].objectToShow[j].Hide(false);
                if (dropTarget.requirement[i].objectToShow[j].GetComponent<MeshCollider>())
                {
                    dropTarget.requirement[i].objectToShow[j].GetComponent<MeshCollider>().enabled = true;
                }
                else
                {
                    dropTarget.requirement[i].objectToShow[j].GetComponent<BoxCollider>().enabled = true;
                }
                FadeSprite.Do(dropTarget.requirement[i].objectToShow[j], EZAnimation.ANIM_MODE.FromTo, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), EZAnimation.linear, transitionDuration, 0f, null, CheckPuzzleObjectToShow);
                // The loop can stop here before the remaining objects of this requirement are
                // handled.
                if (dropTarget.requirement.Count == _GameSaveLoad.GameData().hogState[whichHOG].puzzleObjectDraggingDone[stage].Length)
                {
                    return;
                }
            }
            else
            {
                // With animations, the one at the same index plays first, if there is one;
                // CheckAnim then calls CheckAnimDone, which shows all of targetDrop's objects.
                if (j < dropTarget.requirement[i].animToShow.Count)
                {
                    dropTarget.requirement[i].animToShow[j].Hide(false);

                    dropTarget.requirement[i].animToShow[j].PlayAnim(0);
                    dropTarget.requirement[i].animToShow[j].SetAnimCompleteDelegate(CheckAnim);

                    targetDrop = dropTarget.requirement[i];
                }
            }
        }
    }
    /// <summary>
    /// Ends puzzle animations: playAnim objects are hidden, targetDrop's animations are hidden and
    /// its objects shown and made clickable, and input is unblocked.
    /// </summary>
    private void CheckAnimDone()
    {
		if(targetAnimDrop != null)
		{
			for(int k = 0; k < targetAnimDrop.playAnim.Count; k++)
			{
				targetAnimDrop.playAnim[k].Hide(true);
			}
			targetAnimDrop = null;
			
		}
		
        if (targetDrop != null)
        {
            for (int i = 0; i < targetDrop.objectToShow.Count; i++)
            {
                if (i < targetDrop.animToShow.Count)
                {
                    targetDrop.animToShow[i].Hide(true);
                }
                targetDrop.objectToShow[i].Hide(false);
                if (targetDrop.objectToShow[i].GetComponent<MeshCollider>())
                {
                    targetDrop.objectToShow[i].GetComponent<MeshCollider>().enabled = true;
                }
                else
                {
                    targetDrop.objectToShow[i].GetComponent<BoxCollider>().enabled = true;
                }
                // A duration of 0 sets the alpha to 1 at once.
                FadeSprite.Do(targetDrop.objectToShow[i], EZAnimation.ANIM_MODE.To, new Color(targetDrop.objectToShow[i].color.r, targetDrop.objectToShow[i].color.g, targetDrop.objectToShow[i].color.b, 1), EZAnimation.linear, 0f, 0f, null, nullSprite);
            }
            targetDrop = null;
        }
        UIManager.instance.blockInput = false;
        
    }


    /// <summary>
    /// A group completes when none of its objectToCheck pieces is hidden: pieces and cover are
    /// hidden and made unclickable, and objectToShow appears. A group with no pieces completes on
    /// the first call. While visible pieces are scanned the cover's collider is switched on.
    /// </summary>
    private void CheckPuzleObjectToShowNow()
    {
        checkHidden = false;
        for (int i = 0; i < stagePuzzleObjects.Count; i++)
        {
            for (int j = 0; j < stagePuzzleObjects[i].puzzleObjectToCheck.objectToCheck.Count; j++)
            {
                if (stagePuzzleObjects[i].puzzleObjectToCheck.objectToCheck[j].IsHidden())
                {
                    checkHidden = true;
                    break;
                }
                // A group may have no cover.
                if (stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide != null)
                    if (stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide.GetComponent<MeshCollider>())
                    {
                        stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide.GetComponent<MeshCollider>().enabled = true;
                    }
                    else
                    {
                        stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide.GetComponent<BoxCollider>().enabled = true;
                    }
            }
            if (!checkHidden)
            {

                for (int j = 0; j < stagePuzzleObjects[i].puzzleObjectToCheck.objectToCheck.Count; j++)
                {
                    stagePuzzleObjects[i].puzzleObjectToCheck.objectToCheck[j].Hide(true);
                    if (stagePuzzleObjects[i].puzzleObjectToCheck.objectToCheck[j].GetComponent<MeshCollider>())
                    {
                        stagePuzzleObjects[i].puzzleObjectToCheck.objectToCheck[j].GetComponent<MeshCollider>().enabled = false;
                    }
                    else
                    {
                        stagePuzzleObjects[i].puzzleObjectToCheck.objectToCheck[j].GetComponent<BoxCollider>().enabled = false;
                    }
                }
                if (stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide != null)
                {
                    stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide.Hide(true);
                    if (stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide.GetComponent<MeshCollider>())
                    {
                        stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide.GetComponent<MeshCollider>().enabled = false;
                    }
                    else
                    {
                        stagePuzzleObjects[i].puzzleObjectToCheck.objectToHide.GetComponent<BoxCollider>().enabled = false;
                    }
                }

                if (stagePuzzleObjects[i].puzzleObjectToCheck.objectToShow != null)
                {
                    stagePuzzleObjects[i].puzzleObjectToCheck.objectToShow.Hide(false);
                    if (stagePuzzleObjects[i].puzzleObjectToCheck.objectToShow.GetComponent<MeshCollider>())
                    {
                        stagePuzzleObjects[i].puzzleObjectToCheck.objectToShow.GetComponent<MeshCollider>().enabled = true;
                    }
                    else
                    {
                        stagePuzzleObjects[i].puzzleObjectToCheck.objectToShow.GetComponent<BoxCollider>().enabled = true;
                    }
                }
            }
            checkHidden = false;
        }
    }
    /// <summary>
    /// Tints done every slot showing the name of item[indexItem].
    /// </summary>
    private void SetItemDone(int indexItem)
    {
        for (int i = 0; i < objectToFind.Count; i++)
        {
            if (objectToFind[i].Text == item[indexItem].name)
            {

                objectToFind[i].SetColor(interfaceController.colorHOGTextDone);
            }
        }
    }

    /// <summary>
    /// Particle from the object to the first slot showing its name: start at the object's world x
    /// and y, end at the slot's world x and its local y + 145, both at z = -30.
    /// </summary>
    private void SetItemDoneParticle(UIButton obj)
    {
        for (int i = 0; i < objectToFind.Count; i++)
        {
            if (objectToFind[i].Text == obj.name)
            {
                Vector3 StartPosition = new Vector3(obj.transform.position.x, obj.transform.position.y, -30);
                Vector3 EndPosition = new Vector3(objectToFind[i].transform.position.x, objectToFind[i].transform.localPosition.y + 145, -30);
                interfaceController.ShowHOGParticle(StartPosition, EndPosition, i, true, false);
                break;
            }
        }
    }
    
    /// <summary>
    /// For group members the target slot is found by the label the slot shows rather than by the
    /// member's name.
    /// </summary>
    private void SetItemDoneParticle(UIButton obj, bool multiple)
    {
        if (!multiple)
        {
            SetItemDoneParticle(obj);
        }
        else
        {
            for (int i = 0; i < objectToFind.Count; i++)
            {
                // While members remain, the slot still shows the label built before this click,
                // with count N - d + 1; after the last member it shows member 0's name.
                if (Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) < multipleObject[stage].multipleObjectToGet.Count)
                {
                    if (objectToFind[i].Text == TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) + 1).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name)
                    {
                        Vector3 StartPosition = new Vector3(obj.transform.position.x, obj.transform.position.y, -30);
                        Vector3 EndPosition = new Vector3(objectToFind[i].transform.position.x, objectToFind[i].transform.localPosition.y + 145, -30);
                        interfaceController.ShowHOGParticle(StartPosition, EndPosition, i, false, true);
                        break;
                    }
                }
                else
                {
                    if (objectToFind[i].Text == multipleObject[stage].multipleObjectToGet[0].name)
                    {
                        Vector3 StartPosition = new Vector3(obj.transform.position.x, obj.transform.position.y, -30);
                        Vector3 EndPosition = new Vector3(objectToFind[i].transform.position.x, objectToFind[i].transform.localPosition.y + 145, -30);
                        interfaceController.ShowHOGParticle(StartPosition, EndPosition, i, true, true);
                        break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Delays the group slot rewrite until CheckItem has changed the list.
    /// </summary>
    public override void ChangeTheIndexOfItem()
    {
        StartCoroutine(WaitAWhileToCheckItem());
    }
    /// <summary>
    /// After 0.2 s rewrites the group's slot to match the list: the label with count N - d + 1
    /// becomes the one with N - d, or member 0's name once d is no longer below N - 1. Example: N =
    /// 4, d = 2 turns the 3 label into the 2 label.
    /// </summary>
    private System.Collections.IEnumerator WaitAWhileToCheckItem()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < objectToFind.Count; i++)
        {
            if (objectToFind[i].Text == TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) + 1).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name)
            {
                if (Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage]) < multipleObject[stage].multipleObjectToGet.Count - 1)
                {
                    objectToFind[i].Text = TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage])).ToString(), false) + " " + multipleObject[stage].multipleObjectToGet[1].name;
                }
                else
                {
                    objectToFind[i].Text = multipleObject[stage].multipleObjectToGet[0].name;
                }
                break;
            }
        }
    }
    /// <summary>
    /// Ends the stage once: the "Bottom Location" target is hidden, the reward name is passed to
    /// the confirmation UI, the stage is saved and the scene is left through nextLocation[0].
    /// </summary>
    private void HOGFinish()
    {
        if (!isAlreadyCall)
        {
            isAlreadyCall = true;
            for (int i = 0; i < nextLocation.Length; i++)
            {
                if (nextLocation[i].name == "Bottom Location")
                {
                    nextLocation[i].Hide(true);
                    break;
                }
            }
            GlobalDefines.Instance.HOG_ITEM_IN_SCENE = objectConfirmationName;

            interfaceController.closeConfirmItem = false;
            interfaceController.SetMenuCollider(false);
            interfaceController.SetConfirmationItemUseFor(GlobalDefines.Instance.HOG_ITEM_IN_SCENE);            
            // Only stage 0 advances: 0 becomes 1, while a save at stage 1 or later stays as it is.
            if (stage == 0)
            {
                stage++;
            }
            _GameSaveLoad.GameData().hogState[whichHOG].stage = stage;
            _GameSaveLoad.Save();
            LoadLevel(nextLocation[0]);
        }
    }

    /// <summary>
    /// Moves the carried object to the mouse, z = 0, keeping it in the active state; nothing moves
    /// while Time.timeScale is 0.
    /// </summary>
    private void FixedUpdate()
    {
        if (objectFollowMouse)
            if (objToDrag != null)
            {
                if (Time.timeScale != 0)
                {
                    mousePos = uiCam.ScreenToWorldPoint(Input.mousePosition);
                    objToDrag.transform.localPosition = new Vector3(mousePos.x, mousePos.y, 0);
                    objToDrag.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
                }
            }
    }


    /// <summary>
    /// A right-click sends the carried object home.
    /// </summary>
    private void LateUpdate()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if (objToDrag != null)
            {
                ReleaseObjDrag();
            }
        }
        // Scene 2 on stage 0 pins its first target at (430.4, -87, 0), resetting it whenever its y
        // differs from -87.
        if (whichHOG == 2)
        {
            if (stage == 0)
            {
                if (stagePuzzleObjects[stage].puzzleObjects[0].objectToCheck.transform.localPosition.y != -87)
                {
                    stagePuzzleObjects[stage].puzzleObjects[0].objectToCheck.transform.localPosition = new Vector3(430.4f, -87, 0f);
                }
            }
        }
    }
    /// <summary>
    /// Flies the hint particles from a fixed start to a random object still to be found, then
    /// chains HintOnDestination.
    /// </summary>
    public override void CallHint()
    {
        interfaceController.parHintParent.transform.localPosition = new Vector3(420, -381, -61);
        // Random.Range on integers excludes the upper bound, so with 4 remaining names it picks a
        // position from 1 to 4.
        string getItem = Module.GetItemPos(_GameSaveLoad.GameData().hogState[whichHOG].remaining[stage], Random.Range(1, Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].remaining[stage]) + 1));
        if (stage < multipleObject.Count)
        {
            // The group label, with count N - d, or member 0's name, is swapped for the first
            // member still visible.
            if (getItem == (TextManager.GetText((multipleObject[stage].multipleObjectToGet.Count - Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].multipleObjectDone[stage])).ToString(), false)) + " " + multipleObject[stage].multipleObjectToGet[1].name)
            {
                for (int i = 0; i < multipleObject[stage].multipleObjectToGet.Count; i++)
                {
                    if (!multipleObject[stage].multipleObjectToGet[i].IsHidden())
                    {
                        getItem = multipleObject[stage].multipleObjectToGet[i].name;
                        break;
                    }
                }
            }
            else if (getItem == multipleObject[stage].multipleObjectToGet[0].name)
            {
                for (int i = 0; i < multipleObject[stage].multipleObjectToGet.Count; i++)
                {
                    if (!multipleObject[stage].multipleObjectToGet[i].IsHidden())
                    {
                        getItem = multipleObject[stage].multipleObjectToGet[i].name;
                        break;
                    }
                }
            }
        }        
        // GameObject.Find only returns active objects; a name with no active object makes
        // GetComponent throw here.
        objHintToFind = GameObject.Find(getItem).GetComponent<UIButton>();

        for (int i = 0; i < interfaceController.parHintMove.Length; i++)
        {
			interfaceController.parHintMove[i].emit = true;
        }
        interfaceController.PlaySFX("HintTrigger");
        isPuzzle = false;
        // The first target is the stage's puzzle button: the hint first shows a per-scene object
        // to use, and HintRotationFinished then moves on to where it is used.
        if (stage < yellowTextColor.Length)
        {
            if (objHintToFind == yellowTextColor[stage])
            {
                isPuzzle = true;
                switch (whichHOG)
                {
                    case 0:
                        if (stage == 0)
                        {
                            try
                            {
                                // The assignment inside the condition stores the found button and
                                // tests it as a Unity object. If Find returns null, GetComponent
                                // throws and the catch sets isPuzzle to false, leaving
                                // objHintToFind on the puzzle button.
                                if (objHintToFind = GameObject.Find("KNIFE2").GetComponent<UIButton>())
                                {
                                    objHintToFind = GameObject.Find("KnifePosHint").GetComponent<UIButton>();
                                }

                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        else
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("WEDDINGRING").GetComponent<UIButton>();                                       
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        break;
                    case 1:
                        if (stage == 0)
                        {
                            try
                            {
                                if (objHintToFind = GameObject.Find("BLUE_PAINTBRUSH").GetComponent<UIButton>())
                                {
                                    objHintToFind = GameObject.Find("Blue_PaintHint").GetComponent<UIButton>();
                                }

                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                            // Each retry sets isPuzzle again and tries the next name, so the first
                            // name still active in the scene wins.
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    if (objHintToFind = GameObject.Find("RED_PAINTBRUSH").GetComponent<UIButton>())
                                    {
                                        objHintToFind = GameObject.Find("Red_PaintHint").GetComponent<UIButton>();
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                        }
                        break;
                    case 2:
                        if (stage == 0)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("A2").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    objHintToFind = GameObject.Find("E").GetComponent<UIButton>();
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    objHintToFind = GameObject.Find("L").GetComponent<UIButton>();
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                        }
                        break;
                    case 3:
                        isPuzzle = false;
                        break;
                    case 4:
                        if (stage == 0)
                        {
                            try
                            {

                                objHintToFind = GameObject.Find("TEACUP1").GetComponent<UIButton>();                                
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    objHintToFind = GameObject.Find("TEACUP2").GetComponent<UIButton>();                                    
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    objHintToFind = GameObject.Find("TEACUP3").GetComponent<UIButton>();
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    objHintToFind = GameObject.Find("TEAPOT").GetComponent<UIButton>();
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                        }
                        break;
                    case 5:
                        if (stage == 0)
                        {
                            try
                            {
                                if (objHintToFind = GameObject.Find("CHISEL1").GetComponent<UIButton>())
                                {
                                    objHintToFind = GameObject.Find("Chisel1Hint").GetComponent<UIButton>();
                                }
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    if (objHintToFind = GameObject.Find("CHISEL2").GetComponent<UIButton>())
                                    {
                                        objHintToFind = GameObject.Find("Chisel2Hint").GetComponent<UIButton>();
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    if (objHintToFind = GameObject.Find("CHISEL3").GetComponent<UIButton>())
                                    {
                                        objHintToFind = GameObject.Find("Chisel3Hint").GetComponent<UIButton>();
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                        }
                        break;
                    case 9:
                        if (stage == 1)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("LETTERKNIFE").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    objHintToFind = GameObject.Find("CANDLEFLAME").GetComponent<UIButton>();
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                        }
                        else
                        {
                            isPuzzle = false;
                        }
                        break;
                    case 10:
                        if (stage == 0)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("BRASSWEIGHT").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        break;
                    case 11:
                        if (stage == 0)
                        {
                            try
                            {
                                if (objHintToFind = GameObject.Find("WATERINGCAN").GetComponent<UIButton>())
                                {
                                    objHintToFind = GameObject.Find("Wateringcan_Hint").GetComponent<UIButton>();
                                }
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        break;
                    case 12:
                        if (stage == 0)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("D5").GetComponent<UIButton>();                                
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    objHintToFind = GameObject.Find("D6").GetComponent<UIButton>();
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                            if (!isPuzzle)
                            {
                                isPuzzle = true;
                                try
                                {
                                    objHintToFind = GameObject.Find("D7").GetComponent<UIButton>();
                                }
                                catch (System.Exception e)
                                {
                                    e.ToString();
                                    isPuzzle = false;
                                }
                            }
                        }
                        break;
                    case 14:
                        isPuzzle = false;
                        break;
                    case 16:
                        if (stage == 0)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("MATCHES1").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        else if (stage == 1)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("NUTCRACK").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        break;
                    case 17:
                        if (stage == 0)
                        {
                            try
                            {
                            
                                objHintToFind = GameObject.Find("HEEL").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        break;
                    case 19:
                        if (stage == 0)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("FIREFLY1").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        break;
                }
            }
        }
        // Scenes 2 and 1 on stage 0 send the hint for the reward to fixed coordinates; scene 9 on
        // stage 0 stops 70 units below its puzzle button.
        if (whichHOG == 2)
        {
            if (stage == 0)
            {
                if (objHintToFind == objectToGet[0])
                {                                        
                    animateHintMove = AnimatePosition.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(-451f, 66f, interfaceController.parHintParent.transform.localPosition.z), EZAnimation.linear, 1f, 0f, null, HintOnDestination);
                    return;
                }
            }
        }
        else if (whichHOG == 1)
        {
            if (stage == 0)
            {
                if (objHintToFind == objectToGet[0])
                {
                    animateHintMove = AnimatePosition.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(-215f, -46f, interfaceController.parHintParent.transform.localPosition.z), EZAnimation.linear, 1f, 0f, null, HintOnDestination);
                    return;
                }
            }
        }
        else if (whichHOG == 9)
        {
            if (stage == 0)
            {
                if (objHintToFind == yellowTextColor[stage])
                {
                    animateHintMove = AnimatePosition.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(objHintToFind.transform.localPosition.x, objHintToFind.transform.localPosition.y - 70, interfaceController.parHintParent.transform.localPosition.z), EZAnimation.linear, 1f, 0f, null, HintOnDestination);
                    return;
                }
            }
        }
        // Default: the particle group moves over 1 s to the target's local x and y, keeping its
        // own z.
        animateHintMove = AnimatePosition.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(objHintToFind.transform.localPosition.x, objHintToFind.transform.localPosition.y, interfaceController.parHintParent.transform.localPosition.z), EZAnimation.linear, 1f, 0f, null, HintOnDestination);
    }

    /// <summary>
    /// Picks a spin direction, then spins 360 degrees over 0.5 s; a puzzle hint goes straight to
    /// HintRotationFinished, any other through HintRotationContinue first.
    /// </summary>
    private void HintOnDestination(EZAnimation anim)
    {
        rotateDirection = Random.Range(0, 2);
        if (rotateDirection == 0)
        {
            rotateDirection = -1;
        }
        else
        {
            rotateDirection = 1;
        }
        if (isPuzzle)
        {
            animateHintRot = AnimateRotationEuler.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, rotateDirection * Vector3.forward * 360, EZAnimation.linear, 0.5f, 0f, null, HintRotationFinished);
        }
        else
        {
            
            animateHintRot = AnimateRotationEuler.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, rotateDirection * Vector3.forward * 360, EZAnimation.linear, 0.5f, 0f, null, HintRotationContinue);
        }
    }

    /// <summary>
    /// A second 0.5 s rotation step before the hint ends.
    /// </summary>
    private void HintRotationContinue(EZAnimation anim)
    {
        animateHintRot = AnimateRotationEuler.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, rotateDirection * Vector3.forward * 360, EZAnimation.linear, 0.5f, 0f, null, HintRotationFinished);
    }
    /// <summary>
    /// Rotation step at the second target of a puzzle hint; isPuzzle is false by then, so
    /// HintRotationFinished stops the emitters.
    /// </summary>
    private void HintSecondDestination(EZAnimation anim)
    {
        animateHintRot = AnimateRotationEuler.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, rotateDirection * Vector3.forward * 360, EZAnimation.linear, 0.5f, 0f, null, HintRotationFinished);
    }

    /// <summary>
    /// With isPuzzle set, picks the object where the hinted item is used and flies there; otherwise
    /// stops every hint emitter.
    /// </summary>
    private void HintRotationFinished(EZAnimation anim)
    {
        if (isPuzzle)
        {
            switch (whichHOG)
            {
                case 0:
                    if (stage == 0)
                    {
                        objHintToFind = GameObject.Find("SACK").GetComponent<UIButton>();
                    }
                    else
                    {
                        objHintToFind = GameObject.Find("WEDDINGRINGBOX1").GetComponent<UIButton>();                        
                    }
                    break;
                case 1:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("BLUE").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    break;
                case 2:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("PP").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    break;
                case 4:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("TEATRAY").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    break;
                case 5:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("WOODEN DOLL1").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                        if (!isPuzzle)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("WOODEN DOLL2").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                        if (!isPuzzle)
                        {
                            try
                            {
                                objHintToFind = GameObject.Find("WOODEN DOLL3").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                    }
                    break;
                case 9:
                    if (stage == 1)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("JOL1").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                        if (!isPuzzle)
                        {
                            isPuzzle = true;
                            try
                            {
                                objHintToFind = GameObject.Find("JOL2").GetComponent<UIButton>();
                            }
                            catch (System.Exception e)
                            {
                                e.ToString();
                                isPuzzle = false;
                            }
                        }
                    }
                    else
                    {
                        isPuzzle = false;
                    }
                    break;
                case 10:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("SCALE").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    break;
                case 11:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("FLOWER1").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    break;
                case 12:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("SNOWWHITE1").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    break;
                case 16:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("CANDLE1").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    else if (stage == 1)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("NUTCRACKERARM1").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    break;
                case 17:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("SHOE").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }                
                    break;    
                case 19:
                    if (stage == 0)
                    {
                        try
                        {
                            objHintToFind = GameObject.Find("FIREFLYJAR1").GetComponent<UIButton>();
                        }
                        catch (System.Exception e)
                        {
                            e.ToString();
                            isPuzzle = false;
                        }
                    }
                    break;
            }
            // Cleared before the second flight, so the next HintRotationFinished ends the hint.
            isPuzzle = false;
            if (whichHOG == 9)
            {
                if (stage == 0)
                {
                    if (objHintToFind == yellowTextColor[stage])
                    {
                        animateHintMove = AnimatePosition.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(objHintToFind.transform.localPosition.x, objHintToFind.transform.localPosition.y - 70, interfaceController.parHintParent.transform.localPosition.z), EZAnimation.linear, 1f, 0f, null, HintSecondDestination);
                        return;
                    }
                }
            }
            else if (whichHOG == 11)
            {
                if (stage == 0)
                {
                    // Scene 11's flower target goes to a fixed point and spins through
                    // HintOnDestination, which with isPuzzle false ends the hint after its
                    // rotations.
                    if (objHintToFind.name == "FLOWER1")
                    {
                        animateHintMove = AnimatePosition.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(310f, 180, interfaceController.parHintParent.transform.localPosition.z), EZAnimation.linear, 1f, 0f, null, HintOnDestination);
                        return;
                    }
                }
            }
            animateHintMove = AnimatePosition.Do(interfaceController.parHintParent.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(objHintToFind.transform.localPosition.x, objHintToFind.transform.localPosition.y, interfaceController.parHintParent.transform.localPosition.z), EZAnimation.linear, 1f, 0f, null, HintSecondDestination);
        }
        else
        {
            for (int i = 0; i < interfaceController.parHintMove.Length; i++)
            {
				interfaceController.parHintMove[i].emit = false;
			}
        }
    }

    /// <summary>
    /// Delays the slot replacement for slot idx.
    /// </summary>
    public override void ChangeItem(int idx)
    {
        StartCoroutine(WaitForOneSecondToCheck(idx));
    }

    /// <summary>
    /// After two seconds, replaces slot idx with an object from the leftover pool, on any stage
    /// after the first and on stage 0 of the listed scenes only.
    /// </summary>
    private System.Collections.IEnumerator WaitForOneSecondToCheck(int idx)
    {
        yield return new WaitForSeconds(2);
        bool needToChange = false;
        if (stage > 0)
        {
            needToChange = true;
        }
        else if (whichHOG == 3 || whichHOG == 1 || whichHOG == 4 || whichHOG == 7 || whichHOG == 9 || whichHOG == 13 || whichHOG == 15 || whichHOG == 17 || whichHOG == 19)
        {
            needToChange = true;
        }
        if (needToChange)
        {
            // The slot's name is cut from the pool first, so it cannot come back as its own
            // replacement.
            _GameSaveLoad.GameData().hogState[whichHOG].allItem = Module.CutText(_GameSaveLoad.GameData().hogState[whichHOG].allItem, objectToFind[idx].Text);
            _GameSaveLoad.Save();
            if (Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].allItem) > 0)
            {
                string tempNameDeleted = objectToFind[idx].Text;
                // The replacement is the last name in the pool, which is then cut from it.
                objectToFind[idx].Text = Module.GetItemPos(_GameSaveLoad.GameData().hogState[whichHOG].allItem, Module.GetItemCount(_GameSaveLoad.GameData().hogState[whichHOG].allItem));
                _GameSaveLoad.GameData().hogState[whichHOG].allItem = Module.CutText(_GameSaveLoad.GameData().hogState[whichHOG].allItem, objectToFind[idx].Text);
                // The full list swaps the old name for the new one and the remaining list gains
                // the new one; listofItemToFind is reloaded from the save.
                _GameSaveLoad.GameData().hogState[whichHOG].listItem[stage] = Module.SwapItem(_GameSaveLoad.GameData().hogState[whichHOG].listItem[stage], tempNameDeleted, objectToFind[idx].Text);
                _GameSaveLoad.GameData().hogState[whichHOG].remaining[stage] = Module.AddItem(_GameSaveLoad.GameData().hogState[whichHOG].remaining[stage], objectToFind[idx].Text);
                _GameSaveLoad.Save();
                listofItemToFind = _GameSaveLoad.GameData().hogState[whichHOG].remaining[stage];
                objectToFind[idx].SetColor(new Color(1, 1, 1, 1));
            }
        }
    }

    /// <summary>
    /// Waits three and then two seconds, five in all, and does nothing after.
    /// </summary>
    private System.Collections.IEnumerator WaitHintParticle()
    {
        yield return new WaitForSeconds(3f);
        yield return new WaitForSeconds(2);
    }
}
