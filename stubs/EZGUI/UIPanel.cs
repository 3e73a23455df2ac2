// Stand-in for EZ GUI's panels: UIPanelBase, UIPanel, EZTransition and UIPanelManager.
using System.Collections.Generic;
using UnityEngine;

// One of a panel's transitions, named as in EZ GUI ("Bring In Forward", "Dismiss Forward", ...).
public class EZTransition
{
	public string name;

	public EZTransition(string n)
	{
		name = n;
	}
}

// A panel brings in (shows) or dismisses (hides) the controls under it. A transition ends on the
// frame after it starts: a dismissed panel's controls are then hidden, and the temporary transition
// delegates are called once.
public abstract class UIPanelBase : MonoBehaviour
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	protected static readonly string[] transitionNames = { "Bring In Forward", "Bring In Back", "Dismiss Forward", "Dismiss Back" };

	// Order of the panel in its UIPanelManager.
	public int index;
	// The panel's Translate transitions, as set in the inspector: with translate on, a finished
	// bring-in leaves the panel at the local position bringInPosition, a finished dismiss at
	// dismissPosition.
	public bool translate;
	public Vector3 bringInPosition;
	public Vector3 dismissPosition;
	protected EZTransition prevTransition;
	protected UIPanelManager.SHOW_MODE prevMode;
	protected int transitionFrame;
	protected TransitionCompleteDelegate tempTransCompleteDel;
	protected List<Object> hiddenByPanel = new List<Object>();
	protected List<GameObject> removed = new List<GameObject>();

	public bool IsTransitioning
	{
		get { return prevTransition != null; }
	}

	public virtual void BringIn()
	{
		StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}

	public virtual void Dismiss()
	{
		StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
	}

	public void StartTransition(string transName)
	{
		int i = System.Array.IndexOf(transitionNames, transName);
		if (i >= 0)
			StartTransition((UIPanelManager.SHOW_MODE)i);
	}

	// A transition started while another runs replaces it.
	public virtual void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		prevMode = mode;
		prevTransition = new EZTransition(transitionNames[(int)mode]);
		transitionFrame = Time.frameCount;
		if (mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack)
			ShowControls(true);
		EZAnimator.AddTransition(this);
	}

	// Called by EZAnimator each frame; false once the transition has ended.
	public bool StepTransition()
	{
		if (prevTransition == null)
			return false;
		if (transitionFrame == Time.frameCount)
			return true;
		EZTransition trans = prevTransition;
		prevTransition = null;
		bool dismissed = prevMode == UIPanelManager.SHOW_MODE.DismissForward || prevMode == UIPanelManager.SHOW_MODE.DismissBack;
		if (dismissed)
			ShowControls(false);
		if (translate)
			transform.localPosition = dismissed ? dismissPosition : bringInPosition;
		TransitionCompleteDelegate temp = tempTransCompleteDel;
		tempTransCompleteDel = null;
		if (temp != null)
			temp(this, trans);
		return prevTransition != null;
	}

	// Dismissing hides the visible sprites and texts under the panel; bringing in shows those again,
	// except those a script has hidden or shown in between.
	protected void ShowControls(bool show)
	{
		if (show)
		{
			foreach (Object o in hiddenByPanel)
			{
				if (o == null)
					continue;
				if (o is SpriteRoot)
				{
					if (((SpriteRoot)o).hiddenBy == this)
						((SpriteRoot)o).Hide(false);
				}
				else if (((SpriteText)o).hiddenBy == this)
					((SpriteText)o).Hide(false);
			}
			hiddenByPanel.Clear();
			return;
		}
		foreach (SpriteRoot s in GetComponentsInChildren<SpriteRoot>())
			if (!s.IsHidden() && !IsRemoved(s.transform))
			{
				s.Hide(true);
				s.hiddenBy = this;
				hiddenByPanel.Add(s);
			}
		foreach (SpriteText t in GetComponentsInChildren<SpriteText>())
			if (!t.IsHidden() && !IsRemoved(t.transform))
			{
				t.Hide(true);
				t.hiddenBy = this;
				hiddenByPanel.Add(t);
			}
	}

	bool IsRemoved(Transform t)
	{
		for (; t != null && t != transform; t = t.parent)
			if (removed.Contains(t.gameObject))
				return true;
		return false;
	}

	// Called once, when the next transition ends.
	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempTransCompleteDel += del;
	}

	// Puts the object under the panel, keeping its world position.
	public void MakeChild(GameObject go)
	{
		removed.Remove(go);
		go.transform.parent = transform;
	}

	// The object no longer belongs to the panel (it stays where it is in the hierarchy).
	public void RemoveChild(GameObject go)
	{
		if (!removed.Contains(go))
			removed.Add(go);
	}
}

public class UIPanel : UIPanelBase
{
}

// Shows one of the panels under it at a time. MoveForward goes to the next panel by index;
// MoveBack returns to the panel shown before (or, with no history, the previous one by index).
public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }

	protected UIPanelBase curPanel;
	protected List<UIPanelBase> breadcrumbs = new List<UIPanelBase>();

	public UIPanelBase CurrentPanel
	{
		get { return curPanel; }
	}

	// The panels under the manager, ordered by index.
	protected List<UIPanelBase> Panels()
	{
		List<UIPanelBase> panels = new List<UIPanelBase>();
		foreach (UIPanelBase p in GetComponentsInChildren<UIPanelBase>())
			if (p.transform.parent == transform)
				panels.Add(p);
		for (int i = 1; i < panels.Count; i++)
			for (int j = i; j > 0 && panels[j].index < panels[j - 1].index; j--)
			{
				UIPanelBase t = panels[j];
				panels[j] = panels[j - 1];
				panels[j - 1] = t;
			}
		return panels;
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanelBase p in Panels())
			if (p.name == panelName)
			{
				BringIn(p);
				return;
			}
	}

	public void BringIn(UIPanelBase panel)
	{
		BringIn(panel, SHOW_MODE.BringInForward);
		breadcrumbs.Add(panel);
	}

	public void Dismiss(string panelName)
	{
		foreach (UIPanelBase p in Panels())
			if (p.name == panelName)
			{
				p.StartTransition(SHOW_MODE.DismissForward);
				if (p == curPanel)
					curPanel = null;
			}
	}

	protected void BringIn(UIPanelBase panel, SHOW_MODE mode)
	{
		if (curPanel != null && curPanel != panel)
			curPanel.StartTransition(mode == SHOW_MODE.BringInForward ? SHOW_MODE.DismissForward : SHOW_MODE.DismissBack);
		curPanel = panel;
		panel.StartTransition(mode);
	}

	public bool MoveForward()
	{
		List<UIPanelBase> panels = Panels();
		int i = curPanel == null ? 0 : panels.IndexOf(curPanel) + 1;
		if (i >= panels.Count)
			return false;
		BringIn(panels[i]);
		return true;
	}

	public bool MoveBack()
	{
		UIPanelBase prev = null;
		if (breadcrumbs.Count > 1)
		{
			breadcrumbs.RemoveAt(breadcrumbs.Count - 1);
			prev = breadcrumbs[breadcrumbs.Count - 1];
		}
		else
		{
			List<UIPanelBase> panels = Panels();
			int i = panels.IndexOf(curPanel) - 1;
			if (curPanel == null || i < 0)
				return false;
			prev = panels[i];
			breadcrumbs.Clear();
			breadcrumbs.Add(prev);
		}
		BringIn(prev, SHOW_MODE.BringInBack);
		return true;
	}
}
