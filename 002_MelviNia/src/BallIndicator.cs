using UnityEngine;

/// <summary>
/// Mark on the ground under the match ball.
/// </summary>
public class BallIndicator : MonoBehaviour
{
	public bool IsVisible
	{
		set
		{
			foreach (Renderer r in GetComponentsInChildren(typeof(Renderer)))
			{
				r.enabled = value;
			}
		}
	}

	void LateUpdate()
	{
		UnityBall ball = MatchGameManager.Instance.Ball;
		if (ball != null)
		{
			Vector3 pos = ball.transform.position;
			pos.y = 0f;
			transform.position = pos;
		}
	}
}
