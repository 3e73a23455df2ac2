/// <summary>
/// Nine cursor states; normal is zero and the rest count upward in order.
/// </summary>
public enum CursorStatus {
    normal,
    down,
    up,
    left, 
    right,
    minigame,
    zoom,
	item,
	talk,
}
