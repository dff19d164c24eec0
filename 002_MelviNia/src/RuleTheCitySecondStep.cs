/*
 * Points the highlight at the RuleTheCity play button and ends the step when the RuleTheCity
 * navigation button is pressed. Leaving the RuleTheCity section cancels the step.
 */
using UnityEngine;

public class RuleTheCitySecondStep : TutorialStep
{
    private HomeSection homeSection;
    
    public RuleTheCitySecondStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);
        homeSection = MainMenuManager.Instance.homeSection;
        UISSSButton button = homeSection.NavigationBarButtons[homeSection.RuleTheCity].GetComponent<UISSSButton>();
        // The handler added here is removed in EndStep, so pressing the button later does not end
        // a finished step.
        button.OnPressDelegate += EndStep;
        targetToPoint = MainMenuManager.Instance.ruleTheCityContent.playButton;
    }

    protected override void Update()
    {
        base.Update();

        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.RuleTheCity)
        {
            HideHUDElementHighlight();
            EndStep(true);
            return;
        }

        if (!IsHightlightVisible)
        {
            // Subtracting Vector3.left * 30 moves the highlight 30 units along +x, for example
            // from (100, 0, 0) to (130, 0, 0).
            ShowHUDElementHighlight(highlightPos - Vector3.left * 30f);
        }
    }

    protected override void EndStep(bool cancel)
    {
        homeSection = MainMenuManager.Instance.homeSection;
        UISSSButton button = homeSection.NavigationBarButtons[homeSection.RuleTheCity].GetComponent<UISSSButton>();
        button.OnPressDelegate -= EndStep;
    
        base.EndStep(cancel);
    }
}
