// Stand-in for the Unity engine (UnityEngine): the object model, messages, coroutines and a frame loop (FrameLoop)
// that a host or a test steps with a fixed time step; plain state-keeping stand-ins of the renderer, audio and device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed, dying;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !this;
		public override int GetHashCode() => id;

		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) => FrameLoop.Destroy(obj);
		public static void DestroyImmediate(Object obj) => FrameLoop.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.go;
			if (g) g.transform.root.go.persistent = true;
		}

		public static Object Instantiate(Object orig)
		{
			GameObject src = orig as GameObject ?? (orig as Component)?.go;
			if ((object)src == null)
			{
				Object o = (Object)orig.MemberwiseClone();
				o.id = ++lastId;
				o.name = orig.name + "(Clone)";
				(o as Texture2D)?.OwnPixels();
				return o;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component c)
					Serializer.CopyFields(c, (Component)p.Value, map);
			FrameLoop.ActiveChanged(copy, true);
			return map[orig];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { layer = src.layer, self = src.self };
			map[src] = g;
			Transform st = src.transform, t = g.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.comps)
				if (!(c is Transform))
					map[c] = g.AddRaw(c.GetType());
			foreach (Transform child in st.children)
				CloneTree(child.go, map).transform.SetParent(t, false);
			return g;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject g in FrameLoop.objects.ToArray())
			{
				if (!g.InScene || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.comps)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}
}
