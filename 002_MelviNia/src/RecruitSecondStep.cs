/*
 * Cancels the step as soon as the current main menu section is not Recruit; otherwise the step
 * ends through the base timeout or OK button.
 */
using UnityEngine;

public class RecruitSecondStep : TutorialStep
{
    public RecruitSecondStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);
        Debug.LogError("This tutorial step is currently unfinished", this);
    }

    protected override void Update()
    {
        base.Update();

        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.Recruit)
        {
            EndStep(true);
        }
    }

    protected override void EndStep(bool cancel)
    {
        base.EndStep(cancel);
    }
}
