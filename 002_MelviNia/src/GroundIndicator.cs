using UnityEngine;

/// <summary>
/// Ring under a local player, shown while he is the controlled one; it turns toward ToPlayer or,
/// when that is null, toward a non-zero ToPosition.
/// </summary>
public class GroundIndicator : MonoBehaviour
{
	public UnityPlayer FromPlayer;
	public UnityPlayer ToPlayer;
	public Vector3 ToPosition;

	void LateUpdate()
	{
		bool visible = FromPlayer != null && FromPlayer.SimPlayer != null && MatchGameManager.Instance.IsInGamePlay
			&& FromPlayer.SimPlayer.IsActivePlayer;
		foreach (Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			r.enabled = visible;
		}

		Vector3 target = ToPlayer != null ? ToPlayer.transform.position : ToPosition;
		if (visible && (ToPlayer != null || ToPosition != Vector3.zero))
		{
			target.y = transform.position.y;
			transform.LookAt(target);
		}
	}
}
