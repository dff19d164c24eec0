/*
 * Animates the pooled UFO for one abduction power-up instance. Awake builds the abduction light
 * once as a hidden child. Initialize binds the simulation instance and places the UFO at
 * initialPosition, offset from the camera look-at point. While the instance is
 * GoingForAffectedPlayer and match time is advancing, the UFO moves toward the player and shows
 * the light near the end of the countdown. In Ended it flies to planetPosition and returns to the
 * pool on arrival.
 */
using System;
using UnityEngine;

public class UfoController : MonoBehaviour
{
	public float goingForAffectedPlayerSpeed;

	public float returningToOurPlanetSpeed;

	public Vector3 initialPosition = new Vector3(0f, 10f, -4.7f);

	public Vector3 planetPosition;

	public Transform meshTransform;

	public GameObject abductionLightPrefab;

	private MelviNia.GameSimulation.TakenInstance data;

	private Transform myTransform;

	private GameObject originalPrefab;

	private Transform abductionLightTransform;

	private Animation abductionLightAnim;

	private void Awake()
	{
		this.myTransform = base.transform;
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.abductionLightPrefab);
		this.abductionLightTransform = gameObject.transform;
		this.abductionLightTransform.parent = this.myTransform;
		this.abductionLightAnim = (Animation)gameObject.GetComponentInChildren(typeof(Animation));
		this.abductionLightAnim.renderer.enabled = false;
	}

	public void Initialize(MelviNia.GameSimulation.TakenInstance _data, GameObject prefabToFreeInstance)
	{
		this.data = _data;
		this.originalPrefab = prefabToFreeInstance;
		base.transform.position = this.initialPosition + MatchGameManager.Instance.CameraManager.GameplayCamera.CurrentLookAt;
		this.abductionLightAnim.renderer.enabled = false;
	}

	private void Update()
	{
		if (this.data.State == MelviNia.GameSimulation.TakenInstanceState.GoingForAffectedPlayer)
		{
			if (MatchGameManager.Instance.MatchSim.IsMatchTimeAdvancing)
			{
				Vector3 vector = Helpers.GetVector3(this.data.AffectedPlayer.Position);
				// The target is the player's ground position plus initialPosition, so
				// initialPosition acts as the hover offset (by default 10 up and -4.7 in z).
				Vector3 b = new Vector3(vector.x, 0f, vector.z) + this.initialPosition;
				this.myTransform.position = Vector3.MoveTowards(this.myTransform.position, b, this.goingForAffectedPlayerSpeed * Time.deltaTime);
				// Starting the light once the time left drops below the clip length lets the clip
				// end about when the countdown does; isPlaying keeps it from restarting every
				// frame.
				if (this.data.TimeLeftAfterChosingVictim < this.abductionLightAnim.clip.length)
				{
					this.abductionLightTransform.position = this.meshTransform.position + new Vector3(0f, -1f, 0f);
					if (!this.abductionLightAnim.isPlaying)
					{
						this.abductionLightAnim.renderer.enabled = true;
						this.abductionLightAnim.Play();
					}
				}
			}
			// The mesh keeps spinning even while match time is not advancing.
			this.meshTransform.Rotate(Vector3.up, Time.deltaTime * 200f, Space.World);
		}
		else if (this.data.State == MelviNia.GameSimulation.TakenInstanceState.Ended)
		{
			this.myTransform.position = Vector3.MoveTowards(this.myTransform.position, this.planetPosition, this.returningToOurPlanetSpeed * Time.deltaTime);
			this.meshTransform.Rotate(Vector3.up, Time.deltaTime * 200f, Space.World);
			this.abductionLightAnim.renderer.enabled = false;
			// A squared distance under 0.1 means the UFO is within about 0.32 units of
			// planetPosition.
			if ((this.myTransform.position - this.planetPosition).sqrMagnitude < 0.1f)
			{
				MatchGameManager.Instance.ResourcePool.FreeInstance(this.originalPrefab, base.gameObject);
			}
		}
	}
}
