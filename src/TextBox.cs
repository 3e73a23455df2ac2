using UnityEngine;

/// <summary>
/// The caption of the place under the mouse (an exit or a hidden-object spot): a bar with the text
/// of a TextManager key on one line.
/// </summary>
public class TextBox : MonoBehaviour {
	
	public UIButton bar;
	public SpriteText textShow;
	
	public void ShowTextBox(string key)
	{
		textShow.Text = TextManager.GetText(key);
		bar.Hide(false);
		textShow.Hide(false);
	}
	
	/// <summary>
	/// The parameter is passed straight to Hide, so true hides the caption.
	/// </summary>
	public void HideTextBox(bool hide)
	{
		bar.Hide(hide);
		textShow.Hide(hide);
	}
}
