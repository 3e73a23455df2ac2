using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the engine content the game's scenes rely on, the way Unity would load it.
///
///   SceneKit.NewProfile(name)           a loaded save with one profile selected (CreateGameData).
///   SceneKit.BuildUserInterface(live)   the "User Interface" prefab, registered under the
///                                       Resources path SceneBase.Awake loads ("User Interface"),
///                                       plus the persistent "Prefab_BGM" and "Prefab_Ambience".
///                                       live (default): instantiated as SceneBase.Awake does it
///                                       (named "User Interface", CREATE_INTERFACE set) and its
///                                       live UserInterface returned; Start runs on the next
///                                       frame, before the Start of a scene built after it, so set
///                                       GAME_MODE first (as an earlier scene would have). live
///                                       false: the prefab's UserInterface, for tests in which the
///                                       scene's Awake makes it (its Start then follows the scene's,
///                                       which sets GAME_MODE).
///   SceneKit.BuildScene&lt;T&gt;(root, setup)  a scene root (e.g. "Scene 3") > "Scene Manager" >
///                                       "Controller" holding T, with a "Background" button, every
///                                       null array field of T empty (as Unity serializes them);
///                                       setup sets further inspector fields before the root is
///                                       made active (Awake/OnEnable then run).
///   SceneKit.RegisterItems(names)       "Inventory Item/item_&lt;name&gt;" prefabs (UIButton and
///                                       BoxCollider) for the items a test picks up. The UI
///                                       registers those of the save and of the merge recipes.
///   SceneKit.Button / Maxi / Text       a UIButton / UIButtonMaxi (with a BoxCollider) / SpriteText
///                                       under a parent.
///   SceneKit.Particles(name, parent, n) n ParticleEmitters, not emitting.
///   SceneKit.Music()                    the persistent "Prefab_BGM" and "Prefab_Ambience", made once;
///                                       returns the BGM.
/// The interface's parts are named as the scripts look them up: "Menu", "Journal", "Inventory",
/// "Objective", "FindItem", "Hint", "Help", "Back", "Skip", "PreventPopUpClick",
/// "Pause Controller", "UI Camera" (with exPixelPerfectCamera), "User Interface/Main Camera", "Tuto
/// Panel" with BG13..BG16. The pause panel waits at local x 2000 and is brought in to 0.
/// The bar ("Interface Panel") sits at local y -298 and its transitions move it to -389 (dismissed)
/// and back.
/// </summary>
public static class SceneKit
{
	static readonly string[] MergeParts = {
		"flashlight", "batteries", "brokenbucket", "blacktape", "glass_cutter", "diamond", "gardenshear",
		"gloves", "screwdriver", "rubbergloves", "wrench", "rag", "mousetrap", "cheese" };
	static readonly string[] MergeResults = {
		"flashlight_batteries_result", "bucket_blacktape_result", "glass_cutter_diamond_result",
		"garden_shear_result", "screwdriver_gloves_result", "wrench_rag_result", "mousetrapandcheese" };

	/// <summary>Loads the save of the current data folder and adds and selects a profile.</summary>
	public static SaveStructure.GameItems NewProfile(string name = "Anna")
	{
		_GameSaveLoad.CreateGameData();
		GlobalDefines.Instance.USER_NAME.AddEntry(name);
		_GameSaveLoad._GameData.Add(new SaveStructure.GameItems());
		GlobalDefines.Instance.LAST_USER_INDEX = _GameSaveLoad._GameData.Count - 1;
		_GameSaveLoad.Save();
		return _GameSaveLoad.GameData();
	}

	public static void RegisterItems(params string[] names)
	{
		foreach (string n in names)
		{
			string item = n.StartsWith("item_") ? n : "item_" + n.ToLower();
			UIButton b = Button(item, null);
			b.width = b.height = 60f;
			EngineHost.RegisterResource("Inventory Item/" + item, b.gameObject);
		}
	}

