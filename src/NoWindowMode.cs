/*
 * Shows a notice. OK destroys it, and when the object's name contains AltEnt it also clears the
 * global flag for that notice.
 */
using UnityEngine;

public class NoWindowMode : MonoBehaviour 
{
	public UIButton bgBtn;
	public UIButton okBtn;
	
	private void Start()
	{
		bgBtn.Hide(false);
		okBtn.Hide(false);
		
		okBtn.SetValueChangedDelegate(ResetFullScreen);
	}
	
	private void ResetFullScreen(IUIObject obj)
	{
		if(gameObject.name.Contains("AltEnt"))
		{
			GlobalDefines.Instance.IS_SHOW_NO_WINDOW_MODE_ALT_ENT = false;
		}
		
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}
}
