/*
 * Shows a tutorial message with the donation amount inserted in place of its @_amount placeholder.
 */
using UnityEngine;

public class ReceiveDonationTutorialStep : TutorialStep
{
	public int donation;
	
	public ReceiveDonationTutorialStep() { }

    public override void StartStep(SequencialTutorialStepContainer _container)
    {
        // The replacement happens before base.StartStep shows the message, and messageText keeps
        // the replaced text afterwards.
        if (messageText != string.Empty && messageText.Contains("@_amount"))
        {
            messageText = messageText.Replace("@_amount", donation.ToString());    
        }

        base.StartStep(_container);        
    }
	
    public override void OnOKButtonClicked()
    {
        base.OnOKButtonClicked();
    }
}
