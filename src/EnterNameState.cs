/// <summary>
/// Four name-entry states from zero, so onNewPlayer is the default value.
/// </summary>
public enum EnterNameState {
    onNewPlayer = 0,
    onPlay,
    onEditName,
    onIdle,
}
