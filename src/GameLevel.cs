/// <summary>
/// Two difficulty values; normal is zero and therefore the default.
/// </summary>
public enum GameLevel {
    normal,
    hard,
}
