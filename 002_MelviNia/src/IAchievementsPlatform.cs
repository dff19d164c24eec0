/// <summary>
/// Achievement platform contract: initialize, report percentage progress per achievement, show the
/// list, reset.
/// </summary>
public interface IAchievementsPlatform
{
	void Initialize();
	bool IsAchievementDataLoaded { get; }
	bool IsPlayerAuthenticated { get; }
	bool ReportAchievement(AchievementID id, float pct);
	void ShowAchievementListUI();
	void ResetAchievements();
}
