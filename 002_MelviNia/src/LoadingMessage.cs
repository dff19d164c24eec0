/// <summary>
/// The busy overlay shown while a service waits for the server. Being a Loader, it also blocks
/// the back key while it is shown.
/// </summary>
public class LoadingMessage : Loader
{
	public static LoadingMessage Instance { get; private set; }

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		HideMessage();
		Helpers.EnableRenderersOnChildren(transform, false);
	}

	public void ShowMessage()
	{
		enabled = true;
	}

	public void HideMessage()
	{
		enabled = false;
	}
}
