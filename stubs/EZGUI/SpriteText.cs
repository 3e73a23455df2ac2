// Stand-in for EZ GUI's SpriteText: a text label with its colour, hiding and measured size (no font here: every character is half characterSize wide).
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	// Lines wider than this wrap at word breaks (0: no wrapping).
	public float maxWidth;
	[SerializeField] protected bool m_hidden;

	public string Text
	{
		get { return text; }
		set { text = value == null ? "" : value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	// The panel whose dismiss hid the text (see SpriteRoot.hiddenBy).
	internal UIPanelBase hiddenBy;

	public void Hide(bool tf)
	{
		hiddenBy = null;
		m_hidden = tf;
		Renderer r = GetComponent<Renderer>();
		if (r != null)
			r.enabled = !tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	// Width of the widest displayed line.
	public float TotalWidth
	{
		get
		{
			int widest = 0;
			foreach (string line in DisplayLines())
				widest = Mathf.Max(widest, line.Length);
			return widest * CharWidth;
		}
	}

	public int GetDisplayLineCount()
	{
		return DisplayLines().Count;
	}

	float CharWidth
	{
		get { return characterSize * 0.5f; }
	}

	// The text split at its line breaks and wrapped at maxWidth.
	List<string> DisplayLines()
	{
		List<string> lines = new List<string>();
		foreach (string raw in text.Split('\n'))
		{
			if (maxWidth <= 0)
			{
				lines.Add(raw);
				continue;
			}
			string line = "";
			foreach (string word in raw.Split(' '))
			{
				string next = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && next.Length * CharWidth > maxWidth)
				{
					lines.Add(line);
					line = word;
				}
				else
					line = next;
			}
			lines.Add(line);
		}
		return lines;
	}
}
