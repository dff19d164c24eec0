/*
 * Implements the achievements platform without contacting any service. Data-loaded and
 * authentication always read true, reporting only logs and returns true so Achievement always
 * stores its new percentage, and resetting clears every achievement held by the manager.
 */
using UnityEngine;

public class Achievements_Dummy : IAchievementsPlatform
{
    public void Initialize()
    {
        
    }

    public bool IsAchievementDataLoaded
    {
        get
        {
            return true;
        }
    }
    
    public bool IsPlayerAuthenticated
    {
        get
        {
            return true;
        }
    }
    
    public bool ReportAchievement(AchievementID id, float pct)
    {
        UnityLogger.LogS("Report achievement: " + id + " - " + (int)pct + "%",  MelviNia.Config.SupressedLogConfigKey.Achievements);
        return true;
    }
    
    public void ShowAchievementListUI()
    {
        Debug.Log("Show achievements");
    }
    
    public void ResetAchievements()
    {
        Debug.Log("Reset achievements");
        foreach( var a in AchievementManager.Instance.achievements )
        {
            a.Reset();
        }
    }
}
