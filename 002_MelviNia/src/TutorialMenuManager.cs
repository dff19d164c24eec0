using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the main menu tutorials in list order, one per menu load: once the menu has loaded, the
/// first one not completed yet is created and starts. Instance is set only while one is pending.
/// </summary>
public class TutorialMenuManager : MonoBehaviour
{
	public List<SequencialTutorialStepContainer> tutorials;

	private SequencialTutorialStepContainer pending;

	public static TutorialMenuManager Instance { get; private set; }

	private void Awake()
	{
		pending = tutorials.Find(tutorial => !LocalStorage.IsTutorialCompleted(tutorial.id));
		if (pending != null)
		{
			Instance = this;
		}
	}

	private void Start()
	{
		if (Instance == this)
		{
			MainMenuManager.Instance.onMainMenuLoadingComplete += StartTutorial;
		}
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
			MainMenuManager.Instance.onMainMenuLoadingComplete -= StartTutorial;
		}
	}

	private void StartTutorial()
	{
		SequencialTutorialStepContainer tutorial = Instantiate(pending) as SequencialTutorialStepContainer;
		tutorial.startTutorialOnAwake = true;
	}
}
