// Part of the stand-in for the Unity engine (UnityEngine): Resources gives a text asset the content of the file that ships for its path
// under data/Resources (as a Resources folder would), and a blank placeholder for any other asset path (there is no art here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(GameObject));

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (!loaded.TryGetValue(key, out Object o) || !o)
				loaded[key] = o = Placeholder(path, type);
			return o;
		}

		static readonly List<WeakReference<Object>> assets = new List<WeakReference<Object>>();

		internal static void Track(Object o) { lock (assets) assets.Add(new WeakReference<Object>(o)); }

		// scene objects and the assets still alive
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> all = new List<Object>(Object.FindObjectsOfType(type));
			lock (assets)
			{
				assets.RemoveAll(w => !w.TryGetTarget(out Object o) || !o);
				foreach (WeakReference<Object> w in assets)
					if (w.TryGetTarget(out Object o) && type.IsInstanceOfType(o) && !all.Contains(o)) all.Add(o);
			}
			return all.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

		// The folder of the text resources that ship with the game's data.
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "data", "Resources");

		static string Text(string path)
		{
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return "";
			string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
			return files.Length > 0 ? File.ReadAllText(files[0]) : "";
		}

		internal static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			Object o;
			if (type == typeof(GameObject) || type == typeof(Object)) o = FrameLoop.CreateAsset(name);
			else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
			else if (type == typeof(TextAsset)) o = new TextAsset { text = Text(path) };
			else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)) o = (Object)Activator.CreateInstance(type, true);
			else return null;
			o.name = name;
			Track(o);
			return o;
		}
	}
}
