/*
 * Plays a UI sound of the chosen category when targetEvent reaches a button. Start looks for a
 * UIButton on this object, then in its children, and tries a UIStateToggleBtn only when no
 * UIButton is found. The control it finds receives ButtonInputSound as an input delegate.
 */
using UnityEngine;

public class ButtonSoundHelper : MonoBehaviour
{

	private UIButton targetBtn;
	private UIStateToggleBtn targetToggleBtn;

	public UISoundCategory category;
	public POINTER_INFO.INPUT_EVENT targetEvent = POINTER_INFO.INPUT_EVENT.PRESS;


	void Start()
	{
		bool r = InitializeButton();
		if (!r)
		{
			r = InitializeToggleButton();
		}
	}

	void ButtonInputSound(ref POINTER_INFO ptr)
	{
		// No sound plays while Helpers.HasUITouched is true.
		if (Helpers.HasUITouched)
		{
			return;
		}
		if (ptr.evt == targetEvent)
		{
			if(UISoundAttributes.Instance){
				UISoundAttributes.Instance.PlaySound(category);
			}
		}

	}

	bool InitializeButton()
	{
		if (!targetBtn)
		{
			targetBtn = gameObject.GetComponent<UIButton>();
		}
		if (!targetBtn)
		{
			targetBtn = gameObject.GetComponentInChildren<UIButton>();
		}

		if (!!targetBtn)
		{
			targetBtn.AddInputDelegate(ButtonInputSound);
		}
		return targetBtn != null;
	}

	bool InitializeToggleButton()
	{
		if (!targetToggleBtn)
		{
			targetToggleBtn = gameObject.GetComponent<UIStateToggleBtn>();
		}
		if (!targetToggleBtn)
		{
			targetToggleBtn = gameObject.GetComponentInChildren<UIStateToggleBtn>();
		}
		if (!!targetToggleBtn)
		{
			targetToggleBtn.AddInputDelegate(ButtonInputSound);
		}
		return targetToggleBtn != null;
	}
}
