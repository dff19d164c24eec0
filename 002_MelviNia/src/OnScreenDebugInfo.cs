using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug overlays of a match, switched on from the cheats menu: frame rate, game and AI state, the
/// ball, each team and each player (Players is indexed like MatchGameManager.Players).
/// </summary>
public class OnScreenDebugInfo : MonoBehaviour
{
	public bool Quality;
	public bool Game;
	public bool AiManager;
	public bool Ball;
	public bool TeamA;
	public bool TeamB;
	public List<bool> Players = new List<bool>();

	private float lastFrameTime;
	private float fps;

	void Update()
	{
		while (Players.Count < MatchGameManager.Instance.Players.Count)
		{
			Players.Add(false);
		}

		float now = Time.realtimeSinceStartup;
		if (now > lastFrameTime)
		{
			fps = 1f / (now - lastFrameTime);
		}
		lastFrameTime = now;
	}

	void OnGUI()
	{
		MatchGameManager manager = MatchGameManager.Instance;
		string text = string.Empty;
		if (Quality)
		{
			text += "\nFPS: " + fps.ToString("0.0");
		}
		if (Game)
		{
			text += manager.GetStateDebugString();
		}
		if (AiManager)
		{
			text += manager.GetAIStateDebugString();
		}
		if (Ball && manager.Ball != null)
		{
			text += manager.Ball.GetStateDebugString();
		}
		if (TeamA)
		{
			text += manager.PlayerUnityTeam.GetStateDebugString();
		}
		if (TeamB)
		{
			text += manager.RivalUnityTeam.GetStateDebugString();
		}
		for (int i = 0; i < Players.Count && i < manager.Players.Count; i++)
		{
			if (Players[i])
			{
				text += manager.Players[i].GetStateDebugString();
			}
		}

		if (text != string.Empty)
		{
			GUI.Box(new Rect(0f, 0f, Screen.width * 0.5f, Screen.height), text);
		}
	}
}
