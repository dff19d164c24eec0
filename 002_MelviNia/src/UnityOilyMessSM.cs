/*
 * Keeps one pooled spot object for each simulation oil-spot trigger. Each activation places a new
 * object at the newest trigger's ground position and records the pair. Update frees the objects
 * whose triggers the simulation has since removed.
 */
using System;
using System.Collections.Generic;
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityOilyMessSM : UnityPowerUp
{
	public GameObject oilSpotPrefab;

	private OilyMess oilyMessSM;

	private List<UnityOilSpot> spots = new List<UnityOilSpot>();

	protected override void Start()
	{
		base.Start();
		this.oilyMessSM = (OilyMess)base.SimPowerUp;
		MatchGameManager.Instance.ResourcePool.AddResource(this.oilSpotPrefab, 5);
	}

	protected override void Update()
	{
		// The scan runs only when the simulation holds fewer triggers than there are spots.
		if (this.oilyMessSM.spotTriggers.Count < this.spots.Count)
		{
			for (int i = 0; i < this.spots.Count; i++)
			{
				if (!this.oilyMessSM.spotTriggers.Contains(this.spots[i].trigger))
				{
					MatchGameManager.Instance.ResourcePool.FreeInstance(this.oilSpotPrefab, this.spots[i].go, 0.5f);
					this.spots[i].go = null;
					this.spots.RemoveAt(i);
					// Stops as soon as the counts match. Otherwise i-- revisits the index that
					// RemoveAt just filled with the next spot; with three spots and one trigger
					// left, removal goes on until two are gone.
					if (this.oilyMessSM.spotTriggers.Count == this.spots.Count)
					{
						break;
					}
					i--;
				}
			}
		}
	}

	public override void OnActivated(UnityTeam team)
	{
		base.OnActivated(team);
		OilSpotTrigger oilSpotTrigger = this.oilyMessSM.spotTriggers[this.oilyMessSM.spotTriggers.Count - 1];
		Vector3 vector = Helpers.GetVector3(oilSpotTrigger.trigger.BasePosition);
		GameObject gameObject = (GameObject)MatchGameManager.Instance.ResourcePool.GetInstance(this.oilSpotPrefab);
		// Keeps the prefab instance's own height and takes only x and z from the trigger.
		gameObject.transform.position = new Vector3(vector.x, gameObject.transform.position.y, vector.z);
		this.spots.Add(new UnityOilSpot(oilSpotTrigger, gameObject));
	}
}
