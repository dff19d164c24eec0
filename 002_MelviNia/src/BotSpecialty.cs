/// <summary>
/// The server sends these as "SpecialtyID"; a value's name is its localization key.
/// </summary>
public enum BotSpecialty
{
}
