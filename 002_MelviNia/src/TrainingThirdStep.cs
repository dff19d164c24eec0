/*
 * Keeps the highlight shown while the Training section is open and ends the step normally once the
 * player leaves it.
 */
using UnityEngine;

public class TrainingThirdStep : TutorialStep
{
    public TrainingThirdStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);
        
        Debug.LogError("This tutorial step is currently unfinished", this);
    }
    
    protected override void Update()
    {
        base.Update();
        
        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.Training)
        {
            EndStep();
            return;
        }
        
        if (!IsHightlightVisible)
        {
            // Offsets the highlight: a target at (100, 200, 0) is highlighted at (85, 170, 0).
            ShowHUDElementHighlight(highlightPos - new Vector3(15f, 30f, 0));
        }
    }
}
