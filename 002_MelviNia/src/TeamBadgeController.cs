/*
 * Lets the player pick a team badge from a snapping carousel and set a team name, then saves both
 * through a team-data service. The carousel's snap callback tracks currentBadge and highlights the
 * snapped item, and the next and back buttons scroll with wrap-around. The text field mirrors its
 * text into labelName on change, validation and commit. Assigning sends either a newly typed name
 * or, in the main menu, the current team name, together with currentBadge; on success the badge
 * index is stored and the field is reset to its placeholder.
 */
using System;
using UnityEngine;

public class TeamBadgeController : PanelInformation
{
    const int CHARACTER_COUNT = 12;
    const int TEXT_BOX_LENGHT = 158;
    const string LABEL_EDIT_NAME = "LABEL_EDIT_NAME";

    public Action UpdateTeamNameCompleted;

    [SerializeField]
    UIScrollList list;
    [SerializeField]
    TeamBadgeItem item;

    [SerializeField]
	UITextField teamName;

    [SerializeField]
    SysFontText labelName;
    [SerializeField]
    UIButtonMash assignBtn;
    [SerializeField]
    UISSSButton nextButton;
    [SerializeField]
    UISSSButton backButton;

    [SerializeField]
	SpriteText titleLabel;
    [SerializeField]
    SimpleSprite bgTitle;

    [SerializeField]
    SpriteText enterNameLabel;

    [SerializeField]
    TalvaniaSpriteText leftBracket;
    [SerializeField]
    TalvaniaSpriteText rightBracket;

    TeamBadgeItem[] teamBadges;

    int currentBadge;

    private IUpdateTeamDataService teamDataService = new OnlineUpdateTeamDataService();

    TeamBadgeItem currentItem;

    /// <summary>
    /// True only when the field holds something other than the localized placeholder and is not
    /// empty.
    /// </summary>
    private bool IsNewName
    {
        get
        {
            return (teamName.Text != Language.Get(LABEL_EDIT_NAME))
                && (!string.IsNullOrEmpty(teamName.Text));
        }
    }

    protected void Awake()
    {
        nextButton.OnPressDelegate = NextElement;
        backButton.OnPressDelegate = PrevElement;

        list.AddItemSnappedDelegate(SelectNewSkill);

        assignBtn.OnPressDelegate = OnAssignValue;

        teamName.AddValueChangedDelegate(OnTextChange);
        teamName.AddValidationDelegate(ValidateCurrentText);
        teamName.SetCommitDelegate(OnGetCommitDelegate);
    }

    /// <summary>
    /// Returns the text unchanged; it only mirrors each edit into labelName.
    /// </summary>
    private string ValidateCurrentText(UITextField field, string text, 
        ref int insertionPoint)
    {
        labelName.Text = text;
        return text;
    }

    private void OnTextChange(IUIObject obj)
    {
        labelName.Text = teamName.Text;
    }

    private void OnGetCommitDelegate(IKeyFocusable control)
    { 
        labelName.Text = control.Content;
    }

    public override void Load()
    {
        // The placeholder is restored before the panel is shown, so IsNewName starts false.
        ResetTeamNameLabelInput();

        IsVisible = true;
        Initialize();
    }

    public override void Initialize()
    {
        base.Initialize();
        // The assign button stays hidden while the list is rebuilt, and is rewired afterwards.
        assignBtn.Hide(true);
        MetricHelpers.TrackPageView("Your Team");
        FillList();
        assignBtn.Hide(false);
        assignBtn.OnPressDelegate = OnAssignValue;
    }

    public void HideTitle()
    {
        bgTitle.Hide(true);
        titleLabel.Hide(true);
    }

    private void ResetTeamNameLabelInput()
    {
        teamName.Text = Language.Get(LABEL_EDIT_NAME);
        labelName.Text = teamName.Text;
        teamName.maxLength = TEXT_BOX_LENGHT;
    }

    private void OnAssignValue()
    {
        if (IsNewName)
        {
            StoreNewName(teamName.Text);
        }

        else if (LevelLoader.Instance.IsMainMenuLevel())
        {
            SetNameToMainMenu();
        }
        
        else
        {
            AlertMessage.Instance.Show(AlertMessage.Instance.teamNameAlreadyExist);
        }
    }

    private void SetNameToMainMenu()
    {
        // Proceeds only when the selected badge item's teamName text matches the stored team name.
        if (currentItem.teamName.Text == GlobalParams.Instance.TeamName)
        {
            teamName.Text = GlobalParams.Instance.TeamName;
            StoreNewName(teamName.Text);
        }

        else
        {
            AlertMessage.Instance.Show(AlertMessage.Instance.teamNameAlreadyExist);
        }
    }

