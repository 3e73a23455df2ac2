using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A movie's subtitle timing table, from Resources/Subtitle/&lt;table&gt; (CSV). The first line is
/// a header; each other line is "TextN,speaker,seconds,text key" (an empty key fades the line).
/// </summary>
public static class TextSubtitle {
	
	static List<string> rows = new List<string>();
	
	public static void LoadSubtitle(string table)
	{
		rows = new List<string>();
		TextAsset asset = Resources.Load("Subtitle/" + table) as TextAsset;
		if(asset == null)
			return;
		foreach(string line in asset.text.Split('\n'))
		{
			if(line.Trim() != string.Empty)
				rows.Add(line.TrimEnd('\r'));
		}
	}
	
	/// <summary>Column 1 speaker, 2 seconds, 3 text key of the row named rowKey; "" when absent.</summary>
	public static string GetText(string rowKey, int column)
	{
		foreach(string row in rows)
		{
			if(row.GetItemPos(1) == rowKey)
				return row.GetItemPos(column + 1).Trim();
		}
		return string.Empty;
	}
	
	/// <summary>Lines in the table, the header included.</summary>
	public static int GetCount()
	{
		return rows.Count;
	}
}
