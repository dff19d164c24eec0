// Part of the stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedPath;
		static readonly object gate = new object();
		static readonly JsonSerializerOptions opts = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		/// <summary>
		/// Unity keeps PlayerPrefs in a platform-specific store, such as the registry on Windows or
		/// a plist on macOS; this stub keeps them in a JSON file in persistentDataPath, or in the
		/// working directory when that path is null.
		/// </summary>
		static string FilePath => Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.json");

		// Loaded lazily, and again whenever the host points persistentDataPath elsewhere.
		static Store S
		{
			get
			{
				string path = FilePath;
				if (store == null || path != loadedPath)
				{
					loadedPath = path;
					store = null;
					try { if (File.Exists(path)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), opts); }
					catch (System.Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message); }
					store = store ?? new Store();
				}
				return store;
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				Store s = S;
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
				string tmp = loadedPath + ".tmp";
				File.WriteAllText(tmp, JsonSerializer.Serialize(s, opts));
				File.Move(tmp, loadedPath, true);
			}
		}

		static void Remove(string key) { Store s = S; s.Ints.Remove(key); s.Floats.Remove(key); s.Strings.Remove(key); }

		/// <summary>
		/// Each setter here, as well as DeleteKey and DeleteAll, rewrites the whole file straight
		/// away. Unity keeps changes in memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { lock (gate) { Remove(key); S.Ints[key] = value; } Save(); }
		public static void SetFloat(string key, float value) { lock (gate) { Remove(key); S.Floats[key] = value; } Save(); }
		public static void SetString(string key, string value) { lock (gate) { Remove(key); S.Strings[key] = value ?? ""; } Save(); }

		public static int GetInt(string key, int defaultValue = 0) { lock (gate) return S.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { lock (gate) return S.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { lock (gate) return S.Strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static bool HasKey(string key) { lock (gate) { Store s = S; return s.Ints.ContainsKey(key) || s.Floats.ContainsKey(key) || s.Strings.ContainsKey(key); } }
		public static void DeleteKey(string key) { lock (gate) Remove(key); Save(); }
		public static void DeleteAll() { lock (gate) { S.Ints.Clear(); S.Floats.Clear(); S.Strings.Clear(); } Save(); }
	}
}
