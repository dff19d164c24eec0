using UnityEngine;

/// <summary>
/// The loading screen's label and turning sprite, shown while enabled. The scene that was loaded
/// hides it through Helpers.HideLoadingScreen when it is ready.
/// </summary>
public class LoadingScreenDrawer : MonoBehaviour
{
	public SpriteText loadingLabel;
	public SimpleSprite loadingSprite;
	public float degreesPerSecond = 360f;

	private void OnEnable()
	{
		loadingLabel.Hide(false);
		loadingSprite.Hide(false);
	}

	private void Update()
	{
		loadingSprite.transform.Rotate(new Vector3(0f, 0f, -degreesPerSecond * Time.deltaTime));
	}
}
