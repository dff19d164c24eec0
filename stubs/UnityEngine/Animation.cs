// Part of the stand-in for the Unity engine (UnityEngine): legacy animation keeps its clips and states; Play records the clip
// and a state plays for its clip length (forever when it loops); a clip's events are sent as messages to the animation's object when a
// playing state passes their time. A clip missing from the (absent) art stands in as a blank 1 s clip.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public float length { get; set; } = 1f;
		public AnimationEvent[] events => eventList.ToArray();
		public void AddEvent(AnimationEvent e) => eventList.Add(e);
	}

	public class AnimationState
	{
		internal float startTime, eventsUpTo;
		internal bool playing;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get => playing; set => playing = value; }
		/// <summary>
		/// Weight is only stored here; playing states are not blended by it, as they are in Unity.
		/// </summary>
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public float length => clip != null ? clip.length : 0f;
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public float time { get => playing ? (Time.time - startTime) * speed : 0f; set => startTime = Time.time - (speed != 0f ? value / speed : 0f); }

		// Each copy of an Animation plays its own states.
		internal AnimationState Copy() => (AnimationState)MemberwiseClone();

		internal bool Running => playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length);
	}

	public class Animation : Behaviour, IEnumerable
	{
		static readonly List<Animation> animating = new List<Animation>();
		readonly List<AnimationState> states = new List<AnimationState>();
		string lastPlayed;

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				// Unity gives null for a name with no clip; here the name gets a new blank state,
				// and that state is returned.
				if (s == null && name != null) { AddClip(new AnimationClip { name = name }, name); s = states[states.Count - 1]; }
				return s;
			}
		}

		public void AddClip(AnimationClip c, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = c });
		}

		public bool isPlaying => states.Exists(s => s.Running);
		public bool IsPlaying(string name) => states.Exists(s => s.name == name && s.Running);

		public bool Play() => Play(clip != null ? clip.name : lastPlayed);
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState st = animation == null ? null : this[animation];
			if (st == null) return false;
			foreach (AnimationState s in states) if (mode == PlayMode.StopAll || s.layer == st.layer) s.playing = false;
			st.playing = true;
			st.weight = 1f;
			st.startTime = Time.time;
			st.eventsUpTo = -1f;
			lastPlayed = animation;
			if (!animating.Contains(this)) animating.Add(this);
			return true;
		}

		// Called by the frame loop after Update: sends the events whose time the playing states passed since the last call.
		internal static void SendEvents()
		{
			foreach (Animation a in animating.ToArray())
			{
				if (!a || !a.on || !a.go.activeInHierarchy || !a.go.InScene)
				{
					if (!a) animating.Remove(a);
					continue;
				}
				foreach (AnimationState s in a.states.ToArray())
				{
					if (!s.playing || s.clip == null || s.clip.eventList.Count == 0) continue;
					bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
					float t = s.time, from = s.eventsUpTo, len = s.clip.length;
					if (!loops) t = Math.Min(t, len);
					s.eventsUpTo = t;
					foreach (AnimationEvent e in s.clip.eventList.ToArray())
						for (float cycle = loops && len > 0f ? (float)Math.Floor(Math.Max(from, 0f) / len) * len : 0f; cycle + e.time <= t; cycle += len)
						{
							if (cycle + e.time > from) a.Send(e);
							if (!loops || len <= 0f) break;
						}
				}
			}
		}

		void Send(AnimationEvent e)
		{
			foreach (Component c in go.comps.ToArray())
			{
				if (!(c is MonoBehaviour b) || FrameLoop.Method(b.GetType(), e.functionName) is not System.Reflection.MethodInfo m) continue;
				Type p = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
				object arg = p == null ? null : p == typeof(string) ? e.stringParameter : p == typeof(int) ? e.intParameter
					: p == typeof(float) ? e.floatParameter : p == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
				FrameLoop.Send(b, e.functionName, arg);
			}
		}

		/// <summary>
		/// Both overloads start the clip at once and ignore fadeLength, while Unity fades the new
		/// state in over fadeLength (0.3 s by default) as others fade out.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { foreach (AnimationState s in states) s.playing = false; }
		public void Stop(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) s.playing = false; }

		public IEnumerator GetEnumerator() => states.GetEnumerator();
	}
}
