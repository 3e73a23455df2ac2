using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a story conversation from allDialog by name: each line shows the speaker's portrait
/// (the player for Self, the dialog's character for Other, on the dialog's side) on the frame of
/// its expression, and the line's text through TextManager. A click shows the next line; after the
/// last one the scene's SceneBase.DialogFinished runs. Other input is blocked meanwhile.
/// </summary>
public class Dialog : MonoBehaviour {
	
	public List<AllDialog> allDialog = new List<AllDialog>();
	public UIButton background;
	public SpriteText textShow;
	public UIButtonMaxi self;
	public UIButtonMaxi[] character;
	
	protected AllDialog current;
	protected int line;
	protected int startFrame;
	
	public void playDialog(string dialogName)
	{
		current = null;
		for(int i = 0; i < allDialog.Count; i++)
			if(allDialog[i].dialogName == dialogName)
				current = allDialog[i];
		if(current == null || current.conversation.Count == 0)
			return;
		UIManager.instance.blockInput = true;
		startFrame = Time.frameCount;
		background.Hide(false);
		textShow.Hide(false);
		line = 0;
		ShowLine();
	}
	
	void ShowLine()
	{
		Conversation talk = current.conversation[line];
		UIButtonMaxi other = character[(int)current.character];
		ShowPortrait(other, talk.characterTalk == CharacterTalk.Other, current.position == Position.Left, talk.expressionIdx);
		ShowPortrait(self, talk.characterTalk == CharacterTalk.Self, current.position != Position.Left, talk.expressionIdx);
		textShow.Text = TextManager.GetText(talk.text, true);
	}
	
	void ShowPortrait(UIButtonMaxi portrait, bool speaking, bool left, int expression)
	{
		portrait.Hide(!speaking);
		if(!speaking)
			return;
		Vector3 pos = portrait.transform.localPosition;
		portrait.transform.localPosition = new Vector3(left ? -Mathf.Abs(pos.x) : Mathf.Abs(pos.x), pos.y, pos.z);
		portrait.gotoAndStop(expression);
	}
	
	void Update()
	{
		if(current == null || startFrame == Time.frameCount || !Input.GetMouseButtonDown(0))
			return;
		line++;
		if(line < current.conversation.Count)
		{
			ShowLine();
			return;
		}
		current = null;
		background.Hide(true);
		textShow.Hide(true);
		self.Hide(true);
		for(int i = 0; i < character.Length; i++)
			character[i].Hide(true);
		UIManager.instance.blockInput = false;
		GameObject.Find("Controller").GetComponent<SceneBase>().DialogFinished();
	}
}
