// Part of the stand-in for the Unity engine (UnityEngine): game objects: components, activity, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, persistent, asset;

		/// <summary>
		/// Any int is stored here, unlike Unity, which accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this, awoken = true };
			comps.Add(transform);
			FrameLoop.objects.Add(this);
		}

		internal bool InScene => !transform.root.go.asset;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.par == null || transform.par.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy) FrameLoop.ActiveChanged(this, value);
		}

		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = AddRaw(type);
			Serializer.Defaults(c, 0);
			if (activeInHierarchy && InScene) FrameLoop.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(string type)
		{
			foreach (Component c in comps)
				if (c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>() => Typed<T>(typeof(T), Collect(typeof(T), false, false));
		public Component GetComponentInChildren(Type type) { List<Component> l = Collect(type, true, false); return l.Count > 0 ? l[0] : null; }
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Typed<Component>(type, Collect(type, true, includeInactive));
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Typed<T>(typeof(T), Collect(typeof(T), true, includeInactive));

		List<Component> Collect(Type type, bool children, bool inactive, List<Component> list = null)
		{
			list ??= new List<Component>();
			if (children && !inactive && !activeInHierarchy) return list;
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c)) list.Add(c);
			if (children)
				foreach (Transform t in transform.children)
					t.go.Collect(type, true, inactive, list);
			return list;
		}

		static T[] Typed<T>(Type type, List<Component> list)
		{
			Type e = typeof(T).IsAssignableFrom(type) ? type : typeof(T);
			var a = (T[])Array.CreateInstance(e, list.Count);
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)list[i];
			return a;
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in FrameLoop.objects.ToArray())
			{
				if (g.name != path[0] || !g.InScene || !g.activeInHierarchy) continue;
				if (path.Length == 1) return g;
				Transform t = g.transform.Find(name.Trim('/').Substring(path[0].Length + 1));
				if (t && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// Messages reach the behaviours even while this object is inactive, unlike Unity,
			// which sends no messages to inactive objects.
			if (!FrameLoop.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public GUIText guiText => GetComponent<GUIText>();
	}
}
