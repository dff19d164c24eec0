using UnityEngine;

/// <summary>
/// Brings in the team panels of a story cinematic, delatAnimatePanels seconds after the cinematic
/// starts.
/// </summary>
public class TeamPanelAnimator : MonoBehaviour
{
	public UIPanel[] panels;

	public void StartCinematic()
	{
		Invoke("BringInPanels", GangCinematic.Instance.delatAnimatePanels);
	}

	private void BringInPanels()
	{
		foreach (UIPanel panel in panels)
		{
			panel.BringIn();
		}
	}
}
