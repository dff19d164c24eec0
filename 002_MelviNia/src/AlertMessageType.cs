/// <summary>
/// Kinds of alert message; Information, equal to 0, is the only value.
/// </summary>
public enum AlertMessageType
{
	Information
}
