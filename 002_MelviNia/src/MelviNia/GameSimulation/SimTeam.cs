using System;
using System.Collections.Generic;
using MelviNia.AI;
using MelviNia.Config;
using MelviNia.Data;
using MelviNia.Maths;

namespace MelviNia.GameSimulation
{
	/// <summary>
	/// One side of a match: members, score, skills and boosts, and the selected power-up.
	/// The player team defends the goal at negative z (left) all match long.
	/// </summary>
	[Serializable]
	public class SimTeam : SimObject
	{
		private TeamSides side;
		private List<SimPlayer> members = new List<SimPlayer>();
		private List<BoostBase> boosts = new List<BoostBase>();
		private TeamSkills originalSkills = new TeamSkills();
		private TeamSkills skills = new TeamSkills();
		private float speedBoostFactor = 1;
		private int pendingMemberRemovals;
		private HumanPlayerSimulator humanPlayerSimulator;

		public event Action<PowerUp> PowerUpActivatedEvent;

		public SimTeam(GameSimulator sim, TeamSides side)
			: base(sim, SimObjectType.Team)
		{
			this.side = side;
			AreBotsActive = true;
			TeamController = new TeamController(this);
		}

		public TeamSides Side { get { return side; } }

		public string Name { get; private set; }

		public int Score { get; private set; }

		/// <summary>
		/// The team's first member; the next one takes over when it leaves.
		/// </summary>
		public SimPlayer Owner { get; private set; }

		public List<SimPlayer> Members { get { return members; } }

		public SimTeam OpponentTeam
		{
			get
			{
				MatchSimulator match = (MatchSimulator)GameSim;
				return match.PlayerSimTeam == this ? match.RivalSimTeam : match.PlayerSimTeam;
			}
		}

		public TeamController TeamController { get; private set; }

		/// <summary>
		/// Plays for the rival team; created on its first step. The player team is played by the user.
		/// </summary>
		public HumanPlayerSimulator HumanPlayerSimulator { get { return humanPlayerSimulator; } }

		public bool AreBotsActive { get; set; }

		public bool IsOwnGoalAtLeft { get { return side == TeamSides.PlayerTeam; } }

		public Vector OwnGoalPosition
		{
			get { return IsOwnGoalAtLeft ? GameSim.Config.field.LeftGoalPos : GameSim.Config.field.RightGoalPos; }
		}

		/// <summary>
		/// Point in front of the opponent goal, half the kicking distance out, where attackers run to shoot from.
		/// </summary>
		public Vector AdjustedOpponentGoalPosition
		{
			get
			{
				Vector goal = OpponentTeam.OwnGoalPosition;
				goal.z -= Math.Sign(goal.z) * GameSim.Config.field.FieldLength * GameSim.Config.humanSim.KickMaxDistToGoalFieldPct * 0.5f;
				return goal;
			}
		}

		/// <summary>
		/// Current skills, after the difficulty bonus and boosts.
		/// </summary>
		public TeamSkills Skills { get { return skills; } }

		/// <summary>
		/// Skills as given to SetTeamData.
		/// </summary>
		public TeamSkills OriginalSkills { get { return originalSkills; } }

		public float SpeedBoostFactor { get { return speedBoostFactor; } }

		public int ConsecutiveTackleLoses { get; set; }

		public PowerUp SelectedPowerUp { get; private set; }

		/// <summary>
		/// Seconds since a power-up box gave this team its power-up.
		/// </summary>
		public float TimeSinceLastPowerUpSelection { get; private set; }

		public bool IsInWarmUpAfterPowerUpSelection
		{
			get { return SelectedPowerUp != null && TimeSinceLastPowerUpSelection < GameSim.Config.specialMoves.warmUpTimeAfterBreakingBox; }
		}

		public int ExecutedPowerUpCount { get; private set; }

		public void AddMember(SimPlayer player)
		{
			members.Add(player);
			if (Owner == null)
				Owner = player;
		}

		public void RemoveMember(SimPlayer player)
		{
			members.Remove(player);
			if (Owner == player)
				Owner = members.Count > 0 ? members[0] : null;
			TeamController.OnMemberRemoved(player);
		}

		public void OnGoalScored()
		{
			Score++;
		}

