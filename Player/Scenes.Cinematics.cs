using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// A Rule the City cinematic ("RuleTheCityIntro", "RuleTheCityWin", "RuleTheCityLose"): the texts
		/// and the tap that moves on (CinematicsGUI, and in the intro ContinueToMatch), then the camera rig
		/// whose clip and the music GangCinematic starts. The gang's players are art the repository lacks,
		/// so the cinematic starts at once; the GUI wakes first to hear it.
		/// </summary>
		static void BuildCinematic(string name)
		{
			LevelLoader levels = LevelLoader.Instance;
			RuleTheCityCinematicType type = name == levels.ruleTheCityIntroScene ? RuleTheCityCinematicType.Intro
				: name == levels.ruleTheCityWinScene ? RuleTheCityCinematicType.PlayerWins : RuleTheCityCinematicType.PlayerLoses;
			Root("CinematicsGUI", root => Filled(root.GetComponent<CinematicsGUI>()), typeof(CinematicsGUI));
			if (type == RuleTheCityCinematicType.Intro)
			{
				Root("ContinueToMatch", root => Filled(root.GetComponent<ContinueToMatch>()), typeof(ContinueToMatch));
			}
			Root("Camera Rig", root => Child<Camera>(root, "Main Camera"), typeof(Animation)).animation.clip = new AnimationClip { name = "cinematic_camera" };
			Root("GangCinematic", root =>
			{
				var cinematic = root.GetComponent<GangCinematic>();
				cinematic.type = type;
				cinematic.audioSource = root.audio;
				cinematic.audioSource.clip = new AudioClip { name = "cinematic_music" };
			}, typeof(AudioSource), typeof(GangCinematic));
		}

		/// <summary>The unlock popup that a story match's final board brings in before its results.</summary>
		static void WireUnlockPopup()
		{
			var popup = Asset<UnlockPopup>("UnlockPopup");
			popup.item = Filled(Asset<UnlockItem>("UnlockItem"));
			Filled(popup);
			Object.FindObjectOfType<FinalMatch>().unlockPopup = popup;
		}
	}
}
