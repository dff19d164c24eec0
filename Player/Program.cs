using System;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Does the Unity player's part: builds the boot scene, hands each scene the game asks for to
	/// Scenes, and runs the frame loop until the game quits or the frame count given as the first
	/// argument runs out. The second argument, or UNITY_PERSISTENT_DATA_PATH, is the save folder; the third,
	/// if given, the build whose inspector values apply over the shipped ones (Scenes.BuildVariant; the Chinese UC build
	/// starts at the server selection), or ServiceTest: the service test bench, opened after the boot scene's managers.
	/// WWW_HOSTS maps hosts the game calls to addresses on this machine (WWW.MapHosts), by default Facebook's graph to
	/// the server stand-in's.
	/// </summary>
	public static class Program
	{
		public const string DefaultHosts = "graph.facebook.com=http://localhost:8888/graph/";

		public static int Main(string[] args)
		{
			int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
			Application.persistentDataPath = args.Length > 1 ? args[1]
				: Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.CurrentDirectory, "PlayerData");
			WWW.MapHosts(Environment.GetEnvironmentVariable("WWW_HOSTS") ?? DefaultHosts);
			string third = args.Length > 2 ? args[2] : null;
			Scenes.BuildVariant = third == Scenes.ServiceTest ? null : third;
			Scenes.Start(third == Scenes.ServiceTest ? third : null);
			for (int i = 0; i < frames && !FrameLoop.QuitRequested; i++)
			{
				FrameLoop.Step();
				Thread.Sleep((int)(FrameLoop.FixedStep * 1000));
			}
			return 0;
		}
	}
}
