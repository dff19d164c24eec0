/// <summary>
/// Subclass of UISlider that adds no members of its own.
/// </summary>
public class UISSSSlider : UISlider
{
}
