/*
 * Drives the in-game interface through simulated frames, clicks and pointer events, then checks
 * both what the bar shows and what the save file on disk holds. Begin is the shared setup: it
 * writes a new profile, lets the caller edit it, builds the interface and the scene, and runs 0.1
 * s so the saved state is laid out before any assertion. Item and Names find buttons on
 * ui.itemCollected by name and by order. NoException scans the engine log, so an exception inside
 * a coroutine still fails the test. The numbered comments group the tests by feature.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game interface: UserInterface on "InterfaceController" with its captions,
/// built as the "User Interface" prefab holds it, in a scene whose controller is SceneBase.
/// </summary>
public class UserInterfaceTests : GameTest
{
	/// <summary>
	/// Both are set by Begin, and every test calls Begin, directly or through BeginMerge, before
	/// using them.
	/// </summary>
	UserInterface ui;
	SceneBase scene;

	/// <summary>The current profile as the save file on disk holds it.</summary>
	SaveStructure.GameItems Reload()
	{
		// Deserializes the whole profile list and returns the entry at LAST_USER_INDEX, so it
		// shows only what has been written to disk, not the in-memory GameData.
		using (FileStream f = File.OpenRead(Path.Combine(DataFolder, _GameSaveLoad._FileName)))
			return ((List<SaveStructure.GameItems>)new XmlSerializer(typeof(List<SaveStructure.GameItems>)).Deserialize(f))[GlobalDefines.Instance.LAST_USER_INDEX];
	}

	/// <summary>A new profile holding items, the interface and "Scene 3" (game mode 1), started.</summary>
	void Begin(string items = "", System.Action<SaveStructure.GameItems> save = null)
	{
		SaveStructure.GameItems data = SceneKit.NewProfile();
		// The items string is stored before the callback runs, so a callback can still override
		// any field, the items included.
		data.itemCollected = items;
		if (save != null)
			save(data);
		SceneKit.BuildUserInterface(false);
		// Set before BuildScene so the scene controller can read it while it starts.
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 3";
		scene = SceneKit.BuildScene<SceneBase>();
		ui = GameObject.Find("InterfaceController").GetComponent<UserInterface>();
		// This run lets the interface restore the saved inventory and objectives before the caller
		// asserts.
		EngineHost.Run(0.1f);
	}

	UIButton Item(string name)
	{
		// Returns null when no item of that name is on the bar, as List.Find yields the default.
		return ui.itemCollected.Find(u => u.name == name);
	}

	static string Names(List<UIButton> items)
	{
		// Joins the names in list order, so assertions check order as well as membership.
		return string.Join(",", items.ConvertAll(u => u.name));
	}

	void NoException()
	{
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	// 1
	[Fact]
	public void SavedInventoryComesBackOnTheSlotsWithoutDuplicatesAndWithItsDropTargets()
	{
		// The cutter appears twice in the saved string; only its first place is kept.
		Begin("item_cutter,item_rag,item_cutter,item_wrench", save: d => {
			d.itemState.cutter.useFor = "Seatbelt";
			d.itemState.wrench.useFor = "item_rag";
		});

		// The duplicate is dropped, first-appearance order is kept, and the cleaned list is also
		// written back, as the Reload check below shows.
		Assert.Equal("item_cutter,item_rag,item_wrench", Names(ui.itemCollected));
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(ui.slot[i].transform.position.x, ui.itemCollected[i].transform.position.x);
			Assert.False(ui.itemCollected[i].IsHidden());
		}
		// An item's Data is the useFor value from its saved state: a scene object for the cutter,
		// another item for the wrench.
		Assert.Equal("Seatbelt", Item("item_cutter").Data);
		Assert.Equal("item_rag", Item("item_wrench").Data);
		Assert.Equal("item_cutter,item_rag,item_wrench", Reload().itemCollected);
		NoException();
	}

	[Fact]
	public void AUsedCutterMissingFromTheSaveIsGivenBack()
	{
		// The cutter's state is Used1 but it is missing from itemCollected, so loading appends it
		// after the saved items and saves the result.
		Begin("item_rag", save: d => d.itemState.cutter.itemState = ItemState.Used1);

		Assert.Equal("item_rag,item_cutter", Names(ui.itemCollected));
		Assert.Equal("item_rag,item_cutter", Reload().itemCollected);
	}

	// 2
	[Fact]
	public void APickedItemFliesIntoTheNextSlotAndIsSaved()
	{
		Begin("item_rag");
		SceneKit.RegisterItems("cutter");
		// The button is created in the scene at (100, 200), away from the bar, so its arrival on
		// slot 1 shows that it moved.
		UIButton cutter = SceneKit.Button("Cutter", scene.transform.parent, 100f, 200f);

		ui.GetItem(cutter, "Seatbelt");
		// The save is already written after 0.1 s, while the flight is still running; the further
		// 1.2 s lets it land.
		EngineHost.Run(0.1f);
		Assert.Equal("item_rag,item_cutter", Reload().itemCollected);
		EngineHost.Run(1.2f);

		UIButton got = ui.itemCollected[1];
		Assert.Equal("item_cutter", got.name);
		Assert.Equal("Seatbelt", got.Data);
		Assert.Equal(ui.slot[1].transform.position.x, got.transform.position.x);
		Assert.Equal(ui.slot[1].transform.position.y, got.transform.position.y);
		Assert.False(got.IsHidden());
		NoException();
	}

	[Fact]
	public void MoreThanEightItemsScrollWithTheArrows()
	{
		// Eight items fill the bar exactly, so neither arrow is enabled yet.
		Begin("item_cutter,item_rag,item_wrench,item_chair,item_lantern,item_matches,item_chisel,item_nails");
		Assert.False(ui.leftButton.controlIsEnabled);
		Assert.False(ui.rightButton.controlIsEnabled);
		SceneKit.RegisterItems("hammer");

		// The hammer makes nine items, one more than the eight slots.
		ui.GetItem(SceneKit.Button("Hammer", scene.transform.parent), string.Empty);
		EngineHost.Run(1.5f);

		// The bar shows the last eight, the first one waits behind the left arrow.
		Assert.True(ui.itemCollected[0].IsHidden());
		Assert.Equal(ui.slot[7].transform.position.x, Item("item_hammer").transform.position.x);
		Assert.Equal(ui.slot[0].transform.position.x, Item("item_rag").transform.position.x);
		Assert.True(ui.leftButton.controlIsEnabled);
		Assert.False(ui.rightButton.controlIsEnabled);

		// Scrolling left by one brings the cutter back to slot 0 and pushes the hammer off the
		// right end, so only the right arrow stays enabled.
		Click(ui.leftButton);
		EngineHost.Run(0.3f);
		Assert.Equal(ui.slot[0].transform.position.x, Item("item_cutter").transform.position.x);
		Assert.False(Item("item_cutter").IsHidden());
		Assert.True(Item("item_hammer").IsHidden());
		Assert.True(ui.rightButton.controlIsEnabled);
		Assert.False(ui.leftButton.controlIsEnabled);

		Click(ui.rightButton);
		EngineHost.Run(0.3f);
		Assert.True(Item("item_cutter").IsHidden());
		Assert.Equal(ui.slot[7].transform.position.x, Item("item_hammer").transform.position.x);
		// Scrolling changes only what is shown; all nine items stay in the save.
		Assert.Equal(9, Reload().itemCollected.Split(',').Length);
		NoException();
	}

	// 3
	[Fact]
	public void ADraggedItemFollowsTheMouseAndARightClickSendsItBack()
	{
		Begin("item_rag,item_cutter");
		UIButton cutter = Item("item_cutter");
		// The mouse is placed before the click, so after 0.3 s the dragged cutter sits on that
		// point as converted to world space by mainCam.
		EngineHost.mousePosition = new Vector3(740f, 500f, 0f);

		Click(cutter);
		EngineHost.Run(0.3f);
		Assert.Same(cutter, ui.objToDrag);
		Assert.True(CustomCursor.HideCursor());
		Vector3 mouse = ui.mainCam.ScreenToWorldPoint(Input.mousePosition);
		Assert.Equal(mouse.x, cutter.transform.position.x);
		Assert.Equal(mouse.y, cutter.transform.position.y);

		// The right button is held for a single frame to cancel the drag; 1.2 s lets the cutter
		// fly back to slot 1 and the custom cursor return.
		EngineHost.SetMouseButton(1, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(1, false);
		EngineHost.Run(1.2f);

		Assert.Null(ui.objToDrag);
		Assert.False(CustomCursor.HideCursor());
		Assert.Equal(ui.slot[1].transform.position.x, cutter.transform.position.x);
		Assert.Equal(ui.slot[1].transform.position.y, cutter.transform.position.y);
		// A drag that is sent back leaves the saved order unchanged.
		Assert.Equal("item_rag,item_cutter", Reload().itemCollected);
		NoException();
	}

	[Fact]
	public void AUsedItemLeavesTheBarAndTheSave()
	{
		Begin("item_rag,item_cutter,item_wrench");
		UIButton cutter = Item("item_cutter");
		// The cutter is picked up first, so UsedItem is checked on an item that is being dragged.
		Click(cutter);
		EngineHost.Run(0.3f);

		ui.UsedItem(cutter);
		EngineHost.Run(0.2f);

		// Unity's overloaded == is true for a destroyed object, so this checks that the button was
		// destroyed, not that the reference was cleared.
		Assert.True(cutter == null);
		Assert.Equal("item_rag,item_wrench", Names(ui.itemCollected));
		// The wrench moves down to slot 1 to close the gap.
		Assert.Equal(ui.slot[1].transform.position.x, Item("item_wrench").transform.position.x);
		Assert.Equal("item_rag,item_wrench", Reload().itemCollected);
		NoException();
	}

	// 4
	void BeginMerge()
	{
		Begin("item_rag,item_flashlight,item_batteries", save: d => {
			// Besides setting tutoDone entries 12 and 13, the flashlight and the batteries name
			// each other in useFor.
			d.tutoDone[12] = d.tutoDone[13] = true;
			d.itemState.flashlight.useFor = "item_batteries";
			d.itemState.batteries.useFor = "item_flashlight";
		});
	}

	[Fact]
	public void TwoPartsInTheMergeWindowGiveTheResultItem()
	{
		BeginMerge();
		MergeItem m = ui.mergeItem;

		// Clicking the first part opens the merge window with it on the left, and the second part
		// goes to the middle; both leave the bar meanwhile.
		Click(Item("item_flashlight"));
		EngineHost.Frame();
		Assert.False(m.background.IsHidden());
		Assert.False(m.leftSideItem.IsHidden());
		Click(Item("item_batteries"));
		EngineHost.Frame();
		Assert.False(m.middleSideItem.IsHidden());
		Assert.Equal("item_rag", Names(ui.itemCollected));

		// After the merge button and 2.5 s the window is closed, and the result takes the parts'
		// place at the end of the bar, saved Obtained with its own useFor.
		Click(m.sfbtn_merge);
		EngineHost.Run(2.5f);

		Assert.True(m.background.IsHidden());
		Assert.Equal("item_rag,item_flashlight_batteries_result", Names(ui.itemCollected));
		Assert.Equal("BG_CemeteryPost", Item("item_flashlight_batteries_result").Data);
		SaveStructure.GameItems saved = Reload();
		Assert.Equal("item_rag,item_flashlight_batteries_result", saved.itemCollected);
		Assert.Equal(ItemState.Obtained, saved.itemState.flashlightWithBatteries.itemState);
		Assert.Equal("BG_CemeteryPost", saved.itemState.flashlightWithBatteries.useFor);
		NoException();
	}

	[Fact]
	public void CancellingTheMergeGivesThePartsBack()
	{
		BeginMerge();
		MergeItem m = ui.mergeItem;
		Click(Item("item_flashlight"));
		EngineHost.Frame();

		// Only the flashlight was taken into the window, so cancelling appends it after the
		// batteries, which stayed on the bar; the new order is also saved.
		Click(m.checkCancel);
		EngineHost.Run(1.5f);

		Assert.True(m.background.IsHidden());
		Assert.True(m.leftSideItem.IsHidden());
		Assert.Equal("item_rag,item_batteries,item_flashlight", Names(ui.itemCollected));
		Assert.Equal("item_batteries", Item("item_flashlight").Data);
		Assert.Equal("item_rag,item_batteries,item_flashlight", Reload().itemCollected);
		NoException();
	}

	// 5
	[Fact]
	public void ObjectivesAreShownSavedMarkedDoneAndCleared()
	{
		Begin("item_rag");

		// SetObjective takes a text key, shows that key's text on the first row, switches the bar
		// from slots to task rows and starts the first notice.
		ui.SetObjective("Task1");
		EngineHost.Frame();
		Assert.Equal("Get free of the seatbelt", ui.task[0].Text);
		Assert.True(ui.task[0].gameObject.activeSelf);
		Assert.True(ui.slot[0].IsHidden());
		Assert.False(ui.taskToShow[0].IsHidden());
		Assert.Equal(0, ui.taskToShow[0].GetCurrentFrame());
		// The saved task string holds flat text-and-state pairs joined by commas.
		Assert.Equal("Get free of the seatbelt,InProgress", Reload().task);
		// After 6 s the first notice has hidden itself.
		EngineHost.Run(6f);
		Assert.True(ui.taskToShow[0].IsHidden());

		// Finishing shows the second notice, colours the row with colorHOGTextDone and rewrites
		// its saved state to Done.
		ui.MarkObjectiveFinished("Task1");
		Assert.False(ui.taskToShow[1].IsHidden());
		Assert.Equal(ui.colorHOGTextDone, ui.task[0].color);
		Assert.Equal("Get free of the seatbelt,Done", Reload().task);
		EngineHost.Run(6f);

		// Clears every row and saves an empty task string.
		ui.MarkAllObjectiveFinished();
		Assert.Equal(string.Empty, ui.task[0].Text);
		Assert.Equal(string.Empty, Reload().task);
		NoException();
	}

	[Fact]
	public void SavedObjectivesComeBackWithTheirState()
	{
		// A Done pair comes back coloured colorHOGTextDone, an InProgress pair white.
		Begin(save: d => d.task = "Find the key,Done,Open the door,InProgress");

		Assert.Equal("Find the key", ui.task[0].Text);
		Assert.Equal(ui.colorHOGTextDone, ui.task[0].color);
		Assert.Equal("Open the door", ui.task[1].Text);
		Assert.Equal(Color.white, ui.task[1].color);
	}

	[Fact]
	public void AFinishedObjectiveOnTheThirdRowIsReplacedByItsFollowerInTheSave()
	{
		Begin(save: d => d.task = "A,Done,B,Done,Look around the mansion storage,InProgress");

		// The second key names the follower: the finished third row's text is replaced in place by
		// the follower's text, still InProgress, and the two Done rows before it are kept.
		ui.MarkObjectiveFinished("Task8", "Task9");
		EngineHost.Run(0.1f);

		Assert.Equal("Find a light for the dark basement", ui.task[2].Text);
		Assert.Equal("A,Done,B,Done,Find a light for the dark basement,InProgress", Reload().task);
	}

	[Fact]
	public void AnObjectiveFinishedWhileANewOneShowsIsMarkedDoneAfterIt()
	{
		Begin(save: d => d.task = "Get free of the seatbelt,InProgress");

		// Task2 is still being shown when Task1 is finished; after 12 s Task1 is saved Done, Task2
		// is appended InProgress and showObjective is empty again.
		ui.SetObjective("Task2");
		EngineHost.Frame();
		ui.MarkObjectiveFinished("Task1");
		EngineHost.Run(12f);

		Assert.Equal("Get free of the seatbelt,Done," + TextManager.GetText("Task2", true) + ",InProgress", Reload().task);
		Assert.Equal(ui.colorHOGTextDone, ui.task[0].color);
		Assert.Equal(string.Empty, ui.showObjective);
		NoException();
	}

	// 6
	[Fact]
	public void TheChargedHintPointsAtTheNextThingToClick()
	{
		Begin();
		// A clickable object in the scene for the hint to point at.
		UIButton seat = SceneKit.Button("leatherseat", scene.transform.parent, 150f, 100f);
		Assert.False(ui.hint.GetComponent<BoxCollider>().enabled);

		// After 2.5 s the hint is charged: its collider is enabled at 60 by 80 and the full-charge
		// particles emit.
		EngineHost.Run(2.5f);
		Assert.True(ui.hint.GetComponent<BoxCollider>().enabled);
		Assert.Equal(new Vector3(60f, 80f, 0f), ui.hint.GetComponent<BoxCollider>().size);
		Assert.True(ui.parHintFull[0].emit);

		// Using the hint drains it at once and starts the move particles and the animation; by 1.1
		// s the particle parent is on the seat to two decimal places, and by 2.2 s the move
		// particles have stopped.
		Click(ui.hint);
		Assert.False(ui.hint.GetComponent<BoxCollider>().enabled);
		Assert.False(ui.parHintFull[0].emit);
		Assert.True(ui.parHintMove[0].emit);
		Assert.True(ui.animHint.IsAnimating());
		EngineHost.Run(1.1f);
		Assert.Equal(seat.transform.position.x, ui.parHintParent.transform.position.x, 2);
		Assert.Equal(seat.transform.position.y, ui.parHintParent.transform.position.y, 2);
		EngineHost.Run(1.1f);
		Assert.False(ui.parHintMove[0].emit);
		NoException();
	}

	// 7
	[Fact]
	public void TheJournalUnlocksPagesOpensAdditivelyAndCloses()
	{
		Begin();
		List<string> loads = new List<string>();
		// Records every level load, with a plus for an additive one, so the journal must open as
		// exactly one additive load.
		EngineHost.LevelLoading += (level, additive) => loads.Add(level + (additive ? "+" : ""));

		// Unlocking page 2 saves it at once and plays the journal button's animation, which ends
		// on frame 0.
		ui.UpdateJournal(2);
		Assert.True(Reload().journalPicAvailable[2]);
		Assert.True(ui.journal.IsAnimating());
		EngineHost.Run(1.5f);
		Assert.Equal(0, ui.journal.GetCurrentFrame());

		// Input is blocked while the journal loads and released afterwards; the interface survives
		// the additive load.
		Click(ui.journal);
		Assert.True(UIManager.instance.blockInput);
		EngineHost.Run(0.5f);
		Assert.Equal(new[] { "Journal+" }, loads.ToArray());
		Assert.False(UIManager.instance.blockInput);
		Assert.NotNull(GameObject.Find("InterfaceController"));
		// While the journal is open, moving off the button shows frame 4; after CloseJournal the
		// normal frames return, 5 on hover and 0 off it.
		Pointer(ui.journal, POINTER_INFO.INPUT_EVENT.MOVE_OFF);
		Assert.Equal(4, ui.journal.GetCurrentFrame());

		scene.CloseJournal();
		EngineHost.Run(0.5f);
		Assert.Equal(0, ui.journal.GetCurrentFrame());
		Pointer(ui.journal, POINTER_INFO.INPUT_EVENT.MOVE);
		Assert.Equal(5, ui.journal.GetCurrentFrame());
		Pointer(ui.journal, POINTER_INFO.INPUT_EVENT.MOVE_OFF);
		Assert.Equal(0, ui.journal.GetCurrentFrame());
		NoException();
	}

	// 8
	[Fact]
	public void TheTabsSwitchBetweenItemsAndObjectives()
	{
		Begin("item_rag", save: d => d.task = "Open the door,InProgress");

		// The objective tab hides the slots and items and shows the task rows; the inventory tab
		// reverses all three.
		Click(ui.objective);
		Assert.True(ui.task[0].gameObject.activeSelf);
		Assert.True(ui.slot[0].IsHidden());
		Assert.True(Item("item_rag").IsHidden());

		Click(ui.inventory);
		Assert.False(ui.task[0].gameObject.activeSelf);
		Assert.False(ui.slot[0].IsHidden());
		Assert.False(Item("item_rag").IsHidden());
	}

	[Fact]
	public void TheBarHidesWhenTheMouseLeavesAndComesBackOnHover()
	{
		Begin("item_rag");
		// With the mouse at y 400, away from the bar, it drops to y -389 within 0.3 s, hides its
		// items and widens its collider to 700 by 128.
		EngineHost.mousePosition = new Vector3(640f, 400f, 0f);
		EngineHost.Run(0.3f);
		Assert.Equal(-389f, ui.interfaceManager.transform.position.y);
		Assert.True(Item("item_rag").IsHidden());
		Assert.Equal(new Vector3(700f, 128f, 1f), ui.uiGame.GetComponent<BoxCollider>().size);

		// Hovering the bar at y 40 raises it to -298 within 0.1 s, and the collider goes back to
		// 620 by 90.
		EngineHost.mousePosition = new Vector3(640f, 40f, 0f);
		Pointer(ui.uiGame, POINTER_INFO.INPUT_EVENT.MOVE);
		EngineHost.Run(0.1f);
		Assert.Equal(-298f, ui.interfaceManager.transform.position.y);
		Assert.False(Item("item_rag").IsHidden());
		Assert.Equal(new Vector3(620f, 90f, 1f), ui.uiGame.GetComponent<BoxCollider>().size);

		// once its label was shown and left, hovering an item still holds the bar up
		Pointer(Item("item_rag"), POINTER_INFO.INPUT_EVENT.MOVE);
		Pointer(Item("item_rag"), POINTER_INFO.INPUT_EVENT.MOVE_OFF);
		EngineHost.Run(0.5f);
		// The mouse leaves for one frame and then comes back onto the item; the bar must be up at
		// the end.
		EngineHost.mousePosition = new Vector3(640f, 400f, 0f);
		EngineHost.Frame();
		EngineHost.mousePosition = new Vector3(640f, 40f, 0f);
		Pointer(Item("item_rag"), POINTER_INFO.INPUT_EVENT.MOVE);
		EngineHost.Run(0.3f);
		Assert.Equal(-298f, ui.interfaceManager.transform.position.y);
		NoException();
	}

	[Fact]
	public void ItemsSentBackWhileTheBarIsDownShowWhenItComesBack()
	{
		// A used item keeps the bar up for 2 s; it hides itself while the cutter flies back.
		Begin("item_key,item_rag,item_cutter");
		// The key is used on "Door" and leaves the bar, which leaves the rag and the cutter.
		ui.UsedItem(Item("item_key"), "Door");
		EngineHost.mousePosition = new Vector3(640f, 400f, 0f);
		EngineHost.Run(1f);
		// The cutter is dragged and sent back with a right click while the bar goes down; after
		// 1.5 s the bar is down at -389.
		Click(Item("item_cutter"));
		EngineHost.Run(0.3f);
		EngineHost.SetMouseButton(1, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(1, false);
		EngineHost.Run(1.5f);
		Assert.Equal(-389f, ui.interfaceManager.transform.position.y);

		EngineHost.mousePosition = new Vector3(640f, 40f, 0f);
		Pointer(ui.uiGame, POINTER_INFO.INPUT_EVENT.MOVE);
		EngineHost.Run(0.1f);
		// When the bar comes back, the returned cutter is visible, has its collider on and can be
		// dragged again.
		Assert.False(Item("item_rag").IsHidden());
		Assert.False(Item("item_cutter").IsHidden());
		Assert.True(Item("item_cutter").GetComponent<BoxCollider>().enabled);
		Click(Item("item_cutter"));
		EngineHost.Run(0.3f);
		Assert.Same(Item("item_cutter"), ui.objToDrag);
		NoException();
	}

	[Fact]
	public void EachGameModeGetsItsOwnLayout()
	{
		// The layout as Begin leaves it shows the inventory and hides the find-item tab and the
		// skip bar.
		Begin("item_rag");
		Assert.False(ui.inventory.IsHidden());
		Assert.True(ui.findItem.IsHidden());
		Assert.True(ui.skipBar.IsHidden());

		// GAME_MODE is set before SwitchGameMode. In onHOG the find-item list replaces the
		// inventory, and the objective and find-item tabs hide and show the HOG text slots.
		GlobalDefines.Instance.GAME_MODE = GameMode.onHOG;
		ui.SwitchGameMode();
		Assert.True(ui.inventory.IsHidden());
		Assert.False(ui.findItem.IsHidden());
		Assert.False(ui.hogTextSlot[0].IsHidden());
		Assert.True(ui.slot[0].IsHidden());
		Assert.True(Item("item_rag").IsHidden());
		Click(ui.objective);
		Assert.True(ui.hogTextSlot[0].IsHidden());
		Click(ui.findItem);
		Assert.False(ui.hogTextSlot[0].IsHidden());

		// Mini-game mode swaps uiGame for uiMiniGame with skip, skip bar and help, and hides the
		// journal and the objective tab.
		GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;
		ui.SwitchGameMode();
		Assert.True(ui.journal.IsHidden());
		Assert.True(ui.uiGame.IsHidden());
		Assert.False(ui.uiMiniGame.IsHidden());
		Assert.False(ui.skip.IsHidden());
		Assert.False(ui.skipBar.IsHidden());
		Assert.False(ui.help.IsHidden());
		Assert.True(ui.objective.IsHidden());

		// onGame2 brings back the journal, the inventory and the items, and hides the skip bar
		// again.
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame2;
		ui.SwitchGameMode();
		Assert.False(ui.journal.IsHidden());
		Assert.False(ui.inventory.IsHidden());
		Assert.True(ui.skipBar.IsHidden());
		Assert.False(Item("item_rag").IsHidden());
		NoException();
	}

	// 9
	[Fact]
	public void AFoundItemIsSavedObtainedWithItsUseAndItsHintGoes()
	{
		Begin("item_rag");
		// This hint entry is present after Begin and is removed by
		// SetConfirmationItemUseFor("wrench").
		Assert.Contains("Scene 2,HOG Dashboard Rect,", HintSystem.itemList);

		// Saves the wrench at once: appended, Obtained, with useFor item_rag, with no frames run.
		ui.SetConfirmationItemUseFor("wrench");

		Assert.DoesNotContain("Scene 2,HOG Dashboard Rect,", HintSystem.itemList);
		SaveStructure.GameItems saved = Reload();
		Assert.Equal("item_rag,item_wrench", saved.itemCollected);
		Assert.Equal(ItemState.Obtained, saved.itemState.wrench.itemState);
		Assert.Equal("item_rag", saved.itemState.wrench.useFor);
	}

	[Fact]
	public void ClosingTheConfirmationFliesTheItemIntoTheBarAndFreesTheMenu()
	{
		Begin("item_rag");
		SceneKit.RegisterItems("wrench");
		// The menu collider is switched off first, so turning it back on when the pop-up closes
		// can be checked.
		ui.SetMenuCollider(false);
		// Shows the pop-up with a "wrench" object in the scene; closing it removes that object,
		// flies the item onto the bar with Data item_rag and saves it Obtained.
		ui.ShowConfirmation("Wrench");
		EngineHost.Run(0.1f);
		Assert.False(ui.closeConfirmation.IsHidden());
		Assert.NotNull(GameObject.Find("wrench"));

		Click(ui.closeConfirmation);
		EngineHost.Run(1.5f);

		Assert.True(ui.closeConfirmation.IsHidden());
		Assert.Null(GameObject.Find("wrench"));
		Assert.True(ui.menu.GetComponent<BoxCollider>().enabled);
		Assert.Equal("item_rag,item_wrench", Names(ui.itemCollected));
		Assert.Equal("item_rag", Item("item_wrench").Data);
		Assert.Equal(ItemState.Obtained, Reload().itemState.wrench.itemState);
		NoException();
	}

	[Fact]
	public void AHogsWonItemIsSavedOnceThroughItsPopUpAndOnceUsedStaysGone()
	{
		Begin("item_rag");
		SceneKit.RegisterItems("wrench");
		ui.SetConfirmationItemUseFor("wrench");          // as the HOG's finish does
		ui.ShowConfirmation("wrench");
		EngineHost.Run(0.1f);
		Click(ui.closeConfirmation);
		EngineHost.Run(1.5f);
		// The item was both confirmed and flown in, yet the save lists the wrench only once.
		Assert.Equal("item_rag,item_wrench", Reload().itemCollected);

		// Using it removes it from the save straight away, with no frames run.
		ui.UsedItem(Item("item_wrench"));
		Assert.Equal("item_rag", Reload().itemCollected);
		NoException();
	}

	// 10
	static AudioSource OneShot(string clip)
	{
		// Searches every AudioSource for one named "One shot audio" that holds the named clip;
		// returns null when none does.
		foreach (AudioSource a in Object.FindObjectsOfType(typeof(AudioSource)))
			if (a.name == "One shot audio" && a.clip != null && a.clip.name == clip)
				return a;
		return null;
	}

	[Fact]
	public void SoundsPlayAtTheSavedVolumes()
	{
		Begin();
		// The volumes are set after Begin, so each play call must use the current settings.
		_SettingSaveLoad.SettingData().sfxVolume = 0.3f;
		_SettingSaveLoad.SettingData().voiceVolume = 0.6f;

		ui.PlaySFX("Interface");
		Assert.Equal(0.3f, OneShot("Interface").volume);

		// The loop plays on a GameObject named after the clip; PlaySFXWithoutLoop turns looping
		// off on that same source, StopSFX stops it, and stopping an unknown name must log no
		// exception.
		ui.PlaySFXLoop("MG_Soup_Gas");
		AudioSource loop = GameObject.Find("MG_Soup_Gas").GetComponent<AudioSource>();
		Assert.True(loop.isPlaying);
		Assert.True(loop.loop);
		Assert.Equal(0.3f, loop.volume);
		ui.PlaySFXWithoutLoop("MG_Soup_Gas");
		Assert.False(loop.loop);
		ui.StopSFX("MG_Soup_Gas");
		Assert.False(loop.isPlaying);
		ui.StopSFX("Nothing");

		// The voice over plays on sfxLoopAS at voice volume and has stopped by 1.1 s, while the
		// interface still exists.
		ui.PlayVoiceOver("Jessica_1_1");
		Assert.Equal("Jessica_1_1", ui.sfxLoopAS.clip.name);
		Assert.Equal(0.6f, ui.sfxLoopAS.volume);
		Assert.True(ui.sfxLoopAS.isPlaying);
		EngineHost.Run(1.1f);
		Assert.False(ui.sfxLoopAS.isPlaying);
		Assert.NotNull(GameObject.Find("InterfaceController"));
		NoException();
	}

	[Fact]
	public void AMovieLeavesThroughDecoyWithoutTheInterface()
	{
		Begin();

		// Within one frame PlayMovie records the movie name, turns off CREATE_INTERFACE, removes
		// the interface and requests "Decoy".
		ui.PlayMovie("hans_flashback");
		EngineHost.Frame();

		Assert.Equal("Decoy", EngineHost.LastLevelRequested);
		Assert.Equal("hans_flashback", GlobalDefines.Instance.MOVIE_NAME_TO_PLAY);
		Assert.False(GlobalDefines.Instance.CREATE_INTERFACE);
		Assert.Null(GameObject.Find("User Interface"));
	}

	[Fact]
	public void TheMenuButtonOpensThePauseOptions()
	{
		Begin();
		Pause pause = GameObject.Find("Pause Controller").GetComponent<Pause>();

		// The menu click pauses the game: options page in the in-game state, backdrop shown,
		// timeScale 0 and an Interface one-shot sound.
		Click(ui.menu);
		EngineHost.Run(0.1f);

		Assert.Equal(OptionState.onGame, GlobalDefines.Instance.OPTION_STATE);
		Assert.Equal(Page.Options, pause.currentPage);
		Assert.False(pause.bgBlend.IsHidden());
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(OneShot("Interface"));
		NoException();
	}

	// 11
	[Fact]
	public void ACommentShowsItsTextOnOneOrTwoLinesForTwoSeconds()
	{
		Begin();
		Comment c = ui.showComment;

		// One-line text uses bar1 alone; the comment is still visible at 1.9 s and gone, with its
		// bar, at 2.1 s.
		c.ShowComment("door_handle");
		Assert.Equal("The door handle won't move.", c.textShow.Text);
		Assert.False(c.bar1.IsHidden());
		Assert.True(c.bar2.IsHidden());
		EngineHost.Run(1.9f);
		Assert.False(c.textShow.IsHidden());
		EngineHost.Run(0.2f);
		Assert.True(c.textShow.IsHidden());
		Assert.True(c.bar1.IsHidden());

		// Text with a newline uses bar2 instead of bar1.
		c.ShowComment("Help_MG_Rat");
		Assert.Equal("Catch the rat with the trap.\nHelp text for this mini-game (placeholder).", c.textShow.Text);
		Assert.False(c.bar2.IsHidden());
		Assert.True(c.bar1.IsHidden());
		NoException();
	}

	[Fact]
	public void AStaticCommentShowsFiveSecondsOrUntilAClickWhenSkippable()
	{
		Begin();
		StaticComment sc = ui.showStaticComment;

		// A static comment lasts five seconds: still visible at 4.9 s and gone at 5.1 s.
		sc.ShowStaticComment("wounds");
		Assert.Equal("I'm hurt. I should clean this wound.", sc.textShow.Text);
		Assert.False(sc.bar1.IsHidden());
		EngineHost.Run(4.9f);
		Assert.False(sc.textShow.IsHidden());
		EngineHost.Run(0.2f);
		Assert.True(sc.textShow.IsHidden());

		// With both extra arguments true the text goes to textShow2, and a left click after 0.1 s
		// closes it along with bar1.
		sc.ShowStaticComment("door_handle", true, true);
		Assert.Equal("The door handle won't move.", sc.textShow2.Text);
		EngineHost.Run(0.1f);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
		Assert.True(sc.textShow2.IsHidden());
		Assert.True(sc.bar1.IsHidden());
		NoException();
	}
}
