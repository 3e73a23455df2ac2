/*
 * Shows a message whose OK button deletes the save file and the profile file, creates fresh game
 * data, and loads the splash scene. On Windows, waveOutGetNumDevs returns the number of audio
 * output devices; when it returns zero, the NoSoundCard prefab is shown instead.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Corrupted : MonoBehaviour 
{
	public UIButton bgBtn;
	public UIButton okBtn;
	
	[DllImport ("winmm.dll", SetLastError=true)]
    public static extern uint waveOutGetNumDevs();
	
	private void Start()
	{
		bgBtn.Hide(false);
		okBtn.Hide(false);
		
		okBtn.SetValueChangedDelegate(ResetSaveGame);
	}
	
	private void ResetSaveGame(IUIObject obj)
	{
		/// remove the gaem save data in this pc
		System.IO.File.Delete(_GameSaveLoad._FileLocation + "/" + _GameSaveLoad._FileName);
		System.IO.File.Delete(_GameSaveLoad._FileLocation + "/" + GlobalDefines.Instance.PROFILE_IDX);
		
		_GameSaveLoad._GameData = null;
		
		_GameSaveLoad.CreateGameDataCorrupted();
		
		if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if(waveOutGetNumDevs() == 0)
			{
				Instantiate(Resources.Load("NoSoundCard"));
			}
			else
			{
				Application.LoadLevel("ASplashScreen");
			}
		}
		else
		{
			Application.LoadLevel("ASplashScreen");
		}
	}
}
