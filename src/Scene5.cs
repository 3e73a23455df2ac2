using UnityEngine;

/// <summary>
/// Outside the old hut. The window clip ends with an animation event (AnimationEvent's
/// AnimWindowScene5Finished) that opens the fishing-rod mini-game "MiniGame Window", which returns
/// here through PREVIOUS_SCENE.
/// </summary>
public class Scene5 : SceneBase
{
	public override void PreviousScene()
	{
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 5";
	}

	public override void LoadLevel(string name)
	{
		if (name == "MiniGame Window")
		{
			loadName = "MiniGame Window";
			Application.LoadLevel(loadName);
		}
	}

	/// <summary>
	/// End of the window clip: leaves for the mini-game through the usual screen capture.
	/// </summary>
	public void AnimWindowFinished()
	{
		interfaceController.screenGrabCam.enabled = true;
		StartCoroutine(GrabAndLoadRenderTexture("MiniGame Window"));
	}
}
