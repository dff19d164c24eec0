// Part of the stand-in for the Unity engine (UnityEngine): input of a device with no touches, keys or mouse pressed.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32,
		A = 97, C = 99, D = 100, I = 105, O = 111, R = 114, S = 115,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}

	public static class Input
	{
		public static int touchCount => 0;

		public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
		public static bool GetKey(KeyCode key) => false;
		public static bool GetKeyDown(KeyCode key) => false;
		public static bool GetKeyUp(KeyCode key) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
		public static Vector3 mousePosition => Vector3.zero;
	}
}
