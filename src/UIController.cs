using UnityEngine;

/// <summary>
/// Root of the "User Interface" prefab, kept across scene loads. Its children hold UserInterface,
/// TextBox, Comment, StaticComment, LabelItem and the cameras. SceneBase sets seqCapture to 100
/// when it asks for the next level; once that level is in, the screenshot on captureTexture (or
/// bgBlack, when USE_BGBLACK_TO_FADE, which is then cleared) fades out over 0.5 s, clicks go
/// through again, IS_LOADING is cleared, the journal and menu take clicks again, and an item won in
/// a HOG (HOG_ITEM_IN_SCENE) shows its pop-up, whose close turns the menu on.
/// </summary>
public class UIController : MonoBehaviour {
	
	public Camera mainCam;
	public PackedSprite captureTexture;
	public UIButton bgBlack;
	public UIButton bgBlackMG;
	public UIButton bgHelpMG;
	
	[HideInInspector]
	public int seqCapture;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void Update()
	{
		switch(seqCapture)
		{
		case 100:
			// The level asked for in this frame is loaded at its end.
			seqCapture = 101;
			break;
		case 101:
			seqCapture = 102;
			if(GlobalDefines.Instance.USE_BGBLACK_TO_FADE)
				FadeSprite.Do(bgBlack, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, 0.5f, 0f, null, CaptureFinished);
			else
				FadeSprite.Do(captureTexture, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, 0.5f, 0f, null, CaptureFinished);
			break;
		}
	}
	
	void CaptureFinished(EZAnimation anim)
	{
		if(GlobalDefines.Instance.USE_BGBLACK_TO_FADE)
		{
			bgBlack.Hide(true);
			GlobalDefines.Instance.USE_BGBLACK_TO_FADE = false;
		}
		captureTexture.GetComponent<BoxCollider>().enabled = false;
		GlobalDefines.Instance.IS_LOADING = false;
		seqCapture = 0;
		
		UserInterface ui = GetComponentInChildren<UserInterface>();
		ui.journal.GetComponent<BoxCollider>().enabled = true;
		if(GlobalDefines.Instance.HOG_ITEM_IN_SCENE == string.Empty)
		{
			ui.SetMenuCollider(true);
		}
		else
		{
			ui.ShowConfirmation(GlobalDefines.Instance.HOG_ITEM_IN_SCENE);
			GlobalDefines.Instance.HOG_ITEM_IN_SCENE = string.Empty;
		}
	}
}
