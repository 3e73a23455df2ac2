/*
 * Shows a localized text box that follows the mouse. ShowComment sets the text, sizes a one-line
 * or two-line background bar with its close button, and brings the panel in. While the text is
 * shown, OnGUI calls MoveComment on each GUI event, and stopPosX and stopPosY pin the panel at the
 * right and bottom edges. After two seconds, or on FadeTextBox, the panel is dismissed and
 * SetDisable hides every piece. Start needs a GameObject named "UI Camera".
 */
using UnityEngine;
using System.Collections;

public class Comment : MonoBehaviour 
{
	public UIPanel panel;
	
	public UIProgressBar bar1;
	public UIProgressBar bar2;
	public UIButton closeBar1;
	public UIButton closeBar2;
	public Typewriter textHolder;
	public SpriteText textShow;
	
	protected float barValue;
	
	protected Vector3 mousePos;
	
	protected Camera mainCamera;
	
	protected float stopPosX;
	protected float stopPosY;
	
	protected bool showText;
	
	protected bool beginCount;
	
	protected int charSize = -1;
	
	private void Start()
	{
		mainCamera = GameObject.Find("UI Camera").GetComponent<Camera>();
	}
	
	public void SetDisable(UIPanelBase panel, EZTransition transition)
	{
		HideComment(true);
	}
	
	private void OnDestroy()
	{
		panel = null;
		
		bar1 = null;
		
		bar2 = null;
		
		closeBar1 = null;
		
		closeBar2 = null;
		
		textHolder = null;
		
		textShow = null;
	}
	
	public void ShowComment(string text)
	{
		if(!showText)
		{
			text = TextManager.GetText(text, true);
		
			showText = true;
			textShow.Text = text;
			
			// The bar value is the text width as a fraction of bar1's width, plus 0.05 of padding
			// added below: text width 190 on a 200-wide bar gives 0.95 + 0.05 = 1.0.
			barValue = textShow.TotalWidth / bar1.width;
			
			// Multi-line text uses bar2 and closeBar2, and one line uses bar1 and closeBar1. The
			// close button sits 2.5 + 16 units past the end of the text.
			if(textShow.GetDisplayLineCount() > 1)
			{
				bar2.Value = barValue + 0.05f;
				bar2.Hide(false);
				closeBar2.transform.position = new Vector3(bar2.transform.position.x + 2.5f + textShow.TotalWidth + 16.0f, bar2.transform.position.y, closeBar2.transform.position.z);
				closeBar2.Hide(false);
			}
			else
			{
				bar1.Value = barValue + 0.05f;
				bar1.Hide(false);
				closeBar1.transform.position = new Vector3(bar1.transform.position.x + 2.5f + textShow.TotalWidth + 16.0f, bar1.transform.position.y, closeBar1.transform.position.z);
				closeBar1.Hide(false);
			}
			
			textShow.text = text;
			textShow.Hide(false);
			
			MoveComment();
			
			panel.BringIn();
			
			// ShowComment does nothing while showText is true, so each shown comment starts one
			// timer.
			StartCoroutine(HowLongTextShow());
			
			beginCount = true;
		}
	}
	
	private IEnumerator HowLongTextShow()
	{
		yield return new WaitForSeconds(2.0f);
		
		// The delegate is temporary, so SetDisable runs only when this dismissal's transition
		// ends.
		panel.AddTempTransitionDelegate(SetDisable);
		panel.Dismiss();
	}
	
	public void FadeTextBox()
	{
		showText = false;
		
		panel.AddTempTransitionDelegate(SetDisable);
		panel.Dismiss();
	}
	
	public void HideComment(bool hide)
	{
		bar1.Hide(hide);
		bar2.Hide(hide);
		closeBar1.Hide(hide);
		closeBar2.Hide(hide);
		textShow.Hide(hide);
		
		showText = false;
	}
	
	private void MoveComment()
	{
		mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
		
		/// right side check
		if((textShow.GetDisplayLineCount() == 1 ? closeBar1.transform.position.x : closeBar2.transform.position.x) > 500)
		{
			panel.transform.position = new Vector3(500 - textShow.TotalWidth - 20, mousePos.y - 30, panel.transform.position.z);
			
			stopPosX = panel.transform.position.x;
		}
		/// down side check
		else if((textShow.GetDisplayLineCount() == 1 ? closeBar1.transform.position.y : closeBar2.transform.position.y) < -380)
		{
			panel.transform.position = new Vector3(mousePos.x + 20, -(380 - (35 * textShow.GetDisplayLineCount())), panel.transform.position.z);
			
			stopPosY = panel.transform.position.y;
		}
		else
		{
			/// left side check
			if(stopPosX != 0)
			{
				// A nonzero stopPosX or stopPosY means the panel is pinned. It is freed only after
				// the mouse moves left of the bar's start, or above y -300.
				if(mousePos.x < (textShow.GetDisplayLineCount() == 1 ? bar1.transform.position.x : bar2.transform.position.x))
				{
					panel.transform.position = new Vector3(mousePos.x, mousePos.y - 30, panel.transform.position.z);
					
					stopPosX = 0;
				}
				else
				{
					panel.transform.position = new Vector3(panel.transform.position.x, mousePos.y - 30, panel.transform.position.z);
				}
			}
			
			/// up side check
			if(stopPosY != 0)
			{
				if(mousePos.y > -300)
				{
					panel.transform.position = new Vector3(mousePos.x, mousePos.y - 30, panel.transform.position.z);
					
					stopPosY = 0;
				}
				else
				{
					panel.transform.position = new Vector3(mousePos.x, panel.transform.position.y, panel.transform.position.z);
				}
			}
			
			/// when true can move both vertical and horizon
			if(stopPosX == 0 && stopPosY == 0)
			{
				panel.transform.position = new Vector3(mousePos.x, mousePos.y - 30, panel.transform.position.z);
			}
		}
	}
	
	private void OnGUI()
	{
		if(showText)
		{
			MoveComment();
		}
		else
		{
			if(beginCount)
			{
				// Once the text is hidden, any HowLongTextShow still waiting is stopped.
				// beginCount makes this happen once per comment.
				StopAllCoroutines();
				beginCount = false;
			}
		}
	}
}
