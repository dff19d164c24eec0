/// <summary>
/// Subclass of UIListItemContainer that adds no members of its own.
/// </summary>
public class UISSSListItem : UIListItemContainer
{
}
