/*
 * Shared timing base for sprite animations. Activate must run first to record a real-time start
 * and the first boundary in variationTime. VerifyLoop holds playback until any delay has elapsed,
 * and VerifyTimes moves the boundary on by duration while counting down loop. currentTime is not
 * set here, so callers supply it; Time.realtimeSinceStartup makes the timing ignore
 * Time.timeScale.
 */
using UnityEngine;

public abstract class SpriteAnimationBase : MonoBehaviour {

	public enum AXIS_GROUP {X, Y, Z, PROPORTIONAL}
	public AXIS_GROUP axis = AXIS_GROUP.X;
	public int loop = 1;
	public float speed = 1;
	public float delay = 0;
	public float duration = 1;

	[System.NonSerialized] public float initTime;
	[System.NonSerialized] public float currentTime;
	[System.NonSerialized] public float variationTime;
	[System.NonSerialized] public SimpleSprite image;
	[System.NonSerialized] public Transform myTransform;

	public void Activate(){
		myTransform = this.transform;
		// A negative delay is clamped to 0.
		this.delay = delay	< 0 ? this.delay = 0 : this.delay;
		initTime = Time.realtimeSinceStartup;
		// For example, a start at 10 with delay 2 gives a first boundary at 12; with no delay and
		// duration 1, it is 11.
		variationTime = (this.delay == 0) ? initTime + duration : initTime + delay;
	}

	public bool VerifyLoop (float _currentTime){
		if ((delay != 0) && (_currentTime < variationTime))
			return false;
		else if ((delay != 0) && (_currentTime >= variationTime)){
			// When the delay ends, for example at 12.3 with duration 1, the next boundary becomes
			// 13.3. Clearing delay makes every later call return true.
			variationTime = _currentTime + duration;
			delay = 0;
		}
		return true;
	}

	public virtual void VerifyTimes(){
		if (currentTime >= variationTime){
			variationTime = currentTime + duration;
			// loop counts down only while it is positive; 0 or negative values stay unchanged.
			loop = loop > 0 ? loop - 1 : loop;
		}
	}
}
