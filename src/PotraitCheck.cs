/*
 * One method destroys the parent object; the other quits the application.
 */
using UnityEngine;

public class PotraitCheck : MonoBehaviour 
{
	private void CheckStatusNoFullScreen()
	{
		Destroy(transform.parent.gameObject);
	}
	
	private void CheckStatusNoSupported()
	{
		Application.Quit();
	}
}
