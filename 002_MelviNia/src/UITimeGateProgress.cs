/*
 * Steps an icon through a sequence of textures as a wait elapses, using real time that ignores
 * time scale. Initialize sets the total wait and the time left, shows the matching texture and
 * schedules the next step. Update then cuts the time left by one step when that moment passes. The
 * State setter controls visibility and the pulse animation.
 */
using UnityEngine;

[AddComponentMenu("Talvania/UI/Time Gate Progress Icon")]
[RequireComponent(typeof(SimpleSprite))]
public class UITimeGateProgress : MonoBehaviour
{
	private float nextStepTime = -1f;

	private float waitTimeInSeconds;

	private float timeLeftInSeconds;

	private float currentStepTime;

	public Texture2D[] steps;

	private SimpleSprite icon;

	private ScalePulseAnimation anim;

	private bool IsAnimating
	{
		set
		{
			if (value)
			{
				if (!anim.enabled)
				{
					anim.enabled = true;
				}
			}
			else if (anim.enabled)
			{
				anim.enabled = false;
			}
		}
	}

	public TimeGateState State
	{
		set
		{
			switch (value)
			{
			case TimeGateState.NotInUse:
				Hide(true);
				IsAnimating = false;
				break;
			case TimeGateState.WaitingForClaim:
				Hide(false);
				UpdateTextureByPercentage(1f);
				IsAnimating = true;
				break;
			case TimeGateState.WaitingForTime:
				Hide(false);
				IsAnimating = false;
				break;
			}
		}
	}

	/// <summary>
	/// Counts the intervals between textures: 5 textures give 4 steps, so a 100-second wait has
	/// 25-second steps.
	/// </summary>
	private int TotalSteps => steps.Length - 1;

	private float StepTime => waitTimeInSeconds / TotalSteps;

	private float ElapsedTime => waitTimeInSeconds - timeLeftInSeconds;

	private float ElapsedPercentage => ElapsedTime / waitTimeInSeconds;

	private void Awake()
	{
		icon = GetComponent<SimpleSprite>();
		anim = GetComponent<ScalePulseAnimation>();
	}

	private void Update()
	{
		// A nextStepTime of -1 means no step is scheduled.
		if (nextStepTime > 0f && Time.realtimeSinceStartup > nextStepTime && timeLeftInSeconds > 0f)
		{
			timeLeftInSeconds -= currentStepTime;
			UpdateTextureByPercentage(ElapsedPercentage);
			UpdateNextStepTime(ElapsedPercentage);
		}
	}

	private void UpdateNextStepTime(float percentage)
	{
		// At 100 percent, scheduling stops and the icon pulses.
		if (percentage >= 1f)
		{
			nextStepTime = -1f;
			currentStepTime = 0f;
			IsAnimating = true;
			return;
		}
		IsAnimating = false;
		// Waits only until the next step boundary. Example: with a wait of 100, 60 left and 4
		// steps, 1.6 steps have elapsed and the fraction is 0.6, so the next change comes after 25
		// - 15 = 10 seconds.
		float stepsElapsed = ElapsedTime * TotalSteps / waitTimeInSeconds;
		float stepFraction = stepsElapsed - Mathf.FloorToInt(stepsElapsed);
		// On an exact step boundary the fraction is zero and a full step is waited.
		if (stepFraction > 0f)
		{
			currentStepTime = StepTime - StepTime * stepFraction;
		}
		else
		{
			currentStepTime = StepTime;
		}
		nextStepTime = currentStepTime + Time.realtimeSinceStartup;
	}

	public void Initialize(float _waitTimeInSeconds, float _timeLeftInSeconds)
	{
		waitTimeInSeconds = _waitTimeInSeconds;
		timeLeftInSeconds = _timeLeftInSeconds;
		UpdateTextureByPercentage(ElapsedPercentage);
		UpdateNextStepTime(ElapsedPercentage);
	}

	public void Hide(bool hide)
	{
		icon.Hide(hide);
	}

	private void UpdateTextureByPercentage(float percentage)
	{
		int step = Mathf.FloorToInt(percentage * TotalSteps);
		// Keeps the index inside the array when the time left is negative or larger than the wait.
		step = Mathf.Clamp(step, 0, TotalSteps);
		icon.SetTexture(steps[step]);
		icon.UpdateUVs();
	}
}
