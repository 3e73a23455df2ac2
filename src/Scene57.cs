/*
 * Runs a forest crossroads location whose two side exits share the global INSIDE_FOREST_COUNT with
 * the neighbouring forest scenes. PreviousScene reads that counter and item 2 of
 * ANNIE_PATH_IN_FOREST. It then either animates Annie fading toward the correct side, with input
 * blocked until AnimAnnieFinished runs, or schedules a lost comment. LoadLevel updates the counter
 * from the exit taken. The same two fields therefore decide both what is shown here and which
 * scene loads next.
 */
using System.Collections;
using UnityEngine;
using ex2D;

public class Scene57 : SceneBase
{
	public UIButton annieAnimLeft;
	public UIButton annieAnimRight;
	

	public override void SetGameMode()
	{	
		base.SetGameMode();
	}
	
	public override void PreviousScene()
	{
		interfaceController.PlaySFX("FootStepToForest");
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 55";
		// A count of 1 shows Annie's side, and any other count takes the lost branch. If item 2 is
		// neither "0" nor "1", nothing is shown and TEMP_IN_SCENE keeps its old value.
		if(GlobalDefines.Instance.INSIDE_FOREST_COUNT == 1)
		{
			if(Module.GetItemPos(GlobalDefines.Instance.ANNIE_PATH_IN_FOREST, 2) == "0")
			{
				GlobalDefines.Instance.TEMP_IN_SCENE = "Left Scene";
				annieAnimLeft.Hide(false);
				// The block is lifted by AnimAnnieFinished, the end callback of the position
				// animation below, not by the fade.
				UIManager.instance.blockInput = true;
				AnimatePosition.Do(annieAnimLeft.gameObject, EZAnimation.ANIM_MODE.To, new Vector3 (-300,0,963), new Vector3 (-430,70,963), EZAnimation.linear, 3, 0.5f, null, AnimAnnieFinished);
				FadeSprite.Do(annieAnimLeft, EZAnimation.ANIM_MODE.To, new Color(1,1,1,1), new Color(1,1,1,0), EZAnimation.linear, 2, 1, null, nullSprite);
			}
			else if(Module.GetItemPos(GlobalDefines.Instance.ANNIE_PATH_IN_FOREST, 2) == "1")
			{
				GlobalDefines.Instance.TEMP_IN_SCENE = "Right Scene";
				annieAnimRight.Hide(false);
				UIManager.instance.blockInput = true;
				AnimatePosition.Do(annieAnimRight.gameObject, EZAnimation.ANIM_MODE.To, new Vector3 (320,30,963), new Vector3 (390,70,963), EZAnimation.linear, 3, 0.5f, null, AnimAnnieFinished);
				FadeSprite.Do(annieAnimRight, EZAnimation.ANIM_MODE.To, new Color(1,1,1,1), new Color(1,1,1,0), EZAnimation.linear, 2, 1, null, nullSprite);
			}
		}
		else
		{
			if(GlobalDefines.Instance.GAME_MODE != GameMode.onHOG && GlobalDefines.Instance.GAME_MODE != GameMode.onMiniGame)
			{
				// The interface is dismissed only when it sits above y -389 and is not
				// mid-transition, so a hidden or moving panel is left alone. The uiGame collider
				// is then reshaped to 700 by 128, centred at y -23.
				if(interfaceController.interfaceManager.transform.localPosition.y > -389 && !interfaceController.interfaceManager.IsTransitioning)
				{
					interfaceController.StopCountingDismissInterface();
					interfaceController.interfaceManager.Dismiss();
					interfaceController.uiGame.GetComponent<BoxCollider>().center = new Vector3(0,-23,1);
					interfaceController.uiGame.GetComponent<BoxCollider>().size = new Vector3(700,128,1);
				}
			}
			// Invoke finds the method by its name string, so renaming ShowCommentLost silently
			// stops the comment. It fires one second later.
			Invoke("ShowCommentLost",1);
			GlobalDefines.Instance.TEMP_IN_SCENE = "Lost";
		}
	}
	
	public override IEnumerator LoadAllSound()
	{
		return base.LoadAllSound();
	}
	
	public override void SetCursorOrShowTextMode(string name)
	{
		// Each hotspot name is tested on its own. Names not listed leave CURSOR_STATUS and the
		// text box unchanged.
		if(name == "Bottom Location")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
			showText.ShowTextBox("hut_outside");
		}
		
