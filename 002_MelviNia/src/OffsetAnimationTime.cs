/*
 * Puts animations at a random point in their clip on Start, so copies of the same object don't
 * play in step.
 */
using System;
using UnityEngine;

public class OffsetAnimationTime : MonoBehaviour
{
	Animation anim;
	// Use this for initialization
	void Start ()
	{
		ChangeAnimPosition();
	}
	
	public void ChangeAnimPosition()
	{
		if(anim == null)
		{
			anim = (Animation)this.gameObject.GetComponent(typeof(Animation));	
		}
		
		// When there is a default clip, only that clip is offset. Otherwise every state gets its
		// own random time between 0.01 and its length.
		if(anim.clip != null)
		{
			anim[anim.clip.name].time = UnityEngine.Random.Range(0.01f, anim[anim.clip.name].length);
		}
		else
		{
			foreach (AnimationState state in anim)
			{
				anim[state.name].time = UnityEngine.Random.Range(0.01f, anim[state.name].length);
			}
		}
	}
}
