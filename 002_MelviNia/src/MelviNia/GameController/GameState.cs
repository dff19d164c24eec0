global using GameManagerStates = MelviNia.GameController.GameState;

namespace MelviNia.GameController
{
	/// <summary>
	/// State of the match scene's MatchGameManager (also named GameManagerStates).
	/// </summary>
	public enum GameState
	{
		Downloading,
		WaitingForOtherClients,
		Simulating,
		Tutorial
	}
}
