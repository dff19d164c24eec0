// Stand-in for EZ GUI's controls: buttons and radio buttons that call a method by name, toggles, tabs, progress bars, sliders, text fields.
// Pointer input reaches a control through OnInput (the stand-in engine has no touch input to raycast).
using System.Collections.Generic;
using UnityEngine;

public abstract class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public SpriteText spriteText;
	public bool controlIsEnabled = true;

	[SerializeField]
	protected string text = "";

	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;
	protected EZDragDropDelegate dragDropDelegate;
	bool dragged;

	public bool DropHandled { get; set; }

	protected override void Awake()
	{
		base.Awake();
		if (spriteText == null)
		{
			spriteText = GetComponentInChildren<SpriteText>();
		}
		if (spriteText != null && text != "")
		{
			spriteText.Text = text;
		}
	}

	public virtual string Text
	{
		get { return spriteText != null ? spriteText.Text : text; }
		set
		{
			text = value;
			if (spriteText != null)
			{
				spriteText.Text = value;
			}
		}
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		if (spriteText != null)
		{
			spriteText.Hide(tf);
		}
	}

	public virtual void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }

	public virtual void RemoveInputDelegate(EZInputDelegate del) { inputDelegate -= del; }

	public virtual void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }

	public virtual void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }

	public virtual void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }

	public void AddDragDropDelegate(EZDragDropDelegate del) { dragDropDelegate += del; }

	public void RemoveDragDropDelegate(EZDragDropDelegate del) { dragDropDelegate -= del; }

	/// <summary>A pointer event on this control: the control reacts, then its input delegates run; a release after a drag is a drop.</summary>
	public void OnInput(POINTER_INFO ptr)
	{
		if (!controlIsEnabled)
		{
			return;
		}
		ptr.targetObj = this;
		OnPointer(ptr);
		if (inputDelegate != null)
		{
			inputDelegate(ref ptr);
		}
		// Once the control has had it, the hit counts for the rest of the frame.
		UIManager.PointerHit();
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			dragged = false;
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			dragged = true;
		}
		else if (dragged && (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF))
		{
			dragged = false;
			DropHandled = false;
			if (dragDropDelegate != null)
			{
				dragDropDelegate(new EZDragDropParams { evt = EZDragDropEvent.Dropped, dragObj = this });
			}
		}
	}

	protected virtual void OnPointer(POINTER_INFO ptr) { }

	protected void ValueChanged()
	{
		if (changeDelegate != null)
		{
			changeDelegate(this);
		}
	}
}

/// <summary>A control that calls a method by name on a script when it gets the chosen pointer event.</summary>
public abstract class InvokingControl : AutoSpriteControlBase
{
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	protected bool InvokeOn(POINTER_INFO ptr)
	{
		if (ptr.evt != whenToInvoke)
		{
			return false;
		}
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0f);
		}
		return true;
	}
}

public class UIButton : InvokingControl
{
	protected override void OnPointer(POINTER_INFO ptr)
	{
		if (InvokeOn(ptr))
		{
			ValueChanged();
		}
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	/// <summary>The last state is the disabled look; a tap steps through the others.</summary>
	public string[] states = { "Normal", "Active", "Disabled" };

	int stateNum;

	public int StateNum => stateNum;

	public string StateName => stateNum < states.Length ? states[stateNum] : "";

	public void SetToggleState(int s)
	{
		if (s >= 0 && s < states.Length)
		{
			stateNum = s;
		}
	}

	public void SetToggleState(string name)
	{
		SetToggleState(System.Array.IndexOf(states, name));
	}

	protected override void OnPointer(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			stateNum = (stateNum + 1) % Mathf.Max(1, states.Length - 1);
			ValueChanged();
		}
	}
}

public class UIRadioBtn : InvokingControl
{
	static readonly List<UIRadioBtn> all = new List<UIRadioBtn>();

	public int radioGroup;

	bool value;

	/// <summary>Setting true clears the other buttons of the same radioGroup.</summary>
	public bool Value
	{
		get { return value; }
		set
		{
			if (this.value == value)
			{
				return;
			}
			this.value = value;
			all.RemoveAll(b => b == null);
			if (!all.Contains(this))
			{
				all.Add(this);
			}
			if (value)
			{
				foreach (UIRadioBtn b in all.ToArray())
				{
					if (b != this && b.radioGroup == radioGroup)
					{
						b.Value = false;
					}
				}
			}
			ValueChanged();
		}
	}

	protected override void OnPointer(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Value = true;
		}
		InvokeOn(ptr);
	}
}

public class UIPanelTab : UIRadioBtn
{
}

public class UIProgressBar : AutoSpriteControlBase
{
	float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;

	float value;

	public override void Start()
	{
		base.Start();
		Value = defaultValue;
	}

	public float Value
	{
		get { return value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v != this.value)
			{
				this.value = v;
				ValueChanged();
			}
		}
	}
}

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	public delegate string ValidationDelegate(UITextField field, string text, ref int insertionPoint);

	public int maxLength;

	ValidationDelegate validationDelegate;
	EZKeyboardCommitDelegate commitDelegate;

	public string Content => Text;

	public void AddValidationDelegate(ValidationDelegate del) { validationDelegate += del; }

	public void SetCommitDelegate(EZKeyboardCommitDelegate del) { commitDelegate = del; }

	/// <summary>Text typed on the keyboard: cut to maxLength, validated, shown; commit ends the entry.</summary>
	public void EnterText(string typed, bool commit)
	{
		if (maxLength > 0 && typed.Length > maxLength)
		{
			typed = typed.Substring(0, maxLength);
		}
		int insertionPoint = typed.Length;
		if (validationDelegate != null)
		{
			typed = validationDelegate(this, typed, ref insertionPoint);
		}
		Text = typed;
		ValueChanged();
		if (commit && commitDelegate != null)
		{
			commitDelegate(this);
		}
	}
}
