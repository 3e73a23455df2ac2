using System.Collections.Generic;

/// <summary>
/// Object group of a HOG stage: when none of objectToCheck is hidden, the parts and objectToHide
/// are hidden and objectToShow is shown.
/// </summary>
[System.Serializable]
public class PuzzleObjectToCheck
{
	public List<UIButton> objectToCheck = new List<UIButton>();
	public UIButton objectToHide;
	public UIButton objectToShow;
}
