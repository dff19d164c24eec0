// Part of the stand-in for the Unity engine (UnityEngine): immediate-mode GUI. Nobody clicks unless the host does: a click queued by
// label or by rect makes the matching button return true (a toggle flips) in the next OnGUI pass; the labels drawn are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly List<object> clicks = new List<object>(), pending = new List<object>();
		static readonly List<string> drawn = new List<string>(), drawing = new List<string>();

		// The labels of the controls drawn in the last OnGUI pass.
		public static IList<string> Drawn => drawn.AsReadOnly();

		public static void Click(string label) => pending.Add(label);
		public static void Click(Rect rect) => pending.Add(rect);

		// Called by the frame loop around each OnGUI pass.
		internal static void BeginPass()
		{
			clicks.Clear();
			clicks.AddRange(pending);
			pending.Clear();
			drawing.Clear();
		}

		internal static void EndPass()
		{
			drawn.Clear();
			drawn.AddRange(drawing);
		}

		internal static void Reset()
		{
			pending.Clear();
			clicks.Clear();
			drawn.Clear();
		}

		static bool Clicked(Rect position, string text)
		{
			drawing.Add(text);
			int i = clicks.FindIndex(c => c is string s ? s == text : ((Rect)c).Equals(position));
			if (i < 0) return false;
			clicks.RemoveAt(i);
			return true;
		}

		public static bool Button(Rect position, string text) => Clicked(position, text);
		public static bool Toggle(Rect position, bool value, string text) => Clicked(position, text) ? !value : value;
		public static void Box(Rect position, string text) { drawing.Add(text); }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class GUITexture : Behaviour { }

	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
	}
}
