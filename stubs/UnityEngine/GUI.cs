// Part of the stand-in for the Unity engine (UnityEngine): immediate-mode GUI with nobody clicking (buttons give false, toggles keep their value).
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text) => false;
		public static bool Toggle(Rect position, bool value, string text) => value;
		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class GUITexture : Behaviour { }

	public class TextAsset : Object
	{
		public string text => "";
	}
}
