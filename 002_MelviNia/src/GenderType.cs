/// <summary>
/// AvatarInformation maps the server's "male" to 0 and anything else to 1.
/// </summary>
public enum GenderType
{
	Male = 0,
	Female = 1
}
