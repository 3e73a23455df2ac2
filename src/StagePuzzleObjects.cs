using System.Collections.Generic;

/// <summary>
/// Inspector data of one HOG stage: its tool puzzles and the object group that is completed when
/// all its parts are visible. Lists and nested data start filled, as Unity's serializer leaves them.
/// </summary>
[System.Serializable]
public class StagePuzzleObjects
{
	public List<PuzzleObject> puzzleObjects = new List<PuzzleObject>();
	public PuzzleObjectToCheck puzzleObjectToCheck = new PuzzleObjectToCheck();
}
