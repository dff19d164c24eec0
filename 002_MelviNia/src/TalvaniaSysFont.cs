using UnityEngine;

public class TalvaniaSysFont : SysFontText
{
	public string localizationKey;
	
	#region MonoBehaviour implementation
	/// <summary>
	/// Unlike TalvaniaSpriteText, this always assigns the lookup result, even when it is empty.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.Text = Language.Get(localizationKey);
	}
	#endregion
	
}
