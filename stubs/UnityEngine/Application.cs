// Part of the stand-in for the Unity engine (UnityEngine): Application.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	// The stand-in runs as the editor: isEditor is true and the platform an editor one.
	public static class Application
	{
		static string dataFolder = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
			?? Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);

		public static bool isEditor => true;
		public static bool isWebPlayer => false;
		public static RuntimePlatform platform => RuntimePlatform.OSXEditor;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');

		// A folder the host chooses (default: $UNITY_PERSISTENT_DATA_PATH or a temp folder of this process).
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataFolder);
				return dataFolder;
			}
			set => dataFolder = value;
		}

		// Hands the scene to the host through FrameLoop.SceneLoadRequested, at the end of the frame.
		public static void LoadLevel(string name) => FrameLoop.RequestScene(name);
		public static bool CanStreamedLevelBeLoaded(string name) => !string.IsNullOrEmpty(name) && (FrameLoop.Scenes == null || FrameLoop.Scenes.Contains(name));

		public static void Quit()
		{
			if (FrameLoop.QuitRequested) return;
			FrameLoop.QuitRequested = true;
			FrameLoop.Broadcast("OnApplicationQuit");
		}

		public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
		public static void CaptureScreenshot(string filename) => Debug.Log("Application.CaptureScreenshot: " + filename);
	}
}
