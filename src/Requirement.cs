using System.Collections.Generic;

/// <summary>
/// One requirement of a PuzzleObject: the tool (null when a click is enough), the rewards it
/// reveals, the sprite animations played before each reward, and the clips played on the drop.
/// </summary>
[System.Serializable]
public class Requirement
{
	public UIButton itemRequire;
	public List<UIButton> objectToShow = new List<UIButton>();
	public List<PackedSprite> animToShow = new List<PackedSprite>();
	public List<UIButton> playAnim = new List<UIButton>();
}
