/*
 * Runs a location that wobbles the main camera's CC_DoubleVision effect while the player is here.
 * PreviousScene finds and enables the effect and sets urutDizzy to 50. LateUpdate then steps a
 * small state machine that picks a random displacement target each second and eases toward it.
 * LoadLevel sets urutDizzy to 0, which matches no case, and disables the effect before loading
 * Scene 59.
 */
using System.Collections;
using System;
using UnityEngine;
using ex2D;

public class Scene58 : SceneBase
{
	protected CC_DoubleVision dizzyEffect;
	/// <summary>
	/// State of the wobble loop: 0 is idle, 50 starts, 60 picks a target and 70 eases toward it.
	/// </summary>
	protected int urutDizzy;
	protected int randArah;
	protected float getTimer;
	protected Vector2 randDisplace;
	

	public override void SetGameMode()
	{	
		base.SetGameMode();
	}
	
	public override void PreviousScene()
	{
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 58";
		// dizzyEffect is assigned only here, so LoadLevel and LateUpdate's active states need this
		// call to have run first.
		dizzyEffect = GameObject.Find("User Interface/Main Camera").GetComponent<CC_DoubleVision>();
		dizzyEffect.enabled = true;
		urutDizzy = 50;
	}
	
	public override IEnumerator LoadAllSound()
	{
		return base.LoadAllSound();
	}
	
	public override void SetCursorOrShowTextMode(string name)
	{
		if(name == "Up Location")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.up;
		}
		
		if(name == "PopUp Wastafel")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.zoom;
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
		if(name == "Up Location")
		{
			urutDizzy = 0;
			dizzyEffect.enabled = false;
			loadName = "Scene 59";
			Application.LoadLevel(loadName);
		}
	}
	
	public override void PreventToNextLocation(IUIObject obj)
	{
		base.PreventToNextLocation(obj);
	}
	
	private void AnimAnnieFinished(EZAnimation anim)
	{
		UIManager.instance.blockInput = false;
	}
	
	private void ShowCommentAnnieToMansion()
	{
		showStaticComment.ShowStaticComment("annie_to_mansion");
	}
	
	private void LateUpdate()
	{
		switch(urutDizzy)
		{
		case 50:
			urutDizzy = 60;
			break;
		case 60:
			// Range over ints excludes 3, giving 0, 1 or 2. A 0 keeps the old target, 1 changes x
			// only, and 2 changes x and y.
			randArah = UnityEngine.Random.Range(0,3);
			if(randArah > 0)
			{
				// The new target on an axis takes the sign opposite the current displacement, with
				// a size between 0.1 and 0.8, so the image swings back and forth.
				if(dizzyEffect.displace.x <= 0)
				{
					randDisplace.x = UnityEngine.Random.Range(0.1f,0.8f);
				}
				else
				{
					randDisplace.x = -UnityEngine.Random.Range(0.1f,0.8f);
				}
				randArah--;
			}
			if(randArah > 0)
			{
				if(dizzyEffect.displace.y <= 0)
				{
					randDisplace.y = UnityEngine.Random.Range(0.1f,0.8f);
				}
				else
				{
					randDisplace.y = -UnityEngine.Random.Range(0.1f,0.8f);
				}
				randArah--;
			}
			getTimer = Time.realtimeSinceStartup;
			urutDizzy = 70;
			break;
		case 70:
			// Lerp with t = 0.8 × deltaTime moves a small fraction each frame, about 1.3% at 60
			// frames per second. After one real-time second the loop returns to 60 to pick a new
			// target.
			dizzyEffect.displace = UnityEngine.Vector2.Lerp(dizzyEffect.displace, randDisplace, 0.8f*Time.deltaTime);
			if(Time.realtimeSinceStartup-getTimer >= 1)
			{
				urutDizzy = 60;
			}
			break;
		}
	}
}
