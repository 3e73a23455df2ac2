/// <summary>
/// Fifteen modes: main menu zero, HOG one, mini-game two, onGame1–onGame12 at three to fourteen.
/// </summary>
public enum GameMode {
    onMainMenu = 0,
    onHOG,
    onMiniGame,
    onGame1,
    onGame2,
    onGame3,
    onGame4,
    onGame5,
    onGame6,
    onGame7,
    onGame8,
    onGame9,
    onGame10,
    onGame11,
    onGame12,
}
