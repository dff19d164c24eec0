using System;
using System.Collections.Generic;

/// <summary>
/// A play mode tab that PlayModeSectionBase leads through the boost step to a match.
/// </summary>
public interface IPlayModeContent
{
	event Action OnContinueButtonPressed;

	BoostInfoList BoostsList { get; }

	int EnergyCost { get; }

	List<CurrencyInfo> Rewards { get; }

	MatchDificultyEnum Difficulty { get; }

	void StartMatch(List<BoostInfo> boosts);
}
