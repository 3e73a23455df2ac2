/*
 * Shows a caption in one of two text fields on a panel. The panel is dismissed after 5 seconds, or
 * earlier by a click when the caption is skippable and its fade-in has finished. The dismissal
 * transition calls SetDisable, which hides the bar and both texts and sets isDone. The shorter
 * overloads pass false for the missing arguments.
 */
using UnityEngine;
using System.Collections;

public class StaticComment : MonoBehaviour
{
	public UIPanel panel;
	public UIButton bar1;
	public SpriteText textShow;
	public SpriteText textShow2;
	[HideInInspector]
	public bool canSkip;
	
	protected Camera mainCamera;
	protected bool showText;
	protected bool beginCount;
	protected bool canSkipText;
	[HideInInspector]
	public bool isDone = true;
	protected int charSize = -1;
	
	// Use this for initialization
	void Start () 
	{
		mainCamera = GameObject.Find("UI Camera").GetComponent<Camera>();
	}
	
	public void SetDisable(UIPanelBase panel, EZTransition transition)
	{
		HideStaticComment(true);	
	}
	
	public void ShowStaticComment(string text)
	{
		ShowStaticComment(text, false);	
	}
	
	public void ShowStaticComment(string text, bool other)
	{
		ShowStaticComment(text, other, false);	
	}
	
	public void ShowStaticComment(string text, bool other, bool canskip)
	{
		if(canskip)
			canSkipText = true;
		else
			canSkipText = false;
		
		text = TextManager.GetText(text, true);
		// Stops the previous caption's five-second timer, so each new caption gets its full time.
		StopAllCoroutines();
		showText = true;
		bar1.Hide(false);
		
		if(!other)
		{
			textShow.Text = text;
			textShow.Hide(false);
		}
		else
		{
			textShow2.Text = text;
			textShow2.Hide(false);
		}

		isDone = false;
		// A click counts only once this caption's own fade in has finished.
		canSkip = false;
		
        panel.AddTempTransitionDelegate(FadeInCompleted);
        panel.BringIn();
		
		StartCoroutine(HowLongTextShow());
		
		beginCount = true;
	}
	
	void FadeInCompleted(UIPanelBase panel, EZTransition transition)
	{
		canSkip = true;
	}
	
	IEnumerator HowLongTextShow()
	{
		// Uses scaled time, so a paused game (timeScale 0) holds the caption on screen.
		yield return new WaitForSeconds(5);
		panel.AddTempTransitionDelegate(SetDisable);
		panel.Dismiss();
	}
	
	public void FadeTextBox()
	{
		showText = false;
		
		panel.AddTempTransitionDelegate(SetDisable);
		panel.Dismiss();
	}
	
	public void HideStaticComment(bool hide)
	{
		// With bar1 null nothing is hidden and isDone keeps its value.
		if(bar1 != null)
		{
			isDone = true;   
			bar1.Hide(hide);
			textShow.Hide(hide);
			textShow2.Hide(hide);
			showText = false;
		}
	}
	
    void LateUpdate () 
	{            
		if(showText)
		{
			if (canSkipText && !isDone)
			{
				if(Input.GetMouseButtonDown(0) && canSkip)
				{
					canSkip = false;
			        FadeTextBox();
				}
			}
		}
		else
		{
			// Once the text is no longer shown, any running timer is stopped a single time.
			if(beginCount)
			{
				StopAllCoroutines();
				beginCount = false;
			}
		}
    }
}
