/*
 * Panel type that adds one public button field, closePanel.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/SSS Panel")]
public class UISSSPanel : UIPanel
{
	public UISSSButton closePanel;
}
