using UnityEngine;

/// <summary>
/// A loading indicator: its children are shown, and the spinner turns, only while it is enabled.
/// Back-key handlers ignore the key while an enabled Loader exists.
/// </summary>
public class Loader : MonoBehaviour
{
	public Transform spinner;
	public float degreesPerSecond = 360f;

	protected virtual void OnEnable()
	{
		Helpers.EnableRenderersOnChildren(transform, true);
	}

	protected virtual void OnDisable()
	{
		Helpers.EnableRenderersOnChildren(transform, false);
	}

	protected void Update()
	{
		if (spinner != null)
		{
			spinner.Rotate(new Vector3(0f, 0f, -degreesPerSecond * Time.deltaTime));
		}
	}
}
