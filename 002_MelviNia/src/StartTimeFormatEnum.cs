/// <summary>
/// Largest unit shown by Helpers.ConvertTimeFromSeconds.
/// </summary>
public enum StartTimeFormatEnum
{
	Days,
	Hours,
	Minutes
}
