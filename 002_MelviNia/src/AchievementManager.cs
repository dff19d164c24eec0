/*
 * Keeps the achievement list and exposes the first awakened instance as a static singleton. Awake
 * also creates the reporting platform that Achievement.AddRepetition uses, and Start initializes
 * it.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour 
{
	public Achievement[] achievements;
    public static AchievementManager Instance 
	{
		get;
		private set;
	}
    
    public IAchievementsPlatform Platform { get; private set; }

	private void Awake()
	{
        if ( Instance == null )
        {
			Instance = this;
			CreatePlatformObject();
        }
	}
    
    private void Start()
    {
        Platform.Initialize();
    }
    
    private void CreatePlatformObject()
    {
        if ( Application.isEditor )
        {
            Platform = new Achievements_Dummy();
        }
        else
        {
            Platform = new Achievements_Dummy();
        }
    }
    
    public Achievement GetAchievement(AchievementID id)
    {
        // Returns null on any platform except StoreKit; otherwise it returns the first achievement
        // with a matching id, or null.
        if(Helpers.GetPlatform() != IAPPlatformID.StoreKit)
            return null;

        foreach( var a in this.achievements )
        {
            if( a.id == id )
            {
                return a;
            }
        }
        
        return null;
    }
}