		/// <summary>
		/// Called once before kick-off, possibly before the members exist. With addDifficultyBonus,
		/// every skill gains HumanTeamAddedStatBonus at the team's average level, times multiplierForDifficultyBonus.
		/// The boosts then adjust the skills and the speed factor, once.
		/// </summary>
		public void SetTeamData(string name, TeamSkills teamSkills, List<BoostType> boostTypes, bool addDifficultyBonus)
		{
			Name = name;
			originalSkills = new TeamSkills(teamSkills);
			skills = new TeamSkills(teamSkills);
			if (addDifficultyBonus)
			{
				EncountersConfigs encounters = GameSim.Config.encounters;
				float bonus = encounters.HumanTeamAddedStatBonus.GetValueAtLevel(skills.AveragePoints) * encounters.multiplierForDifficultyBonus;
				skills.shooting += bonus;
				skills.passing += bonus;
				skills.dribbling += bonus;
				skills.speed += bonus;
				skills.defense += bonus;
			}

			boosts.Clear();
			speedBoostFactor = 1;
			foreach (BoostType type in boostTypes)
			{
				BoostBase boost = BoostFactory.CreateObject(type, this);
				if (boost != null)
				{
					boosts.Add(boost);
					boost.AdjustValues(skills, ref speedBoostFactor);
				}
			}
		}

		public BoostBase GetBoost(BoostType type)
		{
			return boosts.Find(b => b.Type == type);
		}

		/// <summary>
		/// Takes one member out of the match; applied on a later step, as members may not exist yet.
		/// </summary>
		public void UseBoostToRemoveMember()
		{
			pendingMemberRemovals++;
		}

		/// <summary>
		/// Picks one of the power-ups at random, weighted by SpawnProbability.
		/// </summary>
		public bool SelectRandomPowerUp()
		{
			float total = 0;
			foreach (PowerUp p in GameSim.PowerUps)
				total += Math.Max(p.SpawnProbability, 0);

			float roll = SimpleMath.RandomFloat(0, total);
			foreach (PowerUp p in GameSim.PowerUps)
			{
				if (p.SpawnProbability <= 0)
					continue;
				roll -= p.SpawnProbability;
				if (roll <= 0)
				{
					SelectedPowerUp = p;
					TimeSinceLastPowerUpSelection = 0;
					GameSim.Logger.Log("Power-up selected by " + side + ": " + p.Type, SupressedLogConfigKey.PowerUps);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Fires the selected power-up once its warm-up is over; it is used up when it fires.
		/// </summary>
		public bool TryExecutePowerUp()
		{
			if (SelectedPowerUp == null || IsInWarmUpAfterPowerUpSelection)
				return false;

			if (!TryExecutePowerUp(SelectedPowerUp))
				return false;

			SelectedPowerUp = null;
			return true;
		}

		/// <summary>
		/// Gives the power-up to its user: the ball, the active player, every member or nobody.
		/// </summary>
		public bool TryExecutePowerUp(PowerUp powerUp)
		{
			SimPlayer user = TeamController.ActivePlayer ?? Owner;
			if (user == null)
				return false;

			bool executed = false;
			switch (powerUp.UserType)
			{
				case PowerUpUser.Ball:
					executed = GameSim.Ball.TrySetPowerUp(powerUp, user);
					break;
				case PowerUpUser.SinglePlayer:
					executed = user.TrySetPowerUp(powerUp);
					break;
				case PowerUpUser.AllTeam:
					foreach (SimPlayer member in members)
						executed |= member.TrySetPowerUp(powerUp);
					break;
				default:
					executed = powerUp.TryUse(user);
					break;
			}

			if (executed)
			{
				ExecutedPowerUpCount++;
				if (PowerUpActivatedEvent != null)
					PowerUpActivatedEvent(powerUp);
			}
			return executed;
		}

		public void Step(float deltaTime)
		{
			TimeSinceLastPowerUpSelection += deltaTime;
			if (members.Count == 0)
				return;

			if (pendingMemberRemovals > 0 && members.Count > 1)
			{
				pendingMemberRemovals--;
				members[members.Count - 1].IsPlayerToBeRemovedFromTeam = true;
			}

			if (humanPlayerSimulator == null && side == TeamSides.RivalTeam)
				humanPlayerSimulator = new HumanPlayerSimulator(TeamController);

			TeamController.Step(deltaTime);
			if (humanPlayerSimulator != null && AreBotsActive)
				humanPlayerSimulator.Step(deltaTime);

			foreach (BoostBase boost in boosts)
				boost.Step(deltaTime);
		}

		/// <summary>
		/// Spreads the members across the middle of their own half, each moved at random within KickOffRandomPosRange.
		/// </summary>
		public void MovePlayersToKickOffPosition()
		{
			ConfigContainer config = GameSim.Config;
			float halfRange = config.ai.KickOffRandomPosRange * 0.5f;
			for (int i = 0; i < members.Count; i++)
			{
				Vector position = new Vector(
					config.field.FieldWidth * ((i + 1f) / (members.Count + 1) - 0.5f) + SimpleMath.RandomFloat(-halfRange, halfRange),
					0,
					-config.field.FieldLength * 0.25f + SimpleMath.RandomFloat(-halfRange, halfRange));
				if (!IsOwnGoalAtLeft)
					position = -position;
				members[i].MoveToKickOffPosition(position);
				members[i].BotController.ReturnToAutoMovement();
			}
		}
	}
}
