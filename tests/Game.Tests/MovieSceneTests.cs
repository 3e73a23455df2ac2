/*
 * Tests that drive each scene between start-up and play on EngineHost's simulated clock. They
 * check the levels requested, the fade alpha, the movie playing, the subtitle lines and the screen
 * mode. The static builders make each scene inactive, wire its fields and then activate it, and
 * Subtitles is shared by every movie scene. Tests run time with Run, Frame and RunUntil, then read
 * shared state: EngineHost.LevelsRequested and LogText, GlobalDefines.Instance and the save and
 * setting data. Restart separates phases inside one test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The scenes between start-up and play: splash, developer logo, the movie subtitles, the loading
/// screen, the Decoy relay, the flashback movies, the credits and the demo end. Each scene is built
/// as Unity loads it (root inactive, inspector fields set, then active); the movies are the blank
/// one-second placeholders unless a test registers a longer one.
/// </summary>
public class MovieSceneTests : GameTest
{
	/// <summary>
	/// Attaches the new object under parent's transform; with a null parent it stays at the scene
	/// root.
	/// </summary>
	static T Add<T>(string name, Component parent) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static T Ctl<T>(string name, Component parent) where T : AutoSpriteControlBase
	{
		T c = Add<T>(name, parent);
		// The collider is sized to 1024 by 768, the same size SceneKit.BuildScene gives a scene's
		// background.
		c.gameObject.AddComponent<BoxCollider>().size = new Vector3(1024, 768, 0);
		return c;
	}

	// A scene root holding T; setup fills the inspector fields before Awake runs.
	static T Scene<T>(string name, Action<T> setup) where T : Component
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		T s = root.AddComponent<T>();
		setup(s);
		// Activation is what runs Awake and OnEnable, so every field set in setup is already in
		// place for them; tests then call Frame before asserting on Start's work.
		root.SetActive(true);
		return s;
	}

	static PlayMovie Player(Component parent)
	{
		PlayMovie p = Add<PlayMovie>("Movie", parent);
		p.gameObject.AddComponent<MeshRenderer>();
		return p;
	}

	// The two subtitle lines of a movie scene (Jess, the others), invisible until a row shows.
	static MovieSubtitle Subtitles(Component scene)
	{
		// The test at the subtitle section passes the MovieSubtitle under construction, so it is
		// reused instead of a second one being added.
		MovieSubtitle m = scene as MovieSubtitle;
		if (m == null)
			m = scene.gameObject.AddComponent<MovieSubtitle>();
		m.subtitle = new SpriteText[] { Add<SpriteText>("Subtitle Jess", scene), Add<SpriteText>("Subtitle Other", scene) };
		foreach (SpriteText t in m.subtitle)
			t.SetColor(new Color(1, 1, 1, 0));
		return m;
	}

	/// <summary>
	/// Registers under "Movie/" plus the name, so loading that path returns this movie of the given
	/// length in place of the one-second placeholder.
	/// </summary>
	static MovieTexture Movie(string name, float seconds)
	{
		MovieTexture m = new MovieTexture();
		m.name = name;
		m.duration = seconds;
		// Example: Movie("developer", 30f) keeps the developer movie running past the click at 2.1
		// s, so only the click can end it.
		EngineHost.RegisterResource("Movie/" + name, m);
		return m;
	}

	/// <summary>
	/// The press and the release each get their own frame, so the scene sees the button down on one
	/// frame and up on the next.
	/// </summary>
	static void MouseClick()
	{
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
	}

	/// <summary>
	/// The fade is read as the alpha of GUI.color: 1 is fully black, 0 clear, and 0.4 to 0.6 means
	/// half way.
	/// </summary>
	static float Black { get { return GUI.color.a; } }

	// The English text of a key, which the table must hold.
	static string Text(string key)
	{
		string text = TextManager.GetText(key, true);
		// The text must begin with "[" before any comparison, so a subtitle assertion cannot pass
		// on text without that mark.
		Assert.StartsWith("[", text);
		return text;
	}

	// ---- 1. Splash ----

	static SplashScreen Splash()
	{
		return Scene<SplashScreen>("Splash", s => {
			s.logo = new GameObject[] { Add<MeshRenderer>("Logo", s).gameObject };
			s.blackTexture = new Texture2D(4, 4);
		});
	}

	[Fact]
	public void SplashGoesFullScreenReadsTheSurveyShowsTheLogoFadesAndAsksForTheDeveloperLogo()
	{
		SplashScreen s = Splash();
		// After 0.1 s the default desktop gives 1920 by 1080 full screen with the cursor hidden.
		EngineHost.Run(0.1f);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1080, Screen.height);
		Assert.False(Screen.showCursor);
		Assert.Equal("survey/index.html", GlobalDefines.Instance.SURVEY_PATH);
		Texture logo = s.logo[0].renderer.material.mainTexture;
		Assert.Equal("Publisher", logo.name);
		Assert.Equal(4, logo.width);

		// At 1.6 s the fade is half way and at 3.6 s clear; no level is requested until the screen
		// goes black again, which must happen within 5 s more.
		EngineHost.Run(1.5f);
		Assert.InRange(Black, 0.4f, 0.6f);
		EngineHost.Run(2f);
		Assert.Equal(0f, Black);
		Assert.Null(EngineHost.LastLevelRequested);
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested != null, 5f));
		Assert.Equal(1f, Black);
		Assert.Equal(new[] { "DeveloperLogo" }, EngineHost.LevelsRequested);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	[Fact]
	public void AClickWhileTheSplashFadesInFadesItBackOutAtOnce()
	{
		Splash();
		// The click comes at 1 s, and the level must follow within 1.2 s, far sooner than the
		// uninterrupted 3.6 s plus fade out.
		EngineHost.Run(1f);
		MouseClick();
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested == "DeveloperLogo", 1.2f));
	}

	[Fact]
	public void TheStartModeFollowsTheDesktopAndTheSavedSettings()
	{
		// A 1200 wide, 1920 high desktop makes the splash open windowed at 1024 by 768.
		EngineHost.Desktop(1200, 1920);
		Splash();
		EngineHost.Run(0.1f);
		Assert.False(Screen.fullScreen);
		Assert.Equal(1024, Screen.width);
		Assert.Equal(768, Screen.height);

		// A saved windowed setting on the default desktop gives a 1280 wide window.
		Restart();
		SceneKit.NewProfile();
		_SettingSaveLoad.SettingData().fullscreen = false;
		Splash();
		EngineHost.Run(0.1f);
		Assert.False(Screen.fullScreen);
		Assert.Equal(1280, Screen.width);

		// With keepAspectRatio off, the fresh data still opens full screen, at 1024 by 768.
		Restart();
		_GameSaveLoad.CreateGameData();
		_SettingSaveLoad.SettingData().keepAspectRatio = false;
		Splash();
		EngineHost.Run(0.1f);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1024, Screen.width);
		Assert.Equal(768, Screen.height);
	}

	// ---- 2. Developer logo ----

	static DeveloperLogo Developer()
	{
		return Scene<DeveloperLogo>("DeveloperLogo", d => {
			d.playMovie = Player(d);
			d.blackTexture = new Texture2D(4, 4);
			d.movieVolume = d.gameObject.AddComponent<AudioSource>();
			Subtitles(d);
		});
	}

	[Fact]
	public void DeveloperLogoPlaysTheDeveloperMovieThenTheOpeningWithSubtitlesThenTheMenu()
	{
		// The saved music volume, 0.4, is expected on the movie's AudioSource after the first
		// frame.
		_SettingSaveLoad.SettingData().musicVolume = 0.4f;
		DeveloperLogo d = Developer();
		SpriteText jess = d.GetComponent<MovieSubtitle>().subtitle[0];
		EngineHost.Frame();
		Assert.Equal(0.4f, d.movieVolume.volume);
		Assert.Equal("developer", d.playMovie.mTex.name);
		Assert.True(d.playMovie.mTex.isPlaying);

		// The one-second developer placeholder ends well within 3 s, and the player switches to
		// "opening1".
		Assert.True(EngineHost.RunUntil(() => d.playMovie.movieName == "opening1", 3f));
		Assert.True(d.playMovie.mTex.isPlaying);
		EngineHost.Run(0.6f);
		Assert.Equal(Text("movie1_1"), jess.Text);
		Assert.Equal(1f, jess.color.a);

		// When the opening ends, the menu is requested and the player's texture is cleared.
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested != null, 4f));
		Assert.Equal(new[] { "MainMenu" }, EngineHost.LevelsRequested);
		Assert.Null(d.playMovie.mTex);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	[Fact]
	public void AClickSkipsTheDeveloperMovieAndAnotherTheOpening()
	{
		Movie("developer", 30f);
		Movie("opening1", 30f);
		DeveloperLogo d = Developer();
		// Both movies are 30 s long, so each switch must come from a click: the first at 2.1 s
		// brings "opening1", and the second brings the menu within 2.1 s.
		EngineHost.Run(2.1f);
		MouseClick();
		Assert.Equal("opening1", d.playMovie.mTex.name);
		EngineHost.Run(1f);
		Assert.Null(EngineHost.LastLevelRequested);
		MouseClick();
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested == "MainMenu", 2.1f));
	}

	// ---- 3. Subtitles ----

	[Fact]
	public void EachSubtitleRowShowsForItsSecondsUnderItsSpeakerThenBothFade()
	{
		MovieSubtitle m = Scene<MovieSubtitle>("Movie", s => Subtitles(s));
		SpriteText jess = m.subtitle[0], other = m.subtitle[1];
		// The frame lets the scene start before the set is shown.
		EngineHost.Frame();

		// TimingMovie4: Hans 3 s, Jess 2 s, Hans 3 s
		m.SetAndShowSubtitle("TimingMovie4");
		// Worked timing: at 0.6 s row 1 is on the other line, at 3.6 s row 2 on Jess's, at 5.6 s
		// row 3 on the other, and at 8.6 s both are clear.
		EngineHost.Run(0.6f);
		Assert.Equal(Text("movie4_1"), other.Text);
		Assert.Equal(1f, other.color.a);
		Assert.Equal(0f, jess.color.a);
		EngineHost.Run(3f);
		Assert.Equal(Text("movie4_2"), jess.Text);
		Assert.Equal(1f, jess.color.a);
		Assert.Equal(0f, other.color.a);
		EngineHost.Run(2f);
		Assert.Equal(Text("movie4_3"), other.Text);
		Assert.Equal(1f, other.color.a);
		Assert.Equal(0f, jess.color.a);
		EngineHost.Run(3f);
		Assert.Equal(0f, other.color.a);
		Assert.Equal(0f, jess.color.a);

		// a new set starts at its first row and replaces a chain still running
		m.SetAndShowSubtitle("TimingMovie4");
		// Restarted at 1 s and checked 2.5 s later; a chain left running would be 4.5 s in, on
		// Jess's row 2, but the new one is still on row 1.
		EngineHost.Run(1f);
		m.SetAndShowSubtitle("TimingMovie4");
		EngineHost.Run(2.5f);
		Assert.Equal(Text("movie4_1"), other.Text);
		Assert.Equal(0f, jess.color.a);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	// ---- 4. Loading ----

	class Loading
	{
		public LoadingScreen screen;
		/// <summary>
		/// Only additive loads are recorded, by the LevelLoading handler set up in LoadingScene.
		/// </summary>
		public List<string> additive = new List<string>();
		public BGM music;
	}

	// "Loading" holds the camera, the movie with its skip button and subtitles, the controller and
	// the loader's look (background, rose, bar, letterbox), which fades once the level is in.
	static Loading LoadingScene()
	{
		Loading l = new Loading();
		l.music = SceneKit.Music();
		EngineHost.LevelLoading += (level, add) => { if (add) l.additive.Add(level); };
		GameObject root = new GameObject("Loading");
		root.SetActive(false);
		Transform r = root.transform;
		Add<Camera>("Loading Camera", r).gameObject.tag = "MainCamera";
		LoadingScreen s = l.screen = Add<LoadingScreen>("Controller", r);
		// The root is given as loadingParent; after loading, no object named "Loading" is left.
		s.loadingParent = root;
		s.bar = Ctl<UIProgressBar>("Bar", r);
		s.playMovie = Player(r);
		s.audioMovie = s.playMovie.gameObject.AddComponent<AudioSource>();
		s.uiManager = Add<UIManager>("Movie UIManager", r);
		s.skip = Ctl<UIButton>("Skip", s.uiManager);
		// Hidden at build; a new game is expected to show it by the first frame.
		s.skip.Hide(true);
		s.background = Ctl<UIButton>("Background", r);
		s.rose = Add<PackedSprite>("Rose", r);
		s.letterBox = new UIButton[] { Ctl<UIButton>("Letterbox Top", r), Ctl<UIButton>("Letterbox Bottom", r) };
		// Adds the MovieSubtitle to the controller's object, and the screen shares its two lines.
		s.subtitle = Subtitles(s).subtitle;
		root.SetActive(true);
		return l;
	}

	[Fact]
	public void ANewGamePlaysTheSecondOpeningThenLoadsSceneOneWithTheBar()
	{
		SceneKit.NewProfile();
		// A new profile in onGame1 counts as a first play, so the second opening runs before
		// "Scene 1".
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame1;
		Loading l = LoadingScene();
		EngineHost.Frame();
		Assert.True(GlobalDefines.Instance.IS_LOADING);
		Assert.True(GlobalDefines.Instance.FIRST_TIME_PLAY);
		Assert.Equal("opening2", l.screen.playMovie.mTex.name);
		Assert.False(l.screen.skip.IsHidden());
		EngineHost.Run(0.6f);
		Assert.Equal(Text("movie2_1"), l.screen.subtitle[0].Text);
		Assert.Empty(l.additive);
		Assert.Equal(0f, l.screen.bar.Value);

		// The additive load waits for the one-second placeholder to end; the bar moves from 0 to 1
		// once it has.
		Assert.True(EngineHost.RunUntil(() => l.additive.Count > 0, 1f));
		Assert.Equal(new[] { "Scene 1" }, l.additive);
		EngineHost.Frame();
		Assert.Equal(1f, l.screen.bar.Value);
		// The end of loading clears both the loading and first-play flags, unblocks input, removes
		// the loading root and sets the chapter music.
		Assert.True(EngineHost.RunUntil(() => !GlobalDefines.Instance.IS_LOADING, 2f));
		Assert.False(GlobalDefines.Instance.FIRST_TIME_PLAY);
		Assert.False(UIManager.instance.InputBlocked);
		Assert.Null(GameObject.Find("Loading"));
		Assert.Equal("Chapter1", l.music.audioSource.clip.name);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	[Fact]
	public void ASavedGameLoadsItsLastSceneWithoutAMovie()
	{
		// A saved lastScene loads on the first frame with the movie object inactive.
		SceneKit.NewProfile().lastScene = "Scene 3";
		Loading l = LoadingScene();
		EngineHost.Frame();
		Assert.Equal(new[] { "Scene 3" }, l.additive);
		Assert.False(l.screen.playMovie.gameObject.activeSelf);
		Assert.True(EngineHost.RunUntil(() => !GlobalDefines.Instance.IS_LOADING, 2f));
		Assert.False(GlobalDefines.Instance.FIRST_TIME_PLAY);
		Assert.True(l.music.audioSource.isPlaying);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	[Fact]
	public void SkipCutsTheOpeningShort()
	{
		// A 60 s opening means only the skip can end it; the next frame loads the scene and drops
		// the movie.
		Movie("opening2", 60f);
		SceneKit.NewProfile();
		Loading l = LoadingScene();
		EngineHost.Run(1f);
		Click(l.screen.skip);
		EngineHost.Frame();
		Assert.Equal(new[] { "Scene 1" }, l.additive);
		Assert.Null(l.screen.playMovie.mTex);
		Assert.True(EngineHost.RunUntil(() => !GlobalDefines.Instance.IS_LOADING, 2f));
		Assert.False(GlobalDefines.Instance.FIRST_TIME_PLAY);
		// Five more seconds are run so any exception after loading would reach the log.
		EngineHost.Run(5f);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	// ---- 5. Decoy ----

	static Decoy Relay()
	{
		return Scene<Decoy>("Decoy", d => d.mainCamera = d.gameObject.AddComponent<Camera>());
	}

	[Fact]
	public void DecoyGoesToTheQueuedMovieElseTheQueuedLevelElseTheMenu()
	{
		// Priority: a queued movie goes to "FlashBack" whatever level is queued; the camera's
		// background must be white.
		GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = "annie1_flashback";
		GlobalDefines.Instance.LOAD_NEW_LEVEL_PASSING_DECOY = "Credits";
		Decoy d = Relay();
		EngineHost.Frame();
		Assert.Equal("FlashBack", EngineHost.LastLevelRequested);
		Assert.Equal(Color.white, d.mainCamera.backgroundColor);

		// With the movie cleared, the queued level is requested, and Decoy empties it.
		GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = string.Empty;
		Relay();
		EngineHost.Frame();
		Assert.Equal("Credits", EngineHost.LastLevelRequested);
		Assert.Equal(string.Empty, GlobalDefines.Instance.LOAD_NEW_LEVEL_PASSING_DECOY);

		// With nothing queued, the relay falls back to "MainMenu".
		Relay();
		EngineHost.Frame();
		Assert.Equal(new[] { "FlashBack", "Credits", "MainMenu" }, EngineHost.LevelsRequested);
	}

	// ---- 6. Flashback ----

	static FlashBack Flash()
	{
		return Scene<FlashBack>("FlashBack", f => {
			f.playMovie = Player(f);
			f.blackTexture = new Texture2D(4, 4);
			f.movieVolume = f.gameObject.AddComponent<AudioSource>();
			f.skip = Ctl<UIButton>("Skip", f);
			Subtitles(f);
		});
	}

	[Fact]
	public void AFlashbackFromTheGalleryPlaysWithSubtitlesSkipsFadesAndGoesBackThroughDecoy()
	{
		Movie("hans_flashback", 60f);
		SceneKit.NewProfile();
		SceneKit.Music();
		// The queued name is consumed on the first frame, so it reads empty afterwards.
		GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = "hans_flashback";
		FlashBack f = Flash();
		SpriteText other = f.GetComponent<MovieSubtitle>().subtitle[1];
		EngineHost.Frame();
		Assert.Equal("hans_flashback", f.playMovie.mTex.name);
		Assert.Equal(string.Empty, GlobalDefines.Instance.MOVIE_NAME_TO_PLAY);
		// At 2.5 s the first row of the movie4 set shows on the other line, with the screen clear.
		EngineHost.Run(2.5f);
		Assert.Equal(Text("movie4_1"), other.Text);
		Assert.Equal(0f, Black);

		// The skip starts a fade that is half black after 1 s and requests "Decoy" within 1.2 s
		// more, dropping the player.
		Click(f.skip);
		EngineHost.Run(1f);
		Assert.InRange(Black, 0.4f, 0.6f);
		Assert.Null(EngineHost.LastLevelRequested);
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested != null, 1.2f));
		Assert.Equal("Decoy", EngineHost.LastLevelRequested);
		Assert.Null(f.playMovie);
		EngineHost.Frame();
		// Nothing is queued any more, so the next relay goes to the menu.
		Relay();
		EngineHost.Frame();
		Assert.Equal(new[] { "Decoy", "MainMenu" }, EngineHost.LevelsRequested);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	// The relay scenes are built when asked for, so the run goes on by itself.
	static void LoadRelayScenes()
	{
		// Names with no builder are only recorded, as with "MainMenu" and "Scene 61".
		EngineHost.LevelLoading += (level, add) => {
			if (level == "Decoy") Relay();
			else if (level == "FlashBack") Flash();
			else if (level == "Credits") CreditsScene();
		};
	}

	[Fact]
	public void TheFactLeadsThroughBothEndingsToTheCreditsAndAPlainFlashbackBackToTheGame()
	{
		SaveStructure.GameItems g = SceneKit.NewProfile();
		g.lastScene = "Scene 61";
		g.MovieScene61 = "the_fact";
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame12;
		GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = "the_fact";
		SceneKit.Music();
		LoadRelayScenes();
		Relay();
		// The chain runs three flashback and relay rounds, then credits, then the menu, all within
		// 30 s.
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested == "MainMenu", 30f));
		Assert.Equal(new[] { "FlashBack", "Decoy", "FlashBack", "Decoy", "FlashBack", "Decoy", "Credits", "MainMenu" }, EngineHost.LevelsRequested);
		Assert.Equal(string.Empty, GlobalDefines.Instance.TEMP_IN_SCENE);
		// After a restart, the reloaded save must show "ending2" for scene 61 and both endings
		// marked as played.
		Restart();
		_GameSaveLoad.CreateGameData();
		Assert.Equal("ending2", _GameSaveLoad.GameData().MovieScene61);
		Assert.True(_GameSaveLoad.GameData().isAlreadyPlayMovieEnding1);
		Assert.True(_GameSaveLoad.GameData().isAlreadyPlayMovieEnding2);

		// an ordinary flashback during play returns to the saved scene
		_GameSaveLoad.GameData().MovieScene61 = string.Empty;
		GlobalDefines.Instance.GAME_MODE = GameMode.onGame3;
		GlobalDefines.Instance.MOVIE_NAME_TO_PLAY = "annie2_flashback";
		SceneKit.Music();
		LoadRelayScenes();
		Relay();
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested == "Scene 61", 10f));
		Assert.Equal(new[] { "FlashBack", "Decoy", "Scene 61" }, EngineHost.LevelsRequested);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	// ---- 7. Credits ----

	static Credits CreditsScene()
	{
		return Scene<Credits>("Credits", c => {
			c.panel = Add<UIPanel>("Credits Panel", c);
			Ctl<UIButton>("Names", c.panel);
			c.bgm = c.gameObject.AddComponent<AudioSource>();
			// The credits' own clip is loaded from Resources.
			c.bgm.clip = Resources.Load("Audio/BGM/Credits", typeof(AudioClip)) as AudioClip;
		});
	}

	[Fact]
	public void CreditsPlayTheirMusicAndRepeatTheirPanelUntilAClick()
	{
		SceneKit.Music();
		// Set after the music exists; the credits are expected to remove Prefab_BGM and loop their
		// clip at 0.3.
		_SettingSaveLoad.SettingData().musicVolume = 0.3f;
		EngineHost.Frame();
		Credits c = CreditsScene();
		EngineHost.Frame();
		Assert.Null(GameObject.Find("Prefab_BGM"));
		Assert.True(c.bgm.isPlaying);
		Assert.True(c.bgm.loop);
		Assert.Equal(0.3f, c.bgm.volume);
		EngineHost.Run(1f);
		Assert.True(c.panel.IsTransitioning);
		Assert.Null(EngineHost.LastLevelRequested);
		MouseClick();
		// The menu is requested during the same click, without waiting for a fade.
		Assert.Equal("MainMenu", EngineHost.LastLevelRequested);
	}

	// ---- 8. Demo end ----

	static DemoEnd DemoEndScene()
	{
		return Scene<DemoEnd>("Demo End", e => {
			e.background = Ctl<UIButtonMaxi>("Background", e);
			e.playMovie = Player(e);
			// The player waits 2000 units up, and a click brings it to the origin.
			e.playMovie.transform.localPosition = new Vector3(0, 2000, 0);
		});
	}

	[Fact]
	public void DemoEndPlaysTheTeaserOnAClickThenTheMenu()
	{
		SceneKit.Music();
		DemoEnd d = DemoEndScene();
		EngineHost.Frame();
		Assert.Null(GameObject.Find("Prefab_BGM"));
		EngineHost.Run(1f);
		Assert.Null(d.playMovie.mTex);

		Click(d.background);
		Assert.Equal("teaser", d.playMovie.mTex.name);
		Assert.Equal(Vector3.zero, d.playMovie.transform.localPosition);
		// Input stays blocked while the one-second teaser plays and is released with the menu
		// request.
		Assert.True(UIManager.instance.blockInput);
		EngineHost.Run(0.5f);
		Assert.Null(EngineHost.LastLevelRequested);
		Assert.True(EngineHost.RunUntil(() => EngineHost.LastLevelRequested != null, 1f));
		Assert.Equal(new[] { "MainMenu" }, EngineHost.LevelsRequested);
		Assert.False(UIManager.instance.blockInput);
		Assert.DoesNotContain("Exception", EngineHost.LogText);
	}

	// ---- 9. Window and focus ----

	static SettingStructure Saved()
	{
		// Creates the setting data again before reading it, so assertions see what that call
		// yields, not only the object a test changed.
		_SettingSaveLoad.CreateSettingData();
		return _SettingSaveLoad.SettingData();
	}

	[Fact]
	public void WindowChangesPickTheSizeAndSaveTheSettingAndLosingFocusPausesTime()
	{
		// Each scene gets the same checks after a restart; the credits are checked apart at the
		// end.
		Func<Component>[] scenes = { Splash, Developer, Flash, DemoEndScene };
		foreach (Func<Component> make in scenes)
		{
			Restart();
			SceneKit.NewProfile();
			SceneKit.Music();
			Screen.SetResolution(1920, 1080, true);
			GlobalDefines.Instance.WAS_FULL_SCREEN = true;
			// The scene's name goes into the assertion messages, so a failure shows which scene
			// failed.
			string scene = make().name;
			EngineHost.Frame();
			Assert.False(Application.runInBackground);

			// Going windowed shrinks to 1024 wide, lets the game run in the background and saves
			// windowed.
			Screen.fullScreen = false;
			EngineHost.Frame();
			Assert.Equal(1024, Screen.width);
			Assert.False(Screen.fullScreen);
			Assert.True(Application.runInBackground);
			Assert.False(Saved().fullscreen, scene);

			// Going back to full screen restores 1920 wide and stops running in the background.
			Screen.fullScreen = true;
			EngineHost.Frame();
			Assert.Equal(1920, Screen.width);
			Assert.False(Application.runInBackground);

			// a small desktop may not run in a window
			GlobalDefines.Instance.SCREEN_WIDTH = 1024;
			// With SCREEN_WIDTH at 1024 the windowed request is undone and full screen is saved.
			Screen.fullScreen = false;
			EngineHost.Frame();
			Assert.True(Screen.fullScreen);
			Assert.True(Saved().fullscreen, scene);

			// Losing focus stops time at once and pauses audio after a frame; regaining focus
			// restores both the same way.
			EngineHost.Focus(false);
			Assert.Equal(0f, Time.timeScale);
			EngineHost.Frame();
			Assert.True(AudioListener.pause);
			EngineHost.Focus(true);
			Assert.Equal(1f, Time.timeScale);
			EngineHost.Frame();
			Assert.False(AudioListener.pause, scene);
			Assert.DoesNotContain("Exception", EngineHost.LogText);
		}

		Restart();
		// A 1024 by 768 desktop with a saved windowed setting still opens the credits full screen
		// and saves it.
		EngineHost.Desktop(1024, 768);
		SceneKit.NewProfile();
		_SettingSaveLoad.SettingData().fullscreen = false;
		_SettingSaveLoad.Save();
		SceneKit.Music();
		CreditsScene();
		EngineHost.Frame();
		Assert.True(Screen.fullScreen);
		Assert.True(Saved().fullscreen, "Credits");
	}
}