	public static UIButton Button(string name, Transform parent, float x = 0f, float y = 0f, bool hidden = false)
	{
		return Control<UIButton>(name, parent, x, y, hidden);
	}

	public static UIButtonMaxi Maxi(string name, Transform parent, float x = 0f, float y = 0f, bool hidden = false)
	{
		return Control<UIButtonMaxi>(name, parent, x, y, hidden);
	}

	public static SpriteText Text(string name, Transform parent, float x = 0f, float y = 0f, bool hidden = false)
	{
		SpriteText t = Child(name, parent, x, y).AddComponent<SpriteText>();
		t.Hide(hidden);
		return t;
	}

	static T Control<T>(string name, Transform parent, float x, float y, bool hidden) where T : AutoSpriteControlBase
	{
		GameObject go = Child(name, parent, x, y);
		BoxCollider col = go.AddComponent<BoxCollider>();
		col.size = new Vector3(60f, 60f, 0f);
		T c = go.AddComponent<T>();
		if (hidden)
			c.Hide(true);
		return c;
	}

	static GameObject Child(string name, Transform parent, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Child(name, parent).AddComponent<T>();
	}

	public static ParticleEmitter[] Particles(string name, Transform parent, int count)
	{
		ParticleEmitter[] p = new ParticleEmitter[count];
		for (int i = 0; i < count; i++)
		{
			p[i] = Add<ParticleEmitter>(name + " " + i, parent);
			p[i].emit = false;
		}
		return p;
	}

	static UIPanel Panel(string name, Transform parent, float y = 0f)
	{
		UIPanel p = Add<UIPanel>(name, parent);
		p.transform.localPosition = new Vector3(0f, y, 0f);
		return p;
	}

	/// <summary>The persistent music and ambience objects, made once (as the main menu does).</summary>
	public static BGM Music()
	{
		if (GameObject.Find("Prefab_BGM") == null)
		{
			GameObject bgm = new GameObject("Prefab_BGM");
			bgm.SetActive(false);
			bgm.AddComponent<BGM>().audioSource = bgm.AddComponent<AudioSource>();
			bgm.SetActive(true);
		}
		if (GameObject.Find("Prefab_Ambience") == null)
		{
			GameObject amb = new GameObject("Prefab_Ambience");
			amb.SetActive(false);
			amb.AddComponent<Ambience>().audioSource = new AudioSource[] { amb.AddComponent<AudioSource>() };
			amb.SetActive(true);
		}
		return GameObject.Find("Prefab_BGM").GetComponent<BGM>();
	}

