/*
 * Shows the skills upgrade panel. Load reads the maximum stat level and requests stats level info;
 * when it arrives, the panel is made visible and each upgrade control is initialized with this
 * controller, which exposes the result as StatsInfo. An empty stats list leaves the panel hidden.
 */
using UnityEngine;

public class UpgradeController : PanelInformation
{
    public UIUpgradeControl[] controls;
    
    public GetStatsLevelInfoService getStatsInfoService;

    public string requieresLevelKey;

    public string maxUpgradeReachedLabelKey;

	public float maxValueStat;

    public StatsLevelInfoList StatsInfo
    {
        get
        {
            return (StatsLevelInfoList)getStatsInfoService.Info;
        }
    }

    public override void Load()
    {
        MetricHelpers.TrackPageView("Skills"); 
        maxValueStat = MainConfig.Instance.maxUserStatsLevel;
        getStatsInfoService = new GetStatsLevelInfoService();
        getStatsInfoService.SucceededEvent += OnStatsLevelInfoReady;
        getStatsInfoService.StartService(MainMenuManager.Instance);
    }

	private void OnStatsLevelInfoReady()
	{
        // One-shot handler: it unsubscribes before using the result.
        getStatsInfoService.SucceededEvent -= OnStatsLevelInfoReady;
        if (StatsInfo.statsInfoList.Count != 0)
        {
            IsVisible = true;
			    Initialize();
			    // Controls are initialized only after Initialize, with StatsInfo already filled.
			    foreach (UIUpgradeControl levelControl in controls)
			    {
					levelControl.OnInitialize(this);            
            }
		}
	}

	protected override void SetupAvatars()
    {
        base.SetupAvatars();
        MainMenuManager.Instance.Avatars.Preview = null;
    }
}
