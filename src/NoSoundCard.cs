/*
 * Shows a notice whose OK button loads the ASplashScreen scene.
 */
using UnityEngine;

public class NoSoundCard : MonoBehaviour 
{
	public UIButton bgBtn;
	public UIButton okBtn;
	
	private void Start()
	{
		bgBtn.Hide(false);
		okBtn.Hide(false);
		
		okBtn.SetValueChangedDelegate(OKBtn);
	}
	
	private void OKBtn(IUIObject obj)
	{	
		Application.LoadLevel("ASplashScreen");
	}
}
