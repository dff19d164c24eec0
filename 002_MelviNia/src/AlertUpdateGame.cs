using UnityEngine;

/// <summary>
/// The prompt to update the app, built from its Resources prefab when a newer version is out.
/// Accept opens the app's store page; close removes the prompt.
/// </summary>
public class AlertUpdateGame : MonoBehaviour
{
	public MessageDescriptor updateGame;
	public UIPanel panel;
	public SpriteText labelTitle;
	public SpriteText labelDescription;
	public UISSSButton btnAccept;
	public UISSSButton btnClose;

	public static AlertUpdateGame Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
		btnAccept.OnPressDelegate = OnUpdatePressed;
		btnClose.OnPressDelegate = OnClosePressed;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void Show(MessageDescriptor descriptor)
	{
		labelTitle.Text = Language.Get(descriptor.title);
		labelDescription.Text = Language.Get(descriptor.label);
		btnAccept.Hide(!descriptor.buttonAccept.isVisible);
		btnClose.Hide(!descriptor.buttonClose.isVisible);
		panel.BringIn();
	}

	private void OnUpdatePressed()
	{
		string url = Helpers.GetRateAppUrl();
		if (url != string.Empty)
		{
			Application.OpenURL(url);
		}
	}

	private void OnClosePressed()
	{
		Destroy(gameObject);
	}
}
