/*
 * Quit prompt: yes quits the application; no destroys the prompt and unloads assets that are no
 * longer used.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour 
{
	public UIButton yesExit;
	public UIButton noExit;
	
	private void Start()
	{
		yesExit.SetValueChangedDelegate(ExitNow);
		noExit.SetValueChangedDelegate(DestroyNow);
	}
	
	private void ExitNow(IUIObject obj)
	{
		Application.Quit();
	}
	
	private void DestroyNow(IUIObject obj)
	{
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}
}
