using System;
using System.Collections;
using System.Globalization;
using System.Text;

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
			if (json == null)
			{
				return null;
			}
			int index = 0;
			bool success = true;
			object value = ParseValue(json, ref index, ref success);
			SkipWhite(json, ref index);
			return (success && index == json.Length) ? value : null;
		}

		private static void SkipWhite(string json, ref int index)
		{
			while (index < json.Length && char.IsWhiteSpace(json[index]))
			{
				index++;
			}
		}

		private static object ParseValue(string json, ref int index, ref bool success)
		{
			SkipWhite(json, ref index);
			if (index >= json.Length)
			{
				success = false;
				return null;
			}
			char c = json[index];
			if (c == '{')
			{
				return ParseObject(json, ref index, ref success);
			}
			if (c == '[')
			{
				return ParseArray(json, ref index, ref success);
			}
			if (c == '"')
			{
				return ParseString(json, ref index, ref success);
			}
			if (c == '-' || char.IsDigit(c))
			{
				return ParseNumber(json, ref index, ref success);
			}
			foreach (string word in new string[] { "true", "false", "null" })
			{
				if (string.CompareOrdinal(json, index, word, 0, word.Length) == 0)
				{
					index += word.Length;
					return word == "null" ? null : (object)(word == "true");
				}
			}
			success = false;
			return null;
		}

		private static Hashtable ParseObject(string json, ref int index, ref bool success)
		{
			Hashtable table = new Hashtable();
			index++;
			SkipWhite(json, ref index);
			if (index < json.Length && json[index] == '}')
			{
				index++;
				return table;
			}
			while (success)
			{
				SkipWhite(json, ref index);
				if (index >= json.Length || json[index] != '"')
				{
					break;
				}
				string key = ParseString(json, ref index, ref success);
				SkipWhite(json, ref index);
				if (!success || index >= json.Length || json[index] != ':')
				{
					break;
				}
				index++;
				table[key] = ParseValue(json, ref index, ref success);
				SkipWhite(json, ref index);
				if (index < json.Length && json[index] == ',')
				{
					index++;
				}
				else if (index < json.Length && json[index] == '}')
				{
					index++;
					return table;
				}
				else
				{
					break;
				}
			}
			success = false;
			return null;
		}

		private static ArrayList ParseArray(string json, ref int index, ref bool success)
		{
			ArrayList list = new ArrayList();
			index++;
			SkipWhite(json, ref index);
			if (index < json.Length && json[index] == ']')
			{
				index++;
				return list;
			}
			while (success)
			{
				list.Add(ParseValue(json, ref index, ref success));
				SkipWhite(json, ref index);
				if (index < json.Length && json[index] == ',')
				{
					index++;
				}
				else if (index < json.Length && json[index] == ']')
				{
					index++;
					return list;
				}
				else
				{
					break;
				}
			}
			success = false;
			return null;
		}

		private static string ParseString(string json, ref int index, ref bool success)
		{
			StringBuilder builder = new StringBuilder();
			index++;
			while (index < json.Length)
			{
				char c = json[index++];
				if (c == '"')
				{
					return builder.ToString();
				}
				if (c != '\\')
				{
					builder.Append(c);
					continue;
				}
				if (index >= json.Length)
				{
					break;
				}
				c = json[index++];
				switch (c)
				{
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'u':
						int code;
						if (index + 4 > json.Length || !int.TryParse(json.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						{
							success = false;
							return null;
						}
						builder.Append((char)code);
						index += 4;
						break;
					default: builder.Append(c); break;
				}
			}
			success = false;
			return null;
		}

		private static object ParseNumber(string json, ref int index, ref bool success)
		{
			int start = index;
			while (index < json.Length && "0123456789+-.eE".IndexOf(json[index]) >= 0)
			{
				index++;
			}
			double number;
			success = double.TryParse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			return number;
		}
	}
}
