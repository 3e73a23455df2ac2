/*
 * Handles a create-name panel. The OK button is enabled only while the text field is non-empty.
 * Confirming, either by the button or by committing the field, adds a new profile and selects it.
 * It then saves, closes the panel and opens the game-level choice.
 */
using UnityEngine;
using System.Collections;

public class CheckUserNameOnPlay : MonoBehaviour {
	public UITextField playTextField;
	public UIButton btnOK;
	public UIPanelManager panelManager;
	public SpriteText welcomeText;
	public MainMenu mainMenu;
	public UIPanel createNamePanel;
	
	protected ArrayList listUser;
	protected string userNameInput = string.Empty;
	
	// Use this for initialization
	void Start () {
		listUser = new ArrayList();
		playTextField.SetCommitDelegate(MyCommitDelegate);
	}
	
	void LateUpdate () {
		if(playTextField.Text == string.Empty) {
			if(btnOK.controlIsEnabled) {
				btnOK.controlIsEnabled = false;
			}
		} else {
			
			if(!btnOK.controlIsEnabled) {
				btnOK.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				btnOK.controlIsEnabled = true;
			}
		}
	}
	
	public void AddNewUserName() {
		userNameInput = playTextField.Text;
		
		listUser.Clear();
		
		GlobalDefines.Instance.USER_NAME.AddEntry(userNameInput);
		listUser.Add(userNameInput);
		
		SaveStructure.GameItems gItem = new SaveStructure.GameItems();
		gItem.userName = userNameInput;
		
		_GameSaveLoad._GameData.Add(gItem);
		
		// The new entry is the last one in USER_NAME, so the last-user index and the selection
		// both point at Count-1.
		GlobalDefines.Instance.LAST_USER_INDEX = GlobalDefines.Instance.USER_NAME.Count()-1;
		GlobalDefines.Instance.USER_NAME._selected = GlobalDefines.Instance.LAST_USER_INDEX;
		_GameSaveLoad.Save();
		welcomeText.Text = userNameInput;
		
		UIManager.instance.FocusObject = null;
		GlobalDefines.Instance.ENTER_NAME_STATE = EnterNameState.onIdle;
		GlobalDefines.Instance.GAME_LEVEL = GameLevel.normal;
		
		createNamePanel.Dismiss();
		mainMenu.ShowGameLevel();
	}
	
	protected void MyCommitDelegate(IKeyFocusable field)
    {
      // Committing an empty field does nothing, because LateUpdate keeps the button disabled then.
      if (btnOK.controlIsEnabled)
      {
		userNameInput = field.Content;
		AddNewUserName();
      }
    }
}
