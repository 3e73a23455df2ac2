using UnityEngine;
using System.Collections;

public class MovieSubtitle : MonoBehaviour {
	
	public SpriteText[] subtitle;
	
	protected string subName=string.Empty;
	/// <summary>
	/// Subtitle rows are keyed "Text1", "Text2" and so on, so counting starts at 1. indexSub is
	/// reset in Start and for each new subtitle set.
	/// </summary>
	protected int indexSub=1;

	// Use this for initialization
	void Start () {
		indexSub=1;
	}
	
	public void SetAndShowSubtitle(string name)
	{
		subName = name;
		// A new set starts at its first row and replaces the chain of the one before.
		indexSub = 1;
		StopCoroutine("CheckingSubtitle");
		TextSubtitle.LoadSubtitle(subName);
		ShowSubtitle();
	}
	
	void ShowSubtitle()
	{
		ShowSubtitleVisible();
		StartCoroutine("CheckingSubtitle");
	}
	
	void ShowSubtitleVisible()
	{
		// In a row, column 1 holds the speaker, column 2 the seconds to show it and column 3 the
		// text key. "Jess" lines go to subtitle[0] and all others go to subtitle[1].
		if(TextSubtitle.GetText("Text"+indexSub.ToString(),1)=="Jess")
		{
			// If a row has an empty text key, that speaker's line fades out instead of showing.
			if(TextSubtitle.GetText("Text"+indexSub.ToString(),3)!=string.Empty)
			{
				subtitle[0].Text = TextManager.GetText(TextSubtitle.GetText("Text"+indexSub.ToString(),3), true);
				FadeText.Do(subtitle[0], EZAnimation.ANIM_MODE.By , new Color(1, 1, 1, 0.0f), new Color(1, 1, 1, 1f), EZAnimation.linear, 0.5f, 0f, null, null);
			}
			else
				FadeText.Do(subtitle[0], EZAnimation.ANIM_MODE.To , new Color(1, 1, 1, 0.0f), EZAnimation.linear, 0.5f, 0f, null, null);
			
			FadeText.Do(subtitle[1], EZAnimation.ANIM_MODE.To , new Color(1, 1, 1, 0.0f), EZAnimation.linear, 0.5f, 0f, null, null);

		}
		else
		{
			if(TextSubtitle.GetText("Text"+indexSub.ToString(),3)!=string.Empty)
			{
				subtitle[1].Text = TextManager.GetText(TextSubtitle.GetText("Text"+indexSub.ToString(),3), true);
				FadeText.Do(subtitle[1], EZAnimation.ANIM_MODE.By , new Color(1, 1, 1, 0.0f), new Color(1, 1, 1, 1f), EZAnimation.linear, 0.5f, 0f, null, null);
			}
			else
				FadeText.Do(subtitle[1], EZAnimation.ANIM_MODE.To , new Color(1, 1, 1, 0.0f), EZAnimation.linear, 0.5f, 0f, null, null);
				
			FadeText.Do(subtitle[0], EZAnimation.ANIM_MODE.To , new Color(1, 1, 1, 0.0f), EZAnimation.linear, 0.5f, 0f, null, null);
		}
	}
	
	IEnumerator CheckingSubtitle()
	{
		// The duration must be a whole number. int.Parse throws on anything else.
		yield return new WaitForSeconds(int.Parse(TextSubtitle.GetText("Text"+indexSub.ToString(),2)));
		// The last row shown is GetCount()-1. With a count of 5, rows Text1 to Text4 are shown.
		if(indexSub<TextSubtitle.GetCount()-1)
		{
			indexSub++;
			ShowSubtitleVisible();
			// The coroutine is started by name, so StopCoroutine("CheckingSubtitle") can stop the
			// chain.
			StartCoroutine("CheckingSubtitle");
		}
		else
		{
			// After the last row, both speakers fade out.
			FadeText.Do(subtitle[0], EZAnimation.ANIM_MODE.To , new Color(1, 1, 1, 0.0f), EZAnimation.linear, 0.5f, 0f, null, null);
			FadeText.Do(subtitle[1], EZAnimation.ANIM_MODE.To , new Color(1, 1, 1, 0.0f), EZAnimation.linear, 0.5f, 0f, null, null);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
