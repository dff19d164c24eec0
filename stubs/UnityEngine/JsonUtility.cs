// Part of the stand-in for the Unity engine (UnityEngine): JsonUtility.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		// Applies saved inspector values: JSON keys name the serialized fields; enums by number or name; structs by their fields.
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using JsonDocument doc = JsonDocument.Parse(json);
			Fill(objectToOverwrite, doc.RootElement);
		}

		static void Fill(object target, JsonElement e)
		{
			foreach (FieldInfo f in Serializer.Fields(target.GetType()))
				if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
		}

		static object Read(JsonElement v, Type t, object old)
		{
			// Fields of Object types keep their old value here, unlike Unity's JsonUtility, which
			// restores such references by instance ID when overwriting objects derived from
			// UnityEngine.Object.
			if (v.ValueKind == JsonValueKind.Null || typeof(Object).IsAssignableFrom(t)) return old;
			if (t == typeof(string)) return v.GetString();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t.IsArray || t.IsGenericType)
			{
				Type el = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = Array.CreateInstance(el, v.GetArrayLength());
				if (!t.IsArray) list = (IList)Activator.CreateInstance(t);
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray())
				{
					object item = Read(x, el, el.IsValueType ? Activator.CreateInstance(el) : null);
					if (t.IsArray) list[i++] = item;
					else list.Add(item);
				}
				return list;
			}
			object o = old ?? (Serializer.IsClass(t) ? Serializer.New(t, 0) : Activator.CreateInstance(t, true));
			Fill(o, v);
			return o;
		}
	}
}
