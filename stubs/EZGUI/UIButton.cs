// Stand-in for EZ GUI's buttons: UIButton with its control states, UIActionBtn and UIBtnChangePanel.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	[SerializeField] protected CONTROL_STATE m_ctrlState;

	public CONTROL_STATE controlState
	{
		get { return m_ctrlState; }
	}

	// Enabling puts the button in NORMAL, disabling in DISABLED.
	public override bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			m_controlIsEnabled = value;
			SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED);
		}
	}

	public void SetControlState(CONTROL_STATE s)
	{
		SetControlState(s, false);
	}

	// Any state but DISABLED enables the button.
	public virtual void SetControlState(CONTROL_STATE s, bool suppressTransition)
	{
		m_ctrlState = s;
		m_controlIsEnabled = s != CONTROL_STATE.DISABLED;
	}

	// The input delegate sees the event first and may change it; the state follows the pointer,
	// and the event named by whenToInvoke (a TAP by default) clicks the button.
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (!PassInput(ref ptr))
			return;
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.MOVE:
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				SetControlState(CONTROL_STATE.OVER);
				break;
			case POINTER_INFO.INPUT_EVENT.PRESS:
			case POINTER_INFO.INPUT_EVENT.DRAG:
				SetControlState(CONTROL_STATE.ACTIVE);
				break;
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				SetControlState(CONTROL_STATE.NORMAL);
				break;
		}
		if (ptr.evt == whenToInvoke)
			InvokeClick();
	}
}

public class UIActionBtn : UIButton
{
}

// A button that, when clicked, changes the panel its UIPanelManager shows.
public class UIBtnChangePanel : UIButton
{
	public enum ChangeType { BringIn, Dismiss, Forward, Back }

	public UIPanelManager panelManager;
	public string panel;
	public ChangeType changeType;

	public override void OnInput(ref POINTER_INFO ptr)
	{
		base.OnInput(ref ptr);
		if (ptr.evt != whenToInvoke || panelManager == null || !m_controlIsEnabled || IsHidden() || UIManager.instance.InputBlocked)
			return;
		switch (changeType)
		{
			case ChangeType.BringIn: panelManager.BringIn(panel); break;
			case ChangeType.Dismiss: panelManager.Dismiss(panel); break;
			case ChangeType.Forward: panelManager.MoveForward(); break;
			case ChangeType.Back: panelManager.MoveBack(); break;
		}
	}
}
