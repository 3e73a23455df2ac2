/// <summary>
/// Three status values; Demo is zero, so it is the default, then Trial, Full.
/// </summary>
public enum GameStatus {
    Demo,
    Trial,
    Full,
};
