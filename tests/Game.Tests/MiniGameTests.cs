/*
 * Plays five mini-game scenes end to end on a simulated engine and checks what the save file, the
 * global game state and the level request show afterwards. Each test follows the same order.
 * Profile sets PREVIOUS_SCENE and GAME_MODE, and tests that resume also write the profile to disk.
 * Next the user interface is built, then the scene, then frames are run, the help is closed and
 * buttons are clicked. Saved reads the file fresh, so assertions see only what the game wrote. The
 * Soup helpers share the static SoupItems transform, which BuildSoup sets, so Piece, Pot and Touch
 * work only after it has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// The mini-game scenes Bug, Soup, Vegetables, Window and RubberTires, each built as its
/// scene holds it ("MiniGame X" > "Scene Manager" > "Controller") and played through its buttons.
/// </summary>
public class MiniGameTests : GameTest
{
	// ---- helpers ----

	static void NoExceptions() { Assert.DoesNotContain("Exception", EngineHost.LogText); }

	/// <summary>
	/// Finds the "User Interface" object and the UserInterface component among its children, so
	/// BuildUserInterface must have run first. The `as` cast yields null if that component is not
	/// there.
	/// </summary>
	static UserInterface Live() { return GameObject.Find("User Interface").GetComponentInChildren(typeof(UserInterface)) as UserInterface; }

	/// <summary>A left click of the mouse itself (what closes the mini-game help).</summary>
	static void MouseClick()
	{
		// Each button state is held for one frame, so the frame loop sees a press frame and then a
		// release frame.
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
	}

	/// <summary>Runs past the help that the mini-game opens at its start and closes it.</summary>
	static void CloseHelp()
	{
		// The 0.6 s lets the help open before the click, and the 0.3 s lets it close. If input is
		// still blocked afterwards, the assertion fails here rather than in a later click.
		EngineHost.Run(0.6f);
		MouseClick();
		EngineHost.Run(0.3f);
		Assert.False(UIManager.instance.blockInput);
	}

	/// <summary>The profile, played from the scene that opens the mini-game in the given mode.</summary>
	static SaveStructure.GameItems Profile(string from, GameMode mode = GameMode.onMiniGame)
	{
		// lastScene and PREVIOUS_SCENE both take `from`, which the tests later expect as the level
		// requested on return. Nothing is written to disk here, so tests that resume a saved state
		// edit the returned profile and then call _GameSaveLoad.Save.
		SaveStructure.GameItems data = SceneKit.NewProfile();
		data.lastScene = from;
		GlobalDefines.Instance.PREVIOUS_SCENE = from;
		GlobalDefines.Instance.GAME_MODE = mode;
		return data;
	}

	/// <summary>The profile as the save file on disk holds it now.</summary>
	SaveStructure.GameItems Saved()
	{
		// Deserializes the whole file as a list and returns its first profile, so it throws if the
		// file is missing or the list is empty.
		using (FileStream f = File.OpenRead(Path.Combine(DataFolder, _GameSaveLoad._FileName)))
			return ((List<SaveStructure.GameItems>)new XmlSerializer(typeof(List<SaveStructure.GameItems>)).Deserialize(f))[0];
	}

	/// <summary>Waits for the skip bar to fill, then clicks Skip.</summary>
	static void Skip(UserInterface ui)
	{
		// Polls every 0.1 s for up to 60 s, failing the test if the skip never becomes enabled.
		Assert.True(EngineHost.RunUntil(() => ui.skip.controlIsEnabled, 60f, 0.1f));
		Click(ui.skip);
	}

	// ---- Bug ----

	static Bug BuildBug()
	{
		// Builds 20 bug buttons: "1".."10" at y -100 and "F1".."F10" at y 100, both at x = i*40,
		// so pair 3 shares column x 120. Each gets a "Crawl" clip and a glow sprite named glow3 or
		// Fglow3. They are added in the order 1, F1, 2, F2, and so on.
		return SceneKit.BuildScene<Bug>("MiniGame Bug", s => {
			Transform t = s.transform.parent;
			s.nextLocation = new UIButton[2];
			s.particleMGFinished = SceneKit.Particles("Particle", t, 1);
			for (int i = 1; i <= 10; i++)
				foreach (string n in new[] { i.ToString(), "F" + i })
				{
					UIButton b = SceneKit.Button(n, t, i * 40f, n.StartsWith("F") ? 100f : -100f);
					Animation a = b.gameObject.AddComponent<Animation>();
					a.clip = new AnimationClip { name = "Crawl" };
					s.bug.Add(b);
					s.bugGlow.Add(new GameObject(n.StartsWith("F") ? "Fglow" + i : "glow" + i).AddComponent<PackedSprite>());
				}
		});
	}

	[Fact]
	public void BugTenPairsFinishItSaveTheGameAndReturn()
	{
		// The returned profile is dropped and nothing is saved, so the game starts with no pairs
		// found.
		Profile("Scene 12");
		SceneKit.BuildUserInterface(false);
		Bug bug = BuildBug();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		Assert.Equal(GameMode.onMiniGame, GlobalDefines.Instance.GAME_MODE);
		CloseHelp();

		UIButton three = bug.bug.Find(b => b.name == "3"), f3 = bug.bug.Find(b => b.name == "F3");
		Click(three);
		Click(f3);
		EngineHost.Run(0.6f);
		// 0.6 s after the match, the plain bug has faded to alpha 0 and its partner's collider is
		// off.
		Assert.Equal(0f, three.color.a);
		Assert.False(f3.GetComponent<BoxCollider>().enabled);
		// the matched pair's 5 s timer does not release a bug picked after it
		UIButton one = bug.bug.Find(b => b.name == "1");
		Click(one);
		// 0.6 s plus 4.5 s passes the 5 s mark after the match, so a wrong release by that timer
		// would show up here.
		EngineHost.Run(4.5f);
		Assert.False(one.controlIsEnabled);
		// Odd pairs are picked plain first and even pairs F first. For example, i = 1 clicks "1"
		// then "F1", and i = 2 clicks "F2" then "2". Pair 1 completes the "1" picked earlier.
		for (int i = 1; i <= 10; i++)
			if (i != 3)
			{
				// either one first
				Click(bug.bug.Find(b => b.name == (i % 2 == 0 ? "F" : "") + i));
				Click(bug.bug.Find(b => b.name == (i % 2 == 0 ? "" : "F") + i));
			}
		// Right after the tenth pair, input is blocked and the finish particles emit. 3.5 s later
		// the scene has asked for the previous scene.
		Assert.True(UIManager.instance.blockInput);
		Assert.True(bug.particleMGFinished[0].emit);
		EngineHost.Run(3.5f);

		Assert.True(GlobalDefines.Instance.FINISH_MG);
		Assert.Equal("Scene 12", EngineHost.LastLevelRequested);
		NoExceptions();
		// 20 entries means every one of the ten pairs is recorded in the saved string.
		Assert.Equal(20, Module.GetItemCount(Saved().miniGameState.bug));
	}

	[Fact]
	public void BugKeepsSavedPairsReleasesAWrongPickAndSkipFinishesIt()
	{
		// "1,F1,F2,2" marks pairs 1 and 2 as found, with either member first. It is saved before
		// the scene is built so the game loads it.
		Profile("Scene 12").miniGameState.bug = "1,F1,F2,2";
		_GameSaveLoad.Save();
		SceneKit.BuildUserInterface(false);
		Bug bug = BuildBug();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		CloseHelp();
		Assert.True(bug.bug.Find(b => b.name == "F2").IsHidden());
		Assert.False(bug.bug.Find(b => b.name == "3").IsHidden());

		UIButton four = bug.bug.Find(b => b.name == "4");
		// Picking "4" disables it while it waits for a partner. The wrong partner F5 re-enables
		// both the button and its collider.
		Click(four);
		Assert.False(four.controlIsEnabled);
		Click(bug.bug.Find(b => b.name == "F5"));
		Assert.True(four.controlIsEnabled);
		Assert.True(four.GetComponent<BoxCollider>().enabled);

		Skip(ui);
		EngineHost.Run(3.5f);
		Assert.Equal("Scene 12", EngineHost.LastLevelRequested);
		NoExceptions();
		// The skip finishes the game but leaves the saved pair string as it was loaded.
		Assert.Equal("1,F1,F2,2", Saved().miniGameState.bug);
	}

	// ---- Window ----

	/// <summary>Picks an inventory item up: a click on it in the bar.</summary>
	static UIButton Carry(UserInterface ui, string item)
	{
		// Returns null if the item is not in the bar, and then the click or the drag assertion
		// fails.
		UIButton b = ui.itemCollected.Find(u => u.name == item);
		Click(b);
		Assert.Same(b, ui.objToDrag);
		return b;
	}

	static Window BuildWindow()
	{
		// Only the first of the three next-location slots is filled. The hut key and the "hutkey"
		// button both sit at (150, -120), the point the aiming test steers to. The drop area is
		// named "BackgroundWindow" to match the rod's useFor.
		return SceneKit.BuildScene<Window>("MiniGame Window", s => {
			Transform t = s.transform.parent;
			s.nextLocation = new UIButton[] { SceneKit.Button("Bottom Location", t, 0f, -300f), null, null };
			s.particleMGFinished = SceneKit.Particles("Particle", t, 1);
			s.target = SceneKit.Button("Target", t, 0f, 0f, true);
			s.rod = SceneKit.Button("Rod", t, 0f, 0f, true);
			s.rod.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Cast" };
			s.bait1 = SceneKit.Button("Bait1", t, 0f, 0f, true);
			s.bait2 = SceneKit.Button("Bait2", t, 0f, 0f, true);
			s.itemHutKey = SceneKit.Button("Hut Key", t, 150f, -120f, true);
			s.itemHutKey.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Hook" };
			s.checkDropFishingRod = SceneKit.Button("BackgroundWindow", t);
			s.popUpWindow = SceneKit.Button("PopUp Window", t);
			SceneKit.Button("hutkey", t, 150f, -120f);
		});
	}

	SaveStructure.GameItems RodInHand()
	{
		// The rod is in the bar as Obtained, with useFor naming the drop area built by
		// BuildWindow. The profile is saved and the hut key item registered. The profile is
		// returned so a test can change it and save again.
		SaveStructure.GameItems data = Profile("Scene 5", GameMode.onGame1);
		data.itemCollected = "item_fishingrod";
		data.itemState.fishingRod.itemState = ItemState.Obtained;
		data.itemState.fishingRod.useFor = "BackgroundWindow";
		_GameSaveLoad.Save();
		SceneKit.RegisterItems("hutkey");
		return data;
	}

	[Fact]
	public void WindowRodDroppedThenAClickOnTheTargetAreaWinsTheHutKey()
	{
		RodInHand();
		SceneKit.BuildUserInterface(false);
		Window window = BuildWindow();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		Assert.Equal(GameMode.onGame1, GlobalDefines.Instance.GAME_MODE);

		// Dropping the rod switches the mode from onGame1 to onMiniGame, shows the target and
		// saves the rod as Used1.
		Carry(ui, "item_fishingrod");
		Click(window.checkDropFishingRod);
		Assert.False(window.target.IsHidden());
		Assert.Equal(GameMode.onMiniGame, GlobalDefines.Instance.GAME_MODE);
		Assert.Equal(ItemState.Used1, Saved().itemState.fishingRod.itemState);
		CloseHelp();

		// aim: the target follows the mouse (screen centre is 0,0) into the area, then a click
		EngineHost.mousePosition = new Vector3(Screen.width / 2 + 150f, Screen.height / 2 - 120f, 0f);
		EngineHost.Run(5f);
		Assert.Equal(150f, window.target.transform.position.x, 0);
		MouseClick();
		Assert.True(window.target.IsHidden());
		Assert.True(window.rod.GetComponent<Animation>().isPlaying);
		// 5.2 s after the cast, the finish particles emit and the key is in the bar. It is saved
		// for "Up1 Location" and the rod is gone from the saved items.
		EngineHost.Run(5.2f);
		Assert.True(window.particleMGFinished[0].emit);
		Assert.Contains(ui.itemCollected, u => u.name == "item_hutkey");
		SaveStructure.GameItems saved = Saved();
		Assert.Equal(ItemState.Obtained, saved.itemState.hutKey.itemState);
		Assert.Equal("Up1 Location", saved.itemState.hutKey.useFor);
		Assert.Contains("item_hutkey", saved.itemCollected);
		Assert.DoesNotContain("item_fishingrod", saved.itemCollected);
		EngineHost.Run(3.2f);
		Assert.Equal("Scene 5", EngineHost.LastLevelRequested);
		NoExceptions();
	}

	[Fact]
	public void WindowResumesAimingWithTheRodUsedAndSkipWinsTheKey()
	{
		// With the rod already Used1, aiming resumes at once and the drop area is hidden. The
		// centred mouse keeps the target at 0,0, outside the key's area, so only the skip can win.
		RodInHand().itemState.fishingRod.itemState = ItemState.Used1;
		_GameSaveLoad.Save();
		EngineHost.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
		SceneKit.BuildUserInterface(false);
		Window window = BuildWindow();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		Assert.True(window.checkDropFishingRod.IsHidden());
		Assert.False(window.target.IsHidden());
		CloseHelp();

		Skip(ui);
		EngineHost.Run(8.2f);
		Assert.Equal("Scene 5", EngineHost.LastLevelRequested);
		Assert.Equal(ItemState.Obtained, Saved().itemState.hutKey.itemState);
		Assert.Contains(ui.itemCollected, u => u.name == "item_hutkey");
		NoExceptions();
	}

	// ---- RubberTires ----

	static RubberTires BuildRubberTires()
	{
		return SceneKit.BuildScene<RubberTires>("MiniGame RubberTires", s => {
			Transform t = s.transform.parent;
			// A single next-location slot is filled.
			s.nextLocation = new UIButton[] { SceneKit.Button("Bottom Location", t, 0f, -300f) };
			s.particleMGFinished = SceneKit.Particles("Particle", t, 1);
			s.rubber = SceneKit.Button("Rubber", t);
		});
	}

	[Fact]
	public void RubberTiresSkipFinishesItAndReturnsInChapterThree()
	{
		Profile("Scene 27");
		SceneKit.BuildUserInterface(false);
		RubberTires game = BuildRubberTires();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		Assert.Equal(GameMode.onMiniGame, GlobalDefines.Instance.GAME_MODE);

		Skip(ui);
		Assert.True(game.particleMGFinished[0].emit);
		EngineHost.Run(3.2f);
		Assert.True(GlobalDefines.Instance.FINISH_MG);
		// The game started in onMiniGame and ends in onGame3 once the finish has passed.
		Assert.Equal(GameMode.onGame3, GlobalDefines.Instance.GAME_MODE);
		Assert.Equal("Scene 27", EngineHost.LastLevelRequested);
		NoExceptions();
	}

	// ---- Vegetables ----

	const string FindTask = "Find 10 Carrots And 10 Tomatoes";

	static Vegetables BuildVegetables()
	{
		// The task text goes on the live UI before the scene exists; the game changes this text as
		// items are found.
		Live().find10.Text = FindTask;
		return SceneKit.BuildScene<Vegetables>("HOG Vegetables", s => {
			// Items hang under root/Background Manager/Panel Background/Item, where root is the
			// component's grandparent. Carrot_i sits at x -300+30i, y -100, so Carrot_2 is at
			// (-240, -100); tomatoes sit at y 100.
			Transform root = s.transform.parent.parent;
			Transform item = new GameObject("Item").transform;
			Transform bm = new GameObject("Background Manager").transform, pb = new GameObject("Panel Background").transform;
			bm.parent = root; pb.parent = bm; item.parent = pb;
			for (int i = 1; i <= 10; i++)
			{
				SceneKit.Button("Carrot_" + i, item, -300f + 30f * i, -100f);
				SceneKit.Button("Tomato_" + i, item, -300f + 30f * i, 100f);
			}
			s.nextLocation = new UIButton[] { SceneKit.Button("Bottom Location", s.transform.parent, 0f, -300f) };
			s.particleMGFinished = SceneKit.Particles("Particle", root, 1);
		});
	}

	static UIButton Veg(string name) { return GameObject.Find(name).GetComponent<UIButton>(); }

	[Fact]
	public void VegetablesEachClickCountsDownTheTaskAndAllTwentyGiveTheItems()
	{
		Profile("Scene 28", GameMode.onHOG);
		SceneKit.BuildUserInterface();
		BuildVegetables();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		Assert.Equal(GameMode.onHOG, GlobalDefines.Instance.GAME_MODE);

		// One click drops the carrot count from 10 to 9, and the saved string is exactly that
		// item's name, so every find is saved at once.
		Click(Veg("Carrot_4"));
		Assert.Equal("Find 9 Carrots And 10 Tomatoes", ui.find10.Text);
		Assert.Equal("Carrot_4", Saved().miniGameState.vegetables);
		EngineHost.Run(0.6f);
		Assert.True(Veg("Carrot_4").IsHidden());
		// Excluding 4 leaves eight clicks by i = 9, plus Carrot_4 from before: 9 found, so the
		// text reads "1 Carrot" in the singular.
		for (int i = 1; i <= 10; i++)
		{
			if (i != 4)
				Click(Veg("Carrot_" + i));
			if (i == 9)
				Assert.Equal("Find 1 Carrot And 10 Tomatoes", ui.find10.Text);
		}
		for (int i = 1; i <= 9; i++)
			Click(Veg("Tomato_" + i));
		// With carrots done, their part disappears and the tomato part keeps its leading spaces.
		// The game is not yet finished.
		Assert.Equal("Find   1 Tomato", ui.find10.Text);
		Assert.False(GlobalDefines.Instance.FINISH_MG);
		Click(Veg("Tomato_10"));
		// Trim allows for whitespace left in the emptied text.
		Assert.Equal("", ui.find10.Text.Trim());

		SaveStructure.GameItems saved = Saved();
		Assert.Equal(ItemState.Obtained, saved.itemState.carrots.itemState);
		Assert.Equal("NeedCuttingBoard", saved.itemState.carrots.useFor);
		Assert.Equal(ItemState.Obtained, saved.itemState.tomatoes.itemState);
		Assert.Equal("NeedCuttingBoard", saved.itemState.tomatoes.useFor);
		// The saved items list tomatoes before carrots.
		Assert.Equal("item_tomatoes,item_carrots", saved.itemCollected);
		EngineHost.Run(3.2f);
		Assert.Equal("Scene 28", EngineHost.LastLevelRequested);
		NoExceptions();
	}

	[Fact]
	public void VegetablesResumeHintsTheFirstLeftAndTheExitLeaves()
	{
		// The string holds Tomato_1 and carrots 1 and 3 to 10: nine carrots and one tomato, giving
		// "Find 1 Carrot And 9 Tomatoes".
		string found = "Tomato_1";
		for (int i = 1; i <= 10; i++)
			if (i != 2)
				found += ",Carrot_" + i;
		Profile("Scene 28", GameMode.onHOG).miniGameState.vegetables = found;
		_GameSaveLoad.Save();
		SceneKit.BuildUserInterface();
		Vegetables game = BuildVegetables();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		Assert.Equal("Find 1 Carrot And 9 Tomatoes", ui.find10.Text);
		Assert.True(Veg("Carrot_5").IsHidden());
		Assert.False(Veg("Carrot_2").IsHidden());

		// The hint becomes clickable once its collider is enabled, within 60 s.
		Assert.True(EngineHost.RunUntil(() => ui.hint.GetComponent<BoxCollider>().enabled, 60f, 0.1f));
		Click(ui.hint);
		Assert.True(ui.parHintMove[0].emit);
		EngineHost.Run(1.5f);
		// 1.5 s after the hint click, the particle parent sits within 1 unit of Carrot_2, the one
		// carrot still unfound. It stops emitting within the next 0.6 s.
		Assert.Equal(Veg("Carrot_2").transform.localPosition.x, ui.parHintParent.transform.localPosition.x, 1);
		Assert.Equal(Veg("Carrot_2").transform.localPosition.y, ui.parHintParent.transform.localPosition.y, 1);
		Assert.True(ui.parHintMove[0].emit);
		EngineHost.Run(0.6f);
		Assert.False(ui.parHintMove[0].emit);

		// The pointer moves over the exit before the click. Leaving with carrots unfound saves
		// them as Remained.
		Pointer(game.nextLocation[0], POINTER_INFO.INPUT_EVENT.MOVE);
		Click(game.nextLocation[0]);
		EngineHost.Run(0.1f);
		Assert.Equal("Scene 28", EngineHost.LastLevelRequested);
		Assert.Equal(ItemState.Remained, Saved().itemState.carrots.itemState);
		NoExceptions();
	}

	// ---- Soup ----

	static Transform SoupItems;

	static Soup BuildSoup()
	{
		// Stores the item parent in SoupItems before anything calls Piece. Under it go water, the
		// stove, the pot button "NeedPotWithWater", 8 carrot pieces, 6 tomato pieces and a
		// rigidbody "force_it". The exit is the third next-location slot. There is one flame
		// particle and there are two boil particles.
		return SceneKit.BuildScene<Soup>("MiniGame Soup", s => {
			Transform root = s.transform.parent.parent;
			Transform bm = new GameObject("Background Manager").transform, pb = new GameObject("Panel Background").transform;
			SoupItems = new GameObject("Item").transform;
			bm.parent = root; pb.parent = bm; SoupItems.parent = pb;
			new GameObject("water").AddComponent<PackedSprite>().transform.parent = SoupItems;
			SceneKit.Maxi("stove", SoupItems);
			SceneKit.Button("NeedPotWithWater", SoupItems);
			for (int i = 0; i < 8; i++)
				Piece("carrot_" + i);
			for (int i = 0; i < 6; i++)
				Piece("tomato_" + i);
			new GameObject("force_it").AddComponent<Rigidbody>().transform.parent = SoupItems;
			new GameObject("alas").transform.parent = root;
			s.nextLocation = new UIButton[] { null, null, SceneKit.Button("Bottom Location", s.transform.parent, 0f, -300f) };
			s.particleMGFinished = SceneKit.Particles("Particle", root, 1);
			s.parNyala = SceneKit.Particles("Flame", root, 1)[0];
			s.parMendidih = SceneKit.Particles("Boil", root, 2);
			s.animSeasoning = SceneKit.Button("Seasoning", root, 0f, 0f, true);
			s.animSeasoning.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "Pour" };
		});
	}

	static void Piece(string name)
	{
		// Each piece gets a Rigidbody and a Soup_collid, so simulated collisions between pieces
		// reach the game.
		UIButtonMaxi b = SceneKit.Maxi(name, SoupItems);
		b.animCode = new[] { "0", "0,3" };
		b.gameObject.AddComponent<Rigidbody>();
		b.gameObject.AddComponent<Soup_collid>();
	}

	/// <summary>
	/// The path "Item/name" matches a direct child of the object named "Item".
	/// </summary>
	static GameObject Item(string name) { return GameObject.Find("Item/" + name); }

	/// <summary>
	/// The pot button is renamed at each stage, so tests read the stage from the first child whose
	/// name starts with "Need".
	/// </summary>
	static UIButton Pot() { return Array.Find(SoupItems.GetComponentsInChildren<UIButton>(), b => b.name.StartsWith("Need")); }

	/// <summary>The pieces touch in pairs (0-1, 2-3, ...) or come apart again, as the physics reports it.</summary>
	static void Touch(string piece, int count, bool enter)
	{
		// Count 8 pairs 0-1, 2-3, 4-5 and 6-7. An odd count leaves the last piece out, so count 5
		// pairs only 0-1 and 2-3.
		for (int i = 0; i + 1 < count; i += 2)
			EngineHost.Collide(Item(piece + i), Item(piece + (i + 1)), enter);
	}

	static SaveStructure.GameItems Kitchen(ItemState pot)
	{
		// The pot is in the bar only when Obtained. Otherwise its saved state marks how far the
		// soup got: Used1 pot placed, Used2 carrots, Used3 tomatoes, Used4 seasoning, Used5 bowl.
		SaveStructure.GameItems data = Profile("Scene 32", GameMode.onGame7);
		data.itemCollected = "item_sliced_carrot,item_sliced_tomato,item_seasoning,item_bowl";
		if (pot == ItemState.Obtained)
			data.itemCollected = "item_potwithwater," + data.itemCollected;
		data.itemState.potwithwater.itemState = pot;
		data.itemState.potwithwater.useFor = "NeedPotWithWater";
		data.itemState.slicedcarrot.itemState = data.itemState.slicedtomato.itemState = ItemState.Obtained;
		data.itemState.slicedcarrot.useFor = "NeedSlicedCarrot";
		data.itemState.slicedtomato.useFor = "NeedSlicedTomato";
		data.itemState.seasoning.itemState = data.itemState.bowl.itemState = ItemState.Obtained;
		data.itemState.seasoning.useFor = "NeedSeasoning";
		data.itemState.bowl.useFor = "NeedBowl";
		_GameSaveLoad.Save();
		SceneKit.RegisterItems("tomatosoup");
		return data;
	}

	[Fact]
	public void SoupPotCarrotsApartTomatoesSkippedSeasoningAndBowlGiveTheSoup()
	{
		Kitchen(ItemState.Obtained);
		SceneKit.BuildUserInterface(false);
		Soup soup = BuildSoup();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		// After start, the previous scene is the soup scene itself, not the "Scene 32" that
		// Profile set.
		Assert.Equal("MiniGame Soup", GlobalDefines.Instance.PREVIOUS_SCENE);

		// the pot
		Carry(ui, "item_potwithwater");
		// Placing the pot moves the stage to carrots and saves the pot as Used1. The flame burns
		// 1.1 s later.
		Click(Pot());
		Assert.Equal("NeedSlicedCarrot", Pot().name);
		Assert.Equal(ItemState.Used1, Saved().itemState.potwithwater.itemState);
		EngineHost.Run(1.1f);
		Assert.True(soup.parNyala.emit);

		// the carrots: they land on each other, a click on the stove pushes them apart
		Carry(ui, "item_sliced_carrot");
		Click(Pot());
		Assert.Equal(GameMode.onMiniGame, GlobalDefines.Instance.GAME_MODE);
		CloseHelp();
		Touch("carrot_", 8, true);
		// While the carrots touch, nothing is counted apart, and 5 s later the carrot is still
		// saved as Obtained.
		Assert.Equal(0, soup.countPisah);
		EngineHost.Run(5f);
		Assert.Equal(ItemState.Obtained, Saved().itemState.slicedcarrot.itemState);
		Click(Item("stove").GetComponent<UIButtonMaxi>());
		Touch("carrot_", 8, false);
		// Separating four touching pairs counts all 8 pieces apart. 4 s later the pot is saved as
		// Used2 and the carrot leaves the saved items.
		Assert.Equal(8, soup.countPisah);
		float y = Item("carrot_3").transform.localPosition.y;
		EngineHost.Run(4f);
		SaveStructure.GameItems saved = Saved();
		Assert.Equal(ItemState.Used2, saved.itemState.potwithwater.itemState);
		Assert.Equal(ItemState.Used1, saved.itemState.slicedcarrot.itemState);
		Assert.DoesNotContain("item_sliced_carrot", saved.itemCollected);
		EngineHost.Run(2f);
		// Over the next 2 s, carrot_3 sinks 20 units. 4 s after that the stage moves to tomatoes
		// and the mode returns to onGame7.
		Assert.Equal(y - 20f, Item("carrot_3").transform.localPosition.y, 1);
		EngineHost.Run(4f);
		Assert.Equal("NeedSlicedTomato", Pot().name);
		Assert.Equal(GameMode.onGame7, GlobalDefines.Instance.GAME_MODE);

		// the tomatoes stay together until the skip
		Carry(ui, "item_sliced_tomato");
		Click(Pot());
		EngineHost.Run(0.25f);
		// 0.25 s after the tomato drop, the pieces are mid-fade, between alpha 0.3 and 0.7.
		Assert.InRange(Item("tomato_0").GetComponent<UIButtonMaxi>().color.a, 0.3f, 0.7f);
		CloseHelp();
		Touch("tomato_", 6, true);
		// The skip completes the stage even though the tomatoes still touch, saving the pot as
		// Used3.
		Skip(ui);
		saved = Saved();
		Assert.Equal(ItemState.Used3, saved.itemState.potwithwater.itemState);
		Assert.Equal(ItemState.Used1, saved.itemState.slicedtomato.itemState);
		EngineHost.Run(6f);
		Assert.Equal("NeedSeasoning", Pot().name);

		// seasoning, then the bowl
		Carry(ui, "item_seasoning");
		Click(Pot());
		// Seasoning saves Used4 at once, and the bowl stage follows after 3.2 s.
		Assert.Equal(ItemState.Used4, Saved().itemState.potwithwater.itemState);
		EngineHost.Run(3.2f);
		Assert.Equal("NeedBowl", Pot().name);
		Carry(ui, "item_bowl");
		Click(Pot());
		EngineHost.Run(2.6f);
		saved = Saved();
		// The bowl saves Used5 and gives the soup, and Scene 32 is requested 1.2 s later.
		Assert.Equal(ItemState.Used5, saved.itemState.potwithwater.itemState);
		Assert.Equal(ItemState.Obtained, saved.itemState.tomatoSoup.itemState);
		Assert.Equal("NeedTomatoSoup", saved.itemState.tomatoSoup.useFor);
		Assert.Contains("item_tomatosoup", saved.itemCollected);
		Assert.Equal("Scene 32", saved.lastScene);
		EngineHost.Run(1.2f);
		Assert.Equal("Scene 32", EngineHost.LastLevelRequested);
		NoExceptions();
	}

	[Fact]
	public void SoupResumedWithThePotPlacedGivesTheSlicedCarrotBackOnLeavingMidStage()
	{
		Kitchen(ItemState.Used1);
		SceneKit.BuildUserInterface(false);
		Soup soup = BuildSoup();
		EngineHost.Run(0.1f);
		UserInterface ui = Live();
		Assert.Equal("NeedSlicedCarrot", Pot().name);
		Assert.True(soup.parNyala.emit);

		// the tomatoes can't go in before the carrots: a remark, and the tomato stays in hand
		Carry(ui, "item_sliced_tomato");
		Click(Pot());
		// The remark comes from the "pot_without_carrot_first" text, and the stage stays on
		// carrots.
		Assert.Equal(TextManager.GetText("pot_without_carrot_first", true), ui.showStaticComment.textShow.Text);
		Assert.Equal("NeedSlicedCarrot", Pot().name);
		EngineHost.Run(0.3f);
		// A right click, then 1.2 s, leaves nothing being dragged.
		EngineHost.SetMouseButton(1, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(1, false);
		EngineHost.Run(1.2f);
		Assert.Null(ui.objToDrag);

		Carry(ui, "item_sliced_carrot");
		Click(Pot());
		// The carrot leaves the bar when dropped. Going back mid-stage returns it exactly once,
		// keeps the pot at Used1 and restores onGame7.
		Assert.DoesNotContain(ui.itemCollected, u => u.name == "item_sliced_carrot");
		CloseHelp();
		Touch("carrot_", 8, true);
		Click(ui.back);
		EngineHost.Run(0.3f);
		Assert.Contains(ui.itemCollected, u => u.name == "item_sliced_carrot");
		SaveStructure.GameItems saved = Saved();
		Assert.Equal(ItemState.Used1, saved.itemState.potwithwater.itemState);
		Assert.Equal(ItemState.Obtained, saved.itemState.slicedcarrot.itemState);
		Assert.Single(saved.itemCollected.Split(','), i => i == "item_sliced_carrot");
		Assert.Equal("Scene 32", EngineHost.LastLevelRequested);
		Assert.Equal(GameMode.onGame7, GlobalDefines.Instance.GAME_MODE);
		NoExceptions();
	}

	[Theory]
	[InlineData(ItemState.Used2, "NeedSlicedTomato", null)]
	[InlineData(ItemState.Used4, "NeedBowl", null)]
	[InlineData(ItemState.Used5, null, "Scene 32")]
	public void SoupResumesWhereTheSavedPotWas(ItemState pot, string next, string level)
	{
		// Used2 resumes at the tomato stage and Used4 at the bowl stage, with no level requested.
		// Used5 means the soup is done, so Scene 32 is requested within 0.3 s.
		Kitchen(pot);
		SceneKit.BuildUserInterface(false);
		BuildSoup();
		EngineHost.Run(0.3f);
		Assert.Equal(level, EngineHost.LastLevelRequested);
		if (next != null)
		{
			Assert.Equal(next, Pot().name);
			Assert.Equal(GameMode.onGame7, GlobalDefines.Instance.GAME_MODE);
		}
		NoExceptions();
	}
}
