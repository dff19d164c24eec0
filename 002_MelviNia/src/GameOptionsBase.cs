/*
 * Base for one options section: header text and color, a skip flag, and an Initialize hook run
 * when shown.
 */
using UnityEngine;

public abstract class GameOptionsBase : MonoBehaviour {
	
	public string label;
	public Color labelColor;
	
	[SerializeField]
	protected bool shouldSkipThisSectionOnChineseBuild;
	public bool ShouldSkipThisSectionOnChineseBuild {
		get { return (GlobalParams.Instance.IsBuildForChinese && shouldSkipThisSectionOnChineseBuild); }
	}
	
	public abstract void Initialize();
}
