/// <summary>
/// Three mouse event kinds; NOACTION is zero and therefore the default.
/// </summary>
public enum MouseEvent {
	NOACTION,
    MOUSEOVER,
    MOUSEOUT,
};
