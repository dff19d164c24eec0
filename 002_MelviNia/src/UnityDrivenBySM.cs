/*
 * Registers two pooled lowrider cars at Start; on each activation it takes one from the pool and
 * binds it to the newest drive-by simulation instance.
 */
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityDrivenBySM : UnityPowerUp
{
	public LowriderController lowriderPrefab;

	protected override void Start()
	{
		base.Start();
		MatchGameManager.Instance.ResourcePool.AddResource(this.lowriderPrefab.gameObject, 2);
	}

	public override void OnActivated(UnityTeam team)
	{
		base.OnActivated(team);
		GameObject gameObject = (GameObject)MatchGameManager.Instance.ResourcePool.GetInstance(this.lowriderPrefab.gameObject);
		LowriderController lowriderController = (LowriderController)gameObject.GetComponent(typeof(LowriderController));
		DrivenBy drivenBy = (DrivenBy)base.SimPowerUp;
		// Takes the last entry, so the simulation must have added the new instance before
		// OnActivated is called.
		lowriderController.Initialize(drivenBy.instances[drivenBy.instances.Count - 1], this.lowriderPrefab.gameObject);
	}
}
