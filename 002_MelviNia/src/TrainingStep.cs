/*
 * Highlights the third top bar button until the player opens Training, which completes the step.
 * Opening any section other than Training or Upgrade cancels it, and the message and highlight are
 * re-shown whenever the highlight is hidden.
 */
using UnityEngine;

public class TrainingStep : TutorialStep
{
    public TrainingStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);
        Debug.LogError("This tutorial step is currently unfinished", this);

        targetToPoint = MainMenuManager.Instance.topBar.buttons[2];
    }

    private void GoToTraining()
    {
    }
    
    protected override void Update()
    {
        base.Update();
        
        if (MainMenuManager.Instance.CurrentSection == MainMenuSections.Training)
        {
            EndStep();
            return;
        }
        
        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.None && 
            MainMenuManager.Instance.CurrentSection != MainMenuSections.Upgrade)
        {
            EndStep(true);
            return;
        }
       
        if (!IsHightlightVisible)
        {
            ShowCurrentMessage();
            ShowHUDElementHighlight(highlightPos);
        }
    }
    
    protected override void EndStep(bool cancel)
    {
        // Records whether the step was cancelled in TutorialLostFirstMatch; UpgradesStep clears
        // this flag.
        GlobalParams.Instance.TutorialLostFirstMatch = cancel;
        base.EndStep(cancel);
    }
}
