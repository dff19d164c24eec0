using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The in-game tutorial's prefabs, loaded from Resources by the tutorial match: "InGameTutorial" at
		/// kick-off, once the user has an active player, shows its tips one at a time, each until OK is
		/// tapped, then holds the tutorial (a step with nothing to show) while the match is played;
		/// "InGameTutorialEnd" at the final whistle shows its message and, on OK, records the tutorial
		/// and goes to the menu. Both show their boxes through the UITutorial prefab.
		/// </summary>
		static void BuildTutorialPrefabs()
		{
			LevelLoader levels = LevelLoader.Instance;
			if (((GameObject)Resources.Load(levels.ingameTutorialPrefabName)).GetComponent<SequencialTutorialStepContainer>())
			{
				return;
			}
			var ui = Asset<UITutorial>("UITutorial");
			ui.messages = new[] { TutorialBox(ui, TutorialMessageType.Simple), TutorialBox(ui, TutorialMessageType.Highlight) };
			TutorialPrefab(levels.ingameTutorialPrefabName, ui, false, "Tap the field to run there.", "Tap a teammate to pass him the ball, or to take him over.",
				"Tap the rival's goal to shoot.", "");
			TutorialPrefab(levels.ingameTutorialEndPrefabName, ui, true, "Well played! Your team is ready for the streets.");
		}

		static void TutorialPrefab(string name, UITutorial ui, bool startAtOnce, params string[] messages)
		{
			var prefab = (GameObject)Resources.Load(name);
			var tutorial = prefab.AddComponent<SequencialTutorialStepContainer>();
			tutorial.id = SequencialTutorialIds.InGame;
			tutorial.startTutorialOnAwake = startAtOnce;
			tutorial.uiTutorialPrefab = ui.gameObject;
			foreach (string message in messages)
			{
				TutorialStep step = Child<TutorialStep>(prefab, "Step " + (tutorial.steps.Count + 1));
				step.messageText = message;
				Wire(step, "messageTitleKey", "TUTORIAL");
				tutorial.steps.Add(step);
			}
		}

		static UITutorialSimpleMessage TutorialBox(UITutorial ui, TutorialMessageType type)
		{
			var box = Filled(Child<UITutorialSimpleMessage>(ui.gameObject, type.ToString()));
			box.type = type;
			return box;
		}
	}
}
