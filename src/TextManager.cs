using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts in the current language, from the table Resources/Language/&lt;language&gt;
/// (a text asset with one "key=text" line each; the text runs to the line end and may hold
/// commas; "\n" in a text is a line break).
/// </summary>
public static class TextManager {
	
	static Dictionary<string, string> texts;
	
	public static void LoadLanguage(string language)
	{
		texts = new Dictionary<string, string>();
		TextAsset table = Resources.Load("Language/" + language) as TextAsset;
		if(table == null)
			return;
		foreach(string line in table.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if(eq > 0)
				texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
		}
	}
	
	public static string GetText(string key)
	{
		return GetText(key, false);
	}
	
	/// <summary>
	/// The text for key, or key itself when the table has none. multiLine true (comments, help,
	/// subtitles, objectives) turns each "\n" into a line break; false (labels and names, which
	/// must stay on one line) turns it into a space.
	/// </summary>
	public static string GetText(string key, bool multiLine)
	{
		if(texts == null)
			LoadLanguage(GlobalDefines.Instance.GAME_LANGUAGE);
		string text;
		if(key == null || !texts.TryGetValue(key, out text))
			return key;
		return text.Replace("\\n", multiLine ? "\n" : " ");
	}
}
