/*
 * Runs a list of TutorialStep components one at a time. StartNextStep starts the step at
 * currentStep, and each step reports back through OnCurrentStepFinished, which either advances the
 * index or cancels the whole run. A finished run marks the tutorial completed locally, reports
 * metrics for the listed ids, removes the tutorial UI and this object, reloads the main menu level
 * and starts the completion service. The Match tutorial also pauses match time while it runs.
 */
using System.Collections.Generic;
using MelviNia.Config;
using UnityEngine;

public class SequencialTutorialStepContainer : MonoBehaviour
{
    public List<TutorialStep> steps;
    public AudioClip startStepSound;
    public bool startTutorialOnAwake;
    public SequencialTutorialIds id;
	public GameObject uiTutorialPrefab;
	
    private IUpdateTutorialComplete tutorialCompleteService;
    
    private int currentStep;
    private bool alreadyStarted;
    
    public SequencialTutorialStepContainer() { }

    private void Start()
    {
        transform.localPosition = Vector3.zero;
		
		if (UITutorial.Instance == null)
		{
			Instantiate(uiTutorialPrefab);
		}
		
        tutorialCompleteService = IUpdateTutorialComplete.CreateService();
        
        if (startTutorialOnAwake)
        {
            StartTutorial();
        }
    }

    private void Update()
    {
        // Until the tutorial has started, this polls every frame and starts it once the player
        // team has an active player. StartTutorial then disables this component, which stops the
        // polling.
        if (!alreadyStarted && MatchGameManager.Instance.MatchSim.PlayerSimTeam.TeamController.ActivePlayer != null)
        {
            StartTutorial();
        }
    }

    public void StartTutorial()
    {
        // Set first, so Start and Update cannot both start the run.
        alreadyStarted = true;
        
        if (id == SequencialTutorialIds.Match)
        {
            MatchGameManager.Instance.MatchSim.IsTimePaused = true;
            MatchGameManager.Instance.GuiManager.InGamePanelManager.goldenGoalButton.SetEnabled(false);
        }

        if (id == SequencialTutorialIds.Match)
        {
            MetricHelpers.TutorialStep(id + " Started");
        }
        
        enabled = false;
        StartNextStep();
    }

    private void StartNextStep()
    {
        // Past the last step, or with an empty list, the tutorial ends. With three steps, index 3
        // calls EndTutorial.
        if (steps.Count > currentStep)
        {
            UnityLogger.LogS("Starting tutorial step " + currentStep, SupressedLogConfigKey.Tutorial);
            if (startStepSound != null)
            {
                UISoundAttributes.Instance.audio.PlayOneShot(startStepSound);
            }
            
            steps[currentStep].StartStep(this);
        }
        else
        {
            EndTutorial();
        }
    }
    
    private void EndTutorial()
    {
        if (id == SequencialTutorialIds.Match)
        {
            MatchGameManager.Instance.MatchSim.IsTimePaused = false;
        }
         
        // Completion is stored before cleanup. Unity applies Destroy at the end of the frame, so
        // the level restart and service call below still run.
        LocalStorage.SetTutorialCompleted(id);

        if (HasStepFinished())
        {
            MetricHelpers.TutorialStep(id + " Finished");
        }
        
        UnityLogger.LogS("Tutorial End", SupressedLogConfigKey.Tutorial);
        CleanTutorial();
		LevelLoader.Instance.RestartGameInMainMenuLevel();
        tutorialCompleteService.StartService(this, GlobalParams.Instance.UserID);
    }

    private bool HasStepFinished()
    {
        return id == SequencialTutorialIds.Match
               || id == SequencialTutorialIds.Face
               || id == SequencialTutorialIds.PlayForCash
               || id == SequencialTutorialIds.RuleTheCity
               || id == SequencialTutorialIds.Challenge
               || id == SequencialTutorialIds.Level;
    }

    private void CleanTutorial()
    {
       UITutorial.Instance.Hide();
       Destroy(gameObject);
    }

    public void OnCurrentStepFinished(bool cancel)
    {
        // A cancel tears the tutorial down without storing completion, reporting metrics or
        // reloading the level.
        if (cancel)
        {
            UnityLogger.LogS("Tutorial Cancel", SupressedLogConfigKey.Tutorial);
            CleanTutorial();
            return;
        }
        
        currentStep++;
        StartNextStep();
    }
}
