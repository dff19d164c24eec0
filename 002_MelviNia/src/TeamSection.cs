/*
 * A team section tab bar that puts some tabs behind a Facebook session. Picking such a tab with no
 * valid session shows an alert. Accepting the alert starts a connection, and on success the
 * remembered tab opens. Closing the alert, or a failed connection, highlights the previous tab
 * again. The back button first returns a team roster to its main panel.
 */
using UnityEngine;

public class TeamSection : UISection
{
	private ConnectToFacebookHelper connection;
	private int currentIndex = -1;
	
	protected override void BarButtonSelected (int idx)
	{
		if (tabsInformation[idx].hasRequireSocialNetworkConnection)
		{
			// Stored before any session check so the success callback can open this tab after
			// connecting.
			currentIndex = idx;
		}
		
		// Tabs flagged to skip on the Chinese build bypass the session check and open directly.
		if (tabsInformation[idx].hasRequireSocialNetworkConnection && !tabsInformation[idx].ShouldSkipThisSectionOnChineseBuild)
		{
			if (SocialNetworkManager.Instance.Facebook.IsSessionValid)
			{
				base.BarButtonSelected (idx);
			}
			else {
				ShowRequiredConnectionMsg();
			}
		}
		else
		{
			base.BarButtonSelected (idx);
		}
	}
	
	private void ShowRequiredConnectionMsg()
	{
		AlertMessage.Instance.Show(AlertMessage.Instance.facebookRequieredConnectionMsg);
		AlertMessage.Instance.facebookRequieredConnectionMsg.buttonAccept.TempPressDelegate = delegate {
			connection = new ConnectToFacebookHelper();
			connection.SucceededEvent += OnConnectionToFacebookSucceeded;
			connection.FailedEvent += OnConnectionToFacebookFailed;
			connection.Connect(this);
		};
		AlertMessage.Instance.facebookRequieredConnectionMsg.buttonClose.TempPressDelegate = SetTapToPreviousSelected;
	}
	
	private void OnConnectionToFacebookSucceeded ()
	{
		// Both handlers are removed on either outcome, so a later connection attempt fires each
		// only once.
		connection.SucceededEvent -= OnConnectionToFacebookSucceeded;
		connection.FailedEvent -= OnConnectionToFacebookFailed;
		
		base.BarButtonSelected (currentIndex);
	}
	
	private void OnConnectionToFacebookFailed (string error)
	{
		connection.SucceededEvent -= OnConnectionToFacebookSucceeded;
		connection.FailedEvent -= OnConnectionToFacebookFailed;
		
		SetTapToPreviousSelected();
	}
	
	private void SetTapToPreviousSelected()
	{
		// The tapped tab was never opened, so the bar's highlight goes back to the current
		// SelectedIndex.
		navigationBar.SetSelectedButton(SelectedIndex);
	}
	
	protected override void BackButtonPressed ()
	{
		TeamRoaster team = selectedContent.GetComponent<TeamRoaster>();
		
		if (team != null && !team.IsMainPanel)
		{
			team.SetMainPanel();
		}
		else
		{
			base.BackButtonPressed();
		}
	}
}
