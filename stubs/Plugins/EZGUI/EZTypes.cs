// Stand-in for EZ GUI (Above and Beyond Software): pointer info, delegates, interfaces and transitions its controls share.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, TAP, DRAG, RELEASE, RELEASE_OFF }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public enum EZDragDropEvent { Dropped }

public struct EZDragDropParams
{
	public EZDragDropEvent evt;
	public IUIObject dragObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZDragDropDelegate(EZDragDropParams parms);
public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public interface IUIObject
{
	string name { get; }
	Transform transform { get; }
	GameObject gameObject { get; }
	bool DropHandled { get; set; }
	void AddInputDelegate(EZInputDelegate del);
	void RemoveInputDelegate(EZInputDelegate del);
}

public interface IUIListObject
{
	int Index { get; set; }
	GameObject gameObject { get; }
}

public interface IKeyFocusable
{
	string Content { get; }
}

/// <summary>A panel transition; the stand-in's run one frame.</summary>
public class EZTransition
{
	public string name;

	public EZTransition(string name)
	{
		this.name = name;
	}
}
