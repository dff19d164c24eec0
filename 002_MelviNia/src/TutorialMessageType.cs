/// <summary>
/// Selects which box UITutorial shows, matched against each box's type field.
/// </summary>
public enum TutorialMessageType
{
	Simple,
	Highlight
}
