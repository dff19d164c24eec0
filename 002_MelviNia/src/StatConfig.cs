/*
 * Pairs one skill type with its level, as searched by BotBasicInfo.
 */
using System;
using MelviNia.GameSimulation;

[System.Serializable]
public class StatConfig
{
	public SkillType skillType;
	public int level;
}
