/*
 * Drives the hidden-object scene end to end through the engine host. Each test seeds the save
 * profile, builds the HOG with a fixed item layout, then acts on it with clicks and simulated
 * time. Many tests then relaunch to read the saved state back. The constructor and StartedStage
 * write the HogState entry before OpenHOG builds the scene, so the HOG opens on either a fresh
 * draw (empty list) or a restored stage. Saved() restarts the engine, so the hog, ui and items
 * references taken before it belong to the old world until OpenHOG runs again.
 */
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
	/// <summary>
	/// Index into hogState, shared by OpenHOG (whichHOG) and State, so the entry the tests inspect
	/// is the one the scene writes.
	/// </summary>
	const int Which = 6;
	/// <summary>
	/// Ordinary items; the first test asserts that every drawn slot other than the won item, the
	/// reward and the group label comes from here.
	/// </summary>
	static readonly string[] Plain = { "CUP", "HAT", "PEN", "SOCK", "BELL", "FORK", "LAMP", "COMB" };
	/// <summary>
	/// Items with a role: one won item per stage, the tool KEY, its spot BOX, the reward RING and
	/// the group BUTTON1..3.
	/// </summary>
	static readonly string[] Special = { "SCREWDRIVER", "DUCTTAPE", "KEY", "BOX", "RING", "BUTTON1", "BUTTON2", "BUTTON3" };
	HOG hog;
	UserInterface ui;
	/// <summary>
	/// Rebuilt by each OpenHOG: the indexer overwrites an entry of the same name, so lookups after
	/// reopening reach the new buttons.
	/// </summary>
	Dictionary<string, UIButtonCheckPixel> items = new Dictionary<string, UIButtonCheckPixel>();

	public HOGTests()
	{
		// A profile that has seen the tutorials and came to the HOG from Scene 15.
		SaveStructure.GameItems data = SceneKit.NewProfile();
		data.lastScene = "Scene 15";
		for (int i = 0; i < data.tutoDone.Length; i++)
			data.tutoDone[i] = true;
		// Writes the profile to DataFolder, so later relaunches and StartedStage edits start from
		// it.
		_GameSaveLoad.Save();
	}

	/// <summary>
	/// Reads GameData() on every access rather than caching it, so after a Restart it sees the
	/// reloaded data, not a stale object.
	/// </summary>
	static SaveStructure.HogState State { get { return _GameSaveLoad.GameData().hogState[Which]; } }

	// The HOG's save entry as read back from disk after a relaunch.
	SaveStructure.HogState Saved()
	{
		// Restart clears the cached game data and resets the engine on the same DataFolder;
		// CreateGameData then reloads from those files, so only what was saved survives.
		Restart();
		_GameSaveLoad.CreateGameData();
		return State;
	}

	/// <summary>
	/// Writes only the stage-0 slots, even when a test has set stage to 1; that is how stage-one
	/// tests supply their stage-zero history. Empty strings with stage 0 give the fresh-draw case.
	/// </summary>
	static void StartedStage(string list, string remaining, string groupDone)
	{
		State.listItem[0] = list;
		State.remaining[0] = remaining;
		State.multipleObjectDone[0] = groupDone;
		_GameSaveLoad.Save();
	}

	// Opens the HOG as "Scene 15" does (CallHOG, then the level): a two-stage HOG with eight plain
	// items, the won items SCREWDRIVER (stage 0) and DUCTTAPE (stage 1), a tool puzzle (KEY on BOX
	// shows RING, which is forced onto the list) and a counted group BUTTON1..3. extra names more
	// items, which more (run last) puts to use.
	void OpenHOG(System.Action<HOG> more = null, params string[] extra)
	{
		SceneKit.BuildUserInterface(false);
		// Set as CallHOG would set them; "Scene 15" is also the level the finish tests expect the
		// HOG to request.
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 15";
		GlobalDefines.Instance.GAME_MODE = GameMode.onHOG;
		hog = SceneKit.BuildScene<HOG>("HOG Storage", h => {
			// The items and the exit button are made children of the HOG's parent, as siblings of
			// the HOG.
			Transform s = h.transform.parent;
			h.nextLocation = new[] { SceneKit.Button("Bottom Location", s) };
			h.hogName = "Storage";
			h.whichHOG = Which;
			// Six empty text slots; the HOG writes its list into their Text, which Slots reads
			// back.
			h.objectToFind = new List<SpriteText>(new SpriteText[6]);
			h.item = new List<UIButtonCheckPixel>();
			foreach (string n in Plain.Concat(Special).Concat(extra))
			{
				GameObject go = new GameObject(n);
				go.transform.parent = s;
				// Each item sits 50 right and 20 down of the one before: CUP at (-400,200), COMB
				// (index 7) at (-50,60), SCREWDRIVER (index 8) at (0,40). Distinct positions let
				// the hint tests match the particle to one item.
				go.transform.localPosition = new Vector3(-400f + 50f * h.item.Count, 200f - 20f * h.item.Count, 0f);
				go.AddComponent<BoxCollider>();
				h.item.Add(items[n] = go.AddComponent<UIButtonCheckPixel>());
			}
			// RING starts hidden; only the tool puzzle reveals it.
			items["RING"].Hide(true);
			// The list index is the stage: SCREWDRIVER is won on stage 0, DUCTTAPE on stage 1.
			h.objectToGet = new List<UIButtonCheckPixel> { items["SCREWDRIVER"], items["DUCTTAPE"] };
			h.yellowTextColor = new[] { items["RING"] };
			PuzzleObject spot = new PuzzleObject { objectToCheck = items["BOX"], disable = true };
			spot.requirement.Add(new Requirement { itemRequire = items["KEY"], objectToShow = { items["RING"] } });
			StagePuzzleObjects stage0 = new StagePuzzleObjects();
			stage0.puzzleObjects.Add(spot);
			h.stagePuzzleObjects = new List<StagePuzzleObjects> { stage0 };
			// Forces RING onto the stage-0 list; the first test finds it there in a non-white
			// colour.
			h.stageObjectPuzzleToGet = new List<StageObjectPuzzleToGet> { new StageObjectPuzzleToGet { objectPuzzleToGet = { items["RING"] } } };
			// The three buttons share one slot, shown as "3 BUTTON2" at the start.
			h.multipleObject = new List<ListObject> { new ListObject { multipleObjectToGet = { items["BUTTON1"], items["BUTTON2"], items["BUTTON3"] } } };
			// Runs after all the defaults are set, so it can change them (LID as the hidden cover)
			// or add to them (the BOLT group).
			if (more != null)
				more(h);
		});
		// The first passing of simulated time; only after it is InterfaceController looked up.
		EngineHost.Run(0.1f);
		ui = GameObject.Find("InterfaceController").GetComponent<UserInterface>();
	}

	// The list as the HOG wrote it into its text slots.
	string[] Slots()
	{
		// Slot order as the HOG filled it; tests sort before comparing exact contents.
		return hog.objectToFind.Select(t => t.Text).ToArray();
	}

	SpriteText Slot(string text)
	{
		// First throws when no slot shows the text, so a lookup also asserts that the text is on
		// the list.
		return hog.objectToFind.First(t => t.Text == text);
	}

	void AssertNoException()
	{
		// The whole log is the failure message, so a failing test shows which exception was
		// logged.
		Assert.False(EngineHost.LogText.Contains("Exception"), EngineHost.LogText);
	}

	// ---- 1. open ----

	[Fact]
	public void NewStageDrawsARandomListIntoTheSlotsAndSavesIt()
	{
		OpenHOG();
		EngineHost.Run(0.5f);

		string[] shown = Slots();
		// Six distinct texts, one per slot, with no duplicates.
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
		// The list is saved comma-joined in slot order; remaining equals it because nothing has
		// been found yet.
		Assert.Equal(string.Join(",", shown), saved.listItem[0]);
		Assert.Equal(saved.listItem[0], saved.remaining[0]);
		// With CUP, HAT and PEN drawn, the spare pool must hold BELL, COMB, FORK, LAMP and SOCK;
		// both sides are sorted because the draw order varies.
		Assert.Equal(0, saved.stage);
		// The spare pool: the plain items and the won item that are not on the list.
		Assert.Equal(Plain.Concat(new[] { "SCREWDRIVER" }).Except(shown).OrderBy(n => n), saved.allItem.Split(',').OrderBy(n => n));
	}

	[Fact]
	public void StartedStageRestoresItsSavedListAndHidesWhatWasFound()
	{
		// CUP and HAT are listed but not remaining, so they count as found; BUTTON1 is done, which
		// is why the label reads "2 BUTTON2".
		StartedStage("SCREWDRIVER,CUP,HAT,RING,2 BUTTON2,PEN", "SCREWDRIVER,RING,2 BUTTON2,PEN", "BUTTON1");
		OpenHOG();
		EngineHost.Run(0.5f);

		Assert.Equal(new[] { "2 BUTTON2", "CUP", "HAT", "PEN", "RING", "SCREWDRIVER" }, Slots().OrderBy(n => n));
		foreach (string found in new[] { "CUP", "HAT" })
		{
			Assert.False(items[found].gameObject.activeSelf);
			Assert.True(items[found].IsHidden());
			Assert.Equal(ui.colorHOGTextDone, Slot(found).color);
		}
		// The found group member stays hidden while the unfound BUTTON2 is shown.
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
			// Reloads the constructor's profile for each seed, then clears the list so that the
			// next open draws anew.
			Restart();
			_GameSaveLoad.CreateGameData();
			StartedStage("", "", "");
			// Set after the reload and before opening, so each seed gives a different draw.
			Random.seed = seed;
			OpenHOG();
			Assert.Contains("SCREWDRIVER", Slots());
			Assert.Equal(6, Slots().Distinct().Count());
		}
	}

	[Fact]
	public void SecondStageDrawsItsOwnListAndKeepsWhatTheFirstStageUsedAway()
	{
		// Stage 1 with a complete stage 0: tool used, RING found, group done, nothing remaining.
		State.stage = 1;
		State.puzzleObjectDraggingDone[0] = "KEY,BOX";
		State.puzzleObjectDone[0] = "RING";
		StartedStage("SCREWDRIVER,CUP,HAT,RING,3 BUTTON2,PEN", "", "BUTTON1,BUTTON2,BUTTON3");
		OpenHOG();
		EngineHost.Run(0.5f);

		// Nothing listed on stage 0 comes back; the stage's own won item is drawn.
		string[] shown = Slots();
		// Plain minus CUP, HAT and PEN leaves five items; with DUCTTAPE, the stage-1 won item,
		// that makes six.
		Assert.Equal(new[] { "BELL", "COMB", "DUCTTAPE", "FORK", "LAMP", "SOCK" }, shown.OrderBy(n => n));
		foreach (string used in new[] { "CUP", "PEN", "RING", "KEY", "BOX" })
			Assert.False(items[used].gameObject.activeSelf, used);
		Assert.True(items["SCREWDRIVER"].IsHidden());
		Assert.True(items["BUTTON2"].IsHidden());
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.Equal(string.Join(",", shown), saved.listItem[1]);
		Assert.Equal(saved.listItem[1], saved.remaining[1]);
		// The stage-0 entry is left as StartedStage wrote it.
		Assert.Equal("SCREWDRIVER,CUP,HAT,RING,3 BUTTON2,PEN", saved.listItem[0]);
	}

	[Fact]
	public void CoverTakenAwayOnStageZeroStaysGoneOnStageOne()
	{
		// LID becomes what the tool puzzle hides; the extra "LID" name makes that item exist
		// before the callback runs.
		System.Action<HOG> lid = h => h.stagePuzzleObjects[0].puzzleObjects[0].objectToHide = items["LID"];
		StartedStage("SCREWDRIVER,CUP,HAT,RING,3 BUTTON2,PEN", "SCREWDRIVER", "");
		OpenHOG(lid, "LID");
		Click(items["KEY"]);
		Click(items["BOX"]);
		Assert.True(items["LID"].IsHidden());
		// SCREWDRIVER is the only remaining item, so finding it ends stage 0.
		Click(items["SCREWDRIVER"]);
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested != null, 5f));
		Assert.Equal(1, Saved().stage);

		// Saved() has relaunched, so this open starts on stage 1 with no Restart in between.
		OpenHOG(lid, "LID");
		EngineHost.Run(0.5f);
		Assert.True(items["LID"].IsHidden());
		Assert.False(items["LID"].GetComponent<BoxCollider>().enabled);
		AssertNoException();
	}

	[Fact]
	public void StageOneNeverListsTheGroupMembersOfStageZero()
	{
		// A second counted group; its label is expected as "3 BOLT2".
		System.Action<HOG> bolts = h => h.multipleObject.Add(new ListObject { multipleObjectToGet = { items["BOLT1"], items["BOLT2"], items["BOLT3"] } });
		for (int seed = 1; seed <= 12; seed++)
		{
			Restart();
			_GameSaveLoad.CreateGameData();
			State.stage = 1;
			StartedStage("SCREWDRIVER,CUP,HAT,RING,3 BUTTON2,PEN", "", "BUTTON1,BUTTON2,BUTTON3");
			Random.seed = seed;
			OpenHOG(bolts, "BOLT1", "BOLT2", "BOLT3");
			EngineHost.Run(0.5f);
			Assert.Contains("3 BOLT2", Slots());
			// The EndsWith check also catches a group label such as "3 BUTTON2".
			Assert.DoesNotContain(Slots(), n => n.StartsWith("BUTTON") || n.EndsWith("BUTTON2"));
		}
		// The last list plays to its end.
		foreach (string n in Slots().Where(n => !n.EndsWith("BOLT2") && n != "DUCTTAPE").Concat(new[] { "BOLT1", "BOLT2", "BOLT3", "DUCTTAPE" }))
		{
			Click(items[n]);
			EngineHost.Run(2.5f);
		}
		Assert.Equal("Scene 15", EngineHost.LastLevelRequested);
		Assert.Contains("item_ducttape", _GameSaveLoad.GameData().itemCollected.Split(','));
		AssertNoException();
	}

	// ---- 2. find ----

	[Fact]
	public void FoundItemFadesOutGreysItsSlotAndIsCutFromRemaining()
	{
		OpenHOG();
		// Picks a plain item so that no puzzle or group rule applies to the find.
		string name = Slots().First(n => Plain.Contains(n));
		UIButtonCheckPixel found = items[name];

		Click(found);
		// The collider is off straight after the click, before the fade has run.
		Assert.False(found.GetComponent<BoxCollider>().enabled);
		EngineHost.Run(0.4f);
		// 0.4 seconds into the fade the alpha is strictly between 0 and 1; by 0.8 seconds the
		// object is inactive.
		Assert.InRange(found.color.a, 0.01f, 0.99f);     // fading
		EngineHost.Run(0.4f);
		Assert.False(found.gameObject.activeSelf);
		Assert.True(found.IsHidden());
		Assert.NotNull(GameObject.Find("Particle_Item_Find"));
		EngineHost.Run(1.5f);
		Assert.Equal(ui.colorHOGTextDone, Slot(name).color);
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.DoesNotContain(name, saved.remaining[0].Split(','));
		Assert.Contains(name, saved.listItem[0].Split(','));
		// Six slots minus the one item found leaves five.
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
		// The last member's name is put back on remaining in place of the group label.
		Assert.Contains("BUTTON1", State.remaining[0].Split(','));

		Click(items["BUTTON3"]);
		EngineHost.Run(2.5f);
		Assert.Equal(ui.colorHOGTextDone, label.color);
		Assert.All(new[] { "BUTTON1", "BUTTON2", "BUTTON3" }, n => Assert.False(items[n].gameObject.activeSelf));
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.Equal("BUTTON1,BUTTON2,BUTTON3", saved.multipleObjectDone[0]);
		Assert.Contains("BUTTON1", saved.listItem[0].Split(','));
		Assert.DoesNotContain("BUTTON1", saved.remaining[0].Split(','));
		// The group filled one slot, so finding all of it leaves five entries.
		Assert.Equal(5, saved.remaining[0].Split(',').Length);
	}

	// ---- 3. tool puzzle ----

	[Fact]
	public void ToolIsCarriedToItsSpotRevealsTheRewardAndARightClickReturnsIt()
	{
		OpenHOG();
		UIButtonCheckPixel key = items["KEY"], box = items["BOX"], ring = items["RING"];
		// Taken before the pickup, so the return after the right click can be compared exactly.
		Vector3 home = key.transform.localPosition;

		Click(key);
		Assert.Same(key, hog.objToDrag);
		// The mouse moves and one 0.1-second run passes, so the carried key should have left home.
		EngineHost.mousePosition = new Vector3(900f, 500f, 0f);
		EngineHost.Run(0.1f);
		Assert.NotEqual(home, key.transform.localPosition);   // follows the mouse
		Assert.False(key.GetComponent<BoxCollider>().enabled);

		// A right click takes it back where it was.
		EngineHost.SetMouseButton(1, true);
		// The right button is down for exactly one frame before it is released.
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
		// Clicked while KEY is carried; the asserts further on expect this item to stay active and
		// listed.
		Click(items[listed]);
		Click(box);
		Assert.True(key.IsHidden());
		Assert.False(ring.IsHidden());
		Assert.True(ring.GetComponent<BoxCollider>().enabled);
		EngineHost.Run(1f);
		Assert.False(box.gameObject.activeSelf);
		Assert.False(key.gameObject.activeSelf);
		// After one second the revealed reward is fully opaque.
		Assert.Equal(1f, ring.color.a);
		Assert.True(items[listed].gameObject.activeSelf);
		AssertNoException();

		SaveStructure.HogState saved = Saved();
		Assert.Equal("KEY,BOX", saved.puzzleObjectDraggingDone[0]);
		Assert.Equal("RING", saved.puzzleObjectDone[0]);
		Assert.Contains(listed, saved.remaining[0].Split(','));
	}

	[Fact]
	public void GroupWithoutACoverIsHiddenOnceAllItsMembersShow()
	{
		OpenHOG(h => h.stagePuzzleObjects[0].puzzleObjectToCheck.objectToCheck.Add(items["RING"]));
		Click(items["KEY"]);
		EngineHost.Run(0.1f);
		Click(items["BOX"]);
		EngineHost.Run(1f);
		Assert.True(items["RING"].IsHidden());
		AssertNoException();
	}

	// ---- 4. hint ----

	// Clicks the interface's hint button once it has charged; the particle flies to the item and
	// stops emitting there.
	void HintLandsOn(string item)
	{
		// Waits up to five seconds for the hint button's collider to be enabled, which marks it
		// charged.
		Assert.True(EngineHost.RunUntil(() => ui.hint.GetComponent<BoxCollider>().enabled, 5f));
		Click(ui.hint);
		Assert.True(ui.parHintMove[0].emit);
		EngineHost.Run(3f);
		Vector3 target = items[item].transform.localPosition;
		// Compared to three decimal places against the item's layout position.
		Assert.Equal(target.x, ui.parHintParent.transform.localPosition.x, 3);
		Assert.Equal(target.y, ui.parHintParent.transform.localPosition.y, 3);
		Assert.False(ui.parHintMove[0].emit);
		AssertNoException();
	}

	[Fact]
	public void HintFliesTheParticleToAnItemStillOnTheList()
	{
		// PEN is the only item remaining, so it is the one place the hint can land.
		StartedStage("SCREWDRIVER,CUP,HAT,PEN,SOCK,BELL", "PEN", "");
		OpenHOG();
		HintLandsOn("PEN");
	}

	[Fact]
	public void HintOnACountedGroupFliesToAMemberNotYetFound()
	{
		// BUTTON1 is done; the hint is expected to land on BUTTON2.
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
		// Input is blocked straight after the final find.
		Assert.True(UIManager.instance.blockInput);
		EngineHost.Run(1.5f);
		Assert.Null(EngineHost.LastLevelRequested);
		// No level is requested in the first 1.5 seconds, but one is within the next second.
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

	// The scene the HOG returns to, as the engine loads it once the HOG asked for it.
	void BackInScene15()
	{
		// Waits for the HOG's level request, then builds Scene 15 as the engine would load it.
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested != null, 5f));
		SceneKit.BuildScene<SceneBase>("Scene 15");
		EngineHost.Run(1.5f);
	}

	[Fact]
	public void WonItemShowsItsPopUpInTheSceneAfterAndItsCloseFliesItIntoTheBar()
	{
		StartedStage("SCREWDRIVER,CUP,HAT,PEN,SOCK,BELL", "SCREWDRIVER", "");
		OpenHOG();
		Click(items["SCREWDRIVER"]);
		BackInScene15();
		Assert.False(ui.closeConfirmation.IsHidden());
		Assert.NotNull(GameObject.Find("screwdriver"));
		// Emptied once Scene 15 has placed the won item.
		Assert.Equal(string.Empty, GlobalDefines.Instance.HOG_ITEM_IN_SCENE);

		Click(ui.closeConfirmation);
		EngineHost.Run(1.5f);
		Assert.True(ui.itemCollected.Exists(u => u.name == "item_screwdriver"));
		Assert.True(ui.menu.GetComponent<BoxCollider>().enabled);
		AssertNoException();
	}

	[Fact]
	public void MenuAndJournalTakeClicksAgainInTheSceneAfterTheHogsExit()
	{
		OpenHOG();
		// Leaves by the exit button without finishing the list.
		Click(hog.nextLocation[0]);
		BackInScene15();
		Assert.Equal("Scene 15", EngineHost.LastLevelRequested);
		Assert.True(ui.menu.GetComponent<BoxCollider>().enabled);
		Assert.True(ui.journal.GetComponent<BoxCollider>().enabled);
		AssertNoException();
	}

	[Fact]
	public void StageLeftWithAnEmptyListFinishesByItselfTwoSecondsAfterOpening()
	{
		// As when the game was quit during the wait after the last find.
		StartedStage("SCREWDRIVER,CUP,HAT,PEN,SOCK,BELL", "", "");
		OpenHOG();
		// Nothing is requested at 1.8 seconds; by 2.3 seconds the return to Scene 15 has been
		// requested.
		EngineHost.Run(1.8f);
		Assert.Null(EngineHost.LastLevelRequested);
		EngineHost.Run(0.5f);
		Assert.Equal("Scene 15", EngineHost.LastLevelRequested);
		Assert.Equal(1, State.stage);
		Assert.Contains("item_screwdriver", _GameSaveLoad.GameData().itemCollected.Split(','));
		AssertNoException();
	}
}

