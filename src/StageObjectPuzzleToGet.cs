using System.Collections.Generic;

/// <summary>
/// Puzzle rewards that HOG forces onto the list of one stage.
/// </summary>
[System.Serializable]
public class StageObjectPuzzleToGet
{
	public List<UIButton> objectPuzzleToGet = new List<UIButton>();
}
