/*
 * Shows a wall in front of each goal for the wall power-up. Start builds one WallAssetData per
 * goal, shifted +0.25 z at the left goal and -0.25 z at the right, with the right wall turned 180
 * degrees. It then subscribes to the simulation's BrokenEvent. Update passes each side's active
 * flag and time left every frame, and OnBroken plays that side's broken effect plus brokenSound.
 */
using System;
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityTheWallSM : UnityPowerUp
{
	public GameObject wallPrefab;

	public ParticleSystem startParticlesPrefab;

	public ParticleSystem brokenParticlesPrefab;

	public AudioClip brokenSound;

	private TheWall theWallSM;

	private WallAssetData leftWallData = new WallAssetData();

	private WallAssetData rightWallData = new WallAssetData();

	protected override void Start()
	{
		base.Start();
		Vector3 leftWallPosition = Helpers.GetVector3(GlobalParams.Instance.ConfigManager.configs.field.LeftGoalPos) + new Vector3(0f, 0f, 0.25f);
		this.leftWallData.Initialize(leftWallPosition, false, base.transform, this.wallPrefab, this.startParticlesPrefab, this.brokenParticlesPrefab);
		Vector3 rightWallPosition = Helpers.GetVector3(GlobalParams.Instance.ConfigManager.configs.field.RightGoalPos) + new Vector3(0f, 0f, -0.25f);
		this.rightWallData.Initialize(rightWallPosition, true, base.transform, this.wallPrefab, this.startParticlesPrefab, this.brokenParticlesPrefab);
		// The cast needs base.Start to have bound SimPowerUp to a TheWall instance.
		this.theWallSM = (TheWall)base.SimPowerUp;
		// Any side other than Left is treated as the right goal.
		this.theWallSM.BrokenEvent += this.OnBroken;
	}

	protected override void Update()
	{
		// Called every frame because WallAssetData shows or hides the wall itself by comparing
		// this flag with the wall's active state.
		this.leftWallData.Update(this.theWallSM.ActiveOnLeftGoal, this.theWallSM.WallOnLeftGoalTimeLeft);
		this.rightWallData.Update(this.theWallSM.ActiveOnRightGoal, this.theWallSM.WallOnRightGoalTimeLeft);
	}

	private void OnBroken(GoalPosition side)
	{
		if (side == GoalPosition.Left)
		{
			this.leftWallData.OnBroken();
		}
		else
		{
			this.rightWallData.OnBroken();
		}
		if (this.brokenSound != null)
		{
			base.audio.PlayOneShot(this.brokenSound);
		}
	}
}
