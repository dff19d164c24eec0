// Stand-in for the MiniJSON helper (static jsonEncode/jsonDecode), handing on to System.Text.Json.
// Decoding gives Hashtable for objects, ArrayList for arrays, double for numbers, string, bool or null;
// text that is not JSON decodes to null.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return Read(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					table[p.Name] = Read(p.Value);
				}
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
				{
					list.Add(Read(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	/// <summary>Dictionaries become objects, other collections arrays; anything else not a string, number or bool is written as its ToString().</summary>
	public static string jsonEncode(object json)
	{
		var stream = new MemoryStream();
		using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
		{
			Write(w, json);
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	static void Write(Utf8JsonWriter w, object o)
	{
		switch (o)
		{
			case null:
				w.WriteNullValue();
				break;
			case string s:
				w.WriteStringValue(s);
				break;
			case bool b:
				w.WriteBooleanValue(b);
				break;
			case IDictionary d:
				w.WriteStartObject();
				foreach (DictionaryEntry entry in d)
				{
					w.WritePropertyName(entry.Key.ToString());
					Write(w, entry.Value);
				}
				w.WriteEndObject();
				break;
			case IEnumerable list:
				w.WriteStartArray();
				foreach (object item in list)
				{
					Write(w, item);
				}
				w.WriteEndArray();
				break;
			case char c:
				w.WriteStringValue(c.ToString());
				break;
			case IConvertible n when n.GetTypeCode() >= TypeCode.SByte && n.GetTypeCode() <= TypeCode.Decimal:
				w.WriteNumberValue(Convert.ToDecimal(n, CultureInfo.InvariantCulture));
				break;
			default:
				w.WriteStringValue(o.ToString());
				break;
		}
	}
}