		if(name == "Left Location")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.left;
			showText.ShowTextBox("forest");
		}
		
		if(name == "Right Location")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.right;
			showText.ShowTextBox("forest");
		}
		
		if(name == "Prevent PopUp Click")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
		}
	}
	
	public override void CheckDropItem(IUIObject obj)
	{
		base.CheckDropItem(obj);
	}
	
	public override void DropEvent(UIButton obj)
	{
		string objToDrop     = string.Empty;
		UIButton objAppToDrag = null;
		
		objToDrop     = interfaceController.objToDrag.Data as string;
		objAppToDrag = interfaceController.objToDrag;
		
		if(objToDrop == obj.name && objAppToDrag.name.ToLower() == string.Empty)
		{
		}
		
		base.DropEvent(obj);
	}
	
	public override void GetItem(IUIObject obj)
	{
		base.GetItem(obj);
	}
	
	public override void SetDelegate()
	{
		base.SetDelegate();
	}
	
	public override void RemoveDelegate()
	{
		base.RemoveDelegate();
	}
	
	public override void ShowPopUp(IUIObject obj)
	{
		base.ShowPopUp(obj);
	}
	
	public override void SetPopUpDelegate()
	{
		base.SetPopUpDelegate();
	}
	
	public override void PopUpPanelFinish(UIPanelBase panel, EZTransition transision)
	{
		base.PopUpPanelFinish(panel, transision);
	}
	
	public override void RemovePopUpDelegate()
	{
		base.RemovePopUpDelegate();
	}
	
	public override void ClosePopUp()
	{
		base.ClosePopUp();
	}
	
	public override void ClickEvent(IUIObject obj)
	{
		base.ClickEvent(obj);
	}
	
	public override void LoadLevel(string name)
	{
		if(name == "Bottom Location")
		{
			
			loadName = "Scene 5";
			Application.LoadLevel(loadName);
		}
		
		// Worked cases: count 1 with item "0" and Left sets 2 and loads Scene 54. Count 1 with
		// item "0" and Right sets -1 and loads Scene 56. Count -1 on either side exit becomes -2
		// and loads Scene 56.
		if(name == "Left Location" || name == "Right Location")
		{
			if(GlobalDefines.Instance.INSIDE_FOREST_COUNT == 1)
			{
				if(Module.GetItemPos(GlobalDefines.Instance.ANNIE_PATH_IN_FOREST, 2) == "0" && name == "Left Location")
				{
					// Removes the hint entry keyed by this string once the side matching Annie's
					// path is taken.
					HintSystem.RemoveThisHint("Scene 56,Up Location,");
					GlobalDefines.Instance.INSIDE_FOREST_COUNT = 2;
				}
				else if(Module.GetItemPos(GlobalDefines.Instance.ANNIE_PATH_IN_FOREST, 2) == "1" && name == "Right Location")
				{
					HintSystem.RemoveThisHint("Scene 54,Up Location,");
					GlobalDefines.Instance.INSIDE_FOREST_COUNT = 2;
				}
				else if(GlobalDefines.Instance.INSIDE_FOREST_COUNT == 1)
				{
					GlobalDefines.Instance.INSIDE_FOREST_COUNT = -1;
				}
				else
				{
					GlobalDefines.Instance.INSIDE_FOREST_COUNT -= 1;
				}
			}
			else if(GlobalDefines.Instance.INSIDE_FOREST_COUNT == 1)
			{
				GlobalDefines.Instance.INSIDE_FOREST_COUNT = -1;
			}
			else
			{
				GlobalDefines.Instance.INSIDE_FOREST_COUNT -= 1;
			}
			
			// Only a count of exactly 2 leads to Scene 54, and any lower count leads to Scene 56.
			if(GlobalDefines.Instance.INSIDE_FOREST_COUNT == 2)
			{
				loadName = "Scene 54";
			}
			else if(GlobalDefines.Instance.INSIDE_FOREST_COUNT < 2)
			{
				loadName = "Scene 56";
			}
			
			interfaceController.PlaySFX("FootStepToForest");
			Application.LoadLevel(loadName);
		}
	}
	
	public override void PreventToNextLocation(IUIObject obj)
	{
		base.PreventToNextLocation(obj);
	}
	
	/// <summary>
	/// End callback of Annie's position animation, which releases the input block set in
	/// PreviousScene.
	/// </summary>
	private void AnimAnnieFinished(EZAnimation anim)
	{
		UIManager.instance.blockInput = false;
	}
	
	private void ShowCommentLost()
	{
		// Counts below -1 pick forest_lost2, so -1 gives forest_lost1 and -2 or lower gives
		// forest_lost2.
		if(GlobalDefines.Instance.INSIDE_FOREST_COUNT < -1)
		{
			showStaticComment.ShowStaticComment("forest_lost2",false,true);
		}
		else
		{
			showStaticComment.ShowStaticComment("forest_lost1",false,true);
		}
	}
}
