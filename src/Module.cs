using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helpers for comma-separated lists such as "item_a,item_b". Positions count from 1; an empty
/// string is an empty list, and empty entries inside a list are kept ("Scene 2,Rect," has 3).
/// </summary>
public static class Module {
	
	static List<string> Items(string list)
	{
		return string.IsNullOrEmpty(list) ? new List<string>() : new List<string>(list.Split(','));
	}
	
	static string Join(List<string> items)
	{
		return string.Join(",", items.ToArray());
	}
	
	/// <summary>Appends item; an item holding commas becomes several entries.</summary>
	public static string AddItem(this string list, string item)
	{
		return string.IsNullOrEmpty(list) ? item : list + "," + item;
	}
	
	public static int GetItemCount(this string list)
	{
		return Items(list).Count;
	}
	
	/// <summary>Entry at pos, or "" when pos is outside the list.</summary>
	public static string GetItemPos(this string list, int pos)
	{
		List<string> items = Items(list);
		return (pos >= 1 && pos <= items.Count) ? items[pos - 1] : string.Empty;
	}
	
	/// <summary>Position of the first entry equal to item, or -1.</summary>
	public static int CheckItem(this string item, string list)
	{
		int idx = Items(list).IndexOf(item);
		return idx < 0 ? -1 : idx + 1;
	}
	
	/// <summary>Removes the first entry equal to item.</summary>
	public static string CutText(string list, string item)
	{
		List<string> items = Items(list);
		items.Remove(item);
		return Join(items);
	}
	
	public static string CutText(string list, int pos)
	{
		return CutText(list, pos, pos);
	}
	
	/// <summary>Removes the entries at positions from..to; positions outside the list are skipped.</summary>
	public static string CutText(string list, int from, int to)
	{
		List<string> items = Items(list);
		for(int i = Mathf.Min(to, items.Count); i >= Mathf.Max(from, 1); i--)
			items.RemoveAt(i - 1);
		return Join(items);
	}
	
	/// <summary>Replaces the first entry equal to oldItem; an empty or missing oldItem changes nothing.</summary>
	public static string SwapItem(string list, string oldItem, string newItem)
	{
		if(string.IsNullOrEmpty(oldItem))
			return list;
		return SwapItemByPos(list, CheckItem(oldItem, list), newItem);
	}
	
	/// <summary>Replaces the entry at pos; a pos outside the list changes nothing.</summary>
	public static string SwapItemByPos(string list, int pos, string newItem)
	{
		List<string> items = Items(list);
		if(pos < 1 || pos > items.Count)
			return list;
		items[pos - 1] = newItem;
		return Join(items);
	}
	
	/// <summary>The entries in random order (Fisher-Yates with UnityEngine.Random).</summary>
	public static string RandomItemInString(string list)
	{
		List<string> items = Items(list);
		for(int i = items.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			string t = items[i];
			items[i] = items[j];
			items[j] = t;
		}
		return Join(items);
	}
	
	/// <summary>"from,from+1,...,to", both ends included.</summary>
	public static string CreateSequensialNumber(int from, int to)
	{
		string list = string.Empty;
		for(int i = from; i <= to; i++)
			list = AddItem(list, i.ToString());
		return list;
	}
	
	/// <summary>Android keep-aspect switch: true fills the whole screen, false keeps the window.</summary>
	public static void setFullScreen(bool fullScreen)
	{
		Screen.fullScreen = fullScreen;
	}
}
