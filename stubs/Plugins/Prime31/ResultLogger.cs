// Stand-in for Prime31's ResultLogger: writes a result (tables and lists spelled out) to the log.
using System.Collections;
using System.Text;
using UnityEngine;

public static class ResultLogger
{
	public static void logObject(object result)
	{
		var sb = new StringBuilder();
		Append(sb, result);
		Debug.Log(sb.ToString());
	}

	static void Append(StringBuilder sb, object o)
	{
		if (o is IDictionary d)
		{
			sb.Append('{');
			foreach (DictionaryEntry e in d)
			{
				sb.Append(e.Key).Append(": ");
				Append(sb, e.Value);
				sb.Append(", ");
			}
			sb.Append('}');
		}
		else if (o is IList l)
		{
			sb.Append('[');
			foreach (object item in l)
			{
				Append(sb, item);
				sb.Append(", ");
			}
			sb.Append(']');
		}
		else
		{
			sb.Append(o == null ? "null" : o.ToString());
		}
	}
}
