/*
 * Runs the match simulator with no Unity scene. HeadlessMatch builds the simulator with four
 * players a side. Its Frame stands in for the scene on each fixed step: it steps the simulator,
 * feeds the player team's simulated input, and plays timed fake clips that fire pass, kick and
 * tackle events partway through. It also keeps an owned ball at the owner's foot and ends goal
 * celebrations and half-time after set delays. Kickoff runs to play and then switches off both
 * teams' bots and input, so tests can place players and set actions by hand. The tests check a
 * whole match, scoring, duels, power-up boxes, boosts and the half-time flow.
 */
using System;
using System.Collections.Generic;
using MelviNia.AI;
using MelviNia.Data;
using MelviNia.GameSimulation;
using MelviNia.Maths;
using UnityEngine;
using Xunit;

namespace MelviNia.Tests
{
	/// <summary>
	/// A match scene without its views (MatchGameManager itself would bind the HUD): the simulator as
	/// MatchGameManager.Awake builds it from the shipped tuning data, the team data and players
	/// MatchStartManager gives it, and each frame what the Unity side does around Update's Step
	/// (UnityPlayer's clips and anim events, UnityBall's carried ball, the goal celebration and the
	/// half-time board). The user's input on the player team is played by a HumanPlayerSimulator.
	/// </summary>
	class HeadlessMatch
	{
		/// <summary>
		/// Seconds of summed step time: a clip fires its event at 0.35, ends at 0.8, and a goal
		/// celebration lasts 3.
		/// </summary>
		const float EventTime = 0.35f, ClipLength = 0.8f, CelebrationLength = 3f;

		public readonly MatchSimulator Sim;
		public int GoalsSeen;
		/// <summary>
		/// Cleared by Kickoff; while false, the player team gets no simulated input.
		/// </summary>
		bool playerInput = true;
		readonly HumanPlayerSimulator playerTeamInput;
		/// <summary>
		/// Time into each player's current clip; a player missing from it has not started a clip
		/// yet.
		/// </summary>
		readonly Dictionary<SimPlayer, float> clipTimes = new Dictionary<SimPlayer, float>();
		BasicStates lastState;
		InGameStates lastInGameState;
		/// <summary>
		/// Seconds since the game or in-game state last changed.
		/// </summary>
		float stateTime;

		public HeadlessMatch(float playerLevel = 12, float rivalLevel = 12, params BoostType[] playerBoosts)
		{
			Game.Reset();
			SimpleMath.randomNumber = new System.Random(1);
			// The root holds the managers, so GlobalParams.Instance and LevelLoader.Instance exist
			// for the simulator built next.
			Player.Scenes.Root("Managers", typeof(DebugOptions), typeof(ConfigManager), typeof(GlobalParams), typeof(LevelLoader));
			Sim = new MatchSimulator(false, true, new UnityLogger(), GlobalParams.Instance.ConfigManager.configs, LevelLoader.Instance.MatchInitInfo.Type);
			Sim.PlayerSimTeam.SetTeamData("Players", new TeamSkills(playerLevel), new List<BoostType>(playerBoosts), false);
			Sim.RivalSimTeam.SetTeamData("Rivals", new TeamSkills(rivalLevel), new List<BoostType>(), false);
			// The players are not stored here; later code reads them through each team's Members.
			for (int i = 0; i < 4; i++)
			{
				new SimPlayer(Sim, Sim.PlayerSimTeam, "-1");
				new SimPlayer(Sim, Sim.RivalSimTeam, "-1");
			}
			playerTeamInput = new HumanPlayerSimulator(Sim.PlayerSimTeam.TeamController);
			Sim.StartCountdown();
		}

		/// <summary>A match at its kick-off with both teams' bots and input switched off.</summary>
		public static HeadlessMatch Kickoff(float playerLevel = 12, float rivalLevel = 12, params BoostType[] playerBoosts)
		{
			var match = new HeadlessMatch(playerLevel, rivalLevel, playerBoosts);
			Assert.True(match.RunUntil(() => match.Sim.InGameState == InGameStates.Match && match.Sim.GameState == BasicStates.InGame, 200));
			// The chained assignment turns off both teams' bots and the player input.
			match.Sim.PlayerSimTeam.AreBotsActive = match.Sim.RivalSimTeam.AreBotsActive = match.playerInput = false;
			return match;
		}

		public bool InGameState(InGameStates state)
		{
			return Sim.GameState == BasicStates.InGame && Sim.InGameState == state;
		}

