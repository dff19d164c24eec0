/*
 * Base view for a simulation power-up. Start registers the view with MatchGameManager and binds it
 * to the first simulation PowerUp whose Type equals skillType, logging a warning when none
 * matches. Subclasses override Start and call the base first, so SimPowerUp is set before they use
 * it. OnActivated adds a HUD entry for the activating team's side and plays activationSound, and
 * the player and ball hooks are empty for subclasses to fill.
 */
using System;
using MelviNia.GameSimulation;
using UnityEngine;

public class UnityPowerUp : MonoBehaviour
{
	public Texture2D skillIcon;

	public PowerUpType skillType;

	public string uiName;

	public AudioClip activationSound;

	private PowerUp simPowerUp;

	public PowerUp SimPowerUp
	{
		get
		{
			return this.simPowerUp;
		}
		set
		{
			this.simPowerUp = value;
		}
	}

	public CurrencyInfoList PurchaseCost
	{
		get;
		private set;
	}

	public int PurchasedCount
	{
		get;
		private set;
	}

	public SpecialPowerUpType PurchasableType
	{
		get;
		private set;
	}

	protected virtual void Awake()
	{
		base.useGUILayout = false;
	}

	protected virtual void Start()
	{
		MatchGameManager.Instance.powerUps.Add(this);
		foreach (PowerUp current in MatchGameManager.Instance.GameSim.PowerUps)
		{
			if (current.Type == this.skillType)
			{
				this.simPowerUp = current;
				// The first match wins; later power-ups of the same type are ignored.
				break;
			}
		}
		if (this.simPowerUp == null)
		{
			Debug.LogWarning("UnitySpecialMovement didn't find its SpecialMovement: " + this.skillType);
		}
	}

	protected virtual void Update()
	{
	}

	public virtual void OnActivated(UnityTeam team)
	{
		MatchGameManager.Instance.GuiManager.InGamePanelManager.AddPowerUpToDisplay(this.uiName, this.skillType, team.SimTeam.Side);
		if (this.activationSound != null)
		{
			base.audio.PlayOneShot(this.activationSound);
		}
	}

	public virtual void OnActivatedOnPlayer(UnityPlayer player)
	{
	}

	public virtual void OnDeactivatedOnPlayer(UnityPlayer player)
	{
	}

	public virtual void OnActivatedOnBall()
	{
	}

	public virtual void OnDeactivatedOnBall()
	{
	}

	public void SetAsPurchasable(SpecialPowerUpType type, CurrencyInfoList cost, float coolDownTime)
	{
		this.PurchasableType = type;
		this.PurchaseCost = cost;
		// Writes the cooldown straight onto the simulation power-up, so Start must already have
		// found one.
		this.simPowerUp.CoolDown = coolDownTime;
	}

	public void OnPurchased()
	{
		// NO_SPECIAL means no gold is charged and nothing is counted.
		if (this.PurchasableType != SpecialPowerUpType.NO_SPECIAL)
		{
			// Only the GoldCoins part of the cost is deducted here.
			GlobalParams.Instance.GoldCoins -= this.PurchaseCost.GoldCoins;
			MetricHelpers.TrackItemPurchase("Power Up", this.PurchasableType.ToString());
			this.PurchasedCount++;
		}
	}
}
