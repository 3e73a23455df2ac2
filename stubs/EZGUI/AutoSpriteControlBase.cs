// Stand-in for EZ GUI's AutoSpriteControlBase: the sprite-based control with its input and value-changed delegates, data, text and hiding.
using System.Reflection;
using UnityEngine;

public abstract class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	public SpriteText spriteText;
	public object data;
	public bool isDraggable;
	// What a click runs, as set in the inspector: a method found by name on a script.
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public float delay;

	[SerializeField] protected bool m_controlIsEnabled = true;
	protected string m_text = "";
	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;
	protected GameObject dropTarget;
	protected bool dropHandled;
	[SerializeField] Vector3 savedColliderSize;

	public virtual bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set { m_controlIsEnabled = value; }
	}

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	public bool IsDraggable
	{
		get { return isDraggable; }
		set { isDraggable = value; }
	}

	public GameObject DropTarget
	{
		get { return dropTarget; }
		set { dropTarget = value; }
	}

	public bool DropHandled
	{
		get { return dropHandled; }
		set { dropHandled = value; }
	}

	public virtual string Text
	{
		get { return spriteText != null ? spriteText.Text : m_text; }
		set
		{
			m_text = value;
			if (spriteText != null)
				spriteText.Text = value;
		}
	}

	// Hiding also hides the label and takes the control out of the way of the pointer: its
	// BoxCollider shrinks to nothing; showing it again restores the size. Its enabled flag is
	// left to the game.
	public override void Hide(bool tf)
	{
		bool wasHidden = m_hidden;
		base.Hide(tf);
		if (spriteText != null)
			spriteText.Hide(tf);
		BoxCollider col = GetComponent<BoxCollider>();
		if (col == null || tf == wasHidden)
			return;
		if (tf)
		{
			savedColliderSize = col.size;
			col.size = Vector3.zero;
		}
		else if (col.size == Vector3.zero)
			col.size = savedColliderSize;
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del)
	{
		inputDelegate -= del;
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate = del;
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	public void RemoveValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate -= del;
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		PassInput(ref ptr);
	}

	// The UIManager drops every pointer event while input is blocked or locked; a disabled or
	// hidden control takes none. Otherwise the input delegate sees the event (and may change it)
	// and the control goes on to handle it.
	protected bool PassInput(ref POINTER_INFO ptr)
	{
		if (UIManager.instance.InputBlocked)
			return false;
		if (ptr.targetObj == null)
			ptr.targetObj = this;
		if (!m_controlIsEnabled || IsHidden())
			return false;
		if (inputDelegate != null)
			inputDelegate(ref ptr);
		return true;
	}

	// What a click does: the value-changed delegate, then methodToInvoke.
	protected void InvokeClick()
	{
		if (changeDelegate != null)
			changeDelegate(this);
		InvokeMethod();
	}

	protected void InvokeMethod()
	{
		InvokeByName(scriptWithMethodToInvoke, methodToInvoke, delay);
	}

	// Runs a method of a script found by name, at once or (through Invoke) after delay seconds.
	public static void InvokeByName(MonoBehaviour script, string method, float delay)
	{
		if (script == null || string.IsNullOrEmpty(method))
			return;
		if (delay > 0)
		{
			script.Invoke(method, delay);
			return;
		}
		for (System.Type t = script.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null)
			{
				((System.Action)System.Delegate.CreateDelegate(typeof(System.Action), script, m))();
				return;
			}
		}
	}
}
