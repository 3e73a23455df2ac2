/*
 * Creates or renames a profile from a text field. AddOrEditUsername compares the input, ignoring
 * case, against every saved profile name. A new name is added to USER_NAME and the save data, or
 * in edit mode replaces the name at LAST_USER_INDEX. It then saves and moves the panel manager
 * back. A name that is already taken moves it forward instead.
 */
using UnityEngine;
using System.Collections;

public class EnterName : MonoBehaviour {
	public ChangePlayer changePlayerProp;
	public UITextField txtField;
	public UIBtnChangePanel btnOK;
	public UIPanelManager panelManager;
	public SpriteText welcomeText;
	public MainMenu mainMenu;
	public Options optionsProp;

	protected ArrayList listUser;
	protected string userNameInput = string.Empty;
	
	// Use this for initialization
	void Start () {
		
		listUser = new ArrayList();
		
		txtField.SetCommitDelegate(MyCommitDelegate);
		
	}	
	
	void LateUpdate () {
		
		if(txtField.Text == string.Empty) {
			if(btnOK.controlIsEnabled) {
				btnOK.controlIsEnabled = false;
			}
		} else {
			// The OK button also stays off once maxUser profiles exist.
			if(!btnOK.controlIsEnabled && GlobalDefines.Instance.USER_NAME.Count() < changePlayerProp.maxUser) {
				btnOK.controlIsEnabled = true;
			}
		}
	}
	
	public void AddOrEditUsername() {
		userNameInput = txtField.Text;
		
		listUser.Clear();
		
		bool can_create = true;
		
		for(int i = 0; i < _GameSaveLoad._GameData.Count; i++) {
			listUser.Add(_GameSaveLoad._GameData[i].userName);
		}
		
		for(int j = 0; j < _GameSaveLoad._GameData.Count; j++) {
			if(listUser[j].ToString().ToLower() == userNameInput.ToLower()) {
				can_create = false;
				break;
			}
		}
		
		if(can_create) {
			// In edit mode, the current profile is renamed.
			if(GlobalDefines.Instance.ENTER_NAME_STATE != EnterNameState.onEditName) {
				GlobalDefines.Instance.USER_NAME.AddEntry(userNameInput);
				listUser.Add(userNameInput);
				
				GlobalDefines.Instance.GAME_LEVEL = GameLevel.normal;
				
				SaveStructure.GameItems gItem = new SaveStructure.GameItems();
				gItem.userName = userNameInput;
		
				_GameSaveLoad._GameData.Add(gItem);
				
				GlobalDefines.Instance.LAST_USER_INDEX = GlobalDefines.Instance.USER_NAME.Count()-1;
				GlobalDefines.Instance.USER_NAME._selected = GlobalDefines.Instance.LAST_USER_INDEX;
				
				changePlayerProp.ShowUserName();
				changePlayerProp.SettingButton();
				
				// Prefills the field with the fixed prefix followed by Count+1, so with two
				// profiles the suffix is 3.
				txtField.Text = "Jessica"+(GlobalDefines.Instance.USER_NAME.Count()+1);
				UIManager.instance.FocusObject = txtField;
				
				// Re-applies all four volume settings after the new profile has become the
				// selected one.
				optionsProp.SetVolumeMusic();
				optionsProp.SetVolumeAmbience();
				optionsProp.SetVolumeSound();
				optionsProp.SetVolumeVoiceOver();
			} else {
				GlobalDefines.Instance.USER_NAME.list()[GlobalDefines.Instance.LAST_USER_INDEX].name = userNameInput;
				_GameSaveLoad._GameData[GlobalDefines.Instance.LAST_USER_INDEX].userName = userNameInput;
				changePlayerProp.ShowUserName();
			}
			
			_GameSaveLoad.Save();
			welcomeText.Text = userNameInput;
			panelManager.MoveBack();
		} else {
			if(GlobalDefines.Instance.ENTER_NAME_STATE != EnterNameState.onEditName) {
				panelManager.MoveForward();
			} else {
				// In edit mode, re-entering the unchanged name is treated as done rather than
				// taken. A change only in letter case still counts as taken.
				if(_GameSaveLoad._GameData[GlobalDefines.Instance.LAST_USER_INDEX].userName == userNameInput) {
					panelManager.MoveBack();
				} else {
					panelManager.MoveForward();
				}
			}
			
		}
		UIManager.instance.FocusObject = null;
	}
	
	protected void MyCommitDelegate(IKeyFocusable field)
    {
      // Commits are ignored while the OK button's object is inactive. An empty field or a full
      // profile list puts focus back on the field instead.
      if (btnOK.gameObject.active)
      {
		userNameInput = field.Content;
		if(userNameInput != string.Empty && _GameSaveLoad._GameData.Count < changePlayerProp.maxUser) {
			AddOrEditUsername();
		} else {
			UIManager.instance.FocusObject = this.txtField;
		}
      }
    }
}
