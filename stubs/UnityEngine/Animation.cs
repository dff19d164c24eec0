// Part of the stand-in for the Unity engine (UnityEngine): legacy animation keeps its clips and states; Play records the clip
// and a state plays for its clip length (forever when it loops). A clip missing from the (absent) art stands in as a blank 1 s clip.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AnimationState
	{
		internal float startTime;
		internal bool playing;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get => playing; set => playing = value; }
		public float weight { get; set; }
		public float speed { get; set; } = 1f;
		public float length => clip != null ? clip.length : 0f;
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
		public float time { get => playing ? (Time.time - startTime) * speed : 0f; set => startTime = Time.time - (speed != 0f ? value / speed : 0f); }

		internal bool Running => playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length);
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		string lastPlayed;

		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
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
			lastPlayed = animation;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { foreach (AnimationState s in states) s.playing = false; }
		public void Stop(string name) { AnimationState s = states.Find(x => x.name == name); if (s != null) s.playing = false; }

		public IEnumerator GetEnumerator() => states.GetEnumerator();
	}
}
