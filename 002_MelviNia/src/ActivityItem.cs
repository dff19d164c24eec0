/*
 * Keeps one activity's data for a list row, shows its name, puts the row's radio button in group
 * 11 and passes clicks to whoever set ItemClick.
 */
using System;
using UnityEngine;



public class ActivityItem : MonoBehaviour {
		
	public TalvaniaSpriteText titleLabel;

	public Action<ActivityItem> ItemClick;

	public string testDescribe;

	public ActivityInfo dataInfo;

	void Start () {

	}
	
	void Update () {
	
	}

	public void Init(ActivityInfo data)
	{
		dataInfo = data;
		titleLabel.Text = dataInfo.Name;
		this.gameObject.GetComponentInChildren<UIRadioBtn>().radioGroup = 11;
	}


	void OnActivityItemClick()
	{
		if (ItemClick != null)
		{
			ItemClick(this);
		}
	}
}