	public static UserInterface BuildUserInterface(bool live = true)
	{
		Music();
		GameObject root = new GameObject("User Interface");
		root.SetActive(false);
		UIController uc = root.AddComponent<UIController>();
		Transform rt = root.transform;

		GameObject main = Child("Main Camera", rt);
		uc.mainCam = main.AddComponent<Camera>();
		main.AddComponent<CC_DoubleVision>();
		main.AddComponent<BlurEffect>().enabled = false;
		Camera uiCam = Add<Camera>("UI Camera", rt);
		uiCam.orthographic = true;
		uiCam.orthographicSize = Screen.height / 2f;
		uiCam.gameObject.AddComponent<exPixelPerfectCamera>();
		uc.mainCam.orthographic = true;
		uc.mainCam.orthographicSize = uiCam.orthographicSize;
		Transform cam = uiCam.transform;

		GameObject capture = Child("Capture Texture", cam);
		capture.AddComponent<BoxCollider>().enabled = false;
		capture.AddComponent<MeshRenderer>();
		uc.captureTexture = capture.AddComponent<PackedSprite>();
		uc.bgBlack = Button("BG Black", cam, 0f, 0f, true);
		uc.bgBlackMG = Button("BG Black MG", cam, 0f, 0f, true);

		// the interface
		UserInterface ui = Add<UserInterface>("InterfaceController", cam);
		Transform ic = ui.transform;
		ui.mainCam = uiCam;
		ui.secondCam = uc.mainCam;
		ui.screenGrabCam = Add<Camera>("Screen Grab Camera", ic);
		ui.screenGrabCam.targetTexture = new RenderTexture(1024, 768, 24);
		ui.sfxAS = Add<AudioSource>("SFX", ic);
		ui.sfxLoopAS = Add<AudioSource>("SFX Loop", ic);
		ui.colorHOGTextDone = new Color(0.5f, 0.5f, 0.5f, 1f);
		ui.uiGame = Button("UI Game", ic, 0f, -340f);
		ui.uiMiniGame = Button("UI MiniGame", ic, 0f, -340f, true);

		UIPanel bar = Panel("Interface Panel", ic, -298f);
		bar.translate = true;
		bar.bringInPosition = new Vector3(0f, -298f, 0f);
		bar.dismissPosition = new Vector3(0f, -389f, 0f);
		ui.interfaceManager = bar;
		Transform b = bar.transform;
		ui.menu = Button("Menu", b, -450f, -40f);
		ui.journal = Maxi("Journal", b, 450f, -40f);
		ui.journal.animCode = new string[] { "0,6,0", "4,0" };
		ui.inventory = Button("Inventory", b, -380f, 10f);
		ui.objective = Button("Objective", b, -300f, 10f);
		ui.findItem = Button("FindItem", b, -380f, 10f);
		ui.hint = Button("Hint", b, 380f, -40f);
		ui.hintNightmare = Button("HintNightmare", b, 380f, -40f, true);
		ui.help = Button("Help", b, 300f, -40f, true);
		ui.back = Button("Back", b, -300f, -40f, true);
		ui.skip = Button("Skip", b, 300f, -40f, true);
		ui.skipBar = Control<UIProgressBar>("Skip Bar", b, 300f, -60f, true);
		ui.bgHelp = Button("BG Help", b, 0f, -40f, true);
		ui.leftButton = Button("Left", b, -330f, -40f);
		ui.rightButton = Button("Right", b, 330f, -40f);
		ui.slot = new UIButton[8];
		for (int i = 0; i < 8; i++)
			ui.slot[i] = Button("Slot " + i, b, -280f + 80f * i, -40f);
		ui.task = new SpriteText[3];
		for (int i = 0; i < 3; i++)
			ui.task[i] = Text("Task " + i, b, -200f, -20f - 25f * i);
		ui.hogText = Child("HOG Text", b);
		ui.hogTextSlot = new SpriteText[10];
		for (int i = 0; i < 10; i++)
			ui.hogTextSlot[i] = Text("HOG Text " + i, ui.hogText.transform, -250f + 125f * (i % 5), -20f - 40f * (i / 5));
		ui.find10 = Text("Find10", b, 0f, -40f, true);
		ui.animHint = Add<PackedSprite>("Anim Hint", b);
		ui.animHint.animations = new UVAnimation[] { new UVAnimation("Charge", 10), new UVAnimation("Charge Quickly", 2) };
		ui.animHint.animations[0].framerate = 5f;
		ui.animHint.animations[1].framerate = 5f;
		ui.parSkip = Particles("Par Skip", b, 1);
		ui.parHintFull = Particles("Par Hint Full", b, 2);
		ui.parHintParent = Child("Par Hint Parent", ic);
		ui.parHintMove = Particles("Par Hint Move", ui.parHintParent.transform, 2);

		ui.draggingManager = Panel("Dragging Panel", ic);
		UIPanel conf = Panel("Confirmation Panel", ic);
		ui.confirmationManager = conf;
		ui.confirmationBG = Button("Confirmation BG", conf.transform, 0f, 0f, true);
		ui.closeConfirmation = Button("Close Confirmation", conf.transform, 200f, 150f, true);
		ui.itemConfirmation = Maxi("Item Confirmation", ic, 0f, 2000f);
		ui.textConfirmation = Maxi("Text Confirmation", ic, 0f, 2000f);
		ui.taskToShow = new UIButtonMaxi[] { Maxi("New Objective", ic, 0f, 100f, true), Maxi("Objective Completed", ic, 0f, 100f, true) };
		ui.helpHint = Text("Help Hint", ic, 0f, 0f, true);
		ui.helpHint2 = Text("Help Hint2", ic, 0f, 0f, true);
		ui.helpClickToContinue = Text("Help Click To Continue", ic, 0f, -100f, true);
		ui.helpClickToContinue2 = Text("Help Click To Continue2", ic, 0f, -100f, true);

		Button("PreventPopUpClick", ic, 0f, 0f, true);

		// the merge window
		MergeItem m = Add<MergeItem>("Merge Item", ic);
		Transform mt = m.transform;
		m.transform.localPosition = new Vector3(0f, -150f, 0f);
		m.background = Button("Merge Background", mt, 0f, 0f, true);
		m.sfbtn_merge = Button("Merge", mt, 0f, -40f, true);
		m.checkCancel = Button("Cancel Merge", mt, 150f, 60f, true);
		m.checkItemDrop = Button("Check Item Drop", mt, 0f, 45f, true);
		m.leftSideItem = Maxi("Left Side Item", mt, -70f, 45f, true);
		m.middleSideItem = Maxi("Middle Side Item", mt, 40f, 45f, true);
		m.final1 = Maxi("Final1", mt, -70f, 45f, true);
		m.final2 = Maxi("Final2", mt, 40f, 45f, true);
		m.final3 = Maxi("Final3", mt, 100f, 45f, true);
		m.result = Button("Result", mt, 0f, 45f, true);
		m.sfxPopUpMerge = Add<AudioSource>("SFX Merge", mt);
		m.sfxPopUpMergeClip = new AudioClip[4];
		for (int i = 0; i < 4; i++)
			m.sfxPopUpMergeClip[i] = Resources.Load("Audio/SFX/Merge" + i, typeof(AudioClip)) as AudioClip;
		ui.mergeItem = m;

		// captions
		TextBox tb = Add<TextBox>("Text Box", cam);
		tb.bar = Button("Text Box Bar", tb.transform, 0f, 0f, true);
		tb.textShow = Text("Text Box Text", tb.transform, 0f, 0f, true);
		ui.showText = tb;
		LabelItem li = Add<LabelItem>("Label Item", cam);
		li.bar = Button("Label Bar", li.transform, 0f, 0f, true);
		li.textShow = Text("Label Text", li.transform, 0f, 0f, true);
		ui.showLabelItem = li;
		Comment c = Add<Comment>("Comment", cam);
		c.panel = Panel("Comment Panel", c.transform);
		c.bar1 = Control<UIProgressBar>("Comment Bar1", c.panel.transform, 0f, 0f, true);
		c.bar2 = Control<UIProgressBar>("Comment Bar2", c.panel.transform, 0f, 0f, true);
		c.bar1.width = c.bar2.width = 300f;
		c.closeBar1 = Button("Comment Close1", c.panel.transform, 0f, 0f, true);
		c.closeBar2 = Button("Comment Close2", c.panel.transform, 0f, 0f, true);
		c.textHolder = Add<Typewriter>("Typewriter", c.panel.transform);
		c.textShow = Text("Comment Text", c.panel.transform, 0f, 0f, true);
		c.textShow.characterSize = 16f;
		ui.showComment = c;
		StaticComment sc = Add<StaticComment>("Static Comment", cam);
		sc.panel = Panel("Static Comment Panel", sc.transform);
		sc.bar1 = Button("Static Comment Bar", sc.panel.transform, 0f, 0f, true);
		sc.textShow = Text("Static Comment Text", sc.panel.transform, 0f, 0f, true);
		sc.textShow2 = Text("Static Comment Text2", sc.panel.transform, 0f, 0f, true);
		ui.showStaticComment = sc;

		// dialog
		Dialog d = Add<Dialog>("Dialog", cam);
		d.background = Button("Dialog Background", d.transform, 0f, 0f, true);
		d.textShow = Text("Dialog Text", d.transform, 0f, -250f, true);
		d.self = Maxi("Dialog Self", d.transform, 300f, 0f, true);
		d.character = new UIButtonMaxi[] { Maxi("Dialog Character", d.transform, -300f, 0f, true) };
		ui.dialog = d;

		// merge tutorials
		UIPanel tuto = Panel("Tuto Panel", cam);
		for (int i = 13; i <= 16; i++)
			Button("BG" + i, tuto.transform, 0f, 0f, true);

		// pause and options
		Pause p = Add<Pause>("Pause Controller", cam);
		Transform pt = p.transform;
		p.optionsPanel = Panel("Options Panel", pt);
		p.pausePanel = Panel("Pause Panel", pt);
		p.pausePanel.transform.localPosition = new Vector3(2000f, 0f, 0f);
		p.pausePanel.translate = true;
		p.pausePanel.dismissPosition = p.pausePanel.transform.localPosition;
		p.bgBlend = Button("BG Blend", pt, 0f, 0f, true);
		p.bgPause = Button("BG Pause", p.pausePanel.transform);
		p.toMainMenu = Button("To Main Menu", p.optionsPanel.transform);
		p.bgOption = Button("BG Option", p.optionsPanel.transform);
		p.bgTextOption = Button("BG Text Option", p.optionsPanel.transform);
		p.sliderMusic = Control<UISlider>("Slider Music", p.optionsPanel.transform, 0f, 0f, false);
		p.sliderSFX = Control<UISlider>("Slider SFX", p.optionsPanel.transform, 0f, 0f, false);
		p.sliderAmbience = Control<UISlider>("Slider Ambience", p.optionsPanel.transform, 0f, 0f, false);
		p.sliderVoiceOver = Control<UISlider>("Slider VoiceOver", p.optionsPanel.transform, 0f, 0f, false);
		p.toggleFullScreen = Control<UIStateToggleBtn>("Toggle FullScreen", p.optionsPanel.transform, 0f, 0f, false);
		p.toggleCustomCursor = Control<UIStateToggleBtn>("Toggle Custom Cursor", p.optionsPanel.transform, 0f, 0f, false);
		p.toggleKeepAspectRatio = Control<UIStateToggleBtn>("Toggle Keep Aspect Ratio", p.optionsPanel.transform, 0f, 0f, false);

		// the items the save holds and those merges make
		RegisterItems(MergeParts);
		RegisterItems(MergeResults);
		string saved = _GameSaveLoad.GameData().itemCollected;
		if (saved != string.Empty)
			RegisterItems(saved.Split(','));

		EngineHost.RegisterResource("User Interface", root);
		if (!live)
			return ui;
		UIController made = UnityEngine.Object.Instantiate(Resources.Load("User Interface", typeof(UIController))) as UIController;
		made.name = "User Interface";
		GlobalDefines.Instance.CREATE_INTERFACE = true;
		return made.GetComponentInChildren(typeof(UserInterface)) as UserInterface;
	}

	public static T BuildScene<T>(string rootName = "Scene 3", Action<T> setup = null) where T : SceneBase
	{
		GameObject root = new GameObject(rootName);
		root.SetActive(false);
		GameObject manager = Child("Scene Manager", root.transform);
		T scene = Child("Controller", manager.transform).AddComponent<T>();
		for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (f.FieldType.IsArray && f.GetValue(scene) == null)
					f.SetValue(scene, Array.CreateInstance(f.FieldType.GetElementType(), 0));
		scene.background = Button("Background", manager.transform);
		scene.background.GetComponent<BoxCollider>().size = new Vector3(1024f, 768f, 0f);
		if (setup != null)
			setup(scene);
		root.SetActive(true);
		return scene;
	}
}
