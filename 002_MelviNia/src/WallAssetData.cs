/*
 * Holds the objects for one goal wall. Initialize instantiates the wall and its start and broken
 * particles at one position under a parent, with the wall hidden. Update then shows or hides the
 * wall from a per-frame active flag, and OnBroken plays the broken particles.
 */
using System;
using UnityEngine;

public class WallAssetData
{
	private GameObject wall;

	private BlinkEffect blinkEffect;

	private ParticleSystem startParticles;

	private ParticleSystem brokenParticles;

	public void Initialize(Vector3 position, bool rotate, Transform parentTransform, GameObject wallPrefab, ParticleSystem startParticlesPrefab, ParticleSystem brokenParticlesPrefab)
	{
		this.wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab);
		this.wall.transform.position = position;
		if (rotate)
		{
			// Turns the wall 180 degrees; the right goal's wall uses this.
			this.wall.transform.Rotate(0f, 180f, 0f);
		}
		this.wall.transform.parent = parentTransform;
		this.blinkEffect = (BlinkEffect)this.wall.GetComponent(typeof(BlinkEffect));
		this.startParticles = (ParticleSystem)UnityEngine.Object.Instantiate(startParticlesPrefab);
		this.startParticles.transform.position = position;
		this.startParticles.transform.parent = parentTransform;
		this.brokenParticles = (ParticleSystem)UnityEngine.Object.Instantiate(brokenParticlesPrefab);
		this.brokenParticles.transform.position = position;
		this.brokenParticles.transform.parent = parentTransform;
		this.wall.SetActive(false);
	}

	public void Update(bool active, float timeLeft)
	{
		if (active)
		{
			// Start particles play only on the frame the wall goes from hidden to shown.
			if (!this.wall.activeSelf)
			{
				this.wall.SetActive(true);
				this.startParticles.Play();
			}
			// The blink runs for the last 1.25 seconds: on at 1.0 s left, off at 2.0 s.
			this.blinkEffect.enabled = (timeLeft < 1.25f);
		}
		else if (this.wall.activeSelf)
		{
			this.wall.SetActive(false);
		}
	}

	public void OnBroken()
	{
		// Plays the broken particles without hiding the wall; the wall is hidden by Update once
		// active turns false.
		this.brokenParticles.Play();
	}
}
