/*
 * Keeps the highlight at highlightPos while the PlayForCash section is open, and cancels the step
 * as soon as the player leaves it.
 */
using UnityEngine;

public class PlayForCashSecondStep : TutorialStep
{
    public PlayForCashSecondStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        base.StartStep(_container);
    }

    protected override void Update()
    {
        base.Update();

        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.PlayForCash)
        {
            HideHUDElementHighlight();
            EndStep(true);
            return;
        }

        if (!IsHightlightVisible)
        {
            ShowHUDElementHighlight(highlightPos);
        }
    }
    
    protected override void EndStep(bool cancel)
    {
        // On a normal end, the current tutorial message, cast to UITutorialSimpleMessage, is set
        // to stay visible after the step finishes.
        if (!cancel)
        {
            UITutorialSimpleMessage message = UITutorial.Instance.Current as UITutorialSimpleMessage;
            message.IsAlwaysVisible = true;
        }
        
        base.EndStep(cancel);
    }
}