		public void Frame()
		{
			float dt = FrameLoop.FixedStep;
			Sim.Step(dt);
			// Input steps only in game and only while the player team has an active player.
			if (playerInput && Sim.GameState == BasicStates.InGame && Sim.PlayerSimTeam.TeamController.ActivePlayer != null)
				playerTeamInput.Step(dt);

			foreach (SimPlayer p in Sim.AllPlayers)
			{
				PlayerAnimAction action = p.AnimAction;
				float elapsed;
				if (action.action == PlayerAnimationActions.None)
					clipTimes.Remove(p);
				else if (!clipTimes.TryGetValue(p, out elapsed))
				{
					if (!InGameState(InGameStates.Goal))
					{
						clipTimes[p] = 0;
						// A pass faces passTarget; otherwise the tackle target's base position if
						// there is one, else kickTarget.
						LookAt(p, action.action == PlayerAnimationActions.Pass ? action.passTarget
							: action.tackleTarget != null ? action.tackleTarget.BasePosition : action.kickTarget);
					}
				}
				else
				{
					clipTimes[p] = elapsed + dt;
					// Fires on the single frame that crosses EventTime: with dt 0.1, elapsed 0.3
					// becomes 0.4 and fires once.
					if (elapsed < EventTime && elapsed + dt >= EventTime)
						AnimEvent(p, action.action);
					if (elapsed + dt >= ClipLength)
					{
						// Ending the clip clears the action, so a new one can start.
						p.SetAnimActionToNone();
						clipTimes.Remove(p);
					}
				}
			}

			SimPlayer owner = Sim.Ball.Owner;
			if (owner != null && Sim.GameState == BasicStates.InGame)
				Sim.Ball.UpdateAsleepPosition(owner.BasePosition + Vector.FromYawAngle(owner.FaceDirection) * 0.6f + new Vector(0, Sim.Config.ball.Radius, 0));

			stateTime += dt;
			if (Sim.GameState != lastState || Sim.InGameState != lastInGameState)
			{
				lastState = Sim.GameState;
				lastInGameState = Sim.InGameState;
				stateTime = 0;
				// Counted once on entering the Goal state.
				if (InGameState(InGameStates.Goal))
					GoalsSeen++;
				if (InGameState(InGameStates.Goal) || InGameState(InGameStates.HalfTime))
					foreach (SimPlayer p in Sim.AllPlayers)
						p.BotController.ReturnToAutoMovement();
			}
			if (InGameState(InGameStates.Goal) && stateTime >= CelebrationLength)
				Sim.EndGoalState();
			// HalfTime is in milliseconds, so it is divided by 1000 to compare with seconds.
			if (InGameState(InGameStates.HalfTime) && stateTime >= Sim.Config.matchSim.HalfTime / 1000f)
				Sim.StartCountdown();
		}

		public bool RunUntil(Func<bool> condition, int maxFrames)
		{
			// The condition is tested before each frame, and the final test is returned, so a
			// condition already met runs no frame.
			for (int i = 0; i < maxFrames && !condition(); i++)
				Frame();
			return condition();
		}

		public void Run(int frames)
		{
			RunUntil(() => false, frames);
		}

		/// <summary>Puts a player somewhere, standing still, as the kick-off placement does.</summary>
		public static void Place(SimPlayer player, float x, float z)
		{
			player.MoveToKickOffPosition(new Vector(x, 0, z));
		}

		static void LookAt(SimPlayer p, Vector point)
		{
			Vector2D direction = (point - p.BasePosition).ToVector2D();
			// A direction of near-zero length leaves the facing unchanged.
			if (direction.SizeSq > 0.00001f)
				p.FaceDirection = direction.ToYawAngle();
		}

		static void AnimEvent(SimPlayer p, PlayerAnimationActions action)
		{
			// Actions other than these fire nothing.
			switch (action)
			{
				case PlayerAnimationActions.Pass: p.DoPass(); break;
				case PlayerAnimationActions.Kick:
				case PlayerAnimationActions.GoldenGoal: p.DoKick(); break;
				case PlayerAnimationActions.TackleWin:
				case PlayerAnimationActions.TackleDraw: p.DoTackle(); break;
			}
		}
	}

