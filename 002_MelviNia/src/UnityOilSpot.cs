/*
 * Pairs a simulation oil-spot trigger with the pooled GameObject that shows it, so the view can
 * free the object when the trigger disappears.
 */
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityOilSpot
{
	public OilSpotTrigger trigger;

	public GameObject go;

	public UnityOilSpot(OilSpotTrigger _trigger, GameObject _go)
	{
		this.trigger = _trigger;
		this.go = _go;
	}
}
