/*
 * Connects a simulation team to the match running in Unity. Assigning SimTeam hooks its power-up
 * event, so activations reach the match manager's power-up of that type. The other methods cancel
 * pending actions of the team's players and the input manager, override team skills during play,
 * and build debug text about the team and its AI state.
 */
using UnityEngine;
using MelviNia.GameSimulation;

[System.Serializable]
public class UnityTeam
{
	//logics
	private SimTeam simTeam;
	public SimTeam SimTeam
	{
		get { return simTeam; }
		set
		{
			this.simTeam = value;
			// Each assignment adds this handler and none is removed here, so assigning twice makes
			// each activation call OnPowerUpActivated twice; a null value throws.
			simTeam.PowerUpActivatedEvent += OnPowerUpActivated;
		}
	}

	private PowerUp lastSelectedPowerUp;

    public void CancelActions()
    {
        // Only players on this team are cancelled and handed back to automatic movement, but the
        // input manager's pending action is cancelled whatever the team.
        foreach (UnityPlayer player in MatchGameManager.Instance.Players)
        {
            if (player.SimPlayer.SimTeam == this.simTeam)
            {
                player.CancelPendingAction();
                player.SimPlayer.BotController.ReturnToAutoMovement();
            }
        }

        InGameInputManager.Instance.CancelPendingAction();
    }

	public void ApplyPlayerStatOverrides(PlayerStatOverrides overrides)
	{
        // Overrides apply only while the match is in the InGame state.
        if (MatchGameManager.Instance.GameSim.GameState != BasicStates.InGame)
        {
            return;
        }

		// A value of -1 or less means no override. An All value above -1 sets all five skills and
		// ignores the rest; otherwise each skill is checked alone, so All -1 with Speed 0.8
		// changes only speed.
		if(overrides.All > -1f)
		{
			this.SimTeam.Skills.defense = overrides.All;
			this.SimTeam.Skills.shooting = overrides.All;
			this.SimTeam.Skills.dribbling = overrides.All;
			this.SimTeam.Skills.passing = overrides.All;
			this.SimTeam.Skills.speed = overrides.All;
		}
		else
		{
			if(overrides.Shooting > -1f)
			{
				this.SimTeam.Skills.shooting = overrides.Shooting;
			}
			if(overrides.Passing > -1f)
			{
				this.SimTeam.Skills.passing = overrides.Passing;
			}
			if(overrides.Speed > -1f)
			{
				this.SimTeam.Skills.speed = overrides.Speed;
			}
			if(overrides.Dribbling > -1f)
			{
				this.SimTeam.Skills.dribbling = overrides.Dribbling;
			}
			if(overrides.Defense > -1f)
			{
				this.SimTeam.Skills.defense = overrides.Defense;
			}
		}
	}


	public string GetStateDebugString()
	{
		var stateString = string.Empty;

		stateString += "\nName: " + this.simTeam.Name;
		// A team without an owner prints "(null)".
		stateString += "\nOwner Id: " + (this.simTeam.Owner != null ? this.simTeam.Owner.UserID.ToString() : "(null)");
		stateString += "\nSide: " + this.simTeam.Side;
		stateString += "\n";
		foreach(var m in this.simTeam.Members)
		{
			stateString += "\nMember IDs: " + m.UserID + "(" + m.ID + ")";
		}
		stateString += "\n";
		stateString += "\nScore: " + this.simTeam.Score;
		stateString += "\nConsecutive tackle loses: " + this.simTeam.ConsecutiveTackleLoses;
		stateString += "\nIs in attacking role: " + this.simTeam.TeamController.IsInAttackingRole;
		stateString += "\n";
		stateString += "\nSelected power up: " + this.simTeam.SelectedPowerUp;
		stateString += "\n";
		// Each skill line shows the current value, with the original value in parentheses.
		stateString += "\nShooting Level: " + this.SimTeam.Skills.shooting + "(" + this.SimTeam.OriginalSkills.shooting + ")";
		stateString += "\nPassing Level: " + this.SimTeam.Skills.passing + "(" + this.SimTeam.OriginalSkills.passing + ")";
		stateString += "\nDribbling Level: " + this.SimTeam.Skills.dribbling + "(" + this.SimTeam.OriginalSkills.dribbling + ")";
		stateString += "\nSpeed Level: " + this.SimTeam.Skills.speed + "(" + this.SimTeam.OriginalSkills.speed + ")";
		stateString += "\nDefend Level: " + this.SimTeam.Skills.defense + "(" + this.SimTeam.OriginalSkills.defense + ")";
		stateString += "\nAverage Level: " + this.simTeam.Skills.AveragePoints + "(" + this.simTeam.OriginalSkills.AveragePoints + ")";

		return stateString;
	}
	public string GetAIStateDebugString()
	{
		var stateString = string.Empty;

		// Returns an empty string until the game simulation exists, and the player's team never
		// reports a simulator.
		if( MatchGameManager.Instance.GameSim != null )
		{
			// Display info about human player simulator
			stateString += "\nTeam " + this.simTeam.Side;
			if( this.simTeam.Side == TeamSides.PlayerTeam )
			{
				stateString += "\nNo human player simulator";
			}
			else
			{
				var hpSim = this.SimTeam.HumanPlayerSimulator;
				if( hpSim != null )
				{
					stateString += "\nHuman player sim in action cooldown: " + hpSim.InActionCooldown;
					stateString += "\nHuman player sim active: " + hpSim.IsActive;
				}
				else
				{
					stateString += "\nHuman player simulator not created (yet)";
				}
			}
		}

		return stateString;
	}

	private void OnPowerUpActivated(PowerUp sm)
	{
        // Passes this team to the match manager's power-up of the same type.
        MatchGameManager.Instance.GetPowerUp(sm.Type).OnActivated(this);
	}
}
