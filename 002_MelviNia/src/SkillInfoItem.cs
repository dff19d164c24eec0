/*
 * A skill entry holding its type and its title and description text; setting Selected to true
 * slides its UIPanel forward.
 */
using UnityEngine;

public enum SkillInfoType
{
	speed = 0,
	defense,
	dribbling,
	shooting,
	passing
}

[System.Serializable]
public class SkillInfo
{
	public string title;
	public string desc;
}

public class SkillInfoItem : MonoBehaviour 
{	
	public SkillInfoType	skillType;	
	public SkillInfo		info;	
	
	private UIPanel	panel;
	private bool isSelected;
	
	void Start()
	{
		panel	= GetComponent<UIPanel>();
		Selected = false;
	}
	
	public bool Selected
	{
		get {
			return isSelected;
		}
		set {
			isSelected = value;
			// Start may not have run yet, so the panel is looked up here too; setting the flag to
			// false only stores it.
			if(panel == null)
				panel	= GetComponent<UIPanel>();
			if(value == true && panel != null)
				panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
			
		}
	}
}
