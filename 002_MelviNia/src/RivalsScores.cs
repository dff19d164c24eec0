/*
 * Shows both teams' scores on a panel, or a default text for both.
 */
using System;

using UnityEngine;

public class RivalsScores : MonoBehaviour
{
	public UIPanel panel;

	public SpriteText localPlayerScore;

	public SpriteText opponentPlayerScore;

	public string defaultScoreText;

	public void SetData(int scoreTeamA, int scoreTeamB)
	{
		// -1 means no score and is shown as "-". Calling with 3 and -1 shows "3" and "-".
		if (scoreTeamA == -1)
		{
			localPlayerScore.Text = "-";
		}
		else
		{
			localPlayerScore.Text = Convert.ToString(scoreTeamA);
		}
		if (scoreTeamB == -1)
		{
			opponentPlayerScore.Text = "-";
		}
		else
		{
			opponentPlayerScore.Text = Convert.ToString(scoreTeamB);
		}
		panel.BringIn();
	}

	public void SetDefaultScoreText()
	{
		localPlayerScore.Text = defaultScoreText;
		opponentPlayerScore.Text = defaultScoreText;
		panel.BringIn();
	}
}
