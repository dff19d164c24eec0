using UnityEngine;

/// <summary>
/// Base of the scene managers of the main menu and the match. Sending the app to the background
/// stops game time, and coming back restores the scale it had.
/// </summary>
public class SceneManagerBase : MonoBehaviour
{
	protected float gameTimeScale = 1f;

	protected virtual void OnGamePaused()
	{
		gameTimeScale = Time.timeScale;
		Time.timeScale = 0f;
	}

	protected virtual void OnGameResume()
	{
		Time.timeScale = gameTimeScale;
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			OnGamePaused();
		}
		else
		{
			OnGameResume();
		}
	}
}
