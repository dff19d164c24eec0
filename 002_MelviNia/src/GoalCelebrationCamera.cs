/*
 * Plays a camera animation on the parent object to accompany a goal celebration. It picks the clip
 * paired with the player's clip among the entries added through AddAnimInfos, or falls back to
 * defaultAnimClip, and stops that animation on deactivation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Goal celebration camera.
/// </summary>
public class GoalCelebrationCamera : SSSCameraBase
{
	#region Fields (1)
	public AnimationClip defaultAnimClip;

	private List<CelebrationAnimInfo> infos = new List<CelebrationAnimInfo>();
    #endregion Fields 

    #region Methods (2)
    
    /// <summary>
    /// Play the animation.
    /// </summary>
    /// <returns>Animation clip.</returns>
    /// <param name="playerAnimClip">Player animation clip.</param>
    public AnimationClip PlayAnimation(AnimationClip playerAnimClip)
	{
		AnimationClip cameraAnimClip = defaultAnimClip;
		
		foreach (CelebrationAnimInfo info in infos)
		{
			// The first matching entry wins, so a later duplicate is never used.
			if (playerAnimClip == info.playerAnimName)
			{
				cameraAnimClip = info.cameraAnimClip;
				break;
			}
		}

		// The clip is added under its own name only when it is absent, so repeated plays reuse it.
		if (transform.parent.animation[cameraAnimClip.name] == null)
			transform.parent.animation.AddClip(cameraAnimClip, cameraAnimClip.name);
		
		transform.parent.animation.Play(cameraAnimClip.name);
		
		return cameraAnimClip;		
	}

	/// <summary>
	/// Adds the anim infos.
	/// </summary>
	/// <param name="infosToAdd">Infos to add.</param>
	public void AddAnimInfos(List<CelebrationAnimInfo> infosToAdd)
	{
		infos.AddRange(infosToAdd);
	}

	#endregion Methods 

	protected override void OnDeactivated()
	{
		transform.parent.animation.Stop();

		// If the parent has an AnimEventHandler_EnableObject, it is told to disable all of its
		// objects.
		AnimEventHandler_EnableObject script = transform.parent.GetComponent(typeof(AnimEventHandler_EnableObject)) as AnimEventHandler_EnableObject;
		if (script != null)
			script.DisableAllObjects();


		base.OnDeactivated();
	}
}
