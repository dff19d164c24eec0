/*
 * A plain pair of an upgrade level and its cost, both starting at 1.
 */
using UnityEngine;

public class UpgradeBotInfo
{
	public int level = 1;
	public int cost = 1;
}
