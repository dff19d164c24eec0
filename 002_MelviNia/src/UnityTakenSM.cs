/*
 * Registers two pooled UFOs; on each activation it binds one to the newest simulation instance and
 * counts the activation toward an achievement.
 */
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityTakenSM : UnityPowerUp
{
	public UfoController ufoPrefab;

	private int counterForAchievement;

	protected override void Start()
	{
		base.Start();
		MatchGameManager.Instance.ResourcePool.AddResource(this.ufoPrefab.gameObject, 2);
	}

	public override void OnActivated(UnityTeam team)
	{
		base.OnActivated(team);
		GameObject gameObject = (GameObject)MatchGameManager.Instance.ResourcePool.GetInstance(this.ufoPrefab.gameObject);
		UfoController ufoController = (UfoController)gameObject.GetComponent(typeof(UfoController));
		Taken taken = (Taken)base.SimPowerUp;
		ufoController.Initialize(taken.instances[taken.instances.Count - 1], this.ufoPrefab.gameObject);
		this.counterForAchievement++;
		// The counter includes activations by either team, but a repetition is added only for the
		// player's team once three activations have happened; from then on, every player-team
		// activation adds one.
		if (this.counterForAchievement >= 3 && team.SimTeam.Side == TeamSides.PlayerTeam)
		{
			AchievementManager.Instance.GetAchievement(AchievementID.SSS_We_Are_Not_Alone)?.AddRepetition();
		}
	}
}
