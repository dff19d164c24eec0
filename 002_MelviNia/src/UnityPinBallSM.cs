/*
 * While its power-up is on the ball, shows a flare that tracks the ball on the ground and reacts
 * to bounces with pooled particles and a sound. Start instantiates the flare hidden and registers
 * ten bounce particle objects in the pool. OnActivatedOnBall shows the flare and subscribes to the
 * ball collider's Bounced event once. OnDeactivatedOnBall hides the flare and unsubscribes before
 * calling the base.
 */
using System;
using MelviNia.GameSimulation;
using MelviNia.Physics;
using UnityEngine;

public class UnityPinBallSM : UnityPowerUp
{
	public GameObject ballFlarePrefab;

	public GameObject bounceParticlePrefab;

	public MultipleSound bounceSound;

	private GameObject ballFlareInstance;

	/// <summary>
	/// Stops the handler being subscribed twice, and lets deactivation unsubscribe only when a
	/// subscription was made.
	/// </summary>
	private bool addedBounceDelegate;

	protected override void Start()
	{
		base.Start();
		if (this.ballFlarePrefab != null)
		{
			this.ballFlareInstance = (GameObject)UnityEngine.Object.Instantiate(this.ballFlarePrefab);
			this.ballFlareInstance.SetActive(false);
		}
		if (this.bounceParticlePrefab != null)
		{
			MatchGameManager.Instance.ResourcePool.AddResource(this.bounceParticlePrefab, 10);
		}
	}

	public override void OnActivatedOnBall()
	{
		base.OnActivatedOnBall();
		if (this.ballFlareInstance != null)
		{
			this.ballFlareInstance.SetActive(true);
			// Subscription happens only when a flare exists.
			if (!this.addedBounceDelegate)
			{
				MatchGameManager.Instance.Ball.SimBall.Collider.Bounced += new BaseCollider.BouncedHandler(this.HandleBallBounced);
				this.addedBounceDelegate = true;
			}
		}
	}

	private void HandleBallBounced(CollisionResults collisionData)
	{
		// Only contacts whose normal points up by less than 0.1, such as wall hits, count; floor
		// bounces, with normal y near 1, are skipped.
		if (collisionData.normal.y < 0.1f)
		{
			if (this.bounceParticlePrefab != null)
			{
				Vector3 position = MatchGameManager.Instance.Ball.transform.position;
				// Particles spawn at least 1 unit up even when the ball is lower.
				position.y = Mathf.Max(position.y, 1f);
				GameObject instance = MatchGameManager.Instance.ResourcePool.GetInstance(this.bounceParticlePrefab, position, Quaternion.identity);
				MatchGameManager.Instance.ResourcePool.FreeInstance(this.bounceParticlePrefab, instance, 3f);
			}
			this.bounceSound.Play(base.audio);
		}
	}

	private void LateUpdate()
	{
		// The flare follows the ball only while the ball's current power-up is this one, pinned
		// just above the ground at y 0.01.
		if (MatchGameManager.Instance.Ball != null && MatchGameManager.Instance.Ball.SimBall.CurrentPowerUp == base.SimPowerUp)
		{
			Vector3 vector = Helpers.GetVector3(MatchGameManager.Instance.Ball.SimBall.Position);
			vector.y = 0.01f;
			this.ballFlareInstance.transform.position = vector;
		}
	}

	public override void OnDeactivatedOnBall()
	{
		if (this.ballFlareInstance != null)
		{
			this.ballFlareInstance.SetActive(false);
		}
		if (this.addedBounceDelegate)
		{
			// Removing a newly built delegate works because delegate equality compares target and
			// method.
			MatchGameManager.Instance.Ball.SimBall.Collider.Bounced -= new BaseCollider.BouncedHandler(this.HandleBallBounced);
			this.addedBounceDelegate = false;
		}
		base.OnDeactivatedOnBall();
	}
}
