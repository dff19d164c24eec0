public class UISSSTab : UIPanelTab
{
	public int index;

	/// <summary>
	/// Null when the label isn't a TalvaniaSpriteText; index is only stored.
	/// </summary>
	public TalvaniaSpriteText TalvaniaSimpleSprite => (base.spriteText as TalvaniaSpriteText);
}
