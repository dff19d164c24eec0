/*
 * Grows and shrinks the transform's scale on one axis or on all three, and reverses direction when
 * duration runs out or the scale leaves the range from minScale to maxScale. Timing, loop counting
 * and the axis come from SpriteAnimationBase. LateUpdate moves the scale by a fixed step every
 * frame.
 */
using UnityEngine;

public class Scale : SpriteAnimationBase
{	
	public float maxScale = 1f;
	public float minScale = 0.25f;
	public bool yoyo = true;
	
	private float currentScale = 0.0f;
	private float internalVelocity = 0.0f;
	private float scaleTimeVelocity = 500.0f;
	
	private bool scale = true;
	
	void Start ()
	{
		Activate();
		SetCurrentScale();
		// The step is per frame, not per second, so its pace depends on frame rate. For example,
		// speed 50 gives 0.1 per frame.
		internalVelocity = speed / scaleTimeVelocity;
		
		if(maxScale <= currentScale)
		{
			this.myTransform.localScale = new Vector3(maxScale, maxScale, maxScale);	
			scale = false;
		}
		
		if(loop != -1 && yoyo)
		{
			// Each reversal uses up one loop, so a yoyo loop needs two. For example, loop 3
			// becomes 6. A loop of -1 is never decremented and runs forever.
			loop *= 2;
		}
	}
	
	void InitScaleEffect(bool bScale)
	{
		float newVelocity = internalVelocity;
		if(bScale)
		{
			newVelocity = internalVelocity;	
		}
		else
		{
			newVelocity = internalVelocity * -1;	
		}		
		
		if(axis == AXIS_GROUP.Z)
		{
			this.myTransform.localScale += new Vector3(0, 0, newVelocity);	
			currentScale = this.myTransform.localScale.z;
		}
		else if(axis == AXIS_GROUP.X)
		{
			this.myTransform.localScale += new Vector3(newVelocity, 0, 0);
			currentScale = this.myTransform.localScale.x;
		}
		else if(axis == AXIS_GROUP.Y)
		{
			this.myTransform.localScale += new Vector3(0, newVelocity, 0);
			currentScale = this.myTransform.localScale.y;
		}
		else
		{
			this.myTransform.localScale += new Vector3(newVelocity, newVelocity, newVelocity);
			// The all-axes case reads z, like SetCurrentScale below.
			currentScale = this.myTransform.localScale.z;
		}	
		SetCurrentScale();
	}

  void LateUpdate ()
	{
		if(loop == 0)
		{
			return;	
		}
		
		currentTime = Time.realtimeSinceStartup;
		if(!VerifyLoop(currentTime))
		{
			return;
		}
		
		VerifyTimes();
		InitScaleEffect(scale);
	}
	
	public override void VerifyTimes()
	{
		// The bounds are checked before the step, so the scale can overshoot minScale or maxScale
		// by one step before the direction flips.
		if(currentTime >= variationTime || currentScale < minScale || currentScale > maxScale)
		{
			scale = scale ? false : true;
			variationTime = currentTime + duration;
			loop = loop > 0 ? loop - 1 : loop;
		}
	}
	
	void SetCurrentScale()
	{
		if(axis == AXIS_GROUP.Z)
		{
			currentScale = this.myTransform.localScale.z;
		}
		else if(axis == AXIS_GROUP.X)
		{
			currentScale = this.myTransform.localScale.x;
		}
		else if(axis == AXIS_GROUP.Y)
		{
			currentScale = this.myTransform.localScale.y;
		}
		else
		{
			currentScale = this.myTransform.localScale.z;
		}
	}
}
