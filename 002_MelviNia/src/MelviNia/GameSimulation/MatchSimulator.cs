/*
 * Runs a two-team match on top of GameSimulator, keeping one millisecond countdown that the
 * preparation, match and half-time phases each reload and count down. ExecuteSimulation dispatches
 * on InGameState to the half-time, match or goal handler before calling the base step, and the
 * preparation, in-game and end overrides are hooks of the base class. On the server, setters turn
 * on bits in the shared networkFlags, the replication getters pack only the flagged fields into
 * byte-keyed Hashtables, and SyncWithServer unpacks them on clients under the same keys. A goal
 * moves play to the Goal state, and EndGoalState calls StartCountdown to go back through
 * preparation to kick-off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MelviNia.Config;
using MelviNia.Maths;
using MelviNia.Utils;

namespace MelviNia.GameSimulation
{
    [Serializable]
    public class MatchSimulator : GameSimulator
    {
        private SimTeam playerTeam;
        private SimTeam rivalTeam;
        /// <summary>
        /// Milliseconds left in the current phase; the same counter serves preparation, each half
        /// and half-time.
        /// </summary>
        private int timeleft;
        /// <summary>
        /// Length of a half in milliseconds, taken from config; preparation uses it with
        /// CurrentMatchTime to restore the time still left in the half.
        /// </summary>
        private int matchTime;
        private MatchHalf currentHalf;
        private MatchTypesEnum matchType;
        private bool timePaused;
        /// <summary>
        /// Set only by the two goal handlers and never cleared, so it keeps the last scorer across
        /// halves.
        /// </summary>
        private SimTeam lastGoalScorer;

        public MatchSimulator(bool isServer, bool isGameplaySimulator,
            ILogger logger, ConfigContainer configs, MatchTypesEnum matchType)
            : base(isServer, isGameplaySimulator, logger, configs)
        {
            this.CurrentMatchTime = 0;
            this.currentHalf = MatchHalf.First;
            this.timePaused = false;

            playerTeam = new SimTeam(this, TeamSides.PlayerTeam);
            rivalTeam = new SimTeam(this, TeamSides.RivalTeam);

            MatchType = matchType;
        }

        /// <summary>
        /// The setter turns on the TimeLeft bit only on the server, so the next DataToReplicate
        /// call includes the value; writing the field directly, as SyncWithServer does, sets no
        /// flag.
        /// </summary>
        public int TimeLeft
        {
            get
            {
                return timeleft;
            }
            set
            {
                if (IsServer)
                {
                    networkFlags.TurnOnFlag((ulong)MatchMaskBits.TimeLeft);
                }
                this.timeleft = value;
            }
        }

        public int CurrentMatchTime { get; set; }

        /// <summary>
        /// Write-only; it also reloads the countdown, so setting it mid-phase restarts the current
        /// timer.
        /// </summary>
        public int MatchTime
        {
            set
            {
                matchTime = value;
                this.TimeLeft = value;
            }
        }

        public MatchHalf CurrentHalf { get { return currentHalf; } }

        public MatchTypesEnum MatchType
        {
            get { return this.matchType; }
            private set
            {
                this.matchType = value;
            }
        }

        public SimTeam LastGoalScorer { get { return lastGoalScorer; } }

        /// <summary>
        /// Writing true sets the second half and a zero timer, so the next ExecuteMatchState tick
        /// in the Match state fires the finished event and ends the game; writing false does
        /// nothing.
        /// </summary>
        public bool DebugForceQuitMatch
        {
            set
            {
                if (value)
                {
                    currentHalf = MatchHalf.Second;
                    TimeLeft = 0;
                }
            }
        }

        public bool IsTimePaused { get { return timePaused; } set { timePaused = value; } }

        public bool IsMatchTimeAdvancing { get { return (GameState == BasicStates.InGame && InGameState == InGameStates.Match); } }

        /// <summary>
        /// These bits share networkFlags with TeamMaskBits and with any bits the base class uses,
        /// so a value added here must not collide with theirs.
        /// </summary>
        [Flags]
        protected enum MatchMaskBits : long
        {
            TimeLeft = 1 << 2,
            LastBit = 1 << 3
        }

        /// <summary>
        /// Outer key 2 holds the game-mode table, whose key 1 is timeleft; the table is added only
        /// when the flag was set, so an unchanged timer sends nothing.
        /// </summary>
        protected override Hashtable DataToReplicate
        {
            get
            {
                Hashtable data = base.DataToReplicate;

                Hashtable curGameModeData = new Hashtable();
                if (networkFlags.UseFlag((ulong)MatchMaskBits.TimeLeft))
                {
                    curGameModeData.Add((byte)1, this.timeleft);
                }

                if (curGameModeData.Count > 0)
                {
                    data.Add((byte)2, curGameModeData);
                }

                Hashtable curData = new Hashtable();



                if (curData.Count > 0)
                {
                    data.Add((byte)1, curData);
                }

                return data;
            }
        }

        public bool IsGameUsingSpecialCamera { get;set; }

        public SimTeam PlayerSimTeam { get { return playerTeam; } }

        public SimTeam RivalSimTeam { get { return rivalTeam; } }

        private InGameStates inGameState;

        public InGameStates InGameState
        {
            get { return inGameState; }
            set
            {
                this.Logger.Log(" Switching in game state to: " + value, SupressedLogConfigKey.GameStates);
                if (this.IsServer)
                {
                    this.networkFlags.TurnOnFlag((ulong)TeamMaskBits.InGameState);
                }
                this.inGameState = value;
            }
        }

        protected enum TeamMaskBits : long
        {
            InGameState = 1 << 1,
            LastBit = 1 << 2
        }

        /// <summary>
        /// Outer key 1 holds in-game state under key 3 and the team tables under keys 1 and 2;
        /// SyncWithServer reads the same keys, so the two must change together.
        /// </summary>
        protected override Hashtable SpecialDataToReplicate
        {
            get
            {
                Hashtable curData = new Hashtable();
                if (networkFlags.UseFlag((ulong)TeamMaskBits.InGameState))
                {
                    curData.Add((byte)3, inGameState);
                }

                // Each team table is added only when non-empty, so a team with no flagged changes
                // costs no entry.
                Hashtable playerData = playerTeam.DataToReplicate;
                if (playerData.Count > 0)
                {
                    curData.Add((byte)1, playerData);
                }
                Hashtable rivalData = rivalTeam.DataToReplicate;
                if (rivalData.Count > 0)
                {
                    curData.Add((byte)2, rivalData);
                }

                Hashtable resultData = base.SpecialDataToReplicate;
                if (curData.Count > 0)
                {
                    resultData.Add((byte)1, curData);
                }
                return resultData;
            }
        }

        /// <summary>
        /// Builds a new list on each call with the player team's members first, then the rival's;
        /// the order decides ties in ball ownership.
        /// </summary>
        public override List<SimPlayer> AllPlayers
        {
            get
            {
                var result = new List<SimPlayer>();
                if (PlayerSimTeam != null)
                {
                    result.AddRange(PlayerSimTeam.Members);
                }
                if (RivalSimTeam != null)
                {
                    result.AddRange(RivalSimTeam.Members);
                }
                return result;
            }
        }


        public bool CanPowerUpsBeExecutedNow { get { return (!IsGameUsingSpecialCamera && GameState == BasicStates.InGame && this.InGameState == InGameStates.Match); }  }

        /// <summary>
        /// Only the HalfTime, Match and Goal states have handlers here; any other in-game state
        /// runs only the base step, which is called after the handler in every case.
        /// </summary>
        protected override void ExecuteSimulation(float deltaTime)
        {
            if (this.GameState == BasicStates.InGame)
            {
                switch (InGameState)
                {
                    case InGameStates.HalfTime:
                        this.ExecuteHalfState(deltaTime);
                        break;
                    case InGameStates.Match:
                        this.ExecuteMatchState(deltaTime);
                        break;
                    case InGameStates.Goal:
                        this.ExecuteGoalState(deltaTime);
                        break;
                }
            }
            base.ExecuteSimulation(deltaTime);
        }

        /// <summary>
        /// deltaTime is in seconds and the timer in milliseconds, so a 0.016 s frame subtracts 16.
        /// </summary>
        protected override void ExecuteGamePreparationState(float deltaTime)
        {
            base.ExecuteGamePreparationState(deltaTime);
            if (IsGamePlaySimulator)
            {
                this.TimeLeft -= Convert.ToInt32(deltaTime * 1000);

                // When preparation ends the timer is reloaded with the time still left in the
                // half: after a goal at CurrentMatchTime 30000 with matchTime 90000, play resumes
                // with 60000 ms.
                if (this.timeleft <= 0)
                {
                    this.TimeLeft = matchTime - CurrentMatchTime;
                    this.InitializeMatch();
                }
            }

            if (IsGamePlaySimulator)
            {
                this.ball.Step(deltaTime);
            }

        }

        /// <summary>
        /// Writes fields, not properties, so a client neither turns on network flags nor logs the
        /// state change.
        /// </summary>
        protected override void SyncWithServer(Hashtable gameData)
        {
            base.SyncWithServer(gameData);

            if (gameData.ContainsKey((byte)2))
            {
                var curGameModeData = (Hashtable)gameData[(byte)2];
                if (curGameModeData.ContainsKey((byte)1))
                {
                    this.timeleft = (int)curGameModeData[(byte)1];
                }
            }

            if (gameData.ContainsKey((byte)1))
            {
                var curData = (Hashtable)gameData[(byte)1];
                if (curData.ContainsKey((byte)3))
                {
                    // The value is unboxed as a byte before the enum cast, so the replicated entry
                    // must arrive as a byte.
                    this.inGameState = (InGameStates)(byte)curData[(byte)3];
                }
                if (curData.ContainsKey((byte)1))
                {
                    this.playerTeam.SyncWithServer((Hashtable)curData[(byte)1]);
                }
                if (curData.ContainsKey((byte)2))
                {
                    this.rivalTeam.SyncWithServer((Hashtable)curData[(byte)2]);
                }
            }
        }


        #region BallHandling
        /// <summary>
        /// Resets both the half length and the countdown to the configured value, then repositions
        /// ball and players on the gameplay simulator and lets each team reload its own settings.
        /// </summary>
        public override void OnConfigValuesUpdated()
        {
            base.OnConfigValuesUpdated();
            this.matchTime = this.GetMatchTime();
            this.TimeLeft = this.GetMatchTime();
            if (IsGamePlaySimulator)
            {
                this.MoveEverythingToKickOffPositions();
            }
            if (playerTeam != null)
            {
                playerTeam.OnConfigValuesUpdated();
            }
            if (rivalTeam != null)
            {
                rivalTeam.OnConfigValuesUpdated();
            }
        }

        /// <summary>
        /// The configured length depends on the global build flag passed to the config.
        /// </summary>
        public int GetMatchTime()
        {
            bool isBuildForChinese = GlobalParams.Instance.IsBuildForChinese;
            return this.Config.matchSim.GetMatchTime(isBuildForChinese);
        }

        /// <summary>
        /// TimeLeft is loaded even when the game has ended; only the switch to preparation and the
        /// kick-off repositioning are skipped in that case. The preparation time is read as
        /// milliseconds by the preparation countdown.
        /// </summary>
        public void StartCountdown()
        {
            if (IsGamePlaySimulator)
            {
                this.TimeLeft = (int)this.Config.matchSim.PreparationTime;
                if (GameState != BasicStates.End)
                {
                    this.Logger.Log("Called Start countdown", SupressedLogConfigKey.GameStates);
                    this.GameState = BasicStates.GamePreparation;
                    this.MoveEverythingToKickOffPositions();
                }
            }
        }


        #endregion

        #region GameLogic
        /// <summary>
        /// Each tick marks the second half, frees the ball and counts the half-time timer down;
        /// this method does not change InGameState.
        /// </summary>
        private void ExecuteHalfState(float deltaTime)
        {
            if (IsGamePlaySimulator)
            {

                this.currentHalf = MatchHalf.Second;
                this.ball.Owner = null;
                this.ball.Step(deltaTime);

                this.TimeLeft -= Convert.ToInt32(deltaTime * 1000);
            }
        }

        /// <summary>
        /// transcurredTime advances even while time is paused; only the countdown and
        /// CurrentMatchTime stop.
        /// </summary>
        private void ExecuteMatchState(float deltaTime)
        {
            if (IsGamePlaySimulator)
            {
                this.transcurredTime += deltaTime;

                if (!timePaused)
                {
                    this.TimeLeft -= Convert.ToInt32(deltaTime * 1000);
                    this.CurrentMatchTime += Convert.ToInt32(deltaTime * 1000);
                }

                // The state switches to HalfTime and CurrentMatchTime resets before the half is
                // checked, so after the second half the game ends from the HalfTime state, and
                // after the first the next preparation restores the full half length.
                if (this.timeleft <= 0)
                {
                    this.InGameState = InGameStates.HalfTime;
                    this.TimeLeft = (int)this.Config.matchSim.MoveObjectsAfterHalfTimer;
                    this.CurrentMatchTime = 0;
                    if (this.currentHalf == MatchHalf.Second)
                    {
                        //Initialize game finished event.
                        this.FireGameFinishedEvent();
                        this.EndGame();
                    }
                    else
                    {
                        this.currentHalf = MatchHalf.Second;
                    }
                }
            }

        }

        /// <summary>
        /// Teams and ball step first, so the ownership check uses the ball position after this
        /// tick's movement.
        /// </summary>
        protected override void ExecuteInGameState(float deltaTime)
        {
            if (IsGamePlaySimulator)
            {
                PlayerSimTeam.Step(deltaTime);
                RivalSimTeam.Step(deltaTime);
                this.ball.Step(deltaTime);

                float minSqDistanceOfClosestPlayerToBall = float.MaxValue;
                SimPlayer closestPlayer = null;
                foreach (SimPlayer p in this.AllPlayers)
                {

                    p.Step(deltaTime);
                    //Only in-game logic
                    float playerSqDistTotheBall = (p.Position - ball.Position).Size2DSq;
                    // The strict comparison means that among players at equal distance the first
                    // one in AllPlayers wins, and the ball itself decides whether a player may
                    // grab it at that distance.
                    if((playerSqDistTotheBall < minSqDistanceOfClosestPlayerToBall) && this.ball.CanBeGrabbedByPlayer(p, playerSqDistTotheBall)){
                        minSqDistanceOfClosestPlayerToBall = playerSqDistTotheBall;
                        closestPlayer = p;
                    }
                }
                // When no player can grab the ball, the current owner is kept.
                if(closestPlayer != null){
                    ball.Owner = closestPlayer;
                }

                foreach (PowerUpBoxTrigger ptb in powerUpBoxTriggers)
                {
                    ptb.Step(deltaTime);
                }

                foreach (PowerUp pu in powerUps)
                {
                    pu.Step(deltaTime);
                }
            }
        }

        /// <summary>
        /// After the game ends, ball and players keep stepping so their motion settles, but
        /// ownership and power-ups are no longer updated.
        /// </summary>
        protected override void ExecuteEndState(float deltaTime)
        {
            base.ExecuteEndState(deltaTime);
            if (IsGamePlaySimulator)
            {
                this.ball.Step(deltaTime);
                foreach (SimPlayer p in this.AllPlayers)
                {
                    p.Step(deltaTime);
                }
            }
        }

        #endregion

        #region Events

        public void OnGoalScoredOnClient(TeamSides scorer)
        {
        }

        /// <summary>
        /// StartGame runs before the state becomes Match, so the timer loaded by preparation is
        /// counted down from the next tick.
        /// </summary>
        private void InitializeMatch()
        {
            if (IsGamePlaySimulator)
            {
                this.StartGame();
                this.InGameState = InGameStates.Match;
            }
        }

        /// <summary>
        /// Zeroing each player's move direction on every tick holds all players still for as long
        /// as the Goal state lasts.
        /// </summary>
        private void ExecuteGoalState(float deltaTime)
        {
            if (IsGamePlaySimulator)
            {
                foreach (SimPlayer p in this.AllPlayers)
                {
                    p.MoveDirection = new Vector();
                }
            }
        }

        /// <summary>
        /// Does nothing outside the Goal state, so repeated calls cannot restart the countdown
        /// twice.
        /// </summary>
        public void EndGoalState()
        {
            if (IsGamePlaySimulator)
            {
                if (this.inGameState == InGameStates.Goal)
                {
                    // The ball is placed at the origin before StartCountdown, which then moves it
                    // to its kick-off position if the game has not ended.
                    this.ball.Position = new Vector(0, 0, 0);
                    this.StartCountdown(); //Next: prepare game!
                }
            }
        }

        public void MoveEverythingToKickOffPositions()
        {
            if (IsGamePlaySimulator)
            {
                ball.MoveToKickOffPosition();

                if (PlayerSimTeam != null)
                {
                    PlayerSimTeam.MovePlayersToKickOffPosition();
                }
                if (RivalSimTeam != null)
                {
                    RivalSimTeam.MovePlayersToKickOffPosition();
                }
            }
        }


        /// <summary>
        /// A goal counts only in the Match state, so a second trigger during the Goal state or
        /// half-time is ignored.
        /// </summary>
        public void OnPlayerTeamScoresGoal()
        {
            if (IsGamePlaySimulator)
            {
                if (this.inGameState == InGameStates.Match)
                {
                    Logger.Log("OnPlayerTeamScoresGoal", SupressedLogConfigKey.NetworkAdvanced);
                    this.lastGoalScorer = this.PlayerSimTeam;
                    this.playerTeam.OnGoalScored();
                    this.InGameState = InGameStates.Goal;
                }
            }
        }

        /// <summary>
        /// Mirrors OnPlayerTeamScoresGoal for the rival team, with the same Match-state guard and
        /// the same switch to the Goal state.
        /// </summary>
        public void OnRivalTeamScoresGoal()
        {
            if (IsGamePlaySimulator)
            {
                if (this.inGameState == InGameStates.Match)
                {
                    Logger.Log("OnRivalTeamScoresGoal", SupressedLogConfigKey.NetworkAdvanced);
                    this.lastGoalScorer = this.RivalSimTeam;
                    this.rivalTeam.OnGoalScored();
                    this.InGameState = InGameStates.Goal;
                }
            }
        }

        #endregion


    }
}
