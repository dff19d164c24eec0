namespace MelviNia.Utils
{
	/// <summary>
	/// JSON decoder for service replies: objects become Hashtable, arrays ArrayList, every number a
	/// double; strings, bools and null as they are. Text that is not JSON gives null.
	/// </summary>
	public static class JSON
	{
		public static object JsonDecode(string json)
		{
			return MiniJSON.jsonDecode(json);
		}
	}
}
