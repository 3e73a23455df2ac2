using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The notice dialogs: each is a prefab (a root with its script and its buttons) that the game
/// instantiates through Resources.Load and the player closes with a click.
/// </summary>
public class NoticeTests : GameTest
{
	// A prefab as the asset holds it: the root with the notice script, and two button children
	// wired into the script's two button fields.
	static void Prefab<T>(string path, string first, string second) where T : MonoBehaviour
	{
		GameObject root = new GameObject(Path.GetFileName(path));
		root.SetActive(false);
		T notice = root.AddComponent<T>();
		foreach (string field in new[] { first, second })
		{
			GameObject child = new GameObject(field);
			child.transform.parent = root.transform;
			child.AddComponent<BoxCollider>();
			typeof(T).GetField(field).SetValue(notice, child.AddComponent<UIButton>());
		}
		EngineHost.RegisterResource(path, root);
	}

	// Spawns the prefab as the game does and runs a frame so its Start wires the buttons.
	static T Spawn<T>(string path) where T : MonoBehaviour
	{
		T notice = ((GameObject)Object.Instantiate(Resources.Load(path))).GetComponent<T>();
		EngineHost.Frame();
		return notice;
	}

	[Fact]
	public void DamagedSaveNoticeOkDeletesTheFilesRebuildsCleanDataAndAsksForTheSplash()
	{
		string save = Path.Combine(DataFolder, _GameSaveLoad._FileName);
		string profiles = Path.Combine(DataFolder, GlobalDefines.Instance.PROFILE_IDX);
		File.WriteAllText(save, "<not a save");
		File.WriteAllText(profiles, "junk");
		Prefab<Corrupted>("Corrupt", "bgBtn", "okBtn");

		new GameObject("Start").AddComponent<ACheckMultiExe>();
		EngineHost.Run(0.5f);
		Corrupted notice = GameObject.Find("Corrupt(Clone)").GetComponent<Corrupted>();
		Assert.Null(EngineHost.LastLevelRequested);

		Click(notice.okBtn);
		EngineHost.Frame();

		Assert.Equal("ASplashScreen", EngineHost.LastLevelRequested);
		Assert.False(GlobalDefines.Instance.FILE_CORRUPTED);
		Assert.DoesNotContain("not a save", File.ReadAllText(save));
		Assert.DoesNotContain("junk", File.ReadAllText(profiles));
		Assert.DoesNotContain("Exception", EngineHost.LogText);

		Restart();
		_GameSaveLoad.CreateGameData();
		Assert.False(GlobalDefines.Instance.FILE_CORRUPTED);
		Assert.Equal(0, GlobalDefines.Instance.USER_NAME.Count());
		Assert.Empty(_GameSaveLoad._GameData);
	}

	[Fact]
	public void NoSoundCardNoticeOkAsksForTheSplash()
	{
		Prefab<NoSoundCard>("NoSoundCard", "bgBtn", "okBtn");
		NoSoundCard notice = Spawn<NoSoundCard>("NoSoundCard");
		Assert.Null(EngineHost.LastLevelRequested);

		Click(notice.okBtn);

		Assert.Equal("ASplashScreen", EngineHost.LastLevelRequested);
	}

	[Fact]
	public void WindowModeNoticeOkClosesItAndOnlyTheAltEntOneClearsItsFlag()
	{
		Prefab<NoWindowMode>("NoWindow", "bgBtn", "okBtn");
		Prefab<NoWindowMode>("NoWindowAltEnt", "bgBtn", "okBtn");
		GlobalDefines.Instance.IS_SHOW_NO_WINDOW_MODE_ALT_ENT = true;

		Click(Spawn<NoWindowMode>("NoWindow").okBtn);
		EngineHost.Frame();
		Assert.Null(GameObject.Find("NoWindow(Clone)"));
		Assert.True(GlobalDefines.Instance.IS_SHOW_NO_WINDOW_MODE_ALT_ENT);

		Click(Spawn<NoWindowMode>("NoWindowAltEnt").okBtn);
		EngineHost.Frame();
		Assert.Null(GameObject.Find("NoWindowAltEnt(Clone)"));
		Assert.False(GlobalDefines.Instance.IS_SHOW_NO_WINDOW_MODE_ALT_ENT);
	}

	[Fact]
	public void QuitDialogNoClosesItAndYesQuits()
	{
		Prefab<ExitGame>("ExitGame", "yesExit", "noExit");

		Click(Spawn<ExitGame>("ExitGame").noExit);
		EngineHost.Frame();
		Assert.Null(GameObject.Find("ExitGame(Clone)"));
		Assert.False(EngineHost.QuitRequested);

		Click(Spawn<ExitGame>("ExitGame").yesExit);
		Assert.True(EngineHost.QuitRequested);
	}

	// A portrait notice is loaded as the UIButton of its background; its OK button carries
	// PotraitCheck and names the method it runs, as set in the inspector.
	static void PortraitPrefab(string path, string method)
	{
		GameObject root = new GameObject(Path.GetFileName(path));
		root.SetActive(false);
		root.AddComponent<UIButton>();
		GameObject ok = new GameObject("OK");
		ok.transform.parent = root.transform;
		UIButton button = ok.AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = ok.AddComponent<PotraitCheck>();
		button.methodToInvoke = method;
		EngineHost.RegisterResource(path, root.GetComponent<UIButton>());
	}

	[Fact]
	public void PortraitNoticesOkClosesTheNoFullScreenOneAndQuitsOnTheNoSupportedOne()
	{
		PortraitPrefab("Potrait/NoFullScreen", "CheckStatusNoFullScreen");
		PortraitPrefab("Potrait/NoSupported", "CheckStatusNoSupported");

		UIButton notice = (UIButton)Object.Instantiate(Resources.Load("Potrait/NoFullScreen", typeof(UIButton)));
		EngineHost.Frame();
		Click(notice.transform.Find("OK").GetComponent<UIButton>());
		EngineHost.Frame();
		Assert.Null(GameObject.Find("NoFullScreen(Clone)"));
		Assert.False(EngineHost.QuitRequested);

		notice = (UIButton)Object.Instantiate(Resources.Load("Potrait/NoSupported", typeof(UIButton)));
		EngineHost.Frame();
		Click(notice.transform.Find("OK").GetComponent<UIButton>());
		Assert.True(EngineHost.QuitRequested);
		Assert.NotNull(GameObject.Find("NoSupported(Clone)"));
	}
}
