/// <summary>
/// Tags a tab so HomeSection can find the button of each section.
/// </summary>
public enum SectionType
{
	None,
	RuleTheCity,
	Rivals,
	Exhibition,
	Team,
	Capitan,
	Shop
}
