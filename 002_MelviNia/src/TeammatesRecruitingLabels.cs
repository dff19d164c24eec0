/*
 * Serializable UI references for one teammate row, plus its fbID string.
 */
using System;
using UnityEngine;

[Serializable]
public class TeammatesRecruitingLabels
{
	public SpriteText playerName;
	public SpriteText playerBonusLabel;
	public UISSSButton recruitBtn;
	public string fbID;
}
