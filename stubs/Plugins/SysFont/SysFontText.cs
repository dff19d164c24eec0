// Stand-in for the SysFont plugin's SysFontText: a label drawn with the device's system font.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	[SerializeField]
	protected string _text = "";

	[SerializeField]
	protected Color _fontColor = Color.white;

	protected virtual void Awake() { }

	public string Text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Color FontColor
	{
		get { return _fontColor; }
		set { _fontColor = value; }
	}
}
