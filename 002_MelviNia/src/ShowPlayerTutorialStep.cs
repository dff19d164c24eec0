/*
 * Shows a message with the donation amount filled in, then waits for the player to open a section.
 * Clothes or Looks completes the step; any other section cancels it.
 */
using UnityEngine;

public class ShowPlayerTutorialStep : TutorialStep
{
    public int donation = 2000;
    
    public ShowPlayerTutorialStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        // The placeholder is filled before base.StartStep displays the text; the amount defaults
        // to 2000.
        if (messageText != string.Empty && messageText.Contains("@_amount"))
        {
            messageText = messageText.Replace("@_amount", donation.ToString());    
        }

        base.StartStep(_container);        
    }
    
    protected override void Update()
    {
        base.Update();
        
        MainMenuSections currentSection = MainMenuManager.Instance.CurrentSection;
        
        if (currentSection == MainMenuSections.Clothes || currentSection == MainMenuSections.Looks)
        {
            EndStep();
        }
        else if (currentSection != MainMenuSections.None)
        {
            EndStep(true);
        }
    }
    
    protected override void EndStep(bool cancel)
    {
        base.EndStep(cancel);
    }
}
