// Part of the stand-in for the Unity engine (UnityEngine): screen and device of a plain desktop machine.
using System;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Screen
	{
		/// <summary>
		/// Always 1280 by 720 in this stub, unlike Unity, which reports the current size of the
		/// screen or window.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Handheld
	{
		/// <summary>
		/// This stub only logs the path, unlike Unity, which plays the movie full screen on
		/// handheld devices.
		/// </summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
		}
	}

	public static class SystemInfo
	{
		// stable per machine and user
		public static string deviceUniqueIdentifier { get; } = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(
			System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
		public static string deviceName => Environment.MachineName;
		public static string deviceModel => "PC";
		public static string operatingSystem => Environment.OSVersion.ToString();
		public static string graphicsDeviceVendor => "None";
		public static string graphicsDeviceVersion => "None";
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index) { Debug.Log("QualitySettings.SetQualityLevel " + index); }
	}
}
