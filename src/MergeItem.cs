using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The merge window of the inventory. UserInterface puts the clicked parts on the left and middle
/// places (frame = position in listItem - 1); a recipe of 3 parts shows the third one on final3.
/// The merge button shrinks the parts, final1..final2 (frame = position in listFinal - 1) scale up
/// in their places, and ScaleUpObject hands the merge on to UserInterface.GetItemMerge, which
/// gives the result named in listResult for the chosen recipe. Names are bare item names in lower
/// case ("item_" cut off); recipe i of itemMerge gives result i.
/// </summary>
public class MergeItem : MonoBehaviour {
	
	public UIButton background;
	public UIButton sfbtn_merge;
	public UIButton checkCancel;
	public UIButton checkItemDrop;
	public UIButtonMaxi leftSideItem;
	public UIButtonMaxi middleSideItem;
	public UIButtonMaxi final1;
	public UIButtonMaxi final2;
	public UIButtonMaxi final3;
	public UIButton result;
	
	public AudioSource sfxPopUpMerge;
	public AudioClip[] sfxPopUpMergeClip;
	
	public string listItem = "flashlight,batteries,brokenbucket,blacktape,glass_cutter,diamond,gardenshear,gloves,screwdriver,rubbergloves,wrench,rag,mousetrap,cheese";
	public string listFinal = "flashlight,batteries,brokenbucket,blacktape,glass_cutter,diamond,gardenshear,gloves,screwdriver,rubbergloves,wrench,rag,mousetrap,cheese";
	public List<string> itemMerge = new List<string>() {
		"flashlight,batteries", "brokenbucket,blacktape", "glass_cutter,diamond", "gardenshear,gloves",
		"screwdriver,rubbergloves", "wrench,rag", "mousetrap,cheese" };
	public string listResult = "flashlight_batteries_result,bucket_blacktape_result,glass_cutter_diamond_result,garden_shear_result,screwdriver_gloves_result,wrench_rag_result,mousetrapandcheese";
	
	[HideInInspector]
	public int idxMergeChoose;
	[HideInInspector]
	public int itemMergeCount;
	[HideInInspector]
	public string leftDataItem = string.Empty;
	[HideInInspector]
	public string middleDataItem = string.Empty;
	
	// Places of the parts: x of the left, middle and third place for 2 and for 3 parts.
	protected float[] placeX2 = { -70f, 40f };
	protected float[] placeX3 = { -100f, 0f, 100f };
	protected UIButtonMaxi[] parts;
	protected string[] partNames;
	
	void Awake()
	{
		// UserInterface renames parts to the item they hold when they go back to the inventory;
		// HideMergeItem gives the names back.
		parts = new UIButtonMaxi[] { leftSideItem, middleSideItem, final1, final2, final3 };
		partNames = new string[parts.Length];
		for(int i = 0; i < parts.Length; i++)
			partNames[i] = parts[i].name;
	}
	
	/// <summary>
	/// Opens the window with part left on the left place, or, when the left place is taken, puts
	/// part middle on the middle place and a third part (if any) on final3.
	/// </summary>
	public void ShowMergeItem(string left, string middle, string third)
	{
		itemMergeCount = third == string.Empty ? 2 : 3;
		float[] placeX = itemMergeCount == 2 ? placeX2 : placeX3;
		if(background.IsHidden())
		{
			background.Hide(false);
			checkCancel.Hide(false);
			checkItemDrop.Hide(false);
			sfxPopUpMerge.volume = _SettingSaveLoad.SettingData().sfxVolume;
			sfxPopUpMerge.PlayOneShot(sfxPopUpMergeClip[0]);
		}
		if(leftSideItem.IsHidden() && final1.IsHidden())
		{
			ShowPart(leftSideItem, Module.CheckItem(left, listItem) - 1, placeX[0]);
		}
		else
		{
			ShowPart(middleSideItem, Module.CheckItem(middle, listItem) - 1, placeX[1]);
			if(itemMergeCount == 3)
				ShowPart(final3, Module.CheckItem(third, listFinal) - 1, placeX[2]);
		}
	}
	
	void ShowPart(UIButtonMaxi part, int frame, float x)
	{
		part.transform.localPosition = new Vector3(x, 45f, -1f);
		part.transform.localScale = new Vector3(1f, 1f, 1f);
		part.gotoAndStop(frame);
		part.Hide(false);
		part.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void HideMergeItem()
	{
		background.Hide(true);
		sfbtn_merge.Hide(true);
		checkCancel.Hide(true);
		checkItemDrop.Hide(true);
		for(int i = 0; i < parts.Length; i++)
		{
			parts[i].Hide(true);
			parts[i].name = partNames[i];
			parts[i].transform.localScale = new Vector3(1f, 1f, 1f);
		}
		leftDataItem = string.Empty;
		middleDataItem = string.Empty;
	}
	
	/// <summary>
	/// A part that flew back to its place can be clicked again.
	/// </summary>
	public void EnableColliderItem()
	{
		for(int i = 0; i < parts.Length; i++)
			if(!parts[i].IsHidden())
				parts[i].GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// End of the shrinking parts: the final sprites scale up in their places over 0.5 s, then the
	/// merge is done.
	/// </summary>
	public void ScaleUpObject(EZAnimation anim)
	{
		leftSideItem.Hide(true);
		middleSideItem.Hide(true);
		ScaleUpFinal(final1, leftSideItem, null);
		ScaleUpFinal(final2, middleSideItem, MergeFinished);
	}
	
	void ScaleUpFinal(UIButtonMaxi final, UIButtonMaxi place, EZAnimation.CompletionDelegate del)
	{
		final.transform.localPosition = new Vector3(place.transform.localPosition.x, 45f, -1f);
		final.transform.localScale = new Vector3(0f, 0f, 1f);
		final.Hide(false);
		AnimateScale.Do(final.gameObject, EZAnimation.ANIM_MODE.To, new Vector3(1f, 1f, 1f), EZAnimation.linear, 0.5f, 0f, null, del);
	}
	
	void MergeFinished(EZAnimation anim)
	{
		UIManager.instance.UnlockInput();
		result.name = Module.GetItemPos(listResult, idxMergeChoose + 1);
		GameObject.Find("InterfaceController").GetComponent<UserInterface>().GetItemMerge(itemMergeCount);
	}
}
