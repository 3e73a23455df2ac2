using UnityEngine;

/// <summary>
/// Run-wide state shared by every scene: one instance, made on first use and kept across level
/// loads. The save data (USER_NAME, LAST_USER_INDEX, FILE_CORRUPTED) is filled by
/// _GameSaveLoad.CreateGameData. GAME_STATUS is never set, so it stays Demo. Nothing in the game
/// sets Instance; setting it to null makes the next use start a fresh run state.
/// </summary>
public class GlobalDefines
{
	protected static GlobalDefines instance;
	
	public static GlobalDefines Instance
	{
		get {
			if(instance == null)
				instance = new GlobalDefines();
			return instance;
		}
		set { instance = value; }
	}
	
	public GameStatus GAME_STATUS;
	public GameMode GAME_MODE;
	public GameLevel GAME_LEVEL;
	public CursorStatus CURSOR_STATUS;
	public OptionState OPTION_STATE;
	public EnterNameState ENTER_NAME_STATE;
	public AspectRatio ASPECT_RATIO;
	public string GAME_LANGUAGE = "English";
	
	// Profiles: the names run parallel to _GameSaveLoad._GameData; -1 means no user.
	public UserNameList USER_NAME = new UserNameList();
	public int LAST_USER_INDEX = -1;
	public string PROFILE_IDX = "Profile.idx";
	public bool FILE_CORRUPTED;
	
	// The desktop size, taken when the game starts, before any SetResolution.
	public int SCREEN_WIDTH = Screen.currentResolution.width;
	public int SCREEN_HEIGHT = Screen.currentResolution.height;
	public bool WAS_FULL_SCREEN;
	public bool DEFAULT_ASPECT_RATIO = true;
	public bool ALREADY_SHOW_NO_SUPPORT_FULLSCREEN;
	public bool IS_NO_WINDOW_MODE;
	public bool IS_SHOW_NO_WINDOW_MODE_ALT_ENT;
	
	public bool CHEAT_MODE;
	public bool CHEAT_ACTIVATED;
	public KeyCode CHEAT_INSERT = KeyCode.Insert;
	public bool HINT_MODE_CHARGE_QUICKLY;
	public bool HOG_ALL_ITEM_MODE;
	
	public bool IS_LOADING;
	public bool TO_MAIN_MENU;
	public bool FIRST_TIME_PLAY;
	public bool CREATE_INTERFACE;
	public bool USE_BGBLACK_TO_FADE;
	public bool IS_HIDDEN_CURSOR_TEMP;
	public bool SPECIAL_DRAGGING;
	public bool MERGE_ITEM_RETURN;
	public bool ENTER_MG;
	public bool FINISH_MG;
	public bool ON_MINIGAME_WINDOW;
	public int INSIDE_FOREST_COUNT = -1;
	
	public string PREVIOUS_SCENE = string.Empty;
	public string TEMP_IN_SCENE = string.Empty;
	public string MOVIE_NAME_TO_PLAY = string.Empty;
	public string LOAD_NEW_LEVEL_PASSING_DECOY = string.Empty;
	public string AMBIENCE_NOW = string.Empty;
	public string HOG_ITEM_IN_SCENE = string.Empty;
	public string NAME_OF_MG = string.Empty;
	public string ON_MINI_GAME_SOUP = string.Empty;
	public string ANNIE_PATH_IN_FOREST = string.Empty;
	public string SURVEY_PATH = string.Empty;
}
