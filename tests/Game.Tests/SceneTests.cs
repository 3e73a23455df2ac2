/*
 * Drives scene controllers derived from SceneBase through pointer moves, clicks and engine time,
 * then checks interface state, item states, captions and the levels requested. Most tests follow
 * the same order: write a profile with Profile and Own, call Ui (which saves it and builds the
 * interface), then build a scene through a SceneKit builder whose callback fills the controller's
 * fields with buttons and nodes under the scene root. EngineHost advances frames and records level
 * requests, so tests wait with Run or RunUntil before asserting. Saved restarts and reloads the
 * profile from disk to show what the scene actually persisted.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>SceneBase on each scene's "Controller" and the point-and-click locations.</summary>
public class SceneTests : GameTest
{
	// ---- helpers ----

	static void Hover(IUIObject c) { Pointer(c, POINTER_INFO.INPUT_EVENT.MOVE); }

	/// <summary>
	/// Moves the pointer onto the control before clicking it; tests use this for exits and pickups,
	/// and plain Click where no hover is needed.
	/// </summary>
	static void Enter(IUIObject c) { Hover(c); Click(c); }

	/// <summary>
	/// GameObject.Find only sees active objects, so this suits controls already shown; with no
	/// active match it returns null and GetComponent then throws a NullReferenceException.
	/// </summary>
	static UIButton Find(string name) { return GameObject.Find(name).GetComponent<UIButton>(); }

	/// <summary>A button under a scene root still being built (inactive: Find can't see it).</summary>
	static UIButton In(Transform root, string name) { return Array.Find(root.GetComponentsInChildren<UIButton>(true), b => b.name == name); }

	/// <summary>
	/// All buttons sit at the origin; tests pass hidden as true for controls the scene is expected
	/// to reveal later.
	/// </summary>
	static UIButton B(Transform parent, string name, bool hidden = false) { return SceneKit.Button(name, parent, 0f, 0f, hidden); }

	/// <summary>
	/// A bare object for fields that only need a GameObject, such as particle holders, markers and
	/// event roots.
	/// </summary>
	static GameObject Node(Transform parent, string name) { GameObject go = new GameObject(name); go.transform.parent = parent; return go; }

	/// <summary>
	/// A hidden button with an Animation component, for scene fields the controller plays
	/// animations on.
	/// </summary>
	static UIButton Animated(Transform parent, string name) { UIButton b = B(parent, name, true); b.gameObject.AddComponent<Animation>(); return b; }

	/// <summary>A pop-up button and its "&lt;name&gt; Manager" holding the panel with its hidden buttons.</summary>
	static UIButton PopUp(Transform parent, string name, params string[] buttons)
	{
		// The manager and panel names come from the pop-up name: "PopUp Seatbelt" gives "PopUp
		// Seatbelt Manager" and "PopUp Seatbelt Panel". The returned trigger button is created
		// last, beside the manager.
		GameObject m = Node(parent, name + " Manager");
		m.AddComponent<UIPanelManager>();
		GameObject p = Node(m.transform, name + " Panel");
		p.AddComponent<UIPanel>();
		// Panel buttons start hidden; while inactive they are reached with In, and with Find only
		// after the pop-up has opened.
		foreach (string n in buttons)
			B(p.transform, n, true);
		return B(parent, name);
	}

	/// <summary>
	/// Starts from a new profile, so only the last scene and the comma-separated collected list
	/// differ from defaults, e.g. "item_cutter,item_wrench_rag_result" for two items. Tests change
	/// the returned profile further before calling Ui, which saves it.
	/// </summary>
	static SaveStructure.GameItems Profile(string lastScene, string items = "")
	{
		SaveStructure.GameItems d = SceneKit.NewProfile();
		d.lastScene = lastScene;
		d.itemCollected = items;
		return d;
	}

	/// <summary>
	/// Marks an item as held, Obtained unless st says otherwise, and names what it can act on. For
	/// example, useFor "Seatbelt" is the target the cutter is then used on. The ref writes straight
	/// into the profile's field.
	/// </summary>
	static void Own(ref state s, string useFor, ItemState st = ItemState.Obtained) { s.itemState = st; s.useFor = useFor; }

	/// <summary>
	/// Saves before building, so every Profile and Own edit must come before this call; edits made
	/// afterwards are not in this save.
	/// </summary>
	static UserInterface Ui() { _GameSaveLoad.Save(); return SceneKit.BuildUserInterface(); }

	/// <summary>
	/// Throws once the "User Interface" root is gone, so tests that expect it destroyed check
	/// GameObject.Find directly.
	/// </summary>
	static UIController Uc() { return GameObject.Find("User Interface").GetComponent<UIController>(); }

	/// <summary>Carries an inventory item: the Inventory tab, then a click on the item in the bar.</summary>
	static void Carry(UserInterface ui, string item)
	{
		// List.Find returns null for an item not in the bar, and the IsHidden call would then
		// throw, so only collected items can be carried.
		UIButton b = ui.itemCollected.Find(u => u.name == item);
		// A hidden bar button is first brought into view with the Inventory tab before the click
		// that picks it up.
		if (b.IsHidden())
			Click(ui.inventory);
		Click(b);
		// Carrying is confirmed only when the drag slot holds this very button.
		Assert.Same(b, ui.objToDrag);
	}

	static bool InBar(UserInterface ui, string item) { return ui.itemCollected.Exists(u => u.name == item); }

	/// <summary>
	/// Reads the profile's collected-items string rather than the bar; CheckItem's result is
	/// negative when the item is absent.
	/// </summary>
	static bool Holds(string item) { return item.CheckItem(_GameSaveLoad.GameData().itemCollected) >= 0; }

	static SaveStructure.ItemStates Items() { return _GameSaveLoad.GameData().itemState; }

	/// <summary>
	/// Expected lines come from the text tables by key, so the tests do not depend on the wording.
	/// </summary>
	static string Text(string key) { return TextManager.GetText(key, true); }

	/// <summary>
	/// Said reads the spoken comment. Caption reads the static one, where wrong-item refusals and
	/// scripted lines appear.
	/// </summary>
	static string Said(UserInterface ui) { return ui.showComment.textShow.Text; }

	static string Caption(UserInterface ui) { return ui.showStaticComment.textShow.Text; }

	/// <summary>
	/// Input stays blocked through animations, intros and help screens, and many steps wait for it
	/// to clear.
	/// </summary>
	static bool Blocked() { return UIManager.instance.InputBlocked; }

	/// <summary>
	/// Any log text containing "Exception" fails the test, including exceptions that were caught
	/// and logged.
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain("Exception", EngineHost.LogText); }

	/// <summary>
	/// Polls until the level is the last one requested or the time runs out, then asserts. For
	/// example, Leaves("Scene 2", 2f) allows two seconds for a scene that waits before loading.
	/// </summary>
	static void Leaves(string level, float seconds = 1f) { EngineHost.RunUntil(() => EngineHost.LastLevelRequested == level, seconds); Assert.Equal(level, EngineHost.LastLevelRequested); }

	/// <summary>A mouse click read straight from Input (0 left; 1 right, which sends a carried item back).</summary>
	static void Mouse(int button, float after = 0.3f) { EngineHost.SetMouseButton(button, true); EngineHost.Frame(); EngineHost.SetMouseButton(button, false); EngineHost.Run(after); }

	/// <summary>The current profile as a relaunch reads it back from disk.</summary>
	SaveStructure.GameItems Saved()
	{
		// Keeps the profile index across Restart and the reload, so the returned data belongs to
		// the same profile.
		int profile = GlobalDefines.Instance.LAST_USER_INDEX;
		Restart();
		// The game data is recreated from what was saved, so only progress the scene wrote shows
		// up in the result.
		_GameSaveLoad.CreateGameData();
		GlobalDefines.Instance.LAST_USER_INDEX = profile;
		return _GameSaveLoad.GameData();
	}

	// ---- SceneBase: start and travel (in Scene58, the dizzy corridor) ----

	[Fact]
	public void StartMakesTheInterfaceSavesTheSceneAndTravelWaitsForTheHandToBeEmpty()
	{
		// These item states are the setup for the asserts below: Start must leave the two bulb
		// hints out of the hint list and save alreadyGotBulbForLampScene62.
		SaveStructure.GameItems data = Profile("Scene 57", "item_cutter");
		data.itemState.bulb2.itemState = ItemState.Obtained;
		data.itemState.doorKnob.itemState = ItemState.Used1;
		data.itemState.bulb.itemState = ItemState.Used2;
		// The ambience source is later expected to play at this saved environment volume of 0.4.
		_SettingSaveLoad.SettingData().environmentVolume = 0.4f;
		_GameSaveLoad.Save();
		SceneKit.BuildUserInterface(false);
		// The callback fills the controller's fields before it starts: one exit and an ambience
		// clip loaded from Resources.
		Scene58 scene = SceneKit.BuildScene<Scene58>("Scene 58", s => {
			s.nextLocation = new UIButton[] { B(s.transform.parent, "Up Location") };
			s.ambienceSFX = s.gameObject.AddComponent<AudioSource>();
			s.ambienceSFX.clip = Resources.Load("Audio/Ambience/Corridor", typeof(AudioClip)) as AudioClip;
		});
		// A tenth of a second lets Start run before anything is checked.
		EngineHost.Run(0.1f);

		UserInterface ui = Uc().GetComponentInChildren(typeof(UserInterface)) as UserInterface;
		Assert.Equal("Scene 58", GlobalDefines.Instance.PREVIOUS_SCENE);
		Assert.Equal(GameMode.onGame11, GlobalDefines.Instance.GAME_MODE);
		Assert.DoesNotContain("Scene 47,BackBulb,PopUp Bulb", HintSystem.itemList);
		Assert.DoesNotContain("Scene 19,Light,PopUp ToiletLamp", HintSystem.itemList);
		// Ambience source 0 must play the scene's clip at the setting's volume.
		AudioSource amb = GameObject.Find("Prefab_Ambience").GetComponent<Ambience>().audioSource[0];
		Assert.True(amb.isPlaying);
		Assert.Equal("Corridor", amb.clip.name);
		Assert.Equal(0.4f, amb.volume);
		CC_DoubleVision dizzy = ui.secondCam.GetComponent<CC_DoubleVision>();
		Assert.True(dizzy.enabled);
		// The double-vision effect must drift, so its displacement two seconds later differs.
		Vector2 before = dizzy.displace;
		EngineHost.Run(2f);
		Assert.NotEqual(before, dizzy.displace);

		// with the cutter in hand the exit does nothing
		UIButton up = scene.nextLocation[0];
		// While an item is dragged the exit is ignored; half a second later no level has been
		// requested.
		Carry(ui, "item_cutter");
		Enter(up);
		EngineHost.Run(0.5f);
		Assert.Null(EngineHost.LastLevelRequested);

		// back in the bar, the same click leaves behind the screenshot, the drift stopped
		Mouse(1, 1.2f);
		Assert.Null(ui.objToDrag);
		Enter(up);
		// The screen-grab camera is on as soon as the exit is clicked. After the level request,
		// the drift has stopped and the capture texture is opaque with its collider on.
		Assert.True(ui.screenGrabCam.enabled);
		Leaves("Scene 59");
		Assert.False(dizzy.enabled);
		Assert.True(GlobalDefines.Instance.IS_LOADING);
		Assert.Equal(1f, Uc().captureTexture.color.a);
		Assert.True(Uc().captureTexture.GetComponent<BoxCollider>().enabled);
		NoExceptions();
		// The save written on leaving holds Scene 58 as the last scene, together with the bulb
		// flag set at Start.
		SaveStructure.GameItems saved = Saved();
		Assert.Equal("Scene 58", saved.lastScene);
		Assert.True(saved.alreadyGotBulbForLampScene62);
	}

	// ---- Scene3: the car's rear (with pick-up and a wrong item) ----

	static Scene3 BuildScene3()
	{
		// Exit 0 is up and exit 1 is down. After state changes, the rear glass is recognised by
		// its button name.
		return SceneKit.BuildScene<Scene3>("Scene 3", s => {
			Transform r = s.transform.parent;
			s.nextLocation = new UIButton[] { B(r, "Up Location"), B(r, "Bottom Location") };
			s.rearGlass = SceneKit.Maxi("Rear Glass", r);
			s.leatherSeat = B(r, "Seat Cover", true);
			s.animLeatherSeat = SceneKit.Maxi("leatherseat", r);
			s.animLeatherSeat.animCode = new string[] { "0,3" };
			s.animCutter = Animated(r, "AnimCutter");
			s.animWrenchRag = Animated(r, "AnimWrenchRag");
			s.kacaParticle = Node(r, "Glass Particle");
			s.annie = Node(r, "Annie").AddComponent<PackedSprite>();
			s.eventObj = Node(r, "Event");
			s.itemToGet = new UIButton[] { B(r, "rag", true) };
		});
	}

	[Fact]
	public void Scene3CutsTheSeatBreaksAndCoversTheGlassTakesTheRagAndTravels()
	{
		// A returning visit (firstTimeScene3 false) with the cutter aimed at the seat and the
		// wrapped wrench aimed at the glass.
		SaveStructure.GameItems data = Profile("Scene 2", "item_cutter,item_wrench_rag_result");
		data.firstTimeScene3 = false;
		Own(ref data.itemState.cutter, "leatherseat");
		Own(ref data.itemState.wrenchRag, "Rear Glass");
		SceneKit.RegisterItems("leatherseat");
		UserInterface ui = Ui();
		Scene3 scene = BuildScene3();
		EngineHost.Run(0.1f);
		UIButton up = scene.nextLocation[0];
		// The up exit starts with its collider off; it only turns on once the glass is broken and
		// covered.
		Assert.False(up.GetComponent<BoxCollider>().enabled);
		Assert.False(scene.itemToGet[0].IsHidden());

		// cut the seat cover: the piece comes to the inventory after the animation
		Click(scene.animLeatherSeat);
		// An empty hand gives the refusal line. With the cutter, the cutter becomes Used2 and the
		// seat piece Obtained, and input blocks until the animation ends (up to 8 s). The piece
		// reaches the bar 1.5 s later and the cutter leaves the saved items.
		Assert.Equal(Text("leatherseat_without_cutter"), Said(ui));
		Carry(ui, "item_cutter");
		Click(scene.animLeatherSeat);
		Assert.Equal(ItemState.Used2, Items().cutter.itemState);
		Assert.Equal(ItemState.Obtained, Items().leatherSeat.itemState);
		Assert.True(Blocked());
		Assert.True(EngineHost.RunUntil(() => !Blocked(), 8f));
		EngineHost.Run(1.5f);
		Assert.True(InBar(ui, "item_leatherseat"));
		Assert.False(Holds("item_cutter"));

		// the seat piece on the whole glass is a wrong item: a caption, and it stays ours
		Carry(ui, "item_leatherseat");
		Click(scene.rearGlass);
		// A wrong item produces a caption rather than a spoken line, and it is not consumed.
		Assert.StartsWith("That doesn't work here", Caption(ui));
		Assert.Equal(ItemState.Obtained, Items().leatherSeat.itemState);
		Mouse(1, 1.2f);
		Assert.Null(ui.objToDrag);

		// break the glass with the wrapped wrench, cover it: the way up opens
		Carry(ui, "item_wrench_rag_result");
		// The wrapped wrench breaks the glass. Once input unblocks, the glass button has been
		// renamed brokenRearGlass and wrenchRag is Used1; the seat piece then covers it and opens
		// the way up.
		Click(scene.rearGlass);
		Assert.True(EngineHost.RunUntil(() => !Blocked(), 6f));
		Assert.Equal("brokenRearGlass", scene.rearGlass.name);
		Assert.Equal(ItemState.Used1, Items().wrenchRag.itemState);
		Carry(ui, "item_leatherseat");
		Click(scene.rearGlass);
		EngineHost.Run(0.5f);
		Assert.Equal(ItemState.Used1, Items().leatherSeat.itemState);
		Assert.False(scene.leatherSeat.IsHidden());
		Assert.True(up.GetComponent<BoxCollider>().enabled);

		// The rag disappears from the scene, enters the bar and is aimed at the wrench for a later
		// merge.
		Enter(scene.itemToGet[0]);
		EngineHost.Run(1.5f);
		Assert.True(scene.itemToGet[0].IsHidden());
		Assert.True(InBar(ui, "item_rag"));
		Assert.Equal("item_wrench", Items().rag.useFor);
		Enter(up);
		Leaves("Scene 4");
		NoExceptions();

		// back again, the saved progress is rebuilt; the way down leads to Scene 2
		scene = BuildScene3();
		EngineHost.Run(0.1f);
		Assert.Equal("brokenRearGlass", scene.rearGlass.name);
		Assert.False(scene.leatherSeat.IsHidden());
		Assert.True(scene.itemToGet[0].IsHidden());
		Enter(scene.nextLocation[1]);
		Leaves("Scene 2");
		NoExceptions();
		// After a restart the rag is still Obtained and the last scene is Scene 3.
		SaveStructure.GameItems saved = Saved();
		Assert.Equal(ItemState.Obtained, saved.itemState.rag.itemState);
		Assert.Equal("Scene 3", saved.lastScene);
	}

	// ---- Scene16: the dark storage (with the pop-ups) ----

	static Scene16 BuildScene16()
	{
		// Buttons created only by name, without a field, are reached by the tests through Find or
		// In.
		SceneKit.RegisterItems("matches3", "kitchenknife2", "woodbucket", "wallscraper", "woodbucketwithsand");
		return SceneKit.BuildScene<Scene16>("Scene 16", s => {
			Transform r = s.transform.parent;
			s.nextLocation = new UIButton[] { B(r, "Bottom Location") };
			B(r, "BackgroundOff");
			B(r, "AnimSack", true);
			B(r, "AnimSackOpen", true);
			B(r, "item_wallscraper", true);
			s.hogBasement = B(r, "HOG Basement", true);
			// Pop-up 0 is the candle, with the match drop spot NeedMatches. Pop-up 1 is the sack,
			// hidden at build and shown once the room is lit.
			s.popUp = new UIButton[] {
				PopUp(r, "PopUp CandleBasement", "Light", "Matches Item", "Matches Piece Item", "NeedMatches"),
				PopUp(r, "PopUp SackBasement", "AnimWoodBucket", "AnimKnife", "woodbucketwithsand", "Sack", "SackOpen", "wallscraper") };
			s.popUp[1].Hide(true);
			s.preventClick = B(r, "Prevent PopUp Click", true);
			s.closePopUp = new UIButton[] { B(r, "Close PopUp", true) };
			// In reaches the scraper inside the still-inactive sack panel. The room's
			// item_wallscraper is a separate button that hides when this one is taken.
			s.itemToGet = new UIButton[] { B(r, "woodbucket", true), In(r, "wallscraper") };
			s.animWoodBucket = In(r, "AnimWoodBucket");
			s.animWoodBucket.gameObject.AddComponent<Animation>();
			In(r, "AnimKnife").gameObject.AddComponent<Animation>();
			s.matches = Animated(r, "Matches");
			s.matchesPar = new GameObject[5];
			for (int i = 0; i < 5; i++)
				s.matchesPar[i] = Node(r, "Matches Particle " + i);
			s.candlePar = new GameObject[] { Node(r, "Candle Particle") };
			s.effect = new GameObject[] { Node(r, "Particle-HOG") };
			// Emission starts off and is expected on once the candle is lit.
			s.effect[0].AddComponent<ParticleEmitter>().emit = false;
		});
	}

	[Fact]
	public void Scene16MatchesLightTheCandleAndTheRoomStaysLit()
	{
		// The returned profile is edited in place: matches2 is held and aimed at NeedMatches.
		Own(ref Profile("Scene 15", "item_matches2").itemState.matches2, "NeedMatches");
		UserInterface ui = Ui();
		Scene16 scene = BuildScene16();
		EngineHost.Run(0.1f);
		Assert.Equal(GameMode.onGame2, GlobalDefines.Instance.GAME_MODE);
		// While dark, the background's collider has zero size; once lit it is 1024 by 768.
		Assert.Equal(Vector3.zero, scene.background.GetComponent<BoxCollider>().size);
		Click(Find("BackgroundOff"));
		Assert.Equal(Text("mansionbasement_without_light"), Said(ui));

		// the candle pop-up opens blurred with its drop spot live
		Enter(scene.popUp[0]);
		BlurEffect blur = ui.secondCam.GetComponent<BlurEffect>();
		Assert.True(blur.enabled);
		Assert.False(scene.closePopUp[0].IsHidden());
		UIButton need = Find("NeedMatches");
		Assert.False(need.IsHidden());
		EngineHost.Run(0.1f);
		Carry(ui, "item_matches2");
		// Dropping the matches uses matches2 (Used1), grants matches3 and blocks input.
		Click(need);
		Assert.Equal(ItemState.Used1, Items().matches2.itemState);
		Assert.Equal(ItemState.Obtained, Items().matches3.itemState);
		Assert.True(Blocked());

		// eight seconds later the pop-up has closed on a lit room and matches3 is ours
		EngineHost.Run(8.2f);
		Assert.False(Blocked());
		Assert.False(blur.enabled);
		EngineHost.Run(1.5f);
		Assert.True(InBar(ui, "item_matches3"));
		Assert.Equal(new Vector3(1024, 768, 0), scene.background.GetComponent<BoxCollider>().size);
		Assert.True(Find("BackgroundOff").IsHidden());
		Assert.True(scene.popUp[0].IsHidden());
		Assert.False(scene.popUp[1].IsHidden());
		Assert.False(scene.itemToGet[0].IsHidden());
		Assert.False(scene.hogBasement.IsHidden());
		Assert.True(scene.effect[0].GetComponent<ParticleEmitter>().emit);

		// the way down is Scene 15; a new visit finds the room lit from the save
		Enter(scene.nextLocation[0]);
		Leaves("Scene 15");
		scene = BuildScene16();
		EngineHost.Run(0.1f);
		Assert.True(Find("BackgroundOff").IsHidden());
		Assert.False(scene.popUp[1].IsHidden());
		NoExceptions();
	}

	[Fact]
	public void Scene16KnifeSandBucketAndScraperThenTheBasementHog()
	{
		// matches2 already Used1 means the room starts lit, so the sack pop-up can be opened; the
		// knife is aimed at Sack.
		SaveStructure.GameItems data = Profile("Scene 15", "item_kitchenknife");
		data.itemState.matches2.itemState = ItemState.Used1;
		Own(ref data.itemState.knife, "Sack");
		UserInterface ui = Ui();
		Scene16 scene = BuildScene16();
		EngineHost.Run(0.1f);

		// the sack pop-up: the closed sack takes the knife
		Enter(scene.popUp[1]);
		// Only the closed sack shows at first; the open sack appears later.
		UIButton sack = Find("Sack"), sackOpen = Find("SackOpen");
		Assert.False(sack.IsHidden());
		Assert.True(sackOpen.IsHidden());
		EngineHost.Run(0.1f);
		Click(sack);
		Assert.Equal(Text("sack_without_knife"), Said(ui));
		Carry(ui, "item_kitchenknife");
		Click(sack);
		Assert.Equal(ItemState.Used1, Items().knife.itemState);
		Assert.True(EngineHost.RunUntil(() => !Blocked(), 5f));
		EngineHost.Run(1.2f);
		Assert.True(sack.IsHidden());
		Assert.True(InBar(ui, "item_kitchenknife2"));
		// Cutting the sack swaps the knife for kitchenknife2, now aimed at NeedCuttingBoard.
		Assert.Equal("NeedCuttingBoard", Items().knife2.useFor);

		// the scraper from the pop-up takes its room copy along; the pop-up closes
		Enter(Find("wallscraper"));
		Assert.Equal(ItemState.Obtained, Items().wallscraper.itemState);
		Assert.True(Find("item_wallscraper").IsHidden());
		// Closing the pop-up turns off the blur and hides the close button along with the panel's
		// contents.
		Click(scene.closePopUp[0]);
		EngineHost.Run(0.1f);
		Assert.False(ui.secondCam.GetComponent<BlurEffect>().enabled);
		Assert.True(scene.closePopUp[0].IsHidden());
		Assert.True(sackOpen.IsHidden());

		// the bucket from the room, filled with sand at the open sack
		Enter(scene.itemToGet[0]);
		EngineHost.Run(1.2f);
		Assert.Equal("SackOpen", Items().woodBucket.useFor);
		Enter(scene.popUp[1]);
		EngineHost.Run(0.1f);
		Carry(ui, "item_woodbucket");
		// Filling it uses the bucket (Used1). After 4.2 s input is free and the sack pop-up is
		// gone; 1.2 s later the sand bucket is in the bar.
		Click(sackOpen);
		Assert.Equal(ItemState.Used1, Items().woodBucket.itemState);
		EngineHost.Run(4.2f);
		Assert.False(Blocked());
		Assert.True(scene.popUp[1].IsHidden());
		EngineHost.Run(1.2f);
		Assert.True(InBar(ui, "item_woodbucketwithsand"));

		// The HOG entry requests its level and switches to onHOG. The save keeps the sand bucket
		// aimed at NeedSand and the scraper at wall.
		Enter(scene.hogBasement);
		Leaves("HOG Basement");
		Assert.Equal(GameMode.onHOG, GlobalDefines.Instance.GAME_MODE);
		NoExceptions();
		SaveStructure.GameItems saved = Saved();
		Assert.Equal("NeedSand", saved.itemState.woodBucketWithSand.useFor);
		Assert.Equal("wall", saved.itemState.wallscraper.useFor);
		Assert.True(Holds("item_kitchenknife2"));
	}

	// ---- Scene1: the crashed car (with the tutorials) ----

	static Scene1 BuildScene1(UserInterface ui)
	{
		// The second camera gets an Animation and a disabled edge-detect effect, which the first
		// visit is expected to enable.
		ui.secondCam.gameObject.AddComponent<Animation>();
		ui.secondCam.gameObject.AddComponent<EdgeDetectEffectNormals>().enabled = false;
		Transform tuto = GameObject.Find("Tuto Panel").transform;
		// Each number gets hidden BG, OK and Skip buttons under the tutorial panel, e.g. 12 gives
		// BG12, OK12 and Skip12.
		foreach (int n in new[] { 12, 9, 5, 11, 4 })
			foreach (string part in new[] { "BG", "OK", "Skip" })
				B(tuto, part + n, true);
		return SceneKit.BuildScene<Scene1>("Scene 1", s => {
			Transform r = s.transform.parent;
			s.eye = Node(r, "Eye");
			// The eye starts inactive, and only a first visit turns it on.
			s.eye.SetActive(false);
			s.nextLocation = new UIButton[] { B(r, "Left Location") };
			s.popUp = new UIButton[] { PopUp(r, "PopUp Seatbelt", "AnimCutter") };
			In(r, "AnimCutter").gameObject.AddComponent<Animation>();
			// The seatbelt is a hidden Maxi button in the same panel as AnimCutter, so it appears
			// only with the pop-up.
			SceneKit.Maxi("Seatbelt", In(r, "AnimCutter").transform.parent, 0f, 0f, true);
			B(r, "Seatbelt Open", true);
			s.preventClick = B(r, "Prevent PopUp Click", true);
			s.closePopUp = new UIButton[] { B(r, "Close PopUp", true) };
			s.clickUnusedEvent = new UIButton[] { B(r, "Locked Door"), B(r, "Wounded Hand") };
			// The closed hand and paper start visible; the open versions start hidden.
			B(r, "Close Hand");
			B(r, "Paper Close");
			B(r, "Open Hand", true);
			B(r, "Paper Open", true);
		});
	}

	[Fact]
	public void Scene1FirstVisitIntroThenTutorialsTheHandAndThePaper()
	{
		// A new profile has an empty last scene, which is what makes this the first visit.
		SceneKit.NewProfile();
		UserInterface ui = Ui();
		Scene1 scene = BuildScene1(ui);
		EngineHost.Run(0.1f);
		// On a first visit the eye and edge effect are on, the exit is disabled, input is blocked
		// and nothing is saved yet.
		Assert.True(scene.eye.activeSelf);
		Assert.True(ui.secondCam.GetComponent<EdgeDetectEffectNormals>().enabled);
		Assert.False(scene.nextLocation[0].controlIsEnabled);
		Assert.True(Blocked());
		Assert.Equal(string.Empty, _GameSaveLoad.GameData().lastScene);

		// the monologue runs to its end; then the save holds Scene 1 and tutorial 12 shows
		Assert.True(EngineHost.RunUntil(() => _GameSaveLoad.GameData().lastScene == "Scene 1", 40f));
		Assert.Equal(Text("jessica_1_4"), Caption(ui));
		Assert.False(Blocked());
		Assert.True(scene.nextLocation[0].controlIsEnabled);
		Assert.False(ui.secondCam.GetComponent<CC_DoubleVision>().enabled);
		// Tasks are stored as comma-separated name,status pairs, e.g. two tasks give
		// "<Task1>,InProgress,<Task2>,InProgress".
		Assert.Equal(Text("Task1") + ",InProgress," + Text("Task2") + ",InProgress", _GameSaveLoad.GameData().task);
		Assert.True(_GameSaveLoad.GameData().journalPicAvailable[0]);
		Assert.False(Find("BG12").IsHidden());
		// Tutorial 12 is recorded at index 11 of tutoDone.
		Assert.True(_GameSaveLoad.GameData().tutoDone[11]);
		Click(Find("OK12"));
		EngineHost.Run(0.1f);
		Assert.True(Find("BG12").IsHidden());

		// tutorial 5 on the hand lets only the hand react; the hand opens on the paper
		Hover(Find("Close Hand"));
		Assert.False(Find("OK5").IsHidden());
		Hover(scene.nextLocation[0]);
		Assert.Equal(CursorStatus.normal, GlobalDefines.Instance.CURSOR_STATUS);
		Click(Find("Close Hand"));
		Assert.False(Find("Open Hand").IsHidden());
		EngineHost.Run(0.1f);
		Assert.True(Find("OK5").IsHidden());
		// Taking the paper hides it and sets its trigger and the second journal picture.
		Enter(Find("Paper Open"));
		EngineHost.Run(0.6f);
		Assert.True(Find("Paper Open").IsHidden());
		Assert.True(_GameSaveLoad.GameData().triggerPaperScene1);
		Assert.True(_GameSaveLoad.GameData().journalPicAvailable[1]);

		// tutorial 9 at the exit; Skip ends every tutorial
		Hover(scene.nextLocation[0]);
		Assert.False(Find("Skip9").IsHidden());
		Click(Find("Skip9"));
		EngineHost.Run(0.1f);
		Assert.True(Find("BG9").IsHidden());
		NoExceptions();
		SaveStructure.GameItems saved = Saved();
		Assert.All(saved.tutoDone, Assert.True);
		Assert.Equal("Scene 1", saved.lastScene);
	}

	[Fact]
	public void Scene1CutterCutsTheSeatBeltSavesAndLeavesForScene2()
	{
		// Every tutorial is marked done, so none interrupts the clicks.
		SaveStructure.GameItems data = Profile("Scene 1", "item_cutter");
		for (int i = 0; i < data.tutoDone.Length; i++)
			data.tutoDone[i] = true;
		Own(ref data.itemState.cutter, "Seatbelt");
		UserInterface ui = Ui();
		Scene1 scene = BuildScene1(ui);
		EngineHost.Run(0.1f);
		Enter(scene.popUp[0]);
		EngineHost.Run(0.1f);
		UIButtonMaxi belt = GameObject.Find("Seatbelt").GetComponent<UIButtonMaxi>();
		// Inside the open pop-up, the seatbelt's collider is 436 by 226.
		Assert.Equal(new Vector3(436, 226, 0), belt.GetComponent<BoxCollider>().size);
		Click(belt);
		Assert.Equal(Text("seatbelt_without_cutter"), Said(ui));
		Carry(ui, "item_cutter");
		Click(belt);
		Assert.True(Blocked());
		Assert.False(Find("AnimCutter").IsHidden());
		Assert.Equal(ItemState.Used1, Items().cutter.itemState);
		// After 3.4 s the belt is at frame 4 and shows open, but no level has been requested yet;
		// Leaves allows two more seconds.
		EngineHost.Run(3.4f);
		Assert.Equal(4, belt.GetCurrentFrame());
		Assert.False(Find("Seatbelt Open").IsHidden());
		Assert.Null(EngineHost.LastLevelRequested);
		Leaves("Scene 2", 2f);
		NoExceptions();
		// The cutter is saved as Used1 but still held, now aimed at leatherseat for Scene 3.
		SaveStructure.GameItems saved = Saved();
		Assert.Equal(ItemState.Used1, saved.itemState.cutter.itemState);
		Assert.Equal("leatherseat", saved.itemState.cutter.useFor);
		Assert.True(Holds("item_cutter"));
	}

	// ---- mini-game help and finish (SceneBase, here under the bug mini-game) ----

	[Fact]
	public void MiniGameHelpTextAndPictureCloseOnAClickAndTheFinishedGameLeaves()
	{
		// The previous scene and mode are set by hand, so the finished mini-game returns to Scene
		// 24.
		Profile("Scene 24");
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 24";
		GlobalDefines.Instance.GAME_MODE = GameMode.onMiniGame;
		UserInterface ui = Ui();
		Bug bug = SceneKit.BuildScene<Bug>("MiniGame Bug", s => {
			s.nextLocation = new UIButton[2];
			s.particleMGFinished = SceneKit.Particles("Particle", s.transform.parent, 1);
		});
		// Half a second in, the help text shows over a half-transparent black backdrop and blocks
		// input until a left click.
		EngineHost.Run(0.5f);
		Assert.Equal(Text("Help_MG_Bug"), ui.helpHint.Text);
		Assert.False(Uc().bgBlackMG.IsHidden());
		Assert.Equal(0.5f, Uc().bgBlackMG.color.a, 3);
		Assert.True(Blocked());
		Mouse(0);
		Assert.True(Uc().bgBlackMG.IsHidden());
		Assert.True(ui.helpHint.IsHidden());
		Assert.False(Blocked());

		// the Hint button of a mini-game shows its help picture
		Click(ui.hint);
		Assert.Equal(Text("Minigame_Bug_Hint"), ui.helpHint2.Text);
		Assert.Equal("Help_MG_Bug_Hint(Clone)", Uc().bgHelpMG.name);
		EngineHost.Run(0.3f);
		Mouse(0);
		// Unity's overloaded == is true for a destroyed object, which Assert.Null would not
		// detect.
		Assert.True(Uc().bgHelpMG == null);
		Assert.True(ui.helpHint2.IsHidden());
		Assert.False(Blocked());

		// once the skip bar is full, Skip finishes the game: 3 s of sparkle, then back
		Assert.True(EngineHost.RunUntil(() => ui.skip.controlIsEnabled, 52f));
		Click(ui.skip);
		Assert.True(bug.particleMGFinished[0].emit);
		Assert.True(Blocked());
		// At 2.9 s the finish flag is still false. It is set with the level request after the
		// sparkle, and the mode is then back to onGame2.
		EngineHost.Run(2.9f);
		Assert.False(GlobalDefines.Instance.FINISH_MG);
		Leaves("Scene 24");
		Assert.True(GlobalDefines.Instance.FINISH_MG);
		Assert.Equal(GameMode.onGame2, GlobalDefines.Instance.GAME_MODE);
		NoExceptions();
	}

	[Fact]
	public void CutSeatStaysOutOfTheHintsAfterARestart()
	{
		// This repeats the seat cut from the Scene 3 test, then checks the hints after a reload.
		SaveStructure.GameItems data = Profile("Scene 2", "item_cutter");
		data.firstTimeScene3 = false;
		Own(ref data.itemState.cutter, "leatherseat");
		SceneKit.RegisterItems("leatherseat");
		UserInterface ui = Ui();
		Scene3 scene = BuildScene3();
		EngineHost.Run(0.1f);
		Carry(ui, "item_cutter");
		Click(scene.animLeatherSeat);
		Assert.True(EngineHost.RunUntil(() => !Blocked(), 8f));
		EngineHost.Run(1.5f);

		// Saved restarts and reloads. Ui then saves that reloaded state and builds a new
		// interface, and the rebuilt scene must keep the cut seat out of the hints while the rear
		// glass stays in.
		Saved();
		Ui();
		BuildScene3();
		EngineHost.Run(0.1f);
		Assert.DoesNotContain("Scene 3,leatherseat,", HintSystem.itemList);
		Assert.Contains("Scene 3,Rear Glass,", HintSystem.itemList);
		NoExceptions();
	}

	// ---- Scene57: the forest crossroads; Scene59: the dizzy corridor ----

	static Scene57 BuildScene57()
	{
		return SceneKit.BuildScene<Scene57>("Scene 57", s => {
			Transform r = s.transform.parent;
			s.nextLocation = new UIButton[] { B(r, "Left Location"), B(r, "Right Location"), B(r, "Bottom Location") };
			s.annieAnimLeft = SceneKit.Button("Annie Left", r, -300f, 0f, true);
			s.annieAnimRight = SceneKit.Button("Annie Right", r, 320f, 30f, true);
		});
	}

	[Fact]
	public void Scene57GuidesAlongAnniesPathOrLosesThePlayer()
	{
		Profile("Scene 56");
		// With a positive forest count and this path, Start is expected to pick "Left Scene", show
		// the left animation and block for about 3.5 s.
		GlobalDefines.Instance.INSIDE_FOREST_COUNT = 1;
		GlobalDefines.Instance.ANNIE_PATH_IN_FOREST = "1,0,1";
		UserInterface ui = Ui();
		Scene57 scene = BuildScene57();
		EngineHost.Run(0.1f);
		Assert.Equal("Left Scene", GlobalDefines.Instance.TEMP_IN_SCENE);
		Assert.False(scene.annieAnimLeft.IsHidden());
		Assert.True(Blocked());
		EngineHost.Run(3.5f);
		Assert.False(Blocked());
		Assert.Equal(new Vector3(-430, 70, 963), scene.annieAnimLeft.transform.localPosition);
		Enter(scene.nextLocation[0]);
		EngineHost.Run(0.1f);
		Assert.False(Uc().bgBlack.IsHidden());
		Leaves("Scene 54");
		// Following the path increments the count to 2 and drops the Scene 56 up-exit hint.
		Assert.Equal(2, GlobalDefines.Instance.INSIDE_FOREST_COUNT);
		Assert.DoesNotContain("Scene 56,Up Location,", HintSystem.itemList);

		// lost: the bar goes away, a caption, and a wrong turn leads to Scene 56, twice lost
		GlobalDefines.Instance.INSIDE_FOREST_COUNT = -1;
		scene = BuildScene57();
		EngineHost.Run(1.2f);
		Assert.Equal("Lost", GlobalDefines.Instance.TEMP_IN_SCENE);
		Assert.Equal(-389f, ui.interfaceManager.transform.localPosition.y);
		Assert.Equal(Text("forest_lost1"), Caption(ui));
		Enter(scene.nextLocation[1]);
		Leaves("Scene 56");
		Assert.Equal(-2, GlobalDefines.Instance.INSIDE_FOREST_COUNT);
		scene = BuildScene57();
		EngineHost.Run(1.2f);
		Assert.Equal(Text("forest_lost2"), Caption(ui));
		Enter(scene.nextLocation[2]);
		Leaves("Scene 5");
		NoExceptions();
	}

	[Fact]
	public void AfterTheForestFadesThroughBlackTheNextChangeUsesTheScreenshot()
	{
		// Leaving the lost forest fades through black. Scene 5 hides the black within 1.5 s, and
		// its next change uses the screenshot instead.
		Profile("Scene 56");
		GlobalDefines.Instance.INSIDE_FOREST_COUNT = -2;
		Ui();
		Scene57 forest = BuildScene57();
		EngineHost.Run(1.2f);
		Enter(forest.nextLocation[2]);
		EngineHost.Run(0.1f);
		Assert.False(Uc().bgBlack.IsHidden());
		Leaves("Scene 5");

		Scene5 scene = SceneKit.BuildScene<Scene5>("Scene 5", s => B(s.transform.parent, "PopUp Window", true));
		EngineHost.Run(1.5f);
		Assert.True(Uc().bgBlack.IsHidden());
		// The window animation's end handler is called directly to trigger the change to the
		// mini-game.
		scene.AnimWindowFinished();
		Leaves("MiniGame Window");
		Assert.True(Uc().bgBlack.IsHidden());
		Assert.Equal(1f, Uc().captureTexture.color.a);
		Assert.True(Uc().captureTexture.GetComponent<BoxCollider>().enabled);
		NoExceptions();
	}

	[Fact]
	public void Scene59DriftsAndItsExitsStopItForScene58AndScene60()
	{
		Profile("Scene 58");
		CC_DoubleVision dizzy = Ui().secondCam.GetComponent<CC_DoubleVision>();
		// The same checks run for each exit; the two requests must come out as Scene 58 and then
		// Scene 60.
		foreach (string exit in new[] { "Bottom Location", "Up Location" })
		{
			Scene59 scene = SceneKit.BuildScene<Scene59>("Scene 59", s => { s.nextLocation = new UIButton[] { B(s.transform.parent, exit) }; });
			EngineHost.Run(0.1f);
			Vector2 before = dizzy.displace;
			Assert.True(dizzy.enabled);
			EngineHost.Run(1.5f);
			Assert.NotEqual(before, dizzy.displace);
			// The request count is taken before the click so the wait ends on a new request, not
			// on an earlier one.
			int asked = EngineHost.LevelsRequested.Count;
			Enter(scene.nextLocation[0]);
			Assert.True(EngineHost.RunUntil(() => EngineHost.LevelsRequested.Count > asked, 1f));
			Assert.False(dizzy.enabled);
		}
		Assert.Equal(new[] { "Scene 58", "Scene 60" }, EngineHost.LevelsRequested);
		NoExceptions();
	}

	// ---- story scenes whose own script is not in src: a controller that loads its exit ----

	public class Story : SceneBase
	{
		/// <summary>
		/// A minimal SceneBase whose LoadLevel passes the name to Application.LoadLevel. The
		/// asserted behaviour differs with the root name given to BuildStory, such as "Scene 33" or
		/// "HOG Basement".
		/// </summary>
		public override void LoadLevel(string name) { Application.LoadLevel(name); }
	}

	/// <summary>
	/// The single exit defaults to "Bottom Location"; Talk passes "Scene 12" instead.
	/// </summary>
	static Story BuildStory(string root, string exit = "Bottom Location")
	{
		return SceneKit.BuildScene<Story>(root, s => { s.nextLocation = new UIButton[] { B(s.transform.parent, exit) }; });
	}

	[Fact]
	public void ChapterModeFollowsTheSceneNumber()
	{
		SceneKit.NewProfile();
		Ui();
		Story scene = BuildStory("Scene 9");
		EngineHost.Run(0.1f);
		// Each row pairs a previous scene with the mode SetGameMode must pick. Modes do not rise
		// with the number: "Scene 29" gives onGame7 but "Scene 30" gives onGame3.
		object[,] modes = {
			{ "Scene 8", GameMode.onGame1 }, { "Scene 9", GameMode.onGame2 }, { "Scene 21", GameMode.onGame8 },
			{ "Scene 26", GameMode.onGame3 }, { "Scene 29", GameMode.onGame7 }, { "Scene 30", GameMode.onGame3 },
			{ "Scene 33", GameMode.onGame7 }, { "Scene 40", GameMode.onGame4 }, { "Scene 45", GameMode.onGame5 },
			{ "Scene 46", GameMode.onGame10 }, { "Scene 57", GameMode.onGame1 }, { "Scene 58", GameMode.onGame11 },
			{ "Scene 62", GameMode.onGame8 }, { "MiniGame Soup", GameMode.onGame7 } };
		for (int i = 0; i < modes.GetLength(0); i++)
		{
			// SetGameMode is rerun after each change of PREVIOUS_SCENE, without rebuilding the
			// scene.
			GlobalDefines.Instance.PREVIOUS_SCENE = (string)modes[i, 0];
			scene.SetGameMode();
			Assert.Equal(modes[i, 1], GlobalDefines.Instance.GAME_MODE);
		}
	}

	/// <summary>A one-line conversation in the scene, clicked through to its end.</summary>
	UserInterface Talk(string root, Action<SaveStructure.GameItems> save = null)
	{
		// Each call restarts with a new profile, so the scenarios in one test share no state. The
		// optional callback edits the profile before Ui saves it.
		Restart();
		SaveStructure.GameItems data = SceneKit.NewProfile();
		if (save != null)
			save(data);
		UserInterface ui = Ui();
		AllDialog talk = new AllDialog();
		talk.dialogName = "talk";
		// One empty conversation is enough: a single left click ends the dialog.
		talk.conversation = new System.Collections.Generic.List<Conversation> { new Conversation() };
		ui.dialog.allDialog.Add(talk);
		BuildStory(root, "Scene 12");
		EngineHost.Run(0.1f);
		ui.PlayDialog("talk");
		Assert.True(Blocked());
		Mouse(0);
		return ui;
	}

	[Fact]
	public void DialogueEndsWithItsScenesStoryStep()
	{
		// In Scene 10, input stays blocked and the cursor hidden after the dialog.
		Talk("Scene 10");
		Assert.True(Blocked());
		Assert.True(CustomCursor.HideCursor());

		// In Scene 11 with triggerTask14 set, the dialog's end leads to Scene 12 and the flag is
		// cleared in the save.
		Talk("Scene 11", d => d.triggerTask14 = true);
		Leaves("Scene 12");
		Assert.False(Saved().triggerTask14);

		// In Scene 13, Task8 is replaced by Task9, journal picture 8 becomes available and
		// firstTimeScene13 is cleared.
		UserInterface ui = Talk("Scene 13", d => d.task = Text("Task8") + ",InProgress");
		EngineHost.Run(0.1f);
		Assert.Equal(Text("Task9"), ui.task[0].Text);
		SaveStructure.GameItems saved = Saved();
		Assert.Equal(Text("Task9") + ",InProgress", saved.task);
		Assert.True(saved.journalPicAvailable[8]);
		Assert.False(saved.firstTimeScene13);

		// The first talk in Scene 33 sets the dialog and task flags and starts Task25.
		Talk("Scene 33");
		EngineHost.Run(0.1f);
		saved = Saved();
		Assert.True(saved.triggerDialogHans1Scene33);
		Assert.True(saved.isTask25Triggered);
		Assert.True(saved.journalPicAvailable[17]);
		Assert.Equal(Text("Task25") + ",InProgress", saved.task);

		// Once the first talk is done, a second talk requests "Decoy" with the movie name set,
		// destroys the interface and saves the soup flag.
		Talk("Scene 33", d => d.triggerDialogHans1Scene33 = true);
		EngineHost.Frame();
		Assert.Equal("Decoy", EngineHost.LastLevelRequested);
		Assert.Equal("hans_flashback", GlobalDefines.Instance.MOVIE_NAME_TO_PLAY);
		Assert.Null(GameObject.Find("User Interface"));
		Assert.True(Saved().triggerDialogHansForSoupScene33);
		NoExceptions();
	}

	[Fact]
	public void HogFindsLockTheBackExitUntilTheLastLandsAndTheDemoEndsInBlack()
	{
		Profile("Scene 15");
		UserInterface ui = Ui();
		Story scene = BuildStory("HOG Basement");
		EngineHost.Run(0.1f);
		UIButton back = scene.nextLocation[0];
		// The first find hides the back exit.
		ui.ShowHOGParticle(Vector3.zero, new Vector3(0, -300, 0), 0, true, false);
		Assert.True(back.IsHidden());
		EngineHost.Run(0.5f);
		// After the second find, the exit stays hidden for 1.2 s and shows again by about 1.7 s.
		ui.ShowHOGParticle(Vector3.zero, new Vector3(0, -300, 0), 1, true, false);
		EngineHost.Run(1.2f);
		Assert.True(back.IsHidden());
		EngineHost.Run(0.5f);
		Assert.False(back.IsHidden());

		// The demo end shows black, fades the music to 0 within half a second, then requests "Demo
		// End" and removes the interface.
		scene.CallDemoEnd();
		Assert.False(Uc().bgBlack.IsHidden());
		EngineHost.Run(0.5f);
		Assert.Equal(0f, GameObject.Find("Prefab_BGM").GetComponent<BGM>().audioSource.volume);
		Assert.Null(EngineHost.LastLevelRequested);
		Leaves("Demo End");
		Assert.Null(GameObject.Find("User Interface"));
		NoExceptions();
	}

	[Fact]
	public void MergeTutorialsStayRepeatableTheFourteenthPulsesAndCloseWithTheMerge()
	{
		// The wrench and rag are aimed at each other so that they can merge.
		SaveStructure.GameItems data = Profile("Scene 2", "item_wrench,item_rag");
		Own(ref data.itemState.wrench, "item_rag");
		Own(ref data.itemState.rag, "item_wrench");
		UserInterface ui = Ui();
		BuildStory("Scene 3");
		EngineHost.Run(0.1f);
		Click(ui.inventory);
		// Clicking the wrench shows tutorial 15 and records tutoDone[12].
		Click(ui.itemCollected.Find(u => u.name == "item_wrench"));
		Assert.False(Find("BG15").IsHidden());
		Assert.True(_GameSaveLoad.GameData().tutoDone[12]);
		// Clicking the rag swaps tutorial 15 for 14, which pulses: its scale is between 0.9 and
		// 0.99 after 0.3 s.
		Click(ui.itemCollected.Find(u => u.name == "item_rag"));
		UIButton bg14 = Find("BG14");
		Assert.False(bg14.IsHidden());
		Assert.True(Find("BG15").IsHidden());
		EngineHost.Run(0.3f);
		Assert.InRange(bg14.transform.localScale.x, 0.9f, 0.99f);
		// Cancelling the merge closes tutorial 14 and resets its scale, and tutoDone[13] stays
		// false, so it can show again.
		Click(ui.mergeItem.checkCancel);
		EngineHost.Run(0.3f);
		Assert.True(bg14.IsHidden());
		Assert.Equal(Vector3.one, bg14.transform.localScale);
		Assert.False(_GameSaveLoad.GameData().tutoDone[13]);
		NoExceptions();
	}
}