	public class MatchSimulationTests
	{
		[Fact]
		public void TwoAITeamsPlayAWholeMatchToItsEnd()
		{
			var match = new HeadlessMatch();
			MatchSimulator sim = match.Sim;

			Assert.True(match.RunUntil(() => sim.GameState == BasicStates.End, 30 * 300));

			Assert.Equal(MatchHalf.Second, sim.CurrentHalf);
			// With seed 1, both sides score in this run.
			Assert.True(sim.PlayerSimTeam.Score > 0 && sim.RivalSimTeam.Score > 0);
			// Each goal entered the Goal state exactly once.
			Assert.Equal(match.GoalsSeen, sim.PlayerSimTeam.Score + sim.RivalSimTeam.Score);
		}

		[Fact]
		public void ABallInAGoalScoresOnceForTheTeamAttackingIt()
		{
			HeadlessMatch match = HeadlessMatch.Kickoff();
			MatchSimulator sim = match.Sim;
			SimPlayer striker = sim.PlayerSimTeam.Members[0];

			Shoot(match, striker, 9, sim.Config.field.RightGoalPos);
			Assert.True(match.RunUntil(() => match.InGameState(InGameStates.Goal), 60));
			// 60 more frames in Goal state must not count the goal twice.
			match.Run(60);
			Assert.Equal(1, sim.PlayerSimTeam.Score);
			Assert.Same(sim.PlayerSimTeam, sim.LastGoalScorer);

			Assert.True(match.RunUntil(() => match.InGameState(InGameStates.Match), 300));
			// The same striker, shooting at the left goal, scores for the rival team: the goal is
			// credited to the side attacking it, not to the kicker.
			Shoot(match, striker, -9, sim.Config.field.LeftGoalPos);
			Assert.True(match.RunUntil(() => match.InGameState(InGameStates.Goal), 60));
			Assert.Equal(1, sim.RivalSimTeam.Score);
			Assert.Same(sim.RivalSimTeam, sim.LastGoalScorer);

			// Both goals' posts stand the same distance in front of their goal lines.
			Func<SimGoal, float> postZ = goal => Game.Get<MelviNia.Physics.CylinderCollider>(goal, "postLeft").Position.z;
			Assert.Equal(-postZ(sim.Field.LeftGoal), postZ(sim.Field.RightGoal), 3);
		}

		static void Shoot(HeadlessMatch match, SimPlayer striker, float z, Vector goal)
		{
			HeadlessMatch.Place(striker, 0, z);
			match.Sim.Ball.Owner = striker;
			// Frame's clip fires DoKick when this action reaches EventTime.
			striker.AnimAction = new PlayerAnimAction { action = PlayerAnimationActions.Kick, kickTarget = goal };
		}

		[Fact]
		public void DuelsGoMostlyToTheStrongerSideAndAlwaysAgainstATacklerNearItsOwnGoal()
		{
			// Level 30 against level 0, so the tackler is the stronger side.
			HeadlessMatch match = HeadlessMatch.Kickoff(playerLevel: 30, rivalLevel: 0);
			MatchSimulator sim = match.Sim;
			SimPlayer tackler = sim.PlayerSimTeam.Members[0], dribbler = sim.RivalSimTeam.Members[0];
			var dribbles = new Dictionary<PlayerAnimationActions, PlayerAnimationActions>
			{
				{ PlayerAnimationActions.TackleWin, PlayerAnimationActions.DribbleLose },
				{ PlayerAnimationActions.TackleLose, PlayerAnimationActions.DribbleWin },
				{ PlayerAnimationActions.TackleDraw, PlayerAnimationActions.DribbleDraw },
			};

			int wins = 0;
			for (int i = 0; i < 40; i++)
			{
				PlayerAnimationActions outcome = Tackle(sim, tackler, dribbler, 0);
				Assert.Equal(dribbles[outcome], dribbler.AnimAction.action);
				// Waits for the tackler's clip to end; wins and draws fire DoTackle along the way.
				match.RunUntil(() => tackler.AnimAction.action == PlayerAnimationActions.None, 30);
				if (outcome == PlayerAnimationActions.TackleWin)
				{
					wins++;
					Assert.Same(tackler, sim.Ball.Owner);
				}
			}
			// At least 24 of the 40 duels go to the stronger tackler.
			Assert.InRange(wins, 24, 40);

			// At z -11 the tackle is lost despite the level gap.
			Assert.Equal(PlayerAnimationActions.TackleLose, Tackle(sim, tackler, dribbler, -11));
		}

