/// <summary>
/// A row of a players list, handed to the row's button handlers.
/// </summary>
public interface IRivalsScrollItem
{
}
