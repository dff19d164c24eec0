/*
 * Shows a simulation power-up box. While the trigger is out of cooldown the box follows the
 * trigger's position and spins, and its panel is brought in when cooldown ends. A touch dismisses
 * the panel. A successful touch by the player's team, when the HUD has no power-up selected yet,
 * also flies a separate moving box toward the skill button icon. Each frame the icon's UI-camera
 * position is converted to gameplay-camera world space, and the box fades as it closes in.
 */
using System;
using UnityEngine;

public class PowerUpBox : MonoBehaviour
{
	private const float SPEED_REF_VALUE = 35f;

	public Transform box;

	public UIPanel panel;

	public ParticleSystem pickedSkillParticles;

	public AudioClip pickedSound;

	public Renderer[] renderersToSetVisibility;

	public Transform movingBox;

	private Transform myTransform;

	/// <summary>
	/// Starts true, so the first Update out of cooldown calls ShowBox; comparing it with the
	/// current flag detects the end of cooldown.
	/// </summary>
	private bool wasInCooldown = true;

	private MelviNia.GameSimulation.PowerUpBoxTrigger trigger;

	private Vector3 hudButtonPos;

	private float hudButtonDistance;

	/// <summary>
	/// Reset to SPEED_REF_VALUE (35) by GetInitialTargetPosition before each flight.
	/// </summary>
	private float speedForMovingTowardHUDButton = 75f;

	private bool isMovingTowardHUDButton;

	public MelviNia.GameSimulation.PowerUpBoxTrigger Trigger
	{
		get
		{
			return this.trigger;
		}
		set
		{
			this.trigger = value;
			// Subscribes OnTouched to the new trigger, and hides the panel at once if the trigger
			// is already cooling down.
			this.trigger.TouchedEvent += this.OnTouched;
			if (this.trigger.IsInCooldown)
			{
				this.panel.Dismiss();
			}
		}
	}

	private void Awake()
	{
		this.myTransform = base.transform;
	}

	private void Update()
	{
		if (this.isMovingTowardHUDButton)
		{
			this.GetTargetPosition(MatchGameManager.Instance.GuiManager.InGamePanelManager.skillButton.IconVisiblePosition, out this.hudButtonPos);
			float distance = Vector3.Distance(this.movingBox.position, this.hudButtonPos);
			// The Lerp factor is speed times deltaTime over the remaining distance, so the box
			// moves about speed*deltaTime units per frame. With speed 35, a 1/60 s frame and 5
			// units left, the factor is 0.117 and the box moves about 0.58 units.
			this.movingBox.position = Vector3.Lerp(this.movingBox.position, this.hudButtonPos, Time.deltaTime * this.speedForMovingTowardHUDButton / distance);
			// Alpha is the remaining distance over the starting distance, so the box fades from 1
			// at launch toward 0 on arrival.
			float a = distance * (1f / this.hudButtonDistance);
			this.movingBox.renderer.material.color = new Color(1f, 1f, 1f, a);
			// On arrival the moving box is hidden, put back at its local rest offset and made
			// opaque again for the next flight.
			if (distance < 0.01f)
			{
				this.isMovingTowardHUDButton = false;
				this.movingBox.renderer.enabled = false;
				this.movingBox.localPosition = new Vector3(-0.61493f, 0f, 0f);
				this.movingBox.renderer.material.color = new Color(1f, 1f, 1f, 1f);
			}
		}
		else if (!this.trigger.IsInCooldown)
		{
			if (this.wasInCooldown)
			{
				this.ShowBox();
			}
			this.myTransform.position = Helpers.GetVector3(this.trigger.BasePosition);
			float y = this.box.localEulerAngles.y + Time.deltaTime * 200f;
			this.box.localEulerAngles = new Vector3(this.box.localEulerAngles.x, y, this.box.localEulerAngles.z);
		}
		// Recorded every frame, even during the flight, so the cooldown edge fires ShowBox only
		// once.
		this.wasInCooldown = this.trigger.IsInCooldown;
	}

	public void GetTargetPosition(Vector3 uiPosition, out Vector3 gamePosition)
	{
		// The UI point goes to screen space through the UI camera, then back to world space
		// through the gameplay camera, using the first step's screen z as depth.
		Vector3 position = MatchGameManager.Instance.CameraManager.UICamera.WorldToScreenPoint(uiPosition);
		gamePosition = MatchGameManager.Instance.CameraManager.GameplayCamera.MyCamera.ScreenToWorldPoint(position);
	}

	public void GetInitialTargetPosition()
	{
		this.GetTargetPosition(MatchGameManager.Instance.GuiManager.InGamePanelManager.skillButton.IconVisiblePosition, out this.hudButtonPos);
		this.hudButtonDistance = Vector3.Distance(this.movingBox.position, this.hudButtonPos);
		this.speedForMovingTowardHUDButton = 35f;
	}

	private void ShowBox()
	{
		this.panel.BringIn();
	}

	private void OnTouched(MelviNia.GameSimulation.SimTeam team, bool succedded)
	{
		if (succedded)
		{
			if (!MatchGameManager.Instance.GuiManager.InGamePanelManager.HasSelectedPowerUp && team.Side == MelviNia.GameSimulation.TeamSides.PlayerTeam)
			{
				this.GetInitialTargetPosition();
				this.isMovingTowardHUDButton = true;
				this.movingBox.renderer.enabled = true;
			}
			this.pickedSkillParticles.Play();
			base.audio.PlayOneShot(this.pickedSound);
		}
		// The panel is dismissed on every touch, successful or not.
		this.panel.Dismiss();
	}

	public void SetVisibility(bool visible)
	{
		foreach (Renderer renderer in this.renderersToSetVisibility)
		{
			renderer.enabled = visible;
		}
		// Also sets the simulation trigger's IsActive flag to match the renderers.
		this.Trigger.IsActive = visible;
	}
}
