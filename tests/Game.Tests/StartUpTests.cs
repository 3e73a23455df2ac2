/*
 * Checks start-up as driven by ACheckMultiExe and the two save loaders. Each test runs the engine
 * host for set spans of simulated time, then reads the data folder, the global defines and the
 * last level requested. With no save, the default game save and profile index are written at once,
 * and the splash scene is requested only later. Files that cannot be read stop start-up at a
 * corrupt notice. Profiles and settings written before Restart are read back from disk afterwards.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
	[Fact]
	public void NoSaveCreatesDefaultDataThenAsksForTheSplashAfterAFifthOfASecond()
	{
		new GameObject("Start").AddComponent<ACheckMultiExe>();
		// At 0.1 s both files already exist and no level has been requested yet; fresh data holds
		// LAST_USER_INDEX at -1.
		EngineHost.Run(0.1f);
		Assert.Null(EngineHost.LastLevelRequested);
		Assert.True(File.Exists(Path.Combine(DataFolder, _GameSaveLoad._FileName)));
		Assert.True(File.Exists(Path.Combine(DataFolder, GlobalDefines.Instance.PROFILE_IDX)));
		Assert.Equal(-1, GlobalDefines.Instance.LAST_USER_INDEX);

		// This run brings the total to 0.3 s, past the fifth of a second, so the splash request
		// has been made by now.
		EngineHost.Run(0.2f);
		Assert.Equal("ASplashScreen", EngineHost.LastLevelRequested);
		Assert.False(GlobalDefines.Instance.FILE_CORRUPTED);
	}

	[Fact]
	public void DamagedSaveShowsTheCorruptNoticeInsteadOfGoingOn()
	{
		// Both the game save and the profile index hold text that is not a valid save, so loading
		// fails before any level is requested.
		File.WriteAllText(Path.Combine(DataFolder, _GameSaveLoad._FileName), "<not a save");
		File.WriteAllText(Path.Combine(DataFolder, GlobalDefines.Instance.PROFILE_IDX), "junk");

		new GameObject("Start").AddComponent<ACheckMultiExe>();
		EngineHost.Run(0.5f);

		Assert.True(GlobalDefines.Instance.FILE_CORRUPTED);
		Assert.NotNull(GameObject.Find("Corrupt(Clone)"));
		Assert.Null(EngineHost.LastLevelRequested);
	}

	[Fact]
	public void ProfilesAndSettingsSurviveARestart()
	{
		_GameSaveLoad.CreateGameData();
		foreach (string name in new[] { "Anna", "Ben" })
		{
			GlobalDefines.Instance.USER_NAME.AddEntry(name);
			// Each name added to USER_NAME gets its own GameItems entry, so names and profiles
			// share indexes; index 1 is Ben.
			_GameSaveLoad._GameData.Add(new SaveStructure.GameItems());
		}
		GlobalDefines.Instance.LAST_USER_INDEX = 1;
		_GameSaveLoad.GameData().lastScene = "Scene 3";
		_GameSaveLoad.GameData().itemCollected = "item_cutter,item_rag";
		_GameSaveLoad.GameData().itemState.cutter.itemState = ItemState.Obtained;
		_GameSaveLoad.Save();
		_SettingSaveLoad.SettingData().musicVolume = 0.25f;
		_SettingSaveLoad.SettingData().fullscreen = true;
		_SettingSaveLoad.Save();

		// CreateGameData runs after Restart, so every value asserted below is read back from the
		// files, not kept in memory.
		Restart();
		_GameSaveLoad.CreateGameData();

		Assert.False(GlobalDefines.Instance.FILE_CORRUPTED);
		Assert.Equal(2, GlobalDefines.Instance.USER_NAME.Count());
		Assert.Equal("Ben", GlobalDefines.Instance.USER_NAME.list()[1].name);
		Assert.Equal(1, GlobalDefines.Instance.LAST_USER_INDEX);
		Assert.Equal("Scene 3", _GameSaveLoad.GameData().lastScene);
		Assert.Equal("item_cutter,item_rag", _GameSaveLoad.GameData().itemCollected);
		Assert.Equal(ItemState.Obtained, _GameSaveLoad.GameData().itemState.cutter.itemState);
		// Anna's profile at index 0 was never edited, so its lastScene comes back empty: the edits
		// reached only the selected profile.
		Assert.Equal(string.Empty, _GameSaveLoad._GameData[0].lastScene);
		Assert.Equal(0.25f, _SettingSaveLoad.SettingData().musicVolume);
		Assert.True(_SettingSaveLoad.SettingData().fullscreen);
	}
}
