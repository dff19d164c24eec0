/*
 * Copies the match's remaining time, formatted by Helpers.FormatTime, into the attached GUIText
 * every frame. Its other public methods have no body.
 */
using UnityEngine;

public class TimeControl : MonoBehaviour {

	public void Awake() 
	{
	}
	
	private void Update()
	{
		guiText.text = Helpers.FormatTime(MatchGameManager.Instance.MatchSim.TimeLeft);
	}
	
	public void StartParameters()
	{
	}
	
	public void AssignInitialValues()
	{		
	}
	
    public void StartSequence()
	{
	}
	
	public void StopSequence()
	{
	}
	
}
