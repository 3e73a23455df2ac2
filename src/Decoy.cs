/*
 * Routes to the next scene. With no movie queued, it loads the pending
 * LOAD_NEW_LEVEL_PASSING_DECOY scene or else MainMenu; otherwise it sets the camera colour and
 * loads FlashBack to play that movie.
 */
using UnityEngine;

public class Decoy : MonoBehaviour 
{
	public Camera mainCamera;

	private void Start()
	{
		if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == string.Empty)
		{
			mainCamera.backgroundColor = Color.black;

			if(GlobalDefines.Instance.LOAD_NEW_LEVEL_PASSING_DECOY != string.Empty)
			{
				Application.LoadLevel(GlobalDefines.Instance.LOAD_NEW_LEVEL_PASSING_DECOY);
				// Cleared so that a later pass through Decoy falls back to MainMenu unless a scene
				// is queued again.
				GlobalDefines.Instance.LOAD_NEW_LEVEL_PASSING_DECOY = string.Empty;
			}
			else
			{
				Application.LoadLevel("MainMenu");
			}
		}
		else
		{
			if(GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "annie1_flashback" || GlobalDefines.Instance.MOVIE_NAME_TO_PLAY == "oldbutler_flashback")
			{
				mainCamera.backgroundColor = Color.white;
			}
			else
			{
				mainCamera.backgroundColor = Color.black;
			}

			Application.LoadLevel("FlashBack");
		}

	}

}
