// Part of the stand-in for the Unity engine (UnityEngine): Resources gives a blank placeholder for each asset path (there is no art here).
using System;
using System.Collections.Generic;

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
				loaded[key] = o = Placeholder(System.IO.Path.GetFileName(path), type);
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

		internal static Object Placeholder(string name, Type type)
		{
			Object o;
			if (type == typeof(GameObject) || type == typeof(Object)) o = FrameLoop.CreateAsset(name);
			else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(2, 2);
			else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)) o = (Object)Activator.CreateInstance(type, true);
			else return null;
			o.name = name;
			Track(o);
			return o;
		}
	}
}
