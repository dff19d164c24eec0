using UnityEngine;

public class ActivityDescInfo : MonoBehaviour {
	
	public TalvaniaSpriteText timeLabel;
	
	public TalvaniaSpriteText describeLabel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Init(ActivityInfo info)
	{
		// The range appears only when both ends are set, e.g. "10:00 - 12:00". Otherwise the label
		// is blanked.
		if(string.IsNullOrEmpty(info.StartTime) || string.IsNullOrEmpty(info.EndTime))
		{
			timeLabel.Text = string.Empty;
		}
		else
		{
			timeLabel.Text = info.StartTime + " - " + info.EndTime;
		}
		describeLabel.Text = info.Describe;
	}
}