		static PlayerAnimationActions Tackle(MatchSimulator sim, SimPlayer tackler, SimPlayer dribbler, float z)
		{
			tackler.SetAnimActionToNone();
			dribbler.SetAnimActionToNone();
			// The dribbler stands at (0, z) and the tackler 1.5 units beside him along x.
			HeadlessMatch.Place(dribbler, 0, z);
			HeadlessMatch.Place(tackler, -1.5f, z);
			sim.Ball.Owner = dribbler;
			tackler.AnimAction = new PlayerAnimAction { action = PlayerAnimationActions.UndefinedTackle, tackleTarget = dribbler };
			// Read back at once: UndefinedTackle has been replaced by a resolved outcome by the
			// time this returns.
			return tackler.AnimAction.action;
		}

		[Fact]
		public void ACarriedBallBreaksABoxForAPowerUpFiredAfterItsWarmUp()
		{
			HeadlessMatch match = HeadlessMatch.Kickoff();
			MatchSimulator sim = match.Sim;
			SimTeam team = sim.PlayerSimTeam;
			PowerUpBoxTrigger box = sim.PowerUpBoxTriggers[0];
			// 30 * 25 frames for the box to become available.
			Assert.True(match.RunUntil(() => box.IsAvailable, 30 * 25));

			SimPlayer carrier = team.Members[0];
			// The carrier starts 4 units short of the box along x, with bots on so he walks there.
			HeadlessMatch.Place(carrier, box.Position.x - 4, box.Position.z);
			sim.Ball.Owner = carrier;
			team.AreBotsActive = true;
			carrier.BotController.GoTowardPoint(new Vector(box.Position.x, 0, box.Position.z));
			Assert.True(match.RunUntil(() => team.SelectedPowerUp != null, 60));
			Assert.False(box.IsAvailable);
			// Firing fails during the warm-up after breaking the box.
			Assert.False(team.TryExecutePowerUp());
			// The warm-up is counted as 30 frames per second, plus one frame.
			match.Run((int)(sim.Config.specialMoves.warmUpTimeAfterBreakingBox * 30) + 1);
			Assert.True(team.TryExecutePowerUp());
			Assert.Null(team.SelectedPowerUp);
			Assert.Equal(1, team.ExecutedPowerUpCount);
		}

		[Fact]
		public void BoughtBoostsDoubleTheTeamAndTakeOutARival()
		{
			HeadlessMatch match = HeadlessMatch.Kickoff(12, 12, BoostType.DoubleShooting, BoostType.RemoveOpponent);
			MatchSimulator sim = match.Sim;

			// DoubleShooting doubles shooting from 12 to 24, leaves passing at 12, and
			// OriginalSkills keeps 12.
			Assert.Equal(24, sim.PlayerSimTeam.Skills.shooting);
			Assert.Equal(12, sim.PlayerSimTeam.Skills.passing);
			Assert.Equal(12, sim.PlayerSimTeam.OriginalSkills.shooting);
			// One frame lets RemoveOpponent take a rival out, from 4 to 3.
			match.Frame();
			Assert.Equal(3, sim.RivalSimTeam.Members.Count);
			Assert.Equal(4, sim.PlayerSimTeam.Members.Count);
		}

		[Fact]
		public void TheFirstHalfEndsInAHalfTimeThatOnlyTheBoardEnds()
		{
			HeadlessMatch match = HeadlessMatch.Kickoff();
			MatchSimulator sim = match.Sim;
			sim.Ball.Owner = sim.RivalSimTeam.Members[0];
			// 100 ms left, with a rival holding the ball.
			sim.TimeLeft = 100;

			match.Run(5);
			Assert.True(match.InGameState(InGameStates.HalfTime));
			// CurrentHalf has already moved to Second during the half-time, and the ball is
			// released.
			Assert.Equal(MatchHalf.Second, sim.CurrentHalf);
			Assert.Null(sim.Ball.Owner);

			// Stepping the simulator directly skips Frame's board, so 300 steps never end
			// half-time.
			for (int i = 0; i < 30 * 10; i++)
				sim.Step(FrameLoop.FixedStep);
			Assert.True(match.InGameState(InGameStates.HalfTime));
			Assert.True(match.RunUntil(() => match.InGameState(InGameStates.Match), 30 * 10));
			// The clock is reset to within 100 ms of the full match time.
			Assert.InRange(sim.TimeLeft, sim.GetMatchTime() - 100, sim.GetMatchTime());

			sim.TimeLeft = 100;
			match.Run(5);
			// Ending the second half goes to End, not to another half-time.
			Assert.Equal(BasicStates.End, sim.GameState);
		}
	}
}
