/// <summary>
/// Waits until a main menu section opens, completing the step for Recruit and cancelling it for any
/// other.
/// </summary>
public class RecruitFirstStep : TutorialStep
{
    public RecruitFirstStep() { }

    protected override void Update()
    {
        base.Update();

        if (MainMenuManager.Instance.CurrentSection != MainMenuSections.None)
        {
            EndStep(MainMenuManager.Instance.CurrentSection != MainMenuSections.Recruit);
        }
    }
}
