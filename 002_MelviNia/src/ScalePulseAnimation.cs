/*
 * Oscillates localScale between minScale and maxScale along a sine wave, using real time when
 * ignoreTimeScale is set. It can restore the scale captured when the component was enabled.
 */
using UnityEngine;

public class ScalePulseAnimation : MonoBehaviour
{
	public float speed;
	public Vector3 maxScale;
	public Vector3 minScale;
	public bool restoreScaleOnDisable = true;
	public bool ignoreTimeScale;

	Transform myTransform;
	Vector3 originalScale;
	float pct;
	

	void Awake ()
	{
		myTransform = transform;
	}
	
	void Update ()
	{
		if(ignoreTimeScale)
		{
			// The sine is mapped from -1..1 to 0..1, and one period takes 2π/speed seconds. For
			// example, speed 2 gives about 3.1 s.
			pct = (Mathf.Sin(Time.realtimeSinceStartup * speed) + 1 ) * 0.5f;
		}
		else
		{
			pct = (Mathf.Sin(Time.time * speed) + 1 ) * 0.5f;
		}
		myTransform.localScale = Vector3.Lerp(minScale, maxScale, pct);
	}
	
	void OnEnable()
	{
		originalScale = myTransform.localScale;	
	}
	
	void OnDisable()
	{
		if(restoreScaleOnDisable)
		{
			myTransform.localScale = originalScale;
		}
	}

}
