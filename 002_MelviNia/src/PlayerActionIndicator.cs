using System;
using UnityEngine;

/// <summary>
/// Marks for a moment where the local player's shot or pass is going.
/// </summary>
public class PlayerActionIndicator : MonoBehaviour
{
	public UnityPlayer FromPlayer;

	void Awake()
	{
		SetVisible(false);
	}

	public void ShowShotIndicator(Vector3 point)
	{
		Show(MatchGameManager.Instance.IndicatorManager.shotIndicator, point);
	}

	public void ShowPassIndicator(UnityPlayer receiver)
	{
		Show(MatchGameManager.Instance.IndicatorManager.passIndicator, receiver.transform.position);
	}

	public void ShowOpenPassIndicator(Vector3 point)
	{
		Show(MatchGameManager.Instance.IndicatorManager.openPassIndicator, point);
	}

	void Show(PlayerActionIndicatorData data, Vector3 point)
	{
		transform.position = point;
		foreach (Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			r.material.color = data.color;
		}
		SetVisible(true);
		// A newer indicator restarts the time it stays on.
		CancelInvoke(Helpers.NameOf(new Action(Hide)));
		Invoke(Helpers.NameOf(new Action(Hide)), data.showTime);
	}

	void Hide()
	{
		SetVisible(false);
	}

	void SetVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			r.enabled = visible;
		}
	}
}
