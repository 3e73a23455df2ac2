// Stand-in for EZ GUI's other controls: UIStateToggleBtn, UISlider, UIProgressBar, UITextField, UIListItem and UIScrollList.
using System.Collections.Generic;
using UnityEngine;

// A named state of a UIStateToggleBtn.
[System.Serializable]
public class TextureAnim
{
	public string name;

	public TextureAnim(string n) { name = n; }
}

// A button that steps through its states on each click, before its method is invoked.
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public TextureAnim[] states = new TextureAnim[] { new TextureAnim("On"), new TextureAnim("Off") };
	protected int curStateIndex;

	public string StateName
	{
		get { return states[curStateIndex].name; }
	}

	// Moves to the next state, wrapping round, and returns its index.
	public int ToggleState()
	{
		curStateIndex = (curStateIndex + 1) % states.Length;
		return curStateIndex;
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (!PassInput(ref ptr))
			return;
		if (ptr.evt == whenToInvoke)
		{
			ToggleState();
			InvokeClick();
		}
	}
}

// A slider whose value runs from 0 to 1.
public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;
	protected float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

// A bar filled from 0 to 1.
public class UIProgressBar : AutoSpriteControlBase
{
	protected float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

// A text field that takes keyboard focus; committing (Return, through UIManager) calls the commit
// delegate and methodToInvoke.
public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	protected EZKeyboardCommitDelegate commitDelegate;

	public string Content
	{
		get { return Text; }
	}

	public void SetCommitDelegate(EZKeyboardCommitDelegate del)
	{
		commitDelegate = del;
	}

	public void Commit()
	{
		if (commitDelegate != null)
			commitDelegate(this);
		InvokeMethod();
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (PassInput(ref ptr) && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			UIManager.instance.FocusObject = this;
	}
}

// An item of a UIScrollList; clicking it selects it in its list.
public class UIListItem : UIButton, IUIListObject
{
	public UIScrollList list;
	protected int m_index;

	public int Index
	{
		get { return m_index; }
		set { m_index = value; }
	}

	public override void OnInput(ref POINTER_INFO ptr)
	{
		base.OnInput(ref ptr);
		if (ptr.evt == whenToInvoke && list != null && m_controlIsEnabled && !IsHidden() && !UIManager.instance.InputBlocked)
			list.DidSelect(this);
	}
}

// A list of items made from a prefab; selecting an item invokes methodToInvoke.
public class UIScrollList : MonoBehaviour
{
	public SpriteManager manager;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	protected List<IUIListObject> items = new List<IUIListObject>();
	protected IUIListObject selectedItem;

	public int Count
	{
		get { return items.Count; }
	}

	public IUIListObject SelectedItem
	{
		get { return selectedItem; }
	}

	public IUIListObject GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	// Clones the prefab (which carries a UIListItem), gives it the text and adds it at the end.
	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		UIListItem item = go.GetComponent<UIListItem>();
		if (item == null)
		{
			Debug.LogError("The list item prefab " + prefab.name + " has no UIListItem.");
			return null;
		}
		item.Text = text;
		item.Index = items.Count;
		item.list = this;
		go.transform.parent = transform;
		items.Add(item);
		return item;
	}

	public void ClearList(bool destroy)
	{
		foreach (IUIListObject item in items)
			if (destroy && item.gameObject != null)
				Destroy(item.gameObject);
		items.Clear();
		selectedItem = null;
	}

	public void SetSelectedItem(int index)
	{
		selectedItem = GetItem(index);
	}

	public void ScrollToItem(int index, float scrollTime)
	{
	}

	public void DidSelect(IUIListObject item)
	{
		SetSelectedItem(item.Index);
		AutoSpriteControlBase.InvokeByName(scriptWithMethodToInvoke, methodToInvoke, 0f);
	}
}
