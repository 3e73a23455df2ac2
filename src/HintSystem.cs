using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hint table: one entry "Scene N,object,popup" per spot that a hint or sparkle can point at,
/// read in order from the text asset Resources/HintSystem (one entry a line). An empty popup part
/// means the object lies directly in the scene. Scripts remove an entry once its task is done, and
/// the profile's save keeps it out; picked-up objects drop out by themselves because they can no
/// longer be found.
/// </summary>
public static class HintSystem {
	
	public static List<string> itemList = new List<string>();
	
	/// <summary>
	/// Rebuilds the table, leaving out the entries the current profile has removed.
	/// </summary>
	public static void CreateHintSystem()
	{
		itemList = new List<string>();
		TextAsset table = Resources.Load("HintSystem") as TextAsset;
		if(table == null)
			return;
		foreach(string line in table.text.Split('\n'))
		{
			string entry = line.Trim();
			if(entry != string.Empty && !_GameSaveLoad.GameData().hintRemoved.Contains(entry))
				itemList.Add(entry);
		}
	}
	
	/// <summary>
	/// Removes an entry and records it in the current profile's save, written by the caller's Save.
	/// </summary>
	public static void RemoveThisHint(string key)
	{
		itemList.Remove(key);
		if(!_GameSaveLoad.GameData().hintRemoved.Contains(key))
			_GameSaveLoad.GameData().hintRemoved.Add(key);
	}
	
	/// <summary>
	/// The name of the first shown object of the current scene (PREVIOUS_SCENE) in table order: the
	/// spot itself when it can be seen (its pop-up is open or it lies in the scene), else the
	/// pop-up button that opens it. "" when nothing in this scene is left to click.
	/// </summary>
	public static string FindItem()
	{
		for(int i = 0; i < itemList.Count; ++i)
		{
			if(itemList[i].GetItemPos(1) != GlobalDefines.Instance.PREVIOUS_SCENE)
				continue;
			if(IsShown(itemList[i].GetItemPos(2)))
				return itemList[i].GetItemPos(2);
			if(itemList[i].GetItemPos(3) != string.Empty && IsShown(itemList[i].GetItemPos(3)))
				return itemList[i].GetItemPos(3);
		}
		return string.Empty;
	}
	
	static bool IsShown(string name)
	{
		GameObject obj = GameObject.Find(name);
		if(obj == null)
			return false;
		UIButton button = obj.GetComponent<UIButton>();
		return button != null && !button.IsHidden();
	}
}
