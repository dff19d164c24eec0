// Stand-in for EZ GUI's panels (UIPanelBase, UIPanel, UIBistateInteractivePanel) and UIPanelManager.
// A transition runs one frame: bringing in activates the panel, dismissing deactivates it when done;
// temporary transition delegates run once, when the next transition completes.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIPanelBase : MonoBehaviour
{
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	public int index;

	TransitionCompleteDelegate tempDelegates;
	EZTransition running;
	bool dismissing;

	public virtual void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		dismissing = mode == UIPanelManager.SHOW_MODE.DismissForward || mode == UIPanelManager.SHOW_MODE.DismissBack;
		running = new EZTransition(mode.ToString());
		if (!dismissing)
		{
			gameObject.SetActive(true);
		}
		if (!gameObject.activeInHierarchy)
		{
			CompleteTransition();
		}
	}

	public void BringIn()
	{
		StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}

	public void Dismiss()
	{
		StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
	}

	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempDelegates += del;
	}

	/// <summary>
	/// The transition completes on the first Update after it starts, whatever its length; EZ GUI
	/// plays a transition's animations over their set durations and completes it only when they
	/// end.
	/// </summary>
	protected virtual void Update()
	{
		CompleteTransition();
	}

	internal void CompleteTransition()
	{
		if (running == null)
		{
			return;
		}
		EZTransition t = running;
		running = null;
		if (dismissing)
		{
			gameObject.SetActive(false);
		}
		TransitionCompleteDelegate d = tempDelegates;
		tempDelegates = null;
		if (d != null)
		{
			d(this, t);
		}
	}
}

public class UIPanel : UIPanelBase
{
}

/// <summary>A panel with two states, revealed and hidden.</summary>
public class UIBistateInteractivePanel : UIPanelBase
{
	public void Reveal()
	{
		BringIn();
	}

	public void Hide()
	{
		Dismiss();
	}
}

/// <summary>Shows one of its child panels at a time, chosen by the panels' index.</summary>
public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }

	List<UIPanelBase> panels;
	UIPanelBase current;

	public UIPanelBase CurrentPanel => current;

	List<UIPanelBase> Panels
	{
		get
		{
			if (panels == null)
			{
				panels = new List<UIPanelBase>();
				foreach (UIPanelBase p in GetComponentsInChildren<UIPanelBase>(true))
				{
					if (p.transform.parent == transform)
					{
						panels.Add(p);
					}
				}
				panels.Sort((a, b) => a.index.CompareTo(b.index));
			}
			return panels;
		}
	}

	UIPanelBase Find(int index)
	{
		return Panels.Find(p => p.index == index);
	}

	void Show(UIPanelBase panel, bool forward, bool immediate)
	{
		if (panel == null || panel == current)
		{
			return;
		}
		if (current != null)
		{
			current.StartTransition(forward ? SHOW_MODE.DismissForward : SHOW_MODE.DismissBack);
			if (immediate)
			{
				current.CompleteTransition();
			}
		}
		current = panel;
		panel.StartTransition(forward ? SHOW_MODE.BringInForward : SHOW_MODE.BringInBack);
		if (immediate)
		{
			panel.CompleteTransition();
		}
	}

	public void BringIn(int index)
	{
		Show(Find(index), true, false);
	}

	public void BringInImmediate(int index)
	{
		Show(Find(index), true, true);
	}

	public void BringInImmediate(UIPanelBase panel)
	{
		Show(panel, true, true);
	}

	public void MoveForward()
	{
		int i = current == null ? -1 : Panels.IndexOf(current);
		if (i + 1 < Panels.Count)
		{
			Show(Panels[i + 1], true, false);
		}
	}

	public void MoveBack()
	{
		int i = current == null ? Panels.Count : Panels.IndexOf(current);
		if (i > 0)
		{
			Show(Panels[i - 1], false, false);
		}
	}
}
