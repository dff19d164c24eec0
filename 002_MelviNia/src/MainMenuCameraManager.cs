/*
 * Places the main menu camera from inspector presets. In the Face, Clothes and Looks sections,
 * while no avatar is being built, it eases the camera toward an orbit point around the avatar
 * preview and lets the primary touch drag rotate it around the preview. SetCustomCameraPosition
 * sets the target and turns updating on. LateUpdate moves the camera until it arrives and only
 * then allows dragging. SetDefaultCamera turns both off.
 */
using UnityEngine;

[System.Serializable]
public class CameraData
{
	public Vector3 position = new Vector3(0f, 1.0f, 0f);
	public Vector3 rotation = new Vector3(0f, 240f, 0f);
	public float FV = 60.0f;
}

public class MainMenuCameraManager : MonoBehaviour {

	public const float HEAD_DISTANCE = 1.25f;
	public const float CHEST_DISTANCE = 2f;
	public const float LEGS_DISTANCE = 2f;
	public const float FEET_DISTANCE = 2f;
	public const float BODY_DISTANCE = 3.25f;

	public Camera mainCam;
	public CameraData mainCameraData;
	public CameraData myPlayerCameraData;
	public CameraData recruitCameraData;
	public CameraData challengeCameraData;
	public System.Collections.Generic.List< CameraData > randomCameraData;
	
	bool updateCameraTransform;
	bool updateCamPosition;
	
	/// <summary>
	/// Total degrees dragged since the last orbit reset, so a new target keeps the side the user
	/// rotated to.
	/// </summary>
	float accumRotation = 0;
	
	public float movementSpeed = 3.5f;
	public float dragSensibility = 130;
	public float minDistanceToAllowDrag = 0.01f;
	
	private Vector3 targetPointWithDistance = Vector3.zero;
	
	private bool CanUpdateTransform
	{
		get
		{
			MainMenuSections currentSection = MainMenuManager.Instance.CurrentSection;
			return (currentSection == MainMenuSections.Face ||
				currentSection == MainMenuSections.Clothes ||
				currentSection == MainMenuSections.Looks) &&
				!AvatarFactory.Instance.IsCreatingAvatar;
		}
	}
	
	private bool CanMovePosition
	{
		get
		{
			return CanUpdateTransform && updateCamPosition;
		}
	}
	
	private bool CanDrag
	{
		get
		{
			return CanUpdateTransform &&
				!UIManager.instance.DidAnyPointerHitUI() && 
				!updateCamPosition &&
				MainMenuManager.Instance.Avatars.Preview != null;
		}
	}

	public static MainMenuCameraManager Instance { get; private set; }
	
	private void Awake()
	{
		if (Instance == null) Instance = this;
		
		updateCameraTransform = false;
		updateCamPosition = false;
	}
	
	void LateUpdate ()
	{	
		TouchInputDeviceBase device = InputManager.Instance.TouchInputDevice;
		
		if (updateCameraTransform) 
		{	
			if (CanMovePosition) {
				// Arrival is tested before this frame's move; once the camera is within
				// minDistanceToAllowDrag, easing stops and dragging is allowed.
				if (Vector3.Distance(mainCam.transform.position, targetPointWithDistance) < minDistanceToAllowDrag) 
				{
					updateCamPosition = false;
				}
				// Eases by a fraction of the remaining gap each frame: at 60 fps with
				// movementSpeed 3.5, about 6 percent.
				mainCam.transform.position = Vector3.Lerp(mainCam.transform.position, targetPointWithDistance, Time.deltaTime * movementSpeed);
			}
					
			if (device.PrimaryTouch.isDragging && CanDrag) {

				accumRotation += device.PrimaryTouch.NormalizedDragDeltaThisFrame.x * dragSensibility;
				Vector3 center = MainMenuManager.Instance.Avatars.Preview.transform.position;
				mainCam.transform.RotateAround(center, Vector3.up, device.PrimaryTouch.NormalizedDragDeltaThisFrame.x * dragSensibility);
			}
		}
	}

	public void SetDefaultCamera()
	{	
		updateCameraTransform = false;
		updateCamPosition = false;
		AdjustCameraPosition(mainCameraData);
	}
	
	public void SetRecruitCamera()
	{
		AdjustCameraPosition(recruitCameraData);
	}
	
	public void SetChallengeCamera()
	{
		AdjustCameraPosition(challengeCameraData);
	}
	
	public void AdjustCameraPosition(CameraData newCameraData)
	{
		mainCam.transform.localPosition = newCameraData.position;
		mainCam.transform.localEulerAngles = newCameraData.rotation;
		mainCam.fieldOfView = newCameraData.FV;
	}
	
	public void SetCustomCameraPosition(float height, float distance)
	{
		// Rotation and accumulated drag are reset only when orbiting was off, so repeated calls
		// while orbiting keep the dragged angle.
		if (!updateCameraTransform)
		{
			accumRotation = 0;		
			mainCam.transform.localEulerAngles = myPlayerCameraData.rotation;
		}		
		
		mainCam.fieldOfView = myPlayerCameraData.FV;
		
		// The target lies on a circle of radius distance around the preview, at an angle of 360
		// minus accumRotation degrees. For example, with no drag and distance 2 it sits 2 units
		// along +x from the preview, at the given height.
		float deltaX = distance * Mathf.Cos((360f - accumRotation) * Mathf.PI / 180f) + MainMenuManager.Instance.Avatars.Preview.transform.position.x;
		float deltaZ = distance * Mathf.Sin((360f - accumRotation) * Mathf.PI / 180f) + MainMenuManager.Instance.Avatars.Preview.transform.position.z;
		targetPointWithDistance = new Vector3(deltaX, height, deltaZ);
		
		updateCamPosition = true;
		updateCameraTransform = true;
	}
}
