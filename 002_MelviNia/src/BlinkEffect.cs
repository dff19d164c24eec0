using UnityEngine;

/// <summary>
/// While enabled, switches the object's renderers on and off every blinkInterval seconds; disabling
/// it leaves them on.
/// </summary>
public class BlinkEffect : MonoBehaviour
{
	public float blinkInterval = 0.1f;

	private float timeToToggle;
	private bool visible = true;

	void Update()
	{
		timeToToggle -= Time.deltaTime;
		if (timeToToggle <= 0f)
		{
			timeToToggle = blinkInterval;
			SetVisible(!visible);
		}
	}

	void OnDisable()
	{
		SetVisible(true);
	}

	void SetVisible(bool value)
	{
		visible = value;
		foreach (Renderer r in GetComponentsInChildren(typeof(Renderer)))
		{
			r.enabled = value;
		}
	}
}
