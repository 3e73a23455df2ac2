using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Save games under _FileLocation: _FileName holds every profile's GameItems, and the file named
/// GlobalDefines.PROFILE_IDX holds the profile names with the last user (GlobalDefines.USER_NAME).
/// Both are XML. CreateGameData loads them once per run and data folder; a file that can't be read
/// sets FILE_CORRUPTED and leaves the files for Corrupted to delete.
/// </summary>
public class _GameSaveLoad
{
	public static List<SaveStructure.GameItems> _GameData;
	public static string _FileLocation;
	public static string _FileName = "SaveGame.xml";
	
	// The run (GlobalDefines instance) the data was loaded for, and the data used while no
	// profile is selected.
	protected static GlobalDefines loadedFor;
	protected static SaveStructure.GameItems noProfile;
	
	public static void CreateGameData()
	{
		if(_GameData != null && _FileLocation == Application.persistentDataPath && loadedFor == GlobalDefines.Instance)
			return;
		
		_FileLocation = Application.persistentDataPath;
		_SettingSaveLoad.CreateSettingData();
		
		// No save yet: start with no profiles and write the empty files.
		if(!File.Exists(_FileLocation + "/" + _FileName) && !File.Exists(_FileLocation + "/" + GlobalDefines.Instance.PROFILE_IDX))
		{
			CreateGameDataCorrupted();
			return;
		}
		
		try
		{
			_GameData = (List<SaveStructure.GameItems>)Read(_FileName, typeof(List<SaveStructure.GameItems>));
			SetProfiles((UserNameList)Read(GlobalDefines.Instance.PROFILE_IDX, typeof(UserNameList)), false);
			
			// The names and the profiles must pair up one to one.
			if(GlobalDefines.Instance.USER_NAME.Count() != _GameData.Count)
				throw new InvalidDataException();
		}
		catch(System.Exception e)
		{
			e.ToString();
			_GameData = new List<SaveStructure.GameItems>();
			SetProfiles(new UserNameList(), true);
		}
	}
	
	/// <summary>
	/// Starts over with clean data (no profiles) and saves it.
	/// </summary>
	public static void CreateGameDataCorrupted()
	{
		_FileLocation = Application.persistentDataPath;
		_GameData = new List<SaveStructure.GameItems>();
		SetProfiles(new UserNameList(), false);
		Save();
	}
	
	/// <summary>
	/// The live data of the current profile (LAST_USER_INDEX). With no profile selected it is a
	/// default GameItems that is never saved.
	/// </summary>
	public static SaveStructure.GameItems GameData()
	{
		int index = GlobalDefines.Instance.LAST_USER_INDEX;
		
		if(_GameData != null && index > -1 && index < _GameData.Count)
			return _GameData[index];
		
		if(noProfile == null)
			noProfile = new SaveStructure.GameItems();
		return noProfile;
	}
	
	public static void Save()
	{
		GlobalDefines.Instance.USER_NAME._selected = GlobalDefines.Instance.LAST_USER_INDEX;
		
		Directory.CreateDirectory(_FileLocation);
		Write(_FileName, _GameData);
		Write(GlobalDefines.Instance.PROFILE_IDX, GlobalDefines.Instance.USER_NAME);
	}
	
	protected static void SetProfiles(UserNameList names, bool corrupted)
	{
		GlobalDefines.Instance.USER_NAME = names;
		GlobalDefines.Instance.LAST_USER_INDEX = names._selected;
		GlobalDefines.Instance.FILE_CORRUPTED = corrupted;
		loadedFor = GlobalDefines.Instance;
		noProfile = null;
	}
	
	protected static object Read(string fileName, System.Type type)
	{
		using(FileStream stream = File.OpenRead(_FileLocation + "/" + fileName))
			return new XmlSerializer(type).Deserialize(stream);
	}
	
	protected static void Write(string fileName, object data)
	{
		using(FileStream stream = File.Create(_FileLocation + "/" + fileName))
			new XmlSerializer(data.GetType()).Serialize(stream, data);
	}
}
