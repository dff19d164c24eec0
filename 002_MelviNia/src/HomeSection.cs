using UnityEngine;

/// <summary>
/// The home screen. Each tab's content object is a section; its button opens that section over
/// home, and the section's back returns home.
/// </summary>
[AddComponentMenu("Talvania/UI/Home Section")]
public class HomeSection : UISectionWrapperBase
{
	private UISectionWrapperBase openSection;

	private bool ruleTheCityEnded;

	/// <summary>
	/// Bar indexes of the tabs of each type; -1 when there is none.
	/// </summary>
	public int RuleTheCity { get { return GetTabIndex(SectionType.RuleTheCity); } }

	public int Rivals { get { return GetTabIndex(SectionType.Rivals); } }

	public int Capitan { get { return GetTabIndex(SectionType.Capitan); } }

	/// <summary>
	/// Once the story is over its button is hidden and it no longer opens.
	/// </summary>
	public bool RuleTheCityEnded
	{
		get
		{
			return ruleTheCityEnded;
		}
		set
		{
			ruleTheCityEnded = value;
			int idx = RuleTheCity;
			if (idx != -1)
			{
				NavigationBarButtons[idx].Hide(value);
			}
		}
	}

	/// <summary>
	/// Stays hidden while a section is open, such as one opened before the menu finished loading.
	/// </summary>
	public override bool IsVisible
	{
		get
		{
			return base.IsVisible;
		}
		set
		{
			base.IsVisible = value && openSection == null;
			if (base.IsVisible && MainMenuManager.Instance.HasInitialized)
			{
				SetupAvatars();
			}
		}
	}

	/// <summary>
	/// The captain stands at the first home position and teammate i sits at position i + 1.
	/// </summary>
	private void SetupAvatars()
	{
		MainMenuManager menu = MainMenuManager.Instance;
		menu.Avatars.PreSetup();
		menu.Avatars.Captain.SetupForSection(true, false, false, menu.idleAvatarAnimName, menu.MenuData.homePlayerPositions[0]);
		for (int i = 0; i < menu.Avatars.TeamMateCount; i++)
		{
			string anim = menu.sitAvatarAnimName[i % menu.sitAvatarAnimName.Length];
			menu.Avatars.GetTeamMate(i).SetupForSection(true, false, true, anim, menu.MenuData.homePlayerPositions[i + 1]);
		}
		menu.Avatars.Preview = null;
	}

	private void Start()
	{
		RuleTheCityEnded = GlobalParams.Instance.RuleTheCityEnded;
	}

	public override void Open()
	{
		IsVisible = true;
	}

	public void GoToRuleTheCity()
	{
		SetSelectedTab(RuleTheCity);
	}

	public void GotToRivals()
	{
		SetSelectedTab(Rivals);
	}

	public void GoToShop()
	{
		SetSelectedTab(GetTabIndex(SectionType.Shop));
	}

	public void GoToTeam()
	{
		SetSelectedTab(GetTabIndex(SectionType.Team));
	}

	protected override void BarButtonSelected(int idx)
	{
		SectionTabInformation tab = tabsInformation[availableTabs[idx]];
		if (tab.contentObject == null || (tab.sectionType == SectionType.RuleTheCity && ruleTheCityEnded))
		{
			return;
		}
		if (openSection != null)
		{
			openSection.IsVisible = false;
		}
		openSection = tab.contentObject.GetComponent<UISectionWrapperBase>();
		openSection.OnBackButtonPressed = ReturnHome;
		IsVisible = false;
		MainMenuManager.Instance.CurrentSection = ToMenuSection(tab.sectionType);
		openSection.Open();
	}

	private void ReturnHome()
	{
		openSection.IsVisible = false;
		openSection = null;
		SetSelectedTab(-1);
		MainMenuManager.Instance.CurrentSection = MainMenuSections.None;
		IsVisible = true;
	}

	private int GetTabIndex(SectionType type)
	{
		return availableTabs.FindIndex(tab => tabsInformation[tab].sectionType == type);
	}

	private static MainMenuSections ToMenuSection(SectionType type)
	{
		switch (type)
		{
		case SectionType.RuleTheCity:
			return MainMenuSections.RuleTheCity;
		case SectionType.Rivals:
			return MainMenuSections.Challenge;
		case SectionType.Exhibition:
			return MainMenuSections.PlayForCash;
		}
		return MainMenuSections.None;
	}
}
