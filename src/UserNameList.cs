using System.Collections.Generic;

/// <summary>
/// The profile names (GlobalDefines.USER_NAME), index-parallel with _GameSaveLoad._GameData, and
/// the selected one (-1 when none). Saved as the profile index file.
/// </summary>
public class UserNameList
{
	public class Entry
	{
		public string name = string.Empty;
	}
	
	public List<Entry> entries = new List<Entry>();
	public int _selected = -1;
	
	public int Count()
	{
		return entries.Count;
	}
	
	public List<Entry> list()
	{
		return entries;
	}
	
	public void AddEntry(string name)
	{
		Entry entry = new Entry();
		entry.name = name;
		entries.Add(entry);
	}
	
	public void RemoveAt(int index)
	{
		entries.RemoveAt(index);
	}
}
