using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The settings, saved as XML in Application.persistentDataPath. They are loaded on first use, and
/// again whenever the data folder changes or CreateGameData loads the save games.
/// </summary>
public class _SettingSaveLoad
{
	protected static string _FileLocation;
	protected static string _FileName = "Setting.xml";
	
	protected static SettingStructure settingData;
	
	/// <summary>
	/// Loads the settings file, or the defaults when there is none or it can't be read.
	/// </summary>
	public static void CreateSettingData()
	{
		_FileLocation = Application.persistentDataPath;
		settingData = new SettingStructure();
		
		if(File.Exists(_FileLocation + "/" + _FileName))
		{
			try
			{
				using(FileStream stream = File.OpenRead(_FileLocation + "/" + _FileName))
					settingData = (SettingStructure)new XmlSerializer(typeof(SettingStructure)).Deserialize(stream);
			}
			catch(System.Exception e)
			{
				e.ToString();
			}
		}
	}
	
	public static SettingStructure SettingData()
	{
		if(settingData == null || _FileLocation != Application.persistentDataPath)
			CreateSettingData();
		return settingData;
	}
	
	public static void Save()
	{
		SettingStructure data = SettingData();
		
		Directory.CreateDirectory(_FileLocation);
		using(FileStream stream = File.Create(_FileLocation + "/" + _FileName))
			new XmlSerializer(typeof(SettingStructure)).Serialize(stream, data);
	}
}
