using UnityEngine;

/// <summary>
/// The name label of the inventory item under the mouse: a bar with the item's name (the
/// TextManager text of its GameObject name "item_xxx"), placed above the item. FadeLabelText fades
/// it out over 0.3 s and then hides it.
/// </summary>
public class LabelItem : MonoBehaviour {
	
	public UIButton bar;
	public SpriteText textShow;
	protected float offsetY = 60f;
	
	protected EZAnimation fadeBar;
	protected EZAnimation fadeText;
	
	public void ShowLabelItem(string itemName, IUIObject obj)
	{
		StopFade();
		textShow.Text = TextManager.GetText(itemName, false);
		bar.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y + offsetY, bar.transform.position.z);
		textShow.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y + offsetY, textShow.transform.position.z);
		bar.SetColor(new Color(1f, 1f, 1f, 1f));
		textShow.SetColor(new Color(1f, 1f, 1f, 1f));
		bar.Hide(false);
		textShow.Hide(false);
	}
	
	/// <summary>
	/// The parameter is passed straight to Hide, so true hides the label.
	/// </summary>
	public void HideLabelItem(bool hide)
	{
		StopFade();
		bar.Hide(hide);
		textShow.Hide(hide);
	}
	
	public void FadeLabelText()
	{
		StopFade();
		fadeBar = FadeSprite.Do(bar, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f), EZAnimation.linear, 0.3f, 0f, null, null);
		fadeText = FadeText.Do(textShow, EZAnimation.ANIM_MODE.To, new Color(1f, 1f, 1f, 0f), EZAnimation.linear, 0.3f, 0f, null, LabelFaded);
	}
	
	void LabelFaded(EZAnimation anim)
	{
		fadeBar = null;
		fadeText = null;
		HideLabelItem(true);
	}
	
	void StopFade()
	{
		if(fadeBar != null)
			fadeBar.Stop();
		if(fadeText != null)
			fadeText.Stop();
		fadeBar = null;
		fadeText = null;
	}
}
