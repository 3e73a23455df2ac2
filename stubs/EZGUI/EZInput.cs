// Stand-in for EZ GUI's input types: POINTER_INFO, the control interfaces and the input, value, commit and drag-drop delegate types.
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

// What the UIManager hands a control for one pointer event.
public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public Vector3 devicePos;
	public RaycastHit hitInfo;
}

public enum EZDragDropEvent { Begin, Update, DragEnter, DragExit, Cancelled, CancelDone, Dropped }

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
}

public interface IEZDragDrop
{
	object Data { get; set; }
	GameObject DropTarget { get; set; }
	bool DropHandled { get; set; }
	GameObject gameObject { get; }
	Transform transform { get; }
}

public interface IUIObject : IEZDragDrop
{
	string name { get; set; }
	void OnInput(ref POINTER_INFO ptr);
	void SetInputDelegate(EZInputDelegate del);
	void AddInputDelegate(EZInputDelegate del);
	void RemoveInputDelegate(EZInputDelegate del);
	void RemoveValueChangedDelegate(EZValueChangedDelegate del);
}

// A control that takes keyboard focus (UITextField); UIManager commits it on Return.
public interface IKeyFocusable
{
	string Content { get; }
	void Commit();
}

// An item of a UIScrollList.
public interface IUIListObject : IUIObject
{
	int Index { get; set; }
}
