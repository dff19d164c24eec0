/*
 * Tracks one achievement's progress as a percentage that can only rise, and derives a repetition
 * count from it. AddRepetition reports the next percentage through AchievementManager's platform
 * and keeps it only when the report succeeds.
 */
using UnityEngine;

[System.Serializable]
public class Achievement {

	public AchievementID id;
	private float percentComplete;
	public int requiredRepetitions = 1;

	public float PercentComplete
	{
		get
		{
			return percentComplete;
		}
		set
		{
			// Lower or equal values are ignored, so this setter never moves progress backward;
			// only Reset lowers it.
			if(percentComplete < value)
			{
				percentComplete = value;
			}
		}
	}
	
	public bool IsAlreadyCompleted
	{
		get { return CurrentRepetitionCount >= requiredRepetitions; }
	}
	
	public int CurrentRepetitionCount
	{
		// Example: with 4 required repetitions, 50 percent gives 2 repetitions, and AddRepetition
		// then reports 75.
		get { return Mathf.RoundToInt(percentComplete * 0.01f * requiredRepetitions); }
	}
	
	
	public void AddRepetition()
	{
		if(!this.IsAlreadyCompleted)
		{
			var newPercent = Mathf.Clamp((float)(this.CurrentRepetitionCount + 1) / (float)this.requiredRepetitions * 100f, 0f, 100f); //up to 100%
			
			if(AchievementManager.Instance.Platform.ReportAchievement(this.id,newPercent))
			{
				this.percentComplete = newPercent;
			}
		}
		else
		{
			UnityLogger.LogS("Achievement is already completed: " + this.id,  MelviNia.Config.SupressedLogConfigKey.Achievements);
		}
	}
	
	public void Reset()
	{
		this.percentComplete = 0f;
	}
	
	
	public override string ToString()
	{
		return string.Format("<Achievement> identifier: {0}, percentComplete: {1}, requiredRepetitions: {2}", this.id, this.percentComplete, this.requiredRepetitions);
	}	
}
