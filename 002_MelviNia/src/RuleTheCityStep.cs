/*
 * Highlights the RuleTheCity navigation button while no section is open. Opening RuleTheCity
 * completes the step; any other section cancels it.
 */
using UnityEngine;

public class RuleTheCityStep : TutorialStep
{
    public RuleTheCityStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);

        HomeSection homeSection = MainMenuManager.Instance.homeSection;

        // The target is set after base.StartStep, and the base Update then copies its position
        // into highlightPos.
        targetToPoint = homeSection.NavigationBarButtons[homeSection.RuleTheCity];
    }

    protected override void Update()
    {
        base.Update();

        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.None)
        {
            EndStep(MainMenuManager.Instance.CurrentSection != MainMenuSections.RuleTheCity);
            return;
        }

        if (!IsHightlightVisible)
        {
            ShowHUDElementHighlight(highlightPos);
        }
    }
}
