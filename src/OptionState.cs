/// <summary>
/// Two option contexts: main menu at zero, in-game at one.
/// </summary>
public enum OptionState {
    onMainMenu,
    onGame
};
