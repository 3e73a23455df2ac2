/*
 * Runs a ten-second confirmation for the keep-aspect-ratio option. ShowConfirm hides every option
 * object, shows a screen-wide background with an OK button, and starts the countdown in state 100.
 * Pressing OK returns to state 0 and shows the options again. If the count reaches zero, Update
 * sets 1024x768 fullscreen, toggles the keep-aspect checkbox, clears the stored setting, and shows
 * a second notice whose OK restores the options.
 */
using UnityEngine;

public class ConfirmAspectRatio : MonoBehaviour 
{
	public SpriteText countDown;
	
	public UIButton bg;
	public UIButton okBtn;
	public UIButton bgReturn;
	public UIButton okReturnBtn;
	
	public Options prefabOptions;
	
	protected int sequence = 0;
	
	protected float time;
	
	private void Start()
	{
	}
	
	public void ShowConfirm()
	{
		this.bg.Hide(false);
		this.bg.GetComponent<BoxCollider>().enabled = true;
		// The collider is resized to 1024x768 so the background catches clicks across the whole
		// screen.
		this.bg.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 0);
		
		this.okBtn.Hide(false);
		this.okBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		
		this.countDown.Hide(false);
		
		this.okBtn.SetValueChangedDelegate(Confirm);
		
		countDown.Text = "10";
		
		time = Time.realtimeSinceStartup;
		
		for(int i = 0; i < prefabOptions.allOptionObject.Length; i++)
		{
			prefabOptions.allOptionObject[i].Hide(true);
		}
		
		sequence = 100;
	}

	private void Confirm(IUIObject obj)
	{
		this.bg.Hide(true);
		this.bg.GetComponent<BoxCollider>().enabled = false;
		this.okBtn.Hide(true);
		this.countDown.Hide(true);
		
		sequence = 0;
		
		for(int i = 0; i < prefabOptions.allOptionObject.Length; i++)
		{
			prefabOptions.allOptionObject[i].Hide(false);
		}
	}
	
	private void ConfirmReturn(IUIObject obj)
	{
		this.bgReturn.Hide(true);
		this.bgReturn.GetComponent<BoxCollider>().enabled = false;
		this.okReturnBtn.Hide(true);
		
		for(int i = 0; i < prefabOptions.allOptionObject.Length; i++)
		{
			prefabOptions.allOptionObject[i].Hide(false);
		}
	}
	
	private void Update()
	{
		switch(this.sequence)
		{
		case 0:
			
			break;
		case 100:
			
			// The count is kept only in the label text. Each full second of real time it is
			// parsed, lowered by one and written back, so 10 reaches 0 after about ten seconds
			// even when timeScale is 0.
			if(int.Parse(countDown.Text) > 0)
			{
				if(Time.realtimeSinceStartup - time >= 1)
				{
					time = Time.realtimeSinceStartup;
					countDown.Text = (int.Parse(countDown.text) - 1).ToString();
				}
			}
			else
			{
				sequence = 0;
				
				Screen.SetResolution(1024, 768, true);
				
				prefabOptions.keepAspectRatio.ToggleState();
				
				this.bg.Hide(true);
				this.bg.GetComponent<BoxCollider>().enabled = false;
				this.okBtn.Hide(true);
				this.countDown.Hide(true);
				
				this.bgReturn.Hide(false);
				this.bgReturn.GetComponent<BoxCollider>().enabled = true;
				this.bgReturn.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 0);
				this.okReturnBtn.Hide(false);
				this.okReturnBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				
				this.okReturnBtn.SetValueChangedDelegate(ConfirmReturn);
				
				_SettingSaveLoad.SettingData().keepAspectRatio = false;
			}
			
			break;
		case 120:
			
			break;
		}
	}
}
