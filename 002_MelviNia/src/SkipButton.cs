/*
 * Shows a skip button after a short delay during a goal celebration and hides it otherwise.
 * Pressing it while it is visible ends the goal state early.
 */
using UnityEngine;
using MelviNia.GameSimulation;

public class SkipButton : MonoBehaviour 
{
	public UIButton Skip;
	public float delayShowButtonTime = 0.5f;	

	public void Awake()
	{
		Skip.Hide(true);
		Skip.spriteText.Hide(true);
	}
	
	private void Start()
	{
		Skip.AddInputDelegate(SkipButtonDelegate);
	}

	public void Update()
	{
		// Does nothing until a match manager and its simulation exist.
		if (MatchGameManager.Instance == null
			|| MatchGameManager.Instance.MatchSim == null)
		{
			return;
		}
		
		if (MatchGameManager.Instance.MatchSim.InGameState == InGameStates.Goal
			&& MatchGameManager.Instance.InGoalState)
		{
			// Schedules the show only once, while the button is still hidden and no show is
			// already pending.
			if (!IsInvoking(Helpers.NameOf(ShowSkipButton)) 
				&& Skip.IsHidden())
			{
				Invoke(Helpers.NameOf(ShowSkipButton), delayShowButtonTime);
			}
		}
		else
		{	
			// Leaving the goal state cancels any pending show, so the button cannot appear after
			// the goal has ended.
			if (IsInvoking(Helpers.NameOf(ShowSkipButton)))
			{
				CancelInvoke(Helpers.NameOf(ShowSkipButton));
			}
			
			if (Skip.IsHidden())
			{
				return;
			}
			
			Skip.Hide(true);
			Skip.spriteText.Hide(true);
		}
	}
	
	private void ShowSkipButton()
	{
		Skip.Hide(false);
		Skip.spriteText.Hide(false);
	}
	
	private void SkipButtonDelegate(ref POINTER_INFO _event)
	{
		// Presses are ignored while Helpers.HasUITouched is set or while the button is hidden.
		if (Helpers.HasUITouched)
		{
			return;
		}
	
		if (Skip.IsHidden())
		{
			return;
		}
		
		if (_event.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			MatchGameManager.Instance.MatchSim.EndGoalState();
		}
	}
}
