using UnityEngine;

/// <summary>
/// Look of one kind of action indicator (move, open pass, pass, shot).
/// </summary>
[System.Serializable]
public class PlayerActionIndicatorData
{
	public Color color = Color.white;
	public float showTime = 1f;
}
