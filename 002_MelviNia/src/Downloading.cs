using UnityEngine;

/// <summary>
/// Board shown before kick-off while the match objects are created: team names and the creation
/// progress.
/// </summary>
public class Downloading : MonoBehaviour
{
	public UIPanel panel;
	public UIProgressBar progressBar;
	public SysFontText teamAName;
	public SysFontText teamBName;

	private bool isRunning;

	public void AssignData()
	{
		if (teamAName != null)
		{
			teamAName.Text = MatchGameManager.Instance.MatchSim.PlayerSimTeam.Name.ToUpper();
		}
		if (teamBName != null)
		{
			teamBName.Text = MatchGameManager.Instance.MatchSim.RivalSimTeam.Name.ToUpper();
		}
	}

	public void StartSequence()
	{
		isRunning = true;
		if (panel != null)
		{
			panel.BringIn();
		}
	}

	public void StopSequence()
	{
		isRunning = false;
		if (panel != null)
		{
			panel.Dismiss();
		}
	}

	void Update()
	{
		if (isRunning && progressBar != null)
		{
			progressBar.Value = MatchGameManager.Instance.StartManager.LoadingProgressPct;
		}
	}
}
