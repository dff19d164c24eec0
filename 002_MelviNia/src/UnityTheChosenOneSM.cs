/*
 * Flickers a player's size when the power-up turns on or off. Coroutines alternate ChangeSize and
 * RestoreSize every ANIM_STEP_DURATION (0.03 s) for five rounds, about 0.3 s per animation.
 */
using System.Collections;
using UnityEngine;

public class UnityTheChosenOneSM : UnityPowerUp
{
	private const int ANIM_STEPS = 5;

	private const float ANIM_STEP_DURATION = 0.03f;

	public AudioClip deactivationSound;

	public override void OnActivatedOnPlayer(UnityPlayer player)
	{
		base.OnActivatedOnPlayer(player);
		base.StartCoroutine(this.DoGrowAnimOnPlayer(player));
	}

	private IEnumerator DoGrowAnimOnPlayer(UnityPlayer player)
	{
		// Growth passes through 1/5, 1/4, 1/3, 1/2 and then all of the extra size. With
		// sizeMultiplier 2 the sizes are 1.2, then 1.2, 1.25, 1.33, 1.5 and 2, each after a
		// restore, ending at the full multiplier.
		float size = (GlobalParams.Instance.ConfigManager.configs.specialMoves.theChosenOne.sizeMultiplier - 1f) / 5f + 1f;
		player.ChangeSize(size);
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(ANIM_STEP_DURATION);
			player.RestoreSize();
			yield return new WaitForSeconds(ANIM_STEP_DURATION);
			size = (GlobalParams.Instance.ConfigManager.configs.specialMoves.theChosenOne.sizeMultiplier - 1f) / (float)(5 - i) + 1f;
			player.ChangeSize(size);
		}
		yield break;
	}

	public override void OnDeactivatedOnPlayer(UnityPlayer player)
	{
		// The shrink coroutine starts before the base call, and its first step is an immediate
		// RestoreSize.
		base.StartCoroutine(this.DoShrinkAnimOnPlayer(player));
		if (this.deactivationSound != null)
		{
			base.audio.PlayOneShot(this.deactivationSound);
		}
		base.OnDeactivatedOnPlayer(player);
	}

	private IEnumerator DoShrinkAnimOnPlayer(UnityPlayer player)
	{
		player.RestoreSize();
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(ANIM_STEP_DURATION);
			// Mirrors the grow sequence: with sizeMultiplier 2 it flashes 2, 1.5, 1.33, 1.25 and
			// 1.2, restoring between them and ending at the restored size.
			float size = (GlobalParams.Instance.ConfigManager.configs.specialMoves.theChosenOne.sizeMultiplier - 1f) / (float)(i + 1) + 1f;
			player.ChangeSize(size);
			yield return new WaitForSeconds(ANIM_STEP_DURATION);
			player.RestoreSize();
		}
		yield break;
	}
}
