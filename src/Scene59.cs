/*
 * Runs a location between Scene 58 and Scene 60 that wobbles the main camera's CC_DoubleVision
 * effect. PreviousScene finds and enables the effect and starts urutDizzy at 50. LateUpdate steps
 * a state machine that picks a random displacement target, eases toward it for one real-time
 * second, and repeats. Either exit in LoadLevel sets urutDizzy to 0 and disables the effect before
 * loading the next scene.
 */
using System.Collections;
using System;
using UnityEngine;
using ex2D;

public class Scene59 : SceneBase
{
	protected CC_DoubleVision dizzyEffect;
	/// <summary>
	/// Wobble state: 0 is idle since no case matches, 50 starts, 60 chooses a target and 70 eases
	/// toward it.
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
		GlobalDefines.Instance.PREVIOUS_SCENE = "Scene 59";
		// dizzyEffect is set only here, and LoadLevel and the later LateUpdate states dereference
		// it, so this must run first.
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
		if(name == "Bottom Location")
		{
			GlobalDefines.Instance.CURSOR_STATUS = CursorStatus.down;
		}
		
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
		if(name == "Bottom Location")
		{
			// Both exits reset urutDizzy to 0, which makes LateUpdate idle, and disable the effect
			// before the level load.
			urutDizzy = 0;
			dizzyEffect.enabled = false;
			loadName = "Scene 58";
			Application.LoadLevel(loadName);
		}
		
		if(name == "Up Location")
		{
			urutDizzy = 0;
			dizzyEffect.enabled = false;
			loadName = "Scene 60";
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
			// Int Range excludes 3. A 0 leaves the target unchanged, 1 re-picks x only, and 2
			// re-picks x and y.
			randArah = UnityEngine.Random.Range(0,3);
			if(randArah > 0)
			{
				// Each re-picked axis gets a size from 0.1 to 0.8 with the sign opposite the
				// current displacement. For example, a displace.x of 0.3 yields a target x between
				// -0.8 and -0.1.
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
			// t = 0.8 × deltaTime, about 0.013 per frame at 60 fps, so the displacement only
			// partly closes on the target before the one-second timer sends the state back to 60.
			dizzyEffect.displace = UnityEngine.Vector2.Lerp(dizzyEffect.displace, randDisplace, 0.8f*Time.deltaTime);
			if(Time.realtimeSinceStartup-getTimer >= 1)
			{
				urutDizzy = 60;
			}
			break;
		}
	}
}
