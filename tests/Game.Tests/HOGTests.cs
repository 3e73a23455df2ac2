using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Hidden-object scenes: a HOG scene ("Controller" with HOG) opened from "Scene 15", with the
/// "User Interface" prefab that SceneBase instantiates on the first scene that needs it.
/// </summary>
public class HOGTests : GameTest
{
	const int Which = 6;
	static readonly string[] Plain = { "CUP", "HAT", "PEN", "SOCK", "BELL", "FORK", "LAMP", "COMB" };
	static readonly string[] Special = { "SCREWDRIVER", "DUCTTAPE", "KEY", "BOX", "RING", "BUTTON1", "BUTTON2", "BUTTON3" };
	static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1f);
	HOG hog;
	UserInterface ui;
	Dictionary<string, UIButtonCheckPixel> items = new Dictionary<string, UIButtonCheckPixel>();

	public HOGTests()
	{
		// A profile that has seen the tutorials and came to the HOG from Scene 15.
		_GameSaveLoad.CreateGameData();
		GlobalDefines.Instance.USER_NAME.AddEntry("Anna");
		_GameSaveLoad._GameData.Add(new SaveStructure.GameItems());
		GlobalDefines.Instance.LAST_USER_INDEX = 0;
		_GameSaveLoad.GameData().lastScene = "Scene 15";
		for (int i = 0; i < _GameSaveLoad.GameData().tutoDone.Length; i++)
			_GameSaveLoad.GameData().tutoDone[i] = true;
		_GameSaveLoad.Save();
	}

	static SaveStructure.HogState State { get { return _GameSaveLoad.GameData().hogState[Which]; } }

	// The HOG's save entry as read back from disk after a relaunch.
	SaveStructure.HogState Saved()
	{
		Restart();
		_GameSaveLoad.CreateGameData();
		return State;
	}

	static void StartedStage(string list, string remaining, string groupDone)
	{
		State.listItem[0] = list;
		State.remaining[0] = remaining;
		State.multipleObjectDone[0] = groupDone;
		_GameSaveLoad.Save();
	}

	// ---- scene building ----

	static T Make<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static T Button<T>(Transform parent, string name) where T : Component
	{
		T b = Make<T>(parent, name);
		b.gameObject.AddComponent<BoxCollider>();
		return b;
	}

	static ParticleEmitter Emitter(Transform parent, string name)
	{
		return Make<ParticleEmitter>(parent, name);
	}

	// The "User Interface" prefab: UIController on the root, the cameras, and UserInterface on
	// "InterfaceController" (two levels down) with every inspector field it and SceneBase use.
	static void RegisterInterfacePrefab()
	{
		GameObject root = new GameObject("User Interface");
		root.SetActive(false);
		Transform r = root.transform;
		UIController uic = root.AddComponent<UIController>();
		uic.mainCam = Make<Camera>(r, "Main Camera");
		uic.mainCam.gameObject.AddComponent<CC_DoubleVision>();
		uic.mainCam.gameObject.AddComponent<BlurEffect>();
		uic.captureTexture = Button<PackedSprite>(r, "Capture");
		uic.captureTexture.gameObject.AddComponent<MeshRenderer>();
		uic.bgBlack = Button<UIButton>(r, "BG Black");
		uic.bgBlackMG = Button<UIButton>(r, "BG Black MG");
		uic.bgHelpMG = Button<UIButton>(r, "BG Help MG");
		Button<UIButton>(r, "PreventPopUpClick");
		Camera uiCam = Make<Camera>(r, "UI Camera");
		uiCam.orthographic = true;
		uiCam.orthographicSize = 360f;
		uiCam.gameObject.AddComponent<exPixelPerfectCamera>();

		UserInterface ui = Make<UserInterface>(uiCam.transform, "InterfaceController");
		Transform c = ui.transform;
		ui.mainCam = uiCam;
		ui.screenGrabCam = Make<Camera>(c, "Screen Grab Camera");
		ui.screenGrabCam.targetTexture = new RenderTexture(1024, 768, 24);
		ui.sfxAS = Make<AudioSource>(c, "SFX");
		ui.sfxLoopAS = Make<AudioSource>(c, "SFX Loop");
		ui.colorHOGTextDone = Grey;
		ui.draggingManager = Make<UIPanel>(c, "Dragging Panel");
		ui.confirmationManager = Make<UIPanel>(c, "Confirmation Panel");
		ui.interfaceManager = Make<UIPanel>(c, "Interface Panel");
		Transform p = ui.interfaceManager.transform;
		ui.uiGame = Button<UIButton>(p, "UI Game");
		ui.uiMiniGame = Button<UIButton>(p, "UI MiniGame");
		ui.menu = Button<UIButton>(p, "Menu");
		ui.journal = Button<UIButtonMaxi>(p, "Journal");
		ui.objective = Button<UIButton>(p, "Objective");
		ui.hint = Button<UIButton>(p, "Hint");
		ui.hintNightmare = Button<UIButton>(p, "Hint Nightmare");
		ui.help = Button<UIButton>(p, "Help");
		ui.inventory = Button<UIButton>(p, "Inventory");
		ui.findItem = Button<UIButton>(p, "FindItem");
		ui.bgHelp = Button<UIButton>(p, "BG Help");
		ui.back = Button<UIButton>(p, "Back");
		ui.skip = Button<UIButton>(p, "Skip");
		ui.skipBar = Make<UIProgressBar>(p, "Skip Bar");
		ui.leftButton = Button<UIButton>(p, "Left");
		ui.rightButton = Button<UIButton>(p, "Right");
		ui.confirmationBG = Button<UIButton>(p, "Confirmation BG");
		ui.closeConfirmation = Button<UIButton>(p, "Close Confirmation");
		ui.animHint = Make<PackedSprite>(p, "Anim Hint");
		ui.slot = Enumerable.Range(0, 8).Select(i => Button<UIButton>(p, "Slot" + i)).ToArray();
		ui.task = Enumerable.Range(0, 3).Select(i => Make<SpriteText>(p, "Task" + i)).ToArray();
		ui.find10 = Make<SpriteText>(p, "Find10");
		ui.taskToShow = Enumerable.Range(0, 2).Select(i => Button<UIButtonMaxi>(c, "TaskToShow" + i)).ToArray();
		ui.hogText = new GameObject("HOG Text");
		ui.hogText.transform.parent = p;
		ui.hogTextSlot = Enumerable.Range(0, 6).Select(i => Make<SpriteText>(ui.hogText.transform, "HOG Text" + i)).ToArray();
		for (int i = 0; i < 6; i++)
			ui.hogTextSlot[i].transform.localPosition = new Vector3(-300f + 120f * i, -340f, 0f);
		ui.parSkip = new[] { Emitter(c, "Par Skip") };
		ui.parHintFull = new[] { Emitter(c, "Par Hint Full") };
		ui.parHintParent = new GameObject("Par Hint");
		ui.parHintParent.transform.parent = c;
		ui.parHintMove = new[] { Emitter(ui.parHintParent.transform, "Par Hint Move") };
		ui.mergeItem = Make<MergeItem>(c, "Merge Item");
		ui.mergeItem.sfbtn_merge = Button<UIButton>(ui.mergeItem.transform, "Merge");
		ui.mergeItem.checkCancel = Button<UIButton>(ui.mergeItem.transform, "Cancel Merge");
		UIButtonMaxi[] parts = Enumerable.Range(0, 5).Select(i => Button<UIButtonMaxi>(ui.mergeItem.transform, "Part" + i)).ToArray();
		ui.mergeItem.leftSideItem = parts[0];
		ui.mergeItem.middleSideItem = parts[1];
		ui.mergeItem.final1 = parts[2];
		ui.mergeItem.final2 = parts[3];
		ui.mergeItem.final3 = parts[4];

		TextBox box = Make<TextBox>(c, "Text Box");
		box.bar = Button<UIButton>(box.transform, "Bar");
		box.textShow = Make<SpriteText>(box.transform, "Text");
		LabelItem label = Make<LabelItem>(c, "Label Item");
		label.bar = Button<UIButton>(label.transform, "Bar");
		label.textShow = Make<SpriteText>(label.transform, "Text");
		Comment comment = Make<Comment>(c, "Comment");
		comment.panel = Make<UIPanel>(comment.transform, "Comment Panel");
		comment.bar1 = Make<UIProgressBar>(comment.panel.transform, "Bar1");
		comment.bar2 = Make<UIProgressBar>(comment.panel.transform, "Bar2");
		comment.closeBar1 = Button<UIButton>(comment.panel.transform, "Close1");
		comment.closeBar2 = Button<UIButton>(comment.panel.transform, "Close2");
		comment.textShow = Make<SpriteText>(comment.panel.transform, "Text");
		StaticComment still = Make<StaticComment>(c, "Static Comment");
		still.panel = Make<UIPanel>(still.transform, "Static Panel");
		still.bar1 = Button<UIButton>(still.panel.transform, "Bar");
		still.textShow = Make<SpriteText>(still.panel.transform, "Text");
		still.textShow2 = Make<SpriteText>(still.panel.transform, "Text2");
		ui.showText = box;
		ui.showLabelItem = label;
		ui.showComment = comment;
		ui.showStaticComment = still;
		EngineHost.RegisterResource("User Interface", uic);
	}

	// Opens the HOG as "Scene 15" does (CallHOG, then the level): a two-stage HOG with eight plain
	// items, the won items SCREWDRIVER (stage 0) and DUCTTAPE (stage 1), a tool puzzle (KEY on BOX
	// shows RING, which is forced onto the list) and a counted group BUTTON1..3.
	void OpenHOG()
	{
		GameObject bgm = new GameObject("Prefab_BGM");
		bgm.SetActive(false);
		bgm.AddComponent<BGM>().audioSource = bgm.AddComponent<AudioSource>();
		bgm.SetActive(true);
		RegisterInterfacePrefab();
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 15";
		GlobalDefines.Instance.GAME_MODE = GameMode.onHOG;

		GameObject root = new GameObject("HOG Storage");
		root.SetActive(false);
		Transform s = new GameObject("Objects").transform;
		s.parent = root.transform;
		hog = Make<HOG>(s, "Controller");
		hog.background = Button<UIButton>(s, "Background");
		hog.nextLocation = new[] { Button<UIButton>(s, "Bottom Location") };
		hog.popUp = hog.itemToGet = hog.closePopUp = hog.clickUnusedEvent = new UIButton[0];
		hog.effect = new GameObject[0];
		hog.popUpParticle = hog.particleMGFinished = new ParticleEmitter[0];
		hog.hogName = "Storage";
		hog.whichHOG = Which;
		hog.objectToFind = new List<SpriteText>(new SpriteText[6]);
		hog.item = new List<UIButtonCheckPixel>();
		foreach (string n in Plain.Concat(Special))
		{
			UIButtonCheckPixel b = Button<UIButtonCheckPixel>(s, n);
			b.transform.localPosition = new Vector3(-400f + 50f * hog.item.Count, 200f - 20f * hog.item.Count, 0f);
			hog.item.Add(b);
			items[n] = b;
		}
		items["RING"].Hide(true);
		hog.objectToGet = new List<UIButtonCheckPixel> { items["SCREWDRIVER"], items["DUCTTAPE"] };
		hog.yellowTextColor = new[] { items["RING"] };
		PuzzleObject spot = new PuzzleObject { objectToCheck = items["BOX"], disable = true };
		spot.requirement.Add(new Requirement { itemRequire = items["KEY"], objectToShow = { items["RING"] } });
		StagePuzzleObjects stage0 = new StagePuzzleObjects();
		stage0.puzzleObjects.Add(spot);
		hog.stagePuzzleObjects = new List<StagePuzzleObjects> { stage0 };
		hog.stageObjectPuzzleToGet = new List<StageObjectPuzzleToGet> { new StageObjectPuzzleToGet { objectPuzzleToGet = { items["RING"] } } };
		hog.multipleObject = new List<ListObject> { new ListObject { multipleObjectToGet = { items["BUTTON1"], items["BUTTON2"], items["BUTTON3"] } } };
		root.SetActive(true);
		EngineHost.Run(0.1f);
		ui = GameObject.Find("InterfaceController").GetComponent<UserInterface>();
	}

	string[] Slots()
	{
		return ui.hogTextSlot.Select(t => t.Text).ToArray();
	}

	SpriteText Slot(string text)
	{
		return ui.hogTextSlot.First(t => t.Text == text);
	}

	void AssertNoException()
	{
		Assert.False(EngineHost.LogText.Contains("Exception"), EngineHost.LogText);
	}

	// ---- 1. open ----

	[Fact]
	public void NewStageDrawsARandomListIntoTheSlotsAndSavesIt()
	{
		OpenHOG();
		EngineHost.Run(0.5f);

		string[] shown = Slots();
		Assert.Equal(6, shown.Distinct().Count());
		Assert.Contains("SCREWDRIVER", shown);          // the won item of the stage
		Assert.Contains("RING", shown);                 // the forced puzzle reward, in yellow
		Assert.Contains("3 BUTTON2", shown);            // the counted group
		Assert.All(shown.Except(new[] { "SCREWDRIVER", "RING", "3 BUTTON2" }), n => Assert.Contains(n, Plain));
		Assert.NotEqual(Color.white, Slot("RING").color);
		Assert.Equal(Color.white, Slot("SCREWDRIVER").color);
		Assert.True(items["BOX"].GetComponent<BoxCollider>().enabled);
		Assert.False(items["RING"].GetComponent<BoxCollider>().enabled);
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.Equal(string.Join(",", shown), saved.listItem[0]);
		Assert.Equal(saved.listItem[0], saved.remaining[0]);
		Assert.Equal(0, saved.stage);
		// The spare pool: the plain items and the won item that are not on the list.
		Assert.Equal(Plain.Concat(new[] { "SCREWDRIVER" }).Except(shown).OrderBy(n => n), saved.allItem.Split(',').OrderBy(n => n));
	}

	[Fact]
	public void StartedStageRestoresItsSavedListAndHidesWhatWasFound()
	{
		StartedStage("SCREWDRIVER,CUP,HAT,RING,2 BUTTON2,PEN", "SCREWDRIVER,RING,2 BUTTON2,PEN", "BUTTON1");
		OpenHOG();
		EngineHost.Run(0.5f);

		Assert.Equal(new[] { "2 BUTTON2", "CUP", "HAT", "PEN", "RING", "SCREWDRIVER" }, Slots().OrderBy(n => n));
		foreach (string found in new[] { "CUP", "HAT" })
		{
			Assert.False(items[found].gameObject.activeSelf);
			Assert.True(items[found].IsHidden());
			Assert.Equal(Grey, Slot(found).color);
		}
		Assert.True(items["BUTTON1"].IsHidden());
		Assert.False(items["BUTTON2"].IsHidden());
		Assert.True(items["PEN"].gameObject.activeSelf);
		Assert.Equal(Color.white, Slot("PEN").color);
		AssertNoException();

		// Nothing new was drawn.
		SaveStructure.HogState saved = Saved();
		Assert.Equal("SCREWDRIVER,CUP,HAT,RING,2 BUTTON2,PEN", saved.listItem[0]);
		Assert.Equal("SCREWDRIVER,RING,2 BUTTON2,PEN", saved.remaining[0]);
	}

	[Fact]
	public void WonItemIsOnEveryNewListWhereverTheDrawPutsIt()
	{
		// The forced reward and the group label take positions 3 and 5 of the drawn list; a won
		// item drawn there must not be overwritten by them.
		for (int seed = 1; seed <= 12; seed++)
		{
			Restart();
			_GameSaveLoad.CreateGameData();
			StartedStage("", "", "");
			Random.seed = seed;
			OpenHOG();
			Assert.Contains("SCREWDRIVER", Slots());
			Assert.Equal(6, Slots().Distinct().Count());
		}
	}

	[Fact]
	public void SecondStageDrawsItsOwnListAndKeepsWhatTheFirstStageUsedAway()
	{
		State.stage = 1;
		State.puzzleObjectDraggingDone[0] = "KEY,BOX";
		State.puzzleObjectDone[0] = "RING";
		StartedStage("SCREWDRIVER,CUP,HAT,RING,3 BUTTON2,PEN", "", "BUTTON1,BUTTON2,BUTTON3");
		OpenHOG();
		EngineHost.Run(0.5f);

		// Nothing listed on stage 0 comes back; the stage's own won item is drawn.
		string[] shown = Slots();
		Assert.Equal(new[] { "BELL", "COMB", "DUCTTAPE", "FORK", "LAMP", "SOCK" }, shown.OrderBy(n => n));
		foreach (string used in new[] { "CUP", "PEN", "RING", "KEY", "BOX" })
			Assert.False(items[used].gameObject.activeSelf, used);
		Assert.True(items["SCREWDRIVER"].IsHidden());
		Assert.True(items["BUTTON2"].IsHidden());
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.Equal(string.Join(",", shown), saved.listItem[1]);
		Assert.Equal(saved.listItem[1], saved.remaining[1]);
		Assert.Equal("SCREWDRIVER,CUP,HAT,RING,3 BUTTON2,PEN", saved.listItem[0]);
	}

	// ---- 2. find ----

	[Fact]
	public void FoundItemFadesOutGreysItsSlotAndIsCutFromRemaining()
	{
		OpenHOG();
		string name = Slots().First(n => Plain.Contains(n));
		UIButtonCheckPixel found = items[name];

		Click(found);
		Assert.False(found.GetComponent<BoxCollider>().enabled);
		EngineHost.Run(0.4f);
		Assert.InRange(found.color.a, 0.01f, 0.99f);     // fading
		EngineHost.Run(0.4f);
		Assert.False(found.gameObject.activeSelf);
		Assert.True(found.IsHidden());
		Assert.NotNull(GameObject.Find("Particle_Item_Find"));
		EngineHost.Run(1.5f);
		Assert.Equal(Grey, Slot(name).color);
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.DoesNotContain(name, saved.remaining[0].Split(','));
		Assert.Contains(name, saved.listItem[0].Split(','));
		Assert.Equal(5, saved.remaining[0].Split(',').Length);
	}

	[Fact]
	public void CountedGroupCountsDownItsLabelUntilEveryMemberIsFound()
	{
		OpenHOG();
		SpriteText label = Slot("3 BUTTON2");

		Click(items["BUTTON1"]);
		EngineHost.Run(0.3f);
		Assert.Equal("2 BUTTON2", label.Text);
		Assert.Equal("BUTTON1", State.multipleObjectDone[0]);

		Click(items["BUTTON2"]);
		EngineHost.Run(0.3f);
		Assert.Equal("BUTTON1", label.Text);            // one left: the label names member 0
		Assert.Contains("BUTTON1", State.remaining[0].Split(','));

		Click(items["BUTTON3"]);
		EngineHost.Run(2.5f);
		Assert.Equal(Grey, label.color);
		Assert.All(new[] { "BUTTON1", "BUTTON2", "BUTTON3" }, n => Assert.False(items[n].gameObject.activeSelf));
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.Equal("BUTTON1,BUTTON2,BUTTON3", saved.multipleObjectDone[0]);
		Assert.Contains("BUTTON1", saved.listItem[0].Split(','));
		Assert.DoesNotContain("BUTTON1", saved.remaining[0].Split(','));
		Assert.Equal(5, saved.remaining[0].Split(',').Length);
	}

	// ---- 3. tool puzzle ----

	[Fact]
	public void ToolIsCarriedToItsSpotRevealsTheRewardAndARightClickReturnsIt()
	{
		OpenHOG();
		UIButtonCheckPixel key = items["KEY"], box = items["BOX"], ring = items["RING"];
		Vector3 home = key.transform.localPosition;

		Click(key);
		Assert.Same(key, hog.objToDrag);
		EngineHost.mousePosition = new Vector3(900f, 500f, 0f);
		EngineHost.Run(0.1f);
		Assert.NotEqual(home, key.transform.localPosition);   // follows the mouse
		Assert.False(key.GetComponent<BoxCollider>().enabled);

		// A right click takes it back where it was.
		EngineHost.SetMouseButton(1, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(1, false);
		EngineHost.Run(0.6f);
		Assert.Null(hog.objToDrag);
		Assert.Equal(home, key.transform.localPosition);
		Assert.True(key.GetComponent<BoxCollider>().enabled);
		Assert.True(key.gameObject.activeSelf);

		// Carried again: a click on a listed item is no find while the tool is in hand; then the
		// tool is used on its spot.
		Click(key);
		EngineHost.Run(0.1f);
		string listed = Slots().First(n => Plain.Contains(n));
		Click(items[listed]);
		Click(box);
		Assert.True(key.IsHidden());
		Assert.False(ring.IsHidden());
		Assert.True(ring.GetComponent<BoxCollider>().enabled);
		EngineHost.Run(1f);
		Assert.False(box.gameObject.activeSelf);
		Assert.False(key.gameObject.activeSelf);
		Assert.Equal(1f, ring.color.a);
		Assert.True(items[listed].gameObject.activeSelf);
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.Equal("KEY,BOX", saved.puzzleObjectDraggingDone[0]);
		Assert.Equal("RING", saved.puzzleObjectDone[0]);
		Assert.Contains(listed, saved.remaining[0].Split(','));
	}

	// ---- 4. hint ----

	// Clicks the interface's hint button once it has charged; the particle flies to the item and
	// stops emitting there.
	void HintLandsOn(string item)
	{
		Assert.True(EngineHost.RunUntil(() => ui.hint.GetComponent<BoxCollider>().enabled, 5f));
		Click(ui.hint);
		Assert.True(ui.parHintMove[0].emit);
		EngineHost.Run(3f);
		Vector3 target = items[item].transform.localPosition;
		Assert.Equal(target.x, ui.parHintParent.transform.localPosition.x, 3);
		Assert.Equal(target.y, ui.parHintParent.transform.localPosition.y, 3);
		Assert.False(ui.parHintMove[0].emit);
		AssertNoException();
	}

	[Fact]
	public void HintFliesTheParticleToAnItemStillOnTheList()
	{
		StartedStage("SCREWDRIVER,CUP,HAT,PEN,SOCK,BELL", "PEN", "");
		OpenHOG();
		HintLandsOn("PEN");
	}

	[Fact]
	public void HintOnACountedGroupFliesToAMemberNotYetFound()
	{
		StartedStage("SCREWDRIVER,CUP,HAT,2 BUTTON2,SOCK,BELL", "2 BUTTON2", "BUTTON1");
		OpenHOG();
		HintLandsOn("BUTTON2");
	}

	// ---- 5. finish ----

	[Fact]
	public void LastFindHandsOverTheWonItemMovesTheStageOnAndGoesBack()
	{
		StartedStage("SCREWDRIVER,CUP,HAT,PEN,SOCK,BELL", "SCREWDRIVER", "");
		OpenHOG();

		Click(items["SCREWDRIVER"]);
		Assert.True(UIManager.instance.blockInput);
		EngineHost.Run(1.5f);
		Assert.Null(EngineHost.LastLevelRequested);
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested != null, 1f));
		Assert.Equal("Scene 15", EngineHost.LastLevelRequested);
		Assert.Equal("screwdriver", GlobalDefines.Instance.HOG_ITEM_IN_SCENE);
		Assert.Null(GameObject.Find("Controller"));       // the HOG scene is gone, the interface stays
		Assert.NotNull(GameObject.Find("User Interface"));
		AssertNoException();

		Assert.Equal(1, Saved().stage);
		SaveStructure.GameItems game = _GameSaveLoad.GameData();
		Assert.Contains("item_screwdriver", game.itemCollected.Split(','));
		Assert.Equal(ItemState.Obtained, game.itemState.screwdriver.itemState);
		Assert.Equal("item_rubbergloves", game.itemState.screwdriver.useFor);
	}

	[Fact]
	public void StageLeftWithAnEmptyListFinishesByItselfTwoSecondsAfterOpening()
	{
		// As when the game was quit during the wait after the last find.
		StartedStage("SCREWDRIVER,CUP,HAT,PEN,SOCK,BELL", "", "");
		OpenHOG();
		EngineHost.Run(1.8f);
		Assert.Null(EngineHost.LastLevelRequested);
		EngineHost.Run(0.5f);
		Assert.Equal("Scene 15", EngineHost.LastLevelRequested);
		Assert.Equal(1, State.stage);
		Assert.Contains("item_screwdriver", _GameSaveLoad.GameData().itemCollected.Split(','));
		AssertNoException();
	}
}

