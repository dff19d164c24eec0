/*
 * Points a sibling EZScreenPlacement at the UIManager ray camera in Awake and refreshes it.
 * Without a placement it only logs, and without a UIManager it does nothing.
 */
using UnityEngine;



/** Handles ezgui screen placement issues related to the UIManager camera */
[AddComponentMenu("Talvania/UI/EZ Screen Placement Helper")]
public class ScreenPlacementHelper : MonoBehaviour
{
	EZScreenPlacement placement;
	void Awake()
	{
	
		placement = this.GetComponent<EZScreenPlacement>();
		if (!!placement)
		{
			if (UIManager.instance != null)
			{
				Camera rCamera = UIManager.instance.rayCamera;
				placement.renderCamera = rCamera;
				placement.UpdateCamera();
			}
		}
		else
		{
			Debug.Log("Component ScreenPlacementHelper not required", this);
		}
	}
}
