/*
 * Fills a PvP team panel with a badge, a name, points and five skill bars, either for the player's
 * own team or for a fetched opponent, as isOpponent decides. StartService clears the completion
 * flag, subscribes to the success event of the matching service and starts the request. On success
 * the panel is filled, the handler is removed and ItemDataLoadCompleted fires. For an opponent,
 * the first team member's ID is kept and sent as lastOpponent on the next request, together with
 * AmountToSkipOpponent.
 */
using UnityEngine;
using System;
using System.Collections;

public class ItemTeamInfoPvP : MonoBehaviour {

	[SerializeField]
	private bool isOpponent;

	[SerializeField]
	private SimpleSprite badge;

	[SerializeField]
	private SysFontText teamName;

	[SerializeField]
	private SpriteText pvpPoints;

	[SerializeField]
	private UIProgressBar speed;

	[SerializeField]
	private UIProgressBar defense;

	[SerializeField]
	private UIProgressBar dribbling;

	[SerializeField]
	private UIProgressBar shooting;

	[SerializeField]
	private UIProgressBar passing;
	
	private OnlineTeamInfoService teamInfoService;

	private OnlineGetOpponentService getOpponentService;

	private TeamInformation teamInformation;

	/// <summary>
	/// Each skill is divided by this to get a progress-bar fraction; for example, a speed of 15
	/// shows as 0.5.
	/// </summary>
	private float maxValueStat = 30;

	/// <summary>
	/// Empty until the first opponent arrives; after that it holds the ID of the previous
	/// opponent's first member for the next request.
	/// </summary>
	private string opponentTalvaniaID = string.Empty;

	public event Action ItemDataLoadCompleted;

	public int AmountToSkipOpponent{get; set;}

	public TeamInformation TeamInfo{
		get{
			return teamInformation;
		}
	}

	public bool HasDataLoadCompleted{get; private set;}

	private void AddCallbackcs(){
		if(isOpponent){
			getOpponentService = new OnlineGetOpponentService();
			getOpponentService.SucceededEvent += OnGetTeamInfoService;
		}else{
			teamInfoService = new OnlineTeamInfoService();
			teamInfoService.SucceededEvent += OnGetTeamInfoService;
		}
	}

	/// <summary>
	/// Unsubscribes from the service that AddCallbackcs created, so it depends on StartService
	/// having run first, since the service fields are set only there.
	/// </summary>
	private void RemoveCallBacks(){
		if(isOpponent){
			getOpponentService.SucceededEvent -= OnGetTeamInfoService;
		}else{
			teamInfoService.SucceededEvent -= OnGetTeamInfoService;
		}
	}

	private void OnGetTeamInfoService(){
		teamInformation = GetTeamInformation();

		SetBadge(teamInformation.Badge);

		teamName.Text = GetTeamName();
		pvpPoints.Text = teamInformation.pvp.ToString();
		SetStats(teamInformation.SkillsInfo);

		OnDataLoadCompleted();
	}

	private string GetTeamName(){
		if(isOpponent){
			return teamInformation.Name;
		}else{
			// The player's own team name comes from GlobalParams, not from the service response.
			return GlobalParams.Instance.TeamName;
		}
	}

	private void OnDataLoadCompleted(){
		HasDataLoadCompleted = true;
		RemoveCallBacks();
		if(ItemDataLoadCompleted != null){
			ItemDataLoadCompleted();
		}
	}

	private TeamInformation GetTeamInformation(){
		TeamInformation value;

		if(isOpponent){
			value = getOpponentService.Info as TeamInformation;

			Debug.Log(value);
			Debug.Log(value.TeamMembers);
			Debug.Log(value.TeamMembers[0]);
			Debug.Log(value.TeamMembers[0].ID);
		
			opponentTalvaniaID = value.TeamMembers[0].ID;
		}else{
			value = teamInfoService.Info as TeamInformation;
		}

		return value;
	}

	/// <summary>
	/// Each call creates a new service object, so repeated calls do not stack handlers on an old
	/// one.
	/// </summary>
	public void StartService(){
		HasDataLoadCompleted = false;
		AddCallbackcs();
		if(isOpponent){
			StartOpponentService();		
		}else{
			teamInfoService.StartService(MainMenuManager.Instance);
		}
	}

	private void StartOpponentService(){
		Hashtable ht = new Hashtable();
		ht.Add("brainzid", GlobalParams.Instance.UserID);
		ht.Add("lastOpponent", opponentTalvaniaID);
		ht.Add("amount", AmountToSkipOpponent);

		getOpponentService.StartService(MainMenuManager.Instance, ht);
	}

	private void SetStats(SkillInformation skillsInfo){
		speed.Value = skillsInfo.skills.speed / maxValueStat;
		defense.Value = skillsInfo.skills.defense / maxValueStat;
		dribbling.Value = skillsInfo.skills.dribbling / maxValueStat;
		shooting.Value = skillsInfo.skills.shooting / maxValueStat;
		passing.Value = skillsInfo.skills.passing / maxValueStat;
	}

	private void SetBadge(int badgeIndex){
		Texture2D logo = GlobalParams.Instance.TeamBadges[badgeIndex].Logo;
		badge.SetTexture(logo);
		badge.UpdateUVs();
	}
}
