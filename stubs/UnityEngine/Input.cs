// Part of the stand-in for the Unity engine (UnityEngine): input of a device, as the host sets it (keys held, touches, mouse);
// a key or button is down or up in the first frame that sees it change.
using System.Collections.Generic;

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
		static readonly HashSet<int> held = new HashSet<int>(), heldLastFrame = new HashSet<int>();
		static Touch[] touches = new Touch[0];
		const int Mouse = 1000;

		public static void SetKey(KeyCode key, bool down) => Set((int)key, down);
		public static void SetMouseButton(int button, bool down) => Set(Mouse + button, down);
		public static void SetTouches(params Touch[] now) => touches = (Touch[])now.Clone();

		static void Set(int code, bool down)
		{
			if (down) held.Add(code);
			else held.Remove(code);
		}

		// Called by the frame loop as a frame ends: what is held now is what the next frame compares with.
		internal static void EndFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear();
			heldLastFrame.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}

		public static int touchCount => touches.Length;

		public static Touch GetTouch(int index) => index >= 0 && index < touches.Length ? touches[index] : throw new System.ArgumentException("Index out of bounds.");
		public static bool GetKey(KeyCode key) => held.Contains((int)key);
		public static bool GetKeyDown(KeyCode key) => held.Contains((int)key) && !heldLastFrame.Contains((int)key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains((int)key) && heldLastFrame.Contains((int)key);
		public static bool GetMouseButton(int button) => held.Contains(Mouse + button);
		public static bool GetMouseButtonUp(int button) => !held.Contains(Mouse + button) && heldLastFrame.Contains(Mouse + button);
		public static Vector3 mousePosition { get; set; }
	}
}
