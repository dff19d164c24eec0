/// <summary>
/// Subclass of UIProgressBar that adds no members of its own.
/// </summary>
public class UISSSProgressBar : UIProgressBar
{
}
