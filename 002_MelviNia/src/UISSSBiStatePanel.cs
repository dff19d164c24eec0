/// <summary>
/// Subclass of UIBistateInteractivePanel that adds no members of its own.
/// </summary>
public class UISSSBiStatePanel : UIBistateInteractivePanel
{
}
