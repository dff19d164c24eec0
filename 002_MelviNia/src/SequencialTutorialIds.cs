/// <summary>
/// The names are PlayerPrefs keys ("TutorialCompleted_" + name) and metric texts.
/// </summary>
public enum SequencialTutorialIds
{
	Match,
	Face,
	PlayForCash,
	RuleTheCity,
	Challenge,
	Level,
	Gear,
	InGame,
	Training,
	Upgrades
}
