using System.Collections.Generic;

/// <summary>
/// A spot of a HOG that is solved by tools (or by a click when a requirement has no tool).
/// disable fades the spot out after use; objectToHide is the cover taken away by the drop.
/// </summary>
[System.Serializable]
public class PuzzleObject
{
	public UIButton objectToCheck;
	public List<Requirement> requirement = new List<Requirement>();
	public bool disable;
	public UIButton objectToHide;
}
