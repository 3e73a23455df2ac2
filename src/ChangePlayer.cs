/*
 * Runs the profile picker. It fills a scroll list from the USER_NAME entries, shows one delete
 * button per profile and disables the create button once maxUser profiles exist. Each delete
 * button reports its index through MarkIndex. DeletePlayer then removes that index from both the
 * save data and the name list, corrects the selection, saves and rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using System;

public class ChangePlayer : MonoBehaviour {
	public UIScrollList list;
	public UIBtnChangePanel[] deleteButton;
	public UIButton btnCreate;
	public SpriteText welcomeText;
	public GameObject playerObj;
	public Options optionsProp;
	
	/// <summary>
	/// deleteButton must hold at least this many entries, because Start wires a delegate on each of
	/// them.
	/// </summary>
	public int maxUser = 6;
	
    protected SpriteRoot createObject;
    protected ArrayList listUser;
    protected int indexToDeleted = -1;
    
	// Use this for initialization
	void Start () {
		listUser = new ArrayList();
		for(int i = 0; i < GlobalDefines.Instance.USER_NAME.Count(); i++) {
			listUser.Add(GlobalDefines.Instance.USER_NAME.list()[i].name);
		}
		
		if(GlobalDefines.Instance.LAST_USER_INDEX > -1) {
			// tampilkan
			StartCoroutine(WaitShowUserName());
		} else {
			SettingButton();
		}
		
		// Siapkan callback delete button
		for(int i = 0; i < maxUser; i++) {
			deleteButton[i].SetValueChangedDelegate(MarkIndex);
		}
	}
	
	void MarkIndex(IUIObject obj){
		// Reads the button name's last character as a 1-based number, so a name ending in 3 marks
		// index 2. A name ending in a non-digit makes Convert throw.
		indexToDeleted = Convert.ToInt32(obj.name.Substring(obj.name.Length-1,1)) - 1;
	}
	
	public void SettingButton() {
		for(int i = 0; i < GlobalDefines.Instance.USER_NAME.Count(); i++) {
			deleteButton[i].Hide(false);
		}
		
		if(GlobalDefines.Instance.USER_NAME.Count() >= maxUser) {
			btnCreate.controlIsEnabled = false;
		} else {
			btnCreate.controlIsEnabled = true;
		}
	}
	
	public void ShowUserName() {
		list.ClearList(true);
		for (int i = 0; i < GlobalDefines.Instance.USER_NAME.Count(); i++)
	    {
	      createObject = list.manager.CreateSprite(playerObj);
	      createObject.name = "UserName";
	      list.CreateItem(createObject.gameObject, GlobalDefines.Instance.USER_NAME.list()[i].name);
	      UnityEngine.Object.Destroy(createObject.gameObject);
	    }
		
		if(GlobalDefines.Instance.USER_NAME.Count() > 0) {
	      list.SetSelectedItem(GlobalDefines.Instance.USER_NAME._selected);
	      list.ScrollToItem(GlobalDefines.Instance.USER_NAME._selected, 1f);
		}
		
		SettingButton();
	}
		
	IEnumerator WaitShowUserName() {
		yield return new WaitForSeconds(1.5f);
		ShowUserName();
	}

	public void DeletePlayer() {
		_GameSaveLoad._GameData.RemoveAt(indexToDeleted);
		// Delete buttons are shown for indexes 0 to Count-1, so the last visible one is hidden
		// before the count shrinks.
		deleteButton[GlobalDefines.Instance.USER_NAME.Count()-1].Hide(true);
		GlobalDefines.Instance.USER_NAME.RemoveAt(indexToDeleted);
		// If the selection came after the removed entry or past the new end, it moves back one; with
		// no users left it ends at -1.
		if(GlobalDefines.Instance.USER_NAME._selected > indexToDeleted || GlobalDefines.Instance.USER_NAME._selected == GlobalDefines.Instance.USER_NAME.Count()) {
			// Example: with three users, deleting the selected index 2 leaves a count of 2, so the
			// selection becomes 1.
			GlobalDefines.Instance.USER_NAME._selected--;	
		}
		
		// Puts a negative selection back on the first entry whenever any users remain.
		if(GlobalDefines.Instance.USER_NAME._selected < 0 && GlobalDefines.Instance.USER_NAME.Count() > 0) {
			GlobalDefines.Instance.USER_NAME._selected = 0;	
		}
		GlobalDefines.Instance.LAST_USER_INDEX = GlobalDefines.Instance.USER_NAME._selected;
		_GameSaveLoad.Save();
		ShowUserName();
		
		if(GlobalDefines.Instance.USER_NAME._selected > -1) {
			// SwitchUser reads the selection back from the scroll list, which ShowUserName has
			// just set to _selected.
			SwitchUser();	
		} else if (GlobalDefines.Instance.USER_NAME._selected > -1) {
			welcomeText.Text = _GameSaveLoad.GameData().userName;
		}  else {
			welcomeText.Text = string.Empty;	
		}
		
		GameObject.Find("Controller").GetComponent<MainMenu>().FocusTextField();
	}
	
	public void SwitchUser() {
		// Copies the scroll list's selected row into both the stored selection and the last-user
		// index, then shows that profile's name.
		GlobalDefines.Instance.USER_NAME._selected = list.SelectedItem.Index;
		GlobalDefines.Instance.LAST_USER_INDEX = GlobalDefines.Instance.USER_NAME._selected;
		welcomeText.Text = _GameSaveLoad.GameData().userName;
		GlobalDefines.Instance.ENTER_NAME_STATE = EnterNameState.onIdle;
		
	}
}
