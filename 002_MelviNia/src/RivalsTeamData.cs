/*
 * Shows a team's name, badge and skill bars on a panel, or resets them to defaults.
 */
using System.Collections.Generic;

using MelviNia.GameSimulation;

using UnityEngine;

public class RivalsTeamData : MonoBehaviour
{
	public UIPanel panel;

	public List<ChallengeSkills> playerStats;

	public SpriteText teamName;

	public SimpleSprite teamBadge;

	public string defaultNameText;

	public Texture2D defaultTeamLogo;

	public void SetTeamData(string teamLabel, Texture2D teamLogo, MelviNia.GameSimulation.TeamSkills skills)
	{
		teamName.Text = teamLabel;
		teamBadge.SetTexture(teamLogo);
		foreach (ChallengeSkills playerStat in playerStats)
		{
			// Each bar is filled to (skill + 0.25) divided by the max stats level. A shooting
			// skill of 3 with a max of 10 gives 0.325, and a skill of 0 still shows 0.025. Bars
			// whose type matches none of these cases keep their old value.
			switch (playerStat.type)
			{
			case SkillType.Shooting:
				playerStat.progressBar.Value = (skills.shooting + 0.25f) / MainConfig.Instance.maxUserStatsLevel;
				break;
			case SkillType.Defense:
				playerStat.progressBar.Value = (skills.defense + 0.25f) / MainConfig.Instance.maxUserStatsLevel;
				break;
			case SkillType.Dribbling:
				playerStat.progressBar.Value = (skills.dribbling + 0.25f) / MainConfig.Instance.maxUserStatsLevel;
				break;
			case SkillType.Passing:
				playerStat.progressBar.Value = (skills.passing + 0.25f) / MainConfig.Instance.maxUserStatsLevel;
				break;
			case SkillType.Speed:
				playerStat.progressBar.Value = ((float)skills.speed + 0.25f) / MainConfig.Instance.maxUserStatsLevel;
				break;
			}
		}
		panel.BringIn();
	}

	public void SetDefaultData()
	{
		teamName.Text = defaultNameText;
		teamBadge.SetTexture(defaultTeamLogo);
		// Each bar is emptied to 0, with no 0.25 offset.
		foreach (ChallengeSkills playerStat in playerStats)
		{
			playerStat.progressBar.Value = 0f;
		}
		panel.BringIn();
	}
}
