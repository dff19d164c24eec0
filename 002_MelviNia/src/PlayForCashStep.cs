/*
 * Highlights a menu target while no main menu section is open. Opening PlayForCash completes the
 * step; opening any other section cancels it.
 */
using UnityEngine;

public class PlayForCashStep : TutorialStep
{
    public PlayForCashStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);
    }

    protected override void Update()
    {
        base.Update();

        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.None)
        {
            EndStep(MainMenuManager.Instance.CurrentSection != MainMenuSections.PlayForCash);
            return;
        }

        if (!IsHightlightVisible)
        {
            ShowHUDElementHighlight(highlightPos);
        }
    }
}
