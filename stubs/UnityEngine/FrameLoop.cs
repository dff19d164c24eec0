// Part of the stand-in for the Unity engine (UnityEngine): the frame loop a host or a test steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class FrameLoop
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due, rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string sceneRequest;
		static bool inFrame;

		public static float FixedStep = 1f / 30f;
		public static bool QuitRequested { get; internal set; }
		public static event Action<string> SceneLoadRequested;
		// Scene names Application.CanStreamedLevelBeLoaded accepts; null: any.
		public static ICollection<string> Scenes;

		/// <summary>
		/// Each step advances Time.time by FixedStep scaled by Time.timeScale, and
		/// realtimeSinceStartup by FixedStep, however much wall time passed, unlike Unity, which
		/// measures real time. No FixedUpdate or rendering messages are sent. OnGUI is sent once
		/// per frame, where Unity calls it for layout, repaint and each input event.
		/// </summary>
		public static void Step(int frames = 1)
		{
			for (int f = 0; f < frames && !QuitRequested; f++)
			{
				inFrame = true;
				Time.frameCount++;
				Time.deltaTime = FixedStep * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.realtimeSinceStartup += FixedStep;
				MonoBehaviour[] now = behaviours.ToArray();
				foreach (MonoBehaviour b in now)
					if (!b.started && Live(b))
					{
						b.started = true;
						Send(b, "Start");
					}
				Each(now, "Update");
				Resume(false);
				RunInvokes();
				Animation.SendEvents();
				Each(now, "LateUpdate");
				GUI.BeginPass();
				Each(now, "OnGUI");
				GUI.EndPass();
				Resume(true);
				Input.EndFrame();
				Object[] due = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in due) DestroyNow(o);
				inFrame = false;
				RaiseSceneRequest();
			}
		}

		public static bool StepUntil(Func<bool> cond, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !cond(); i++)
			{
				if (QuitRequested) return cond();
				Step();
			}
			return cond();
		}

		// Destroys everything and starts Time, the registries and the requests afresh.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if ((object)g.transform.par == null) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			QuitRequested = false;
			Input.Reset();
			GUI.Reset();
			sceneRequest = null;
			SceneLoadRequested = null;
			Application.loadedLevelName = "";
		}

		// Called by the host for a scene change: destroys every object not kept by DontDestroyOnLoad, then build() makes the new scene.
		public static void LoadScene(string name, Action build = null)
		{
			foreach (GameObject g in objects.ToArray())
				if ((object)g.transform.par == null && !g.persistent && !g.asset) DestroyNow(g);
			Application.loadedLevelName = name;
			build?.Invoke();
		}

		// A GameObject outside the scene (a prefab or an asset): gets no messages and is not found; Instantiate makes live copies.
		public static GameObject CreateAsset(string name)
		{
			var g = new GameObject(name);
			g.asset = true;
			return g;
		}

		// Sends a message (OnApplicationPause, OnApplicationQuit...) to every live behaviour.
		public static void Broadcast(string message, object arg = null)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed) Send(b, message, arg);
		}

		/// <summary>
		/// Nothing is loaded here, unlike Unity's level loading. The name only goes to
		/// SceneLoadRequested, once the current frame ends or at once outside a frame, and with no
		/// handler the request is dropped.
		/// </summary>
		internal static void RequestScene(string name)
		{
			sceneRequest = name;
			if (!inFrame) RaiseSceneRequest();
		}

		static void RaiseSceneRequest()
		{
			string s = sceneRequest;
			sceneRequest = null;
			if (s != null) SceneLoadRequested?.Invoke(s);
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.on && b.go.activeInHierarchy;

		static void Each(MonoBehaviour[] list, string message)
		{
			foreach (MonoBehaviour b in list)
				if (b.started && Live(b)) Send(b, message);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type k = type; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo c in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length <= 1 && !c.IsGenericMethodDefinition)
					{
						m = c;
						break;
					}
			return methods[(type, name)] = m;
		}

		// Calls a message by reflection (private too); an exception is logged and the caller goes on. False if there is no such method.
		internal static bool Send(MonoBehaviour b, string message, object arg = null)
		{
			MethodInfo m = Method(b.GetType(), message);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) StartCoroutine(b, e);
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
			return true;
		}

		internal static bool Message(GameObject g, string message, object arg)
		{
			bool found = false;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour b && Send(b, message, arg)) found = true;
			return found;
		}

		internal static void Wake(Component c)
		{
			c.awoken = true;
			if (!(c is MonoBehaviour b)) return;
			behaviours.Add(b);
			Send(b, "Awake");
			if (b.on && !b.destroyed && b.go.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject g, bool on)
		{
			if (!g.InScene) return;
			foreach (Component c in g.comps.ToArray())
			{
				if (c.destroyed || g.activeInHierarchy != on) continue;
				if (on && !c.awoken) Wake(c);
				else if (c is MonoBehaviour b && c.awoken)
				{
					if (b.on) Send(b, on ? "OnEnable" : "OnDisable");
					if (!on) StopCoroutines(b);
				}
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.go.self) ActiveChanged(t.go, on);
		}

		internal static void Destroy(Object o)
		{
			if ((object)o != null) doomed.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o || o.dying) return;
			o.dying = true;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Tree(g, all);
				foreach (GameObject x in all)
					foreach (Component c in x.comps.ToArray())
						if (c is MonoBehaviour b && b.awoken && !b.destroyed)
						{
							if (b.on && x.activeInHierarchy && x.InScene) Send(b, "OnDisable");
							Send(b, "OnDestroy");
						}
				g.transform.par?.children.Remove(g.transform);
				foreach (GameObject x in all)
				{
					objects.RemoveAll(y => ReferenceEquals(x, y));
					foreach (Component c in x.comps) Kill(c);
					x.destroyed = true;
				}
			}
			else if (o is Component c)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted.");
					return;
				}
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.on && c.go.activeInHierarchy && c.go.InScene) Send(b, "OnDisable");
					Send(b, "OnDestroy");
				}
				c.go.comps.Remove(c);
				Kill(c);
			}
			else o.destroyed = true;
		}

		static void Tree(GameObject g, List<GameObject> all)
		{
			all.Add(g);
			foreach (Transform t in g.transform.children) Tree(t.go, all);
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour b)
			{
				behaviours.RemoveAll(x => ReferenceEquals(x, b));
				invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
				StopCoroutines(b);
			}
			c.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (b.destroyed || !b.go.activeInHierarchy || !b.go.InScene)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = b, routine = routine };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in routines.ToArray())
				if (ReferenceEquals(c.owner, b)) Stop(c);
		}

		static void Stop(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
		}

		static void Advance(Coroutine c)
		{
			object cur;
			try
			{
				if (!c.routine.MoveNext())
				{
					Stop(c);
					return;
				}
				cur = c.routine.Current;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				Stop(c);
				return;
			}
			if (c.done) return;
			if (cur is IEnumerator e) cur = StartCoroutine(c.owner, e);
			c.wait = cur;
			c.frame = Time.frameCount;
			if (cur is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		// Resumes the coroutines whose wait is over: after Update, or at the end of the frame for WaitForEndOfFrame.
		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) Stop(c);
				else if (c.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && c.frame < Time.frameCount && Over(c)) Advance(c);
			}
		}

		static bool Over(Coroutine c) => c.wait switch
		{
			WaitForSeconds _ => Time.time >= c.until,
			Coroutine sub => sub.done,
			WWW www => www.isDone,
			_ => true,
		};

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (Time.time < i.due || !invokes.Contains(i)) continue;
				if (i.rate > 0f) i.due += i.rate;
				else invokes.Remove(i);
				if (i.owner.go.activeInHierarchy && !Send(i.owner, i.method))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}
	}
}
