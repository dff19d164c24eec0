// Stand-in for EZ GUI's UIManager (the scene's UI input hub and its cameras) and EZScreenPlacement.
using UnityEngine;

public class EZCameraSettings
{
	public Camera camera;
}

public class UIManager : MonoBehaviour
{
	static UIManager inst;
	int hitFrame = -1;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	public Camera rayCamera;

	public static UIManager instance => inst;

	void Awake()
	{
		if (inst == null)
		{
			inst = this;
		}
		if (rayCamera == null && uiCameras.Length > 0)
		{
			rayCamera = uiCameras[0].camera;
		}
	}

	void OnDestroy()
	{
		if (inst == this)
		{
			inst = null;
		}
	}

	internal static void PointerHit()
	{
		if (inst != null)
		{
			inst.hitFrame = Time.frameCount;
		}
	}

	/// <summary>True in a frame where pointer input went to a control.</summary>
	public bool DidAnyPointerHitUI()
	{
		return hitFrame == Time.frameCount;
	}
}

/// <summary>Keeps an object at a place on screen, as seen by renderCamera.</summary>
public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;

	/// <summary>Re-places the object for the current camera; with no screen layout here, the position stays.</summary>
	public void UpdateCamera() { }
}
