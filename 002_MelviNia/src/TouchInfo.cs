using UnityEngine;

/// <summary>
/// One finger (or the mouse) as seen this frame, in screen pixels. After a release touchPosition
/// keeps the last position.
/// </summary>
public class TouchInfo
{
	public bool isTouching;
	public Vector3 touchPosition;
	public Vector3 previousTouchPosition;
	/// <summary>
	/// Set once the finger has moved further than the drag threshold from where it went down.
	/// </summary>
	public bool isDragging;

	private bool wasTouching;
	private bool wasDragging;
	private Vector3 startPosition;

	public bool StartedTouchThisFrame
	{
		get { return isTouching && !wasTouching; }
	}

	/// <summary>
	/// Lifted this frame without having been dragged.
	/// </summary>
	public bool ReleasedTapThisFrame
	{
		get { return !isTouching && wasTouching && !wasDragging; }
	}

	/// <summary>
	/// Movement since the last frame as a fraction of the screen size; zero unless dragging.
	/// </summary>
	public Vector2 NormalizedDragDeltaThisFrame
	{
		get
		{
			if (!isDragging)
			{
				return Vector2.zero;
			}
			Vector3 delta = touchPosition - previousTouchPosition;
			return new Vector2(delta.x / Screen.width, delta.y / Screen.height);
		}
	}

	public void Update(bool touching, Vector3 position, float dragThreshold)
	{
		wasTouching = isTouching;
		wasDragging = isDragging;
		isTouching = touching;
		previousTouchPosition = touchPosition;
		if (!touching)
		{
			isDragging = false;
			return;
		}
		if (!wasTouching)
		{
			startPosition = position;
			previousTouchPosition = position;
		}
		touchPosition = position;
		if ((position - startPosition).magnitude > dragThreshold)
		{
			isDragging = true;
		}
	}
}
