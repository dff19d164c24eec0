/*
 * Fills one reward row: the label key is typeKey followed by the passed name, and the amount text
 * is shown as given.
 */
using UnityEngine;

public class SilverRewardsItem : MonoBehaviour 
{

	public string typeKey;
	public TalvaniaSpriteText skillName;
	public SpriteText skillAmount;
	
	public void SetData(string _name, string _amount, bool _bonus)
	{
		skillName.RefreshLocalizatedText(typeKey + _name);
		skillAmount.Text = _amount;
	}
}
