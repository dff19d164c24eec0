/*
 * Drives the pooled car shown for one drive-by power-up instance. Awake creates its two particle
 * systems once, and Initialize binds the car to a simulation instance each time it is taken from
 * the resource pool. Update then follows that instance's State every frame. While Shooting it
 * plays one effect at the affected player and one from the car. In Leaving it stops them and, once
 * the child animation has finished, drives the car along +z until z passes 30, then returns it to
 * the pool; Cancelled clears the effects and returns it at once.
 */
using System;
using UnityEngine;

public class LowriderController : MonoBehaviour
{
	public float leaveSpeed;

	public Vector3 initialPosition;

	public ParticleSystem shotOnFloorParticlesPrefab;

	public ParticleSystem shotFromCarParticlesPrefab;

	public Transform carTransform;

	public Vector3 distanceFirePosition;

	/// <summary>
	/// Simulation instance whose State drives Update; only Initialize sets it, so Initialize must
	/// run before the first Update reads it.
	/// </summary>
	private MelviNia.GameSimulation.DrivenByInstance data;

	private Transform myTransform;

	/// <summary>
	/// Prefab key handed back to ResourcePool.FreeInstance so the object returns to the pool it
	/// came from.
	/// </summary>
	private GameObject originalPrefab;

	private float animEndTime;

	private ParticleSystem shotOnFloorParticles;

	private ParticleSystem shotFromCarParticles;

	private void Awake()
	{
		this.myTransform = base.transform;
		// Each particle system is instantiated once per pooled object and reused on every
		// activation; Stop plus Clear leaves it idle and empty until Update plays it.
		this.shotOnFloorParticles = (ParticleSystem)UnityEngine.Object.Instantiate(this.shotOnFloorParticlesPrefab);
		this.shotOnFloorParticles.transform.parent = this.myTransform;
		this.shotOnFloorParticles.Stop();
		this.shotOnFloorParticles.Clear();
		this.shotFromCarParticles = (ParticleSystem)UnityEngine.Object.Instantiate(this.shotFromCarParticlesPrefab);
		// Parented to the car so the muzzle effect moves with it once it has been placed.
		this.shotFromCarParticles.transform.parent = this.carTransform;
		this.shotFromCarParticles.Stop();
		this.shotFromCarParticles.Clear();
	}

	public void Initialize(MelviNia.GameSimulation.DrivenByInstance _data, GameObject prefabToFreeInstance)
	{
		this.data = _data;
		this.originalPrefab = prefabToFreeInstance;
		// Only z follows the gameplay camera's look-at point; x and y come straight from
		// initialPosition.
		base.transform.position = this.initialPosition + new Vector3(0f, 0f, MatchGameManager.Instance.CameraManager.GameplayCamera.CurrentLookAt.z);
		Animation animation = (Animation)base.GetComponentInChildren(typeof(Animation));
		// Leaving waits until this time, so the car does not drive off before its child animation
		// clip has played once.
		this.animEndTime = Time.time + animation.clip.length;
		this.shotOnFloorParticles.Stop();
		this.shotOnFloorParticles.Clear();
		this.shotFromCarParticles.Stop();
		this.shotFromCarParticles.Clear();
	}

	private void Update()
	{
		if (this.data.State == MelviNia.GameSimulation.DrivenByInstanceState.Shooting)
		{
			// The isPlaying check starts both effects once rather than restarting them on every
			// frame of Shooting.
			if (this.data.AffectedPlayer != null && !this.shotOnFloorParticles.isPlaying)
			{
				this.shotOnFloorParticles.transform.position = Helpers.GetVector3(this.data.AffectedPlayer.BasePosition);
				this.shotOnFloorParticles.Play();
				this.shotFromCarParticles.transform.position = this.carTransform.position + this.distanceFirePosition;
				this.shotFromCarParticles.Play();
			}
		}
		else if (this.data.State == MelviNia.GameSimulation.DrivenByInstanceState.Leaving)
		{
			this.shotFromCarParticles.Stop();
			this.shotOnFloorParticles.Stop();
			if (Time.time > this.animEndTime)
			{
				this.myTransform.position += new Vector3(0f, 0f, this.leaveSpeed * Time.deltaTime);
				if (this.myTransform.position.z > 30f)
				{
					MatchGameManager.Instance.ResourcePool.FreeInstance(this.originalPrefab, base.gameObject);
				}
			}
		}
		else if (this.data.State == MelviNia.GameSimulation.DrivenByInstanceState.Cancelled)
		{
			this.shotFromCarParticles.Stop();
			this.shotFromCarParticles.Clear();
			this.shotOnFloorParticles.Stop();
			this.shotOnFloorParticles.Clear();
			MatchGameManager.Instance.ResourcePool.FreeInstance(this.originalPrefab, base.gameObject);
		}
	}
}
