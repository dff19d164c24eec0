public class Refreshable
{
	/// <summary>
	/// Stored as int; ActivityPanel compares EXPERIENCE with 1.
	/// </summary>
	public enum REFRESH_TYPE
	{
		EXPERIENCE = 1
	}
}