    private void StoreNewName(string newName)
    {
        // Names that fail Helpers.IsValidUserName never reach the service.
        if (Helpers.IsValidUserName(newName))
        {
            // Handlers are added per request, and RemoveCallbacks takes them off again in both the
            // success and the failure path.
            teamDataService.SucceededEvent += OnAssignValueSucceededEvent;
            teamDataService.FailedEvent += ShowErrorDidNotChangeTeamName;
            teamDataService.StartService(this, newName, currentBadge);
        }

        else
        {
            AlertMessage.Instance.Show(AlertMessage.Instance.theFormatNameIsInvalid);
        }
    }

    private void RemoveCallbacks()
    {
        teamDataService.SucceededEvent -= OnAssignValueSucceededEvent;
        teamDataService.FailedEvent -= ShowErrorDidNotChangeTeamName;
    }

    private void OnAssignValueSucceededEvent()
    {
        // IsNewName is read before FinishTeamNameEdit resets the field to the placeholder; after
        // the reset it would be false and the callback would never fire.
        if (UpdateTeamNameCompleted != null && IsNewName)
        {
            UpdateTeamNameCompleted();
        }

        LocalStorage.TeamName = teamName.Text.ToUpper();

        FinishTeamNameEdit();
    }

    /// <summary>
    /// Encapsultes the last steps after changing the
    /// team name.
    /// </summary>
    private void FinishTeamNameEdit()
    {
        RemoveCallbacks();
        // Only stored after the service succeeds, so a failed request leaves the saved badge index
        // unchanged.
        GlobalParams.Instance.TeamFlagIndex = currentBadge;
        ResetTeamNameLabelInput();
    }

    private void ShowErrorDidNotChangeTeamName(WebServiceErrorCodes code, 
        string error)
    {
        RemoveCallbacks();

        // Error codes other than these two end the request without an alert.
        if (code == WebServiceErrorCodes.TeamNameAlreadyExist)
        {
            AlertMessage.Instance.Show(AlertMessage.Instance.teamNameAlreadyExist);
        }

        else if (code == WebServiceErrorCodes.TeamNameFormatError)
        {
            AlertMessage.Instance.Show(AlertMessage.Instance.theFormatNameIsInvalid);
        }
    }

    private void FillList()
    {
        list.ClearList(true);
        for (int i = 0; i < GlobalParams.Instance.TeamBadges.Count; i++)
        {
            TeamBadgeItem badge = Instantiate(item) as TeamBadgeItem;
            badge.SetElementData(GlobalParams.Instance.TeamBadges[i].Logo, i);
            list.AddItem(badge.GetComponent<UIListItemContainer>());
        }

        // Starts the carousel at the saved badge.
        list.ScrollToItem(GlobalParams.Instance.TeamFlagIndex, 0.5f);
        teamBadges = list.GetComponentsInChildren<TeamBadgeItem>();
    }

    private void NextElement()
    {
        if (!list.IsDragging)
        {
            // Wraps around: with 5 badges and currentBadge 4, next goes to 0, and previous from 0
            // goes to 4. Presses during a drag are ignored.
            if (currentBadge < list.Count - 1)
            {
                list.ScrollToItem(currentBadge + 1, 0.0f);
            }

            else
            {
                list.ScrollToItem(0, 0.0f);
            }
        }
    }

    private void PrevElement()
    {
        if (!list.IsDragging)
        {
            if (currentBadge > 0)
            {
                list.ScrollToItem(currentBadge - 1, 0.0f);
            }

            else
            {
                list.ScrollToItem(list.Count - 1, 0.0f);
            }
        }
    }

    private void SelectNewSkill(IUIListObject item)
    {
        if (item == null)
        {
            return;
        }

        // The list index matches the TeamBadges index, because FillList appends one item per badge
        // in order.
        currentBadge = item.Index;
        TeamBadgeItem _selectedItem = item.gameObject.GetComponent<TeamBadgeItem>();
        UpdateCurrentItem(_selectedItem);
    }


    private void UpdateCurrentItem(TeamBadgeItem newCurrentItem)
    {
        if (newCurrentItem == null)
        {
            return;
        }
        
        // Only one item is Selected at a time; a snapped object without a TeamBadgeItem keeps the
        // old selection.
        if (currentItem != null)
        {
            currentItem.Selected = false;
        }
        newCurrentItem.Selected = true;

        currentItem = newCurrentItem;
    }

    protected override void SetupAvatars()
    {
        base.SetupAvatars();
        MainMenuManager.Instance.Avatars.Preview = null;
    }
}
