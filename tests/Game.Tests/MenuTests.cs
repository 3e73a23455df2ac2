/*
 * Each scene is assembled from EZ GUI controls wired to the game's menu, options and pause
 * scripts. The scene is kept inactive while it is wired, then switched on so that Awake and Start
 * see a finished scene. The prefabs the scripts load by name are registered with EngineHost
 * beforehand. Profiles saves profiles and then calls Restart, which resets the engine, so it must
 * run before Prefabs, AudioObjects and BuildMenu. Tests click controls with GameTest's Click,
 * advance time, then check GlobalDefines, the data read back after another Restart, the level
 * requests and the objects left in the scene.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The main menu scene (MainMenu, the name and profile panels, Options with ConfirmAspectRatio),
/// what it brings along (Prefab_BGM, CustomCursor, ExitGame), and the in-game Pause. Each scene is
/// built as Unity would load it; the prefabs are registered where the game instantiates them.
/// </summary>
public class MenuTests : GameTest
{
	// The objects of a built scene that the tests touch.
	class Built
	{
		public MainMenu main;
		public UIPanelManager manager, title;
		public UIPanel playName, gameLevel;
		public UIButton play, gallery, quit, credits, playOK, hard, confirmLevel, nameOK, errorOK, closeOptions, bgDemo;
		public UIBtnChangePanel profiles, create, edit, cancel;
		public UITextField nameField, playField;
		public SpriteText welcome;
		public UIButton[] bg, movie;
		public ChangePlayer players;
		public Options options;
		public ConfirmAspectRatio confirm;
		public Pause pause;
	}

	/// <summary>
	/// The gallery buttons take these names in this order. With the last scene at "Scene 3", the
	/// gallery test expects movie[1] ("opening2") enabled and movie[2] disabled, and a click on
	/// movie[1] to set MOVIE_NAME_TO_PLAY to "opening2".
	/// </summary>
	static readonly string[] movies = { "opening1", "opening2", "oldbutler_flashback", "hans_flashback", "annie1_flashback", "annie2_flashback", "the_fact", "ending", "ending2" };

	static T Add<T>(string name, Component parent) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// A control with its collider; a click runs method on script (EZ GUI's methodToInvoke).
	static T Ctl<T>(string name, Component parent, MonoBehaviour script = null, string method = "") where T : AutoSpriteControlBase
	{
		T c = Add<T>(name, parent);
		// The aspect test reads this collider back on the confirmation background and expects it
		// disabled once the confirmation is hidden.
		c.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 40, 0);
		c.scriptWithMethodToInvoke = script;
		c.methodToInvoke = method;
		return c;
	}

	// The scene's toggles hold the states "Off" (0) and "On" (1).
	static UIStateToggleBtn Toggle(string name, Component parent, MonoBehaviour script, string method)
	{
		UIStateToggleBtn t = Ctl<UIStateToggleBtn>(name, parent, script, method);
		// StateName returns these names, so every "On" and "Off" check in the tests depends on
		// this order.
		t.states = new[] { new TextureAnim("Off"), new TextureAnim("On") };
		return t;
	}

	static UIPanel Panel(string name, Component parent, int index)
	{
		UIPanel p = Add<UIPanel>(name, parent);
		p.index = index;
		return p;
	}

	// Profiles saved by an earlier run, the last one current; then the game starts again.
	void Profiles(string lastScene, params string[] names)
	{
		// Restart left GlobalDefines.Instance and the game data null, so they are created again
		// before entries are added.
		_GameSaveLoad.CreateGameData();
		foreach (string n in names)
		{
			GlobalDefines.Instance.USER_NAME.AddEntry(n);
			// Each name gets both a USER_NAME entry and a save record carrying the same lastScene.
			SaveStructure.GameItems g = new SaveStructure.GameItems();
			g.userName = n;
			g.lastScene = lastScene;
			_GameSaveLoad._GameData.Add(g);
		}
		// For example, Profiles("", "Anna", "Ben") leaves Ben current at index 1, which the rename
		// test expects as the prefilled name.
		GlobalDefines.Instance.LAST_USER_INDEX = names.Length - 1;
		_GameSaveLoad.Save();
		// The saved files survive this Restart because the data folder is kept; the prefabs and
		// scenes must be built after this call.
		Restart();
	}

	// Prefab_BGM, CustomCursor and ExitGame as the assets hold them.
	static void Prefabs()
	{
		GameObject bgm = new GameObject("Prefab_BGM");
		// The template is kept inactive so its own scripts do not run; the game reaches these
		// objects only through RegisterResource.
		bgm.SetActive(false);
		AudioSource source = bgm.AddComponent<AudioSource>();
		// The source does not start on its own; the menu test still expects the "MainMenu" clip
		// playing, so the BGM script starts it.
		source.playOnAwake = false;
		bgm.AddComponent<BGM>().audioSource = source;
		EngineHost.RegisterResource("Prefab_BGM", bgm);

		GameObject cursor = new GameObject("CustomCursor");
		cursor.SetActive(false);
		Camera cam = cursor.AddComponent<Camera>();
		cam.orthographic = true;
		// A size of 360 gives a view 720 units tall; the cursor test expects a mouse at (740, 410)
		// to put the sprite at local (100, 50).
		cam.orthographicSize = 360;
		cursor.AddComponent<CustomCursor>();
		// Cursor() returns whichever of these two animations is current: "Custom" for the drawn
		// cursor, or "System" once the setting is off.
		Add<PackedSprite>("TextureCustomCursor", cursor.transform).animations = new[] { new UVAnimation("Custom", 1), new UVAnimation("System", 1) };
		EngineHost.RegisterResource("CustomCursor", cursor);

		GameObject exit = new GameObject("ExitGame");
		exit.SetActive(false);
		ExitGame e = exit.AddComponent<ExitGame>();
		e.yesExit = Ctl<UIButton>("Yes", exit.transform);
		e.noExit = Ctl<UIButton>("No", exit.transform);
		EngineHost.RegisterResource("ExitGame", exit);
	}

	// The sound and ambience objects the options drive (kept from the first scene).
	static void AudioObjects()
	{
		// A second BuildMenu in the same test would otherwise add a second pair, and
		// GameObject.Find in OptionsPanel could then pick either one.
		if (GameObject.Find("Prefab_Sound") != null)
			return;
		GameObject sound = new GameObject("Prefab_Sound");
		sound.AddComponent<Sound>().audioSource = new[] { sound.AddComponent<AudioSource>() };
		GameObject ambience = new GameObject("Prefab_Ambience");
		ambience.AddComponent<Ambience>().audioSource = new[] { ambience.AddComponent<AudioSource>() };
	}

	// The options panel and its aspect confirmation, as the menu and the game interface hold them.
	static void OptionsPanel(UIPanel panel, Transform parent, Built s)
	{
		Options o = s.options = panel.gameObject.AddComponent<Options>();
		o.fullScreen = Toggle("Full Screen", panel, o, "SetFullScreen");
		o.customCursor = Toggle("Custom Cursor", panel, o, "SetCustomCursor");
		o.keepAspectRatio = Toggle("Keep Aspect", panel, o, "SetAspectRatio");
		o.sliderMusic = Ctl<UISlider>("Music", panel);
		o.sliderEnvironment = Ctl<UISlider>("Ambience", panel);
		o.sliderSFX = Ctl<UISlider>("SFX", panel);
		o.sliderVoice = Ctl<UISlider>("Voice", panel);
		o.toMainMenu = Ctl<UIActionBtn>("To Main Menu", panel);
		// The aspect tests expect sliderMusic, one of these controls, hidden while a confirmation
		// shows and visible again once it is dismissed.
		o.allOptionObject = new AutoSpriteControlBase[] { o.fullScreen, o.customCursor, o.keepAspectRatio, o.sliderMusic, o.sliderEnvironment, o.sliderSFX, o.sliderVoice, o.toMainMenu };
		s.closeOptions = Ctl<UIButton>("Close Options", panel, o, "CloseOptions");
		// AudioObjects must have run first, because the ambience is looked up by name.
		o.ambienceProp = GameObject.Find("Prefab_Ambience").GetComponent<Ambience>();
		o.voiceOverProp = Add<VoiceOver>("Voice Over", parent);
		o.voiceOverProp.audioSource = o.voiceOverProp.gameObject.AddComponent<AudioSource>();

		ConfirmAspectRatio c = s.confirm = o.confirmAspectRatio = Add<ConfirmAspectRatio>("Confirm Aspect", parent);
		c.prefabOptions = o;
		c.countDown = Add<SpriteText>("Count Down", c);
		c.bg = Ctl<UIButton>("Confirm BG", c);
		c.okBtn = Ctl<UIButton>("Confirm OK", c);
		c.bgReturn = Ctl<UIButton>("Return BG", c);
		c.okReturnBtn = Ctl<UIButton>("Return OK", c);
		// The confirmation starts fully hidden; the tests expect bg to appear on a keep-aspect
		// change and bgReturn after one that goes unconfirmed.
		foreach (UIButton b in new[] { c.bg, c.okBtn, c.bgReturn, c.okReturnBtn })
			b.Hide(true);
		c.countDown.Hide(true);
	}

	// The "MainMenu" scene.
	static Built BuildMenu()
	{
		Prefabs();
		AudioObjects();
		Built m = new Built();
		GameObject root = new GameObject("MainMenu Scene");
		// The scene stays inactive while wired, the way a loaded scene is complete before any
		// Awake or Start; it is activated at the end of this method.
		root.SetActive(false);
		Transform r = root.transform;
		MainMenu main = m.main = Add<MainMenu>("Controller", r);

		// This manager holds four panels by index: 0 Main, 1 Change Player, 2 Enter Name and 3
		// Name Error. The profile tests follow CurrentPanel's name through them.
		m.manager = main.mainMenu = Add<UIPanelManager>("Main Menu", r);
		UIPanel mainPanel = Panel("Main Panel", m.manager, 0);
		main.mainPanel = mainPanel;
		UIPanel change = Panel("Change Player", m.manager, 1);
		UIPanel enter = Panel("Enter Name", m.manager, 2);
		UIPanel error = Panel("Name Error", m.manager, 3);
		m.title = main.titleMenu = Add<UIPanelManager>("Title Menu", r);
		Panel("Title", m.title, 0);
		m.welcome = main.welcomeText = Add<SpriteText>("Welcome", r);

		m.play = Ctl<UIButton>("Play", mainPanel, main, "CheckUserName");
		m.gallery = Ctl<UIButton>("Movies", mainPanel, main, "CallMovies");
		m.quit = Ctl<UIButton>("Quit", mainPanel, main, "Quit");
		m.credits = Ctl<UIButton>("Credits", mainPanel);
		m.profiles = Ctl<UIBtnChangePanel>("Profiles", mainPanel);
		m.profiles.panelManager = m.manager;
		m.profiles.panel = "Change Player";

		// Name asked on Play.
		m.playName = Panel("Play Name", r, 0);
		// Play Name, Game Level and Movie Gallery hang from the scene root, not from a panel
		// manager; MainMenu holds them directly, and the tests watch their IsTransitioning.
		main.enterName = m.playName;
		CheckUserNameOnPlay onPlay = m.playName.gameObject.AddComponent<CheckUserNameOnPlay>();
		// With no profile, the play test expects this field prefilled with "Jessica1".
		m.playField = main.playField = onPlay.playTextField = Ctl<UITextField>("Play Field", m.playName);
		m.playOK = onPlay.btnOK = Ctl<UIButton>("Play OK", m.playName, onPlay, "AddNewUserName");
		onPlay.panelManager = m.manager;
		onPlay.welcomeText = m.welcome;
		onPlay.mainMenu = main;
		onPlay.createNamePanel = m.playName;

		m.gameLevel = main.gameLevelPanel = Panel("Game Level", r, 0);
		main.normalMode = Ctl<UIButton>("Normal", m.gameLevel);
		m.hard = main.hardMode = Ctl<UIButton>("Hard", m.gameLevel);
		m.confirmLevel = main.confirmGameLevel = Ctl<UIButton>("Confirm Level", m.gameLevel);

		main.moviePanel = Panel("Movie Gallery", r, 0);
		m.movie = main.movieBtn = Array.ConvertAll(movies, n => Ctl<UIButton>(n, main.moviePanel));
		m.bg = new UIButton[5];
		// There are five stacked backgrounds; the menu test expects them on draw layers 0 to 4,
		// with the one on layer 4 on top.
		for (int i = 0; i < 5; i++)
			m.bg[i] = Ctl<UIButton>("Background " + i, r);
		main.bgRandom = new System.Collections.Generic.List<UIButton>(m.bg);
		m.bgDemo = main.bgDemo = Ctl<UIButton>("Demo", r);
		// The demo sign is hidden here; the menu test expects MainMenu to show it.
		m.bgDemo.Hide(true);
		main.effect = new GameObject[0];

		// Profiles: the list with a delete button a row, and the name entry with its error panel.
		ChangePlayer players = m.players = Add<ChangePlayer>("Players", change);
		players.list = Add<UIScrollList>("List", change);
		players.list.manager = players.list.gameObject.AddComponent<SpriteManager>();
		players.list.scriptWithMethodToInvoke = players;
		players.list.methodToInvoke = "SwitchUser";
		// This is the row template, registered under "Menu/UserName" and kept inactive like the
		// prefabs; ChangePlayer makes one row per profile, so three profiles give Count 3.
		GameObject row = new GameObject("UserName");
		row.SetActive(false);
		row.AddComponent<BoxCollider>();
		row.AddComponent<UIListItem>();
		EngineHost.RegisterResource("Menu/UserName", row);
		players.playerObj = row;
		// Six delete buttons, one per row, match the six-profile limit that the profile test
		// reaches. Buttons for rows that do not exist stay hidden, for example deleteButton[2]
		// when there are two profiles.
		players.deleteButton = new UIBtnChangePanel[6];
		for (int i = 0; i < 6; i++)
		{
			players.deleteButton[i] = Ctl<UIBtnChangePanel>("Delete" + (i + 1), change, players, "DeletePlayer");
			players.deleteButton[i].Hide(true);
		}
		m.create = Ctl<UIBtnChangePanel>("Create", change);
		m.create.panelManager = m.manager;
		// Forward moves from Change Player to Enter Name, and Cancel goes Back to it; the profile
		// test checks both.
		m.create.changeType = UIBtnChangePanel.ChangeType.Forward;
		players.btnCreate = m.create;
		m.edit = Ctl<UIBtnChangePanel>("Edit Name", change, main, "OnEditName");
		m.edit.panelManager = m.manager;
		m.edit.changeType = UIBtnChangePanel.ChangeType.Forward;
		players.welcomeText = m.welcome;

		EnterName enterName = enter.gameObject.AddComponent<EnterName>();
		// One field is shared by MainMenu's two references and EnterName, so creating and editing
		// read the same text; after six profiles its default is "Jessica7".
		m.nameField = main.txtField = main.newPlayerTextField = enterName.txtField = Ctl<UITextField>("Name Field", enter);
		m.nameOK = enterName.btnOK = Ctl<UIBtnChangePanel>("Name OK", enter, enterName, "AddOrEditUsername");
		m.cancel = Ctl<UIBtnChangePanel>("Cancel", enter);
		m.cancel.panelManager = m.manager;
		m.cancel.changeType = UIBtnChangePanel.ChangeType.Back;
		// Error OK leads from Name Error back to Enter Name.
		m.errorOK = Ctl<UIButton>("Error OK", error, main, "OnEnterNameInvalid");
		enterName.changePlayerProp = players;
		enterName.panelManager = m.manager;
		enterName.welcomeText = m.welcome;
		enterName.mainMenu = main;

		// The options are built after the rest so that m.options is set for the assignment below.
		OptionsPanel(Panel("Options Panel", r, 9), r, m);
		players.optionsProp = enterName.optionsProp = m.options;
		// Activation runs each script's Awake and Start with every reference already in place.
		root.SetActive(true);
		return m;
	}

	// The game's interface (SceneKit), its pause controller holding the options panel, made live.
	static Built BuildGame()
	{
		Prefabs();
		AudioObjects();
		// The clone is renamed without the "(Clone)" suffix so that Music() and GameObject.Find
		// locate it by its plain name.
		Object.Instantiate(Resources.Load("Prefab_BGM")).name = "Prefab_BGM";
		SceneKit.NewProfile();
		Built g = new Built();
		// The parent of the interface that BuildUserInterface(false) returns holds the Pause
		// Controller, whose optionsPanel receives the options controls.
		Pause p = SceneKit.BuildUserInterface(false).transform.parent.Find("Pause Controller").GetComponent<Pause>();
		OptionsPanel(p.optionsPanel, p.transform, g);
		p.toMainMenu = g.options.toMainMenu;
		// The options' To Main Menu control is rerouted to the pause script's GoBackToMainMenu,
		// the path the pause test takes to Decoy and then MainMenu.
		g.options.toMainMenu.scriptWithMethodToInvoke = p;
		g.options.toMainMenu.methodToInvoke = "GoBackToMainMenu";
		// The registered "User Interface" is instantiated under its plain name, and the fields
		// below are read again by name from the scene, so the test holds the objects found there
		// and not the ones wired above.
		Object.Instantiate(Resources.Load("User Interface")).name = "User Interface";
		g.pause = GameObject.Find("Pause Controller").GetComponent<Pause>();
		g.options = g.pause.optionsPanel.GetComponent<Options>();
		g.closeOptions = GameObject.Find("Close Options").GetComponent<UIButton>();
		return g;
	}

	static AudioSource Music()
	{
		return GameObject.Find("Prefab_BGM").GetComponent<BGM>().audioSource;
	}

	static string Cursor()
	{
		return GameObject.Find("TextureCustomCursor").GetComponent<PackedSprite>().GetCurAnim().name;
	}

	static string LoadedLevel()
	{
		int asked = EngineHost.LevelsRequested.Count;
		// The method counts the requests made so far and waits up to 3 s for a new one. The
		// RunUntil result is ignored, so if none comes it returns the last earlier request, or
		// null when there was none.
		EngineHost.RunUntil(() => EngineHost.LevelsRequested.Count > asked, 3f);
		return EngineHost.LastLevelRequested;
	}

	[Fact]
	public void MainMenuBringsMusicCursorWelcomePanelsAndDemoSignAndSwapsTheBackgrounds()
	{
		Profiles("", "Anna");
		Built m = BuildMenu();
		EngineHost.Run(0.5f);

		BGM bgm = GameObject.Find("Prefab_BGM").GetComponent<BGM>();
		Assert.Equal("MainMenu", bgm.audioSource.clip.name);
		Assert.True(bgm.audioSource.isPlaying);
		Assert.NotNull(GameObject.Find("CustomCursor").GetComponent<CustomCursor>());
		Assert.Equal("Anna", m.welcome.Text);
		Assert.Equal("Main Panel", m.manager.CurrentPanel.name);
		Assert.Equal("Title", m.title.CurrentPanel.name);
		Assert.False(m.bgDemo.IsHidden());

		// After 7 s the top picture fades out in 2 s and goes to the bottom; the rest move up.
		UIButton top = Array.Find(m.bg, b => b.drawLayer == 4);
		EngineHost.Run(9f);
		Assert.Equal(0, top.drawLayer);
		Assert.Equal(1f, top.color.a);
		Assert.NotSame(top, Array.Find(m.bg, b => b.drawLayer == 4));

		// Back in the menu, the kept music and cursor are found, not made again.
		Application.LoadLevel("MainMenu");
		// The frame completes the level load before the scene is built again.
		EngineHost.Frame();
		BuildMenu();
		EngineHost.Run(0.5f);
		// Prefabs ran again inside BuildMenu, yet the first BGM is kept and no second one appears.
		Assert.Same(bgm, GameObject.Find("Prefab_BGM").GetComponent<BGM>());
		Assert.Single(Object.FindObjectsOfType(typeof(BGM)));
		Assert.Single(Object.FindObjectsOfType(typeof(CustomCursor)));
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	[Fact]
	public void PlayWithNoProfileAsksANameThenTheDifficultyThenLoads()
	{
		Built m = BuildMenu();
		EngineHost.Run(2.1f);
		Assert.Equal(string.Empty, m.welcome.Text);

		Click(m.play);
		Assert.Equal(EnterNameState.onPlay, GlobalDefines.Instance.ENTER_NAME_STATE);
		Assert.Equal("Jessica1", m.playField.Text);
		Assert.Same(m.playField, UIManager.instance.FocusObject);
		Assert.True(m.playName.IsTransitioning);

		m.playField.Text = "Anna";
		EngineHost.Frame();
		Click(m.playOK);
		Assert.Equal("Anna", m.welcome.Text);
		Assert.True(m.gameLevel.IsTransitioning);
		EngineHost.Frame();
		Click(m.hard);
		// Hard followed by confirm saves gameLevel 1 and loads through "Loading".
		Click(m.confirmLevel);

		Assert.Equal("Loading", LoadedLevel());
		Assert.Equal(GameMode.onGame1, GlobalDefines.Instance.GAME_MODE);
		Assert.True(GlobalDefines.Instance.IS_LOADING);
		// Restart followed by CreateGameData reads the profile back from the data folder, which
		// proves it was saved.
		Restart();
		_GameSaveLoad.CreateGameData();
		Assert.Equal("Anna", GlobalDefines.Instance.USER_NAME.list()[0].name);
		Assert.Equal(0, GlobalDefines.Instance.LAST_USER_INDEX);
		Assert.Equal(1, _GameSaveLoad.GameData().gameLevel);
	}

	[Fact]
	public void PlayWithAProfileAsksNoNameAndOnlyANewGameAsksTheDifficulty()
	{
		Profiles("", "Anna");
		Built m = BuildMenu();
		EngineHost.Run(2.1f);

		Click(m.play);
		// With a profile no name is asked; an empty lastScene counts as a new game, so the
		// difficulty panel opens and nothing loads.
		Assert.False(m.playName.IsTransitioning);
		Assert.True(m.gameLevel.IsTransitioning);
		EngineHost.Run(1.5f);
		Assert.Null(EngineHost.LastLevelRequested);

		// A saved lastScene makes Play load straight away without asking for the difficulty.
		_GameSaveLoad.GameData().lastScene = "Scene 3";
		Click(m.play);
		Assert.Equal("Loading", LoadedLevel());
	}

	[Fact]
	public void GalleryPlaysAnUnlockedMovieCreditsShowTheCreditsAndQuitAsksFirst()
	{
		Profiles("Scene 3", "Anna");
		Built m = BuildMenu();
		EngineHost.Run(2.1f);

		Click(m.quit);
		// Quit brings up a clone of the registered ExitGame prefab.
		Assert.NotNull(GameObject.Find("ExitGame(Clone)"));

		Click(m.gallery);
		Assert.True(m.movie[1].controlIsEnabled);
		Assert.False(m.movie[2].controlIsEnabled);
		// Clicking the disabled movie[2] must not choose its movie; MOVIE_NAME_TO_PLAY below shows
		// that the enabled one won.
		Click(m.movie[2]);
		Click(m.movie[1]);
		Assert.Equal("FlashBack", LoadedLevel());
		Assert.Equal("opening2", GlobalDefines.Instance.MOVIE_NAME_TO_PLAY);

		// Back from the movie (through Decoy) the gallery opens again; then the credits.
		m = BuildMenu();
		EngineHost.Run(2.1f);
		// Coming back from the movie clears TEMP_IN_SCENE and leaves the locked movie disabled.
		Assert.Equal(string.Empty, GlobalDefines.Instance.TEMP_IN_SCENE);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, m.movie[2].controlState);
		Click(m.credits);
		Assert.Equal("Credits", LoadedLevel());
	}

	[Fact]
	public void ProfilesAreCreatedUniqueSelectedDeletedUpToSixAndReadBack()
	{
		Built m = BuildMenu();
		EngineHost.Run(2.1f);
		Click(m.profiles);
		// Four names go in; the fourth differs from the first only in case.
		foreach (string name in new[] { "Anna", "Ben", "Cara", "ANNA" })
		{
			Click(m.create);
			Assert.Equal("Enter Name", m.manager.CurrentPanel.name);
			m.nameField.Text = name;
			EngineHost.Frame();
			Click(m.nameOK);
		}
		// "ANNA" clashes with "Anna": the error panel shows and nothing is added.
		Assert.Equal("Name Error", m.manager.CurrentPanel.name);
		Click(m.errorOK);
		Assert.Equal("Enter Name", m.manager.CurrentPanel.name);
		Click(m.cancel);
		Assert.Equal("Change Player", m.manager.CurrentPanel.name);
		Assert.Equal(3, GlobalDefines.Instance.USER_NAME.Count());
		Assert.Equal(2, GlobalDefines.Instance.LAST_USER_INDEX);
		Assert.Equal("Cara", m.welcome.Text);
		Assert.Equal(3, m.players.list.Count);

		// Selecting row 1 through the list's SwitchUser makes Ben current.
		Click((UIListItem)m.players.list.GetItem(1));
		Assert.Equal(1, GlobalDefines.Instance.LAST_USER_INDEX);
		Assert.Equal("Ben", m.welcome.Text);

		// Deleting a profile listed above the current one keeps the current one selected.
		Click(m.players.deleteButton[0]);
		EngineHost.Frame();
		// Anna at index 0 is removed, so Ben's index drops from 1 to 0 while he stays current.
		Assert.Equal("Ben,Cara", string.Join(",", GlobalDefines.Instance.USER_NAME.list().ConvertAll(e => e.name)));
		Assert.Equal(0, GlobalDefines.Instance.LAST_USER_INDEX);
		Assert.Equal("Ben", m.welcome.Text);
		Assert.Equal("Ben", _GameSaveLoad.GameData().userName);
		Assert.True(m.players.deleteButton[2].IsHidden());

		// Worked example: two profiles plus P3 to P6 make six, the limit. The next default name is
		// "Jessica7" and Create is disabled, so clicking it stays on Change Player.
		for (int i = 3; i <= 6; i++)
		{
			Click(m.create);
			m.nameField.Text = "P" + i;
			EngineHost.Frame();
			Click(m.nameOK);
		}
		Assert.Equal("Jessica7", m.nameField.Text);
		Assert.False(m.create.controlIsEnabled);
		Click(m.create);
		Assert.Equal("Change Player", m.manager.CurrentPanel.name);

		Restart();
		_GameSaveLoad.CreateGameData();
		// Read back after Restart: six names in creation order, with the last one created (P6)
		// current at index 5.
		Assert.Equal("Ben,Cara,P3,P4,P5,P6", string.Join(",", GlobalDefines.Instance.USER_NAME.list().ConvertAll(e => e.name)));
		Assert.Equal(5, GlobalDefines.Instance.LAST_USER_INDEX);
		Assert.Equal("P6", _GameSaveLoad.GameData().userName);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	[Fact]
	public void RenamingAProfileRenamesItEverywhereUnlessAnotherHoldsTheName()
	{
		Profiles("", "Anna", "Ben");
		Built m = BuildMenu();
		EngineHost.Run(2.1f);
		Click(m.profiles);
		Click(m.edit);
		// Edit prefills the current profile's name; Ben is current because Profiles makes the last
		// name current.
		Assert.Equal("Ben", m.nameField.Text);

		// A rename to a name another profile holds, compared without regard to case, is refused.
		m.nameField.Text = "ANNA";
		EngineHost.Frame();
		Click(m.nameOK);
		Assert.Equal("Name Error", m.manager.CurrentPanel.name);
		Assert.Equal("Anna,Ben", string.Join(",", GlobalDefines.Instance.USER_NAME.list().ConvertAll(e => e.name)));
		Click(m.errorOK);

		m.nameField.Text = "Benny";
		EngineHost.Frame();
		Click(m.nameOK);
		Assert.Equal("Change Player", m.manager.CurrentPanel.name);
		Assert.Equal("Benny", m.welcome.Text);
		Assert.Equal("Benny", ((UIListItem)m.players.list.GetItem(1)).Text);

		Restart();
		_GameSaveLoad.CreateGameData();
		Assert.Equal("Anna,Benny", string.Join(",", GlobalDefines.Instance.USER_NAME.list().ConvertAll(e => e.name)));
		Assert.Equal("Benny", _GameSaveLoad.GameData().userName);
		// A rename changes the existing save record; no record is added for the new name.
		Assert.Equal(2, _GameSaveLoad._GameData.Count);
	}

	[Fact]
	public void OptionsApplyVolumesFullScreenAspectAndCursorAndSaveThemOnClose()
	{
		Profiles("", "Anna");
		Built m = BuildMenu();
		EngineHost.Run(2.1f);
		Options o = m.options;
		Assert.Equal("On", o.customCursor.StateName);
		o.sliderMusic.Value = 0.3f;
		o.sliderEnvironment.Value = 0.4f;
		o.sliderSFX.Value = 0.5f;
		o.sliderVoice.Value = 0.6f;

		Click(o.fullScreen);
		EngineHost.Frame();
		Assert.True(Screen.fullScreen);
		Assert.Equal("On", o.fullScreen.StateName);
		Assert.True(o.keepAspectRatio.controlIsEnabled);

		Click(o.keepAspectRatio);
		// Turning keep-aspect on switches to a mode 1920 wide and shows the confirmation, with the
		// options hidden behind it.
		Assert.Equal(1920, Screen.width);
		Assert.False(m.confirm.bg.IsHidden());
		Assert.True(o.sliderMusic.IsHidden());
		// The change is confirmed after 3 s; the further 10 s check that the countdown no longer
		// reverts the mode.
		EngineHost.Run(3f);
		Click(m.confirm.okBtn);
		EngineHost.Run(10f);
		Assert.True(m.confirm.bg.IsHidden());
		Assert.False(m.confirm.bg.GetComponent<BoxCollider>().enabled);
		Assert.False(o.sliderMusic.IsHidden());
		Assert.Equal(1920, Screen.width);

		// Turning the cursor option off swaps the cursor sprite to its "System" animation.
		Click(o.customCursor);
		Assert.Equal("System", Cursor());

		Click(m.closeOptions);
		Assert.Equal(0.3f, Music().volume);
		Assert.Equal(0.4f, GameObject.Find("Prefab_Ambience").GetComponent<Ambience>().audioSource[0].volume);
		Assert.Equal(0.5f, GameObject.Find("Prefab_Sound").GetComponent<Sound>().audioSource[0].volume);
		Assert.Equal(0.6f, o.voiceOverProp.audioSource.volume);

		// After Restart, CreateGameData brings the settings back as well, which shows these values
		// were saved to disk.
		Restart();
		_GameSaveLoad.CreateGameData();
		SettingStructure s = _SettingSaveLoad.SettingData();
		Assert.Equal(new[] { 0.3f, 0.4f, 0.5f, 0.6f }, new[] { s.musicVolume, s.environmentVolume, s.sfxVolume, s.voiceVolume });
		Assert.True(s.fullscreen);
		Assert.True(s.keepAspectRatio);
		Assert.False(s.customCursor);
	}

	[Fact]
	public void FullScreenToggleTakesAReturningPlayerToAWindowAndBack()
	{
		Profiles("", "Anna");
		_SettingSaveLoad.SettingData().fullscreen = true;
		_SettingSaveLoad.SettingData().keepAspectRatio = true;
		_SettingSaveLoad.Save();
		// This sets up a returning player in full screen at 1920 x 1200.
		Screen.SetResolution(1920, 1200, true);
		GlobalDefines.Instance.WAS_FULL_SCREEN = true;
		Built m = BuildMenu();
		EngineHost.Run(2.1f);
		Options o = m.options;
		Assert.Equal("On", o.fullScreen.StateName);

		Click(o.fullScreen);
		EngineHost.Run(0.5f);
		Assert.False(Screen.fullScreen);
		Assert.Equal(new[] { 1024, 768 }, new[] { Screen.width, Screen.height });
		Assert.Equal("Off", o.fullScreen.StateName);
		_SettingSaveLoad.CreateSettingData();            // read back from the file
		Assert.False(_SettingSaveLoad.SettingData().fullscreen);

		Click(o.fullScreen);
		EngineHost.Run(0.5f);
		Assert.True(Screen.fullScreen);
		// Going back to full screen restores the 1920 width; the window size is not kept.
		Assert.Equal(1920, Screen.width);
		Assert.Equal("On", o.fullScreen.StateName);
	}

	[Fact]
	public void ANewPlayerInFullScreenFindsKeepAspectRatioOn()
	{
		Screen.SetResolution(1920, 1200, true);
		Built m = BuildMenu();
		EngineHost.Run(2.1f);
		// -1 means that no profile is current.
		Assert.Equal(-1, GlobalDefines.Instance.LAST_USER_INDEX);
		Assert.Equal("On", m.options.keepAspectRatio.StateName);
		Assert.True(m.options.keepAspectRatio.controlIsEnabled);
	}

	[Fact]
	public void AspectChangeNotConfirmedInTenSecondsGoesBackTo1024x768()
	{
		Profiles("", "Anna");
		Built m = BuildMenu();
		EngineHost.Run(2.1f);
		Options o = m.options;
		Click(o.fullScreen);
		EngineHost.Frame();
		Click(o.keepAspectRatio);
		// The countdown starts at 10; at 9 s the new mode still holds, and by 11 s it has
		// reverted.
		Assert.Equal("10", m.confirm.countDown.Text);
		EngineHost.Run(9f);
		Assert.Equal(1920, Screen.width);

		EngineHost.Run(2f);
		// Left unconfirmed, the mode reverts to 1024 x 768 but stays full screen. The keep-aspect
		// toggle and its saved setting go Off, and a return notice replaces the confirmation while
		// the options stay hidden.
		Assert.Equal(new[] { 1024, 768 }, new[] { Screen.width, Screen.height });
		Assert.True(Screen.fullScreen);
		Assert.Equal("Off", o.keepAspectRatio.StateName);
		Assert.False(_SettingSaveLoad.SettingData().keepAspectRatio);
		Assert.True(m.confirm.bg.IsHidden());
		Assert.False(m.confirm.bgReturn.IsHidden());
		Assert.True(o.sliderMusic.IsHidden());

		Click(m.confirm.okReturnBtn);
		Assert.True(m.confirm.bgReturn.IsHidden());
		Assert.False(o.sliderMusic.IsHidden());
	}

	[Fact]
	public void PauseStopsTimeInTheOptionsAndOnFocusLossAndGoesBackToTheMenuThroughDecoy()
	{
		Built g = BuildGame();
		GlobalDefines.Instance.CREATE_INTERFACE = true;
		// No scene file exists for Decoy, so this handler builds its objects on request, with the
		// camera set before activation.
		EngineHost.LevelLoading += (level, additive) =>
		{
			if (level != "Decoy")
				return;
			GameObject decoy = new GameObject("Decoy");
			decoy.SetActive(false);
			decoy.AddComponent<Decoy>().mainCamera = decoy.AddComponent<Camera>();
			decoy.SetActive(true);
		};
		EngineHost.Run(0.2f);

		g.pause.ShowOption();
		EngineHost.Run(0.1f);
		// Opening the options stops time and marks them as shown in game; closing them restores
		// both.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(OptionState.onGame, GlobalDefines.Instance.OPTION_STATE);
		Assert.False(g.pause.bgBlend.IsHidden());
		g.options.sliderMusic.Value = 0.4f;
		Click(g.closeOptions);
		EngineHost.Frame();
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(OptionState.onMainMenu, GlobalDefines.Instance.OPTION_STATE);
		Assert.True(g.pause.bgBlend.IsHidden());
		Assert.Equal(0.4f, Music().volume);

		// Losing focus pauses time and audio, and a mouse press afterwards resumes both.
		EngineHost.Focus(false);
		EngineHost.Run(0.1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);

		g.pause.ShowOption();
		EngineHost.Run(0.1f);
		Click(g.options.toMainMenu);
		EngineHost.Run(0.1f);
		// Going back to the menu passes through Decoy, removes the interface, clears
		// CREATE_INTERFACE and restores time even though the options had stopped it.
		Assert.Equal(new[] { "Decoy", "MainMenu" }, EngineHost.LevelsRequested);
		Assert.Null(GameObject.Find("User Interface"));
		Assert.False(GlobalDefines.Instance.CREATE_INTERFACE);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	[Fact]
	public void MusicPlaysTheSavedScenesTrackAndCrossFadesWhenTheModeChanges()
	{
		Profiles("Scene 30", "Anna");
		_SettingSaveLoad.SettingData().musicVolume = 0.5f;
		_SettingSaveLoad.Save();
		// This loads the saved profile and settings, so BGM reads lastScene and the 0.5 volume.
		_GameSaveLoad.CreateGameData();
		Prefabs();
		// The mode is set before the BGM copy is made; in game mode the track follows the saved
		// scene, so Scene 30 gives Chapter3.
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame1;
		Object.Instantiate(Resources.Load("Prefab_BGM")).name = "Prefab_BGM";
		EngineHost.Run(0.2f);
		AudioSource music = Music();
		Assert.Equal("Chapter3", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);

		// Hidden-object and mini-game screens keep the music; a change waits while loading.
		GlobalDefines.Instance.GAME_MODE = GameMode.onHOG;
		EngineHost.Run(0.3f);
		// While IS_LOADING is set, the switch to onMainMenu is held back, and 0.3 s later the old
		// track is still loaded.
		GlobalDefines.Instance.IS_LOADING = true;
		GlobalDefines.Instance.GAME_MODE = GameMode.onMainMenu;
		EngineHost.Run(0.3f);
		Assert.Equal("Chapter3", music.clip.name);

		// Faded out first, the new track comes in at the music volume.
		GlobalDefines.Instance.IS_LOADING = false;
		Assert.True(EngineHost.RunUntil(() => music.clip.name == "MainMenu", 0.2f));
		// Worked example: the clip is swapped at volume 0, and within another 0.2 s the source
		// plays at the saved 0.5.
		Assert.Equal(0f, music.volume);
		EngineHost.Run(0.2f);
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);

		// The music object survives a level load and keeps playing.
		Application.LoadLevel("Scene 2");
		EngineHost.Frame();
		Assert.True(music != null && music.isPlaying);
	}

	[Fact]
	public void MusicTrackFollowsTheChapterOfTheSavedScene()
	{
		Profiles("", "Anna");
		_GameSaveLoad.CreateGameData();
		Prefabs();
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame2;
		BGM bgm = ((GameObject)Object.Instantiate(Resources.Load("Prefab_BGM"))).GetComponent<BGM>();
		EngineHost.Frame();
		// Each row holds lastScene|expected clip, and the assert compares the joined pair so a
		// failure names the scene. An empty lastScene gives Chapter1, and a mini-game scene maps
		// as well.
		foreach (string row in new[] { "|Chapter1", "Scene 5|Chapter1", "Scene 12|Chapter2", "Scene 21|Chapter2_2", "Scene 28|Chapter3",
			"Scene 29|Chapter3_2", "Scene 35|Chapter4", "Scene 43|Chapter5", "Scene 50|Chapter5_3", "Scene 56|Chapter1",
			"Scene 60|Chapter6_2", "Scene 62|Chapter2_2", "MiniGame Soup|Chapter3_2" })
		{
			_GameSaveLoad.GameData().lastScene = row.Split('|')[0];
			bgm.SetBGM();
			Assert.Equal(row, _GameSaveLoad.GameData().lastScene + "|" + bgm.audioSource.clip.name);
		}
	}

	[Fact]
	public void CustomCursorTakesItsStyleFromTheSettingsFollowsTheMouseAndHides()
	{
		Prefabs();
		Object.Instantiate(Resources.Load("CustomCursor"));
		// At test start, with no profile and no saved settings, the cursor is custom and the
		// system cursor is hidden.
		EngineHost.Frame();
		Assert.Equal("Custom", Cursor());
		Assert.False(Screen.showCursor);

		// Profiles restarts the engine, so the prefabs are registered again before a new cursor is
		// made.
		Profiles("", "Anna");
		_SettingSaveLoad.SettingData().customCursor = false;
		_SettingSaveLoad.Save();
		Prefabs();
		Object.Instantiate(Resources.Load("CustomCursor"));
		EngineHost.mousePosition = new Vector3(740, 410, 0);
		EngineHost.Run(0.1f);
		Assert.Equal("System", Cursor());
		PackedSprite sprite = GameObject.Find("TextureCustomCursor").GetComponent<PackedSprite>();
		Assert.Equal(new Vector3(100, 50, 0), sprite.transform.localPosition);

		CustomCursor.HideCursor(true);
		Assert.True(sprite.IsHidden());
		// Called with no argument, HideCursor reports whether the cursor is hidden.
		Assert.True(CustomCursor.HideCursor());
		CustomCursor.HideCursor(false);
		Assert.False(sprite.IsHidden());
	}
}
