/*
 * Shows the half-time score panel. Start applies any logos supplied by MatchInitInfo and hides the
 * panel. AssignData fills the title, current scores and team names, each only if its widget is
 * assigned. StartSequence and StopSequence then show or hide the panel.
 */
using MelviNia.GameSimulation;
using UnityEngine;


public class HalfMatch : MonoBehaviour
{
	public string titleKey;
	public UIPanel panel;
	public TalvaniaSpriteText title;
	public GameObject ScoreTeamA;
	public GameObject ScoreTeamB;
	public SimpleSprite TeamALogo;
	public SimpleSprite TeamBLogo;
	public SysFontText teamAName;
	public SysFontText teamBName;

	private void Start()
	{
		if (LevelLoader.Instance.MatchInitInfo.TeamLogo != null)
		{
			TeamALogo.SetTexture(LevelLoader.Instance.MatchInitInfo.TeamLogo);
			TeamALogo.CalcSize();
			TeamALogo.UpdateUVs();
		}
		if (LevelLoader.Instance.MatchInitInfo.OpponentLogo != null)
		{
			TeamBLogo.SetTexture(LevelLoader.Instance.MatchInitInfo.OpponentLogo);
			TeamBLogo.CalcSize();
			TeamBLogo.UpdateUVs();
		}
		
		panel.Dismiss();
	}	
	
	public void AssignData()
	{
		if (title != null)
		{
			title.RefreshLocalizatedText(titleKey);
		}
		
		if (ScoreTeamA != null)
		{
			ScoreTeamA.GetComponent<SpriteText>().Text = MatchGameManager.Instance.MatchSim.PlayerSimTeam.Score.ToString();
		}
		if (ScoreTeamB != null)
		{
			ScoreTeamB.GetComponent<SpriteText>().Text = MatchGameManager.Instance.MatchSim.RivalSimTeam.Score.ToString();
		}
		
		if (teamAName != null)
		{
			teamAName.Text = GetTeamName();
		}
		// In Rule the City matches the rival name is left as it is.
		if (teamBName != null && LevelLoader.Instance.MatchInitInfo.Type != MatchTypesEnum.RuleTheCity)
		{		
			teamBName.Text = MatchGameManager.Instance.MatchSim.RivalSimTeam.Name.ToUpper();
		}
	}
	
	/// <summary>
	/// Builds flagged with IsBuildForChinese use the stored team name without upper-casing.
	/// </summary>
	private string GetTeamName()
	{
		if (GlobalParams.Instance.IsBuildForChinese)
		{
			return GlobalParams.Instance.TeamName;
		}
	
		return MatchGameManager.Instance.MatchSim.PlayerSimTeam.Name.ToUpper();
	}	
		
	public void StartSequence()
	{	
		panel.BringIn();
	}
	
	public void StopSequence()
	{
		panel.Dismiss();
	}
}
