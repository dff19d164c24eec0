using UnityEngine;

/// <summary>
/// Scene singleton that creates the social network for the platform: the editor's test network
/// when running in the editor, else the dummy network that answers every request with a failure.
/// Its coroutines serve the networks' delayed replies.
/// </summary>
public class SocialNetworkManager : MonoBehaviour
{
	public static SocialNetworkManager Instance { get; private set; }

	public FacebookBase Facebook { get; private set; }

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			if (Application.isEditor)
			{
				Facebook = new FacebookForEditor();
			}
			else
			{
				Facebook = new DummySocialNetwork();
			}
		}
	}
}
