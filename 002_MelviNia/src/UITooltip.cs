/*
 * Tooltip that places one of two panels at a target point and closes when its overlay is tapped or
 * dragged. Awake instantiates the overlay prefab as a child and hooks its input. IsVisible toggles
 * the GameObject and reports only real changes to OnVisibilityChanged.
 */
using System;
using UnityEngine;

[AddComponentMenu("Talvania/UI/Tooltip")]
[RequireComponent(typeof(UIPanelManager))]
public class UITooltip : MonoBehaviour
{
	private const int LEFT = 0;

	private const int RIGHT = 1;

	public Action<bool> OnVisibilityChanged;

	public GameObject overlayPrefab;

	public UIPanelManager manager;

	public UIPanel[] container;

	public SpriteText[] description;

	public Vector3 overlayOffset;

	private bool isVisible;

	private UIButton overlayButton;

	public virtual bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			// The callback runs before the GameObject and the flag change, so it still sees the
			// old IsVisible.
			if (value != isVisible && OnVisibilityChanged != null)
			{
				OnVisibilityChanged(value);
			}
			base.gameObject.SetActive(value);
			isVisible = value;
		}
	}

	public Vector3 TargetPosition
	{
		set
		{
			float z = base.transform.position.z;
			// A target at x ≤ 0 uses container[0], and any other target uses container[1]. The
			// tooltip's own z is kept.
			if (value.x <= 0f)
			{
				manager.BringInImmediate(container[0]);
				container[0].transform.position = new Vector3(value.x, value.y, z);
			}
			else
			{
				manager.BringInImmediate(container[1]);
				container[1].transform.position = new Vector3(value.x, value.y, z);
			}
		}
	}

	public string Text
	{
		set
		{
			foreach (SpriteText spriteText in description)
			{
				spriteText.Text = value;
			}
		}
	}

	public string LocalizedKey
	{
		set
		{
			string text = Language.Get(value);
			if (text != null && text != string.Empty)
			{
				Text = text;
			}
		}
	}

	private void Awake()
	{
		GameObject obj = UnityEngine.Object.Instantiate(overlayPrefab) as GameObject;
		obj.transform.parent = base.transform;
		// Keeps the prefab's local x and y but sets the local z from overlayOffset.z.
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, overlayOffset.z);
		overlayButton = obj.GetComponent<UIButton>();
		overlayButton.SetInputDelegate(OverlayPressed);
	}

	private void OverlayPressed(ref POINTER_INFO ptr)
	{
		if (ptr.evt == overlayButton.whenToInvoke || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			IsVisible = false;
		}
	}
}
