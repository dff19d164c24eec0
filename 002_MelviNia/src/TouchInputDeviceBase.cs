using UnityEngine;
using MelviNia.Config;

/// <summary>
/// The screen's touches, indexed by finger id (with no touch the mouse is the first one), and what
/// a screen position points at on the match field, seen through the main camera.
/// </summary>
public class TouchInputDeviceBase
{
	private const int MaxTouches = 5;
	/// <summary>
	/// A tap hits a player when the ray passes this close to his body, 1 unit above his feet.
	/// </summary>
	private const float PlayerPickRadius = 1f;

	private TouchInfo[] touches = new TouchInfo[MaxTouches];

	public TouchInputDeviceBase()
	{
		for (int i = 0; i < touches.Length; i++)
		{
			touches[i] = new TouchInfo();
		}
	}

	public TouchInfo[] Touches
	{
		get { return touches; }
	}

	public TouchInfo PrimaryTouch
	{
		get { return touches[0]; }
	}

	public void Update()
	{
		float dragThreshold = Screen.height * 0.02f;
		for (int i = 0; i < touches.Length; i++)
		{
			bool touching = false;
			Vector3 position = touches[i].touchPosition;
			for (int t = 0; t < Input.touchCount; t++)
			{
				Touch touch = Input.GetTouch(t);
				if (touch.fingerId == i && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				{
					touching = true;
					position = touch.position;
				}
			}
			if (i == 0 && Input.touchCount == 0 && Input.GetMouseButton(0))
			{
				touching = true;
				position = Input.mousePosition;
			}
			touches[i].Update(touching, position, dragThreshold);
		}
	}

	/// <summary>
	/// Where the ray meets the ground (y = 0).
	/// </summary>
	public Vector3 GetPointInFloorFromScreenPos(Vector3 screenPos)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		float distance = ray.direction.y < 0f ? -ray.origin.y / ray.direction.y : 0f;
		return ray.origin + ray.direction * distance;
	}

	/// <summary>
	/// True when the ray enters either goal mouth; point is where, on the nearer one.
	/// </summary>
	public bool GetPointOnGoalFromScreenPos(Vector3 screenPos, out Vector3 point)
	{
		FieldConfigs field = GlobalParams.Instance.ConfigManager.configs.field;
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		float bestDistance = float.MaxValue;
		point = Vector3.zero;
		foreach (float goalZ in new float[] { field.LeftGoalPos.z, field.RightGoalPos.z })
		{
			float distance = (goalZ - ray.origin.z) / ray.direction.z;
			Vector3 hit = ray.origin + ray.direction * distance;
			if (distance > 0f && distance < bestDistance && Mathf.Abs(hit.x) <= field.GoalWidth / 2f
				&& hit.y >= 0f && hit.y <= field.GoalHeight)
			{
				bestDistance = distance;
				point = hit;
			}
		}
		return bestDistance < float.MaxValue;
	}

	/// <summary>
	/// The match player whose body passes nearest to the ray, within PlayerPickRadius.
	/// </summary>
	public bool GetPlayerFromScreenPos(Vector3 screenPos, out UnityPlayer player)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		float bestDistance = PlayerPickRadius;
		player = null;
		foreach (UnityPlayer p in MatchGameManager.Instance.Players)
		{
			Vector3 toBody = p.transform.position + Vector3.up - ray.origin;
			float distance = Vector3.Cross(ray.direction.normalized, toBody).magnitude;
			if (distance < bestDistance)
			{
				bestDistance = distance;
				player = p;
			}
		}
		return player != null;
	}
}
