/*
 * Highlights the Capitan navigation button while no section is open. Opening Upgrade clears
 * TutorialLostFirstMatch and completes the step; any other section cancels it.
 */
using UnityEngine;

public class UpgradesStep : TutorialStep
{
    public UpgradesStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);
        Debug.LogError("This tutorial step is currently unfinished", this);

        HomeSection homeSection = MainMenuManager.Instance.homeSection;

        targetToPoint = homeSection.NavigationBarButtons[homeSection.Capitan];
    }
    
    protected override void Update()
    {
        base.Update();
                  
        if (MainMenuManager.Instance.CurrentSection == MainMenuSections.Upgrade)
        {
            GlobalParams.Instance.TutorialLostFirstMatch = false;
            EndStep();
            return;
        }
        
        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.None)
        {
            EndStep(true);
            return;
        }
       
        if (!IsHightlightVisible)
        {
            // Whenever the highlight has been hidden, for example after the target moved, the
            // message and highlight are shown again.
            ShowCurrentMessage();
            ShowHUDElementHighlight(highlightPos);
        }
    }    
}
