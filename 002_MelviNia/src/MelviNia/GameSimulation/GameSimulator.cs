// GameSimulator class.
//

using System.Collections.Generic;

using MelviNia.Utils;
using MelviNia.Physics;
using MelviNia.Config;
using MelviNia.Maths;

using System.Collections;

namespace MelviNia.GameSimulation
{
    public abstract class GameSimulator
    {
        #region protected fields
        protected SimBall       ball;
        protected SimField      field;

        /// <summary>
        /// Dirty bits for replication: the GameState setter turns on the GameState bit, and
        /// GetGameData and GetSpecialData both test that same bit through UseFlag before they write
        /// the state.
        /// </summary>
        protected NetworkFlags networkFlags = new NetworkFlags();

        protected List<PowerUpBoxTrigger> powerUpBoxTriggers = new List<PowerUpBoxTrigger>();
        /// <summary>
        /// Holds one power-up object for each index created in the constructor, and GetPowerUp
        /// searches it. The public PowerUps setter can replace the whole list, and later lookups
        /// then use the new list.
        /// </summary>
        protected List<PowerUp> powerUps = new List<PowerUp>();

        #endregion

        #region private fields

        private BasicStates   gameState;

        private bool    isServer;
        private bool    isGamePlaySimulator;
        private ILogger logger;

        protected PhysicsSimulation physicsSimulation;
        protected float             transcurredTime;

        protected ConfigContainer        configContainer;
        protected Hashtable              configValuesTable;

        /// <summary>
        /// Starts at the int default of 0, and only AcquirePlayerId advances it.
        /// </summary>
        private int nextAvailablePlayerId;

        #endregion

        #region constructors
        public GameSimulator(bool isInServer, bool isGameplaySimulator, ILogger log, ConfigContainer configs)
        {
            isGamePlaySimulator = isGameplaySimulator;

            isServer        = isInServer;          
            logger          = log;

            configContainer = configs;

            // Cross assignment
            logger.Sim = this;

            // Physics exists for the gameplay simulator and for any non-server instance. A
            // non-gameplay server keeps physicsSimulation null, so OnConfigValuesUpdated and
            // ExecuteSimulation check for null before using it.
            if (IsGamePlaySimulator || !isServer)
            {
                physicsSimulation = new PhysicsSimulation(logger);
                logger.Log("Physics simulator created", SupressedLogConfigKey.Physics);
            }
            else
            {
                logger.Log("Physics simulator creation skipped", SupressedLogConfigKey.Physics);
            }

            // Create elements. 
            ball = new SimBall(this);

            field = new SimField(this);

            // The setter ignores this on a non-gameplay simulator, so gameState keeps the enum
            // default there until SyncGameData writes it.
            GameState = BasicStates.None;

            // Runs after ball and field exist because overrides may use them. Being virtual, a
            // derived override runs here before the derived constructor body has run.
            OnConfigValuesUpdated();

            CreatePowerUpObjects();

            // Box triggers come from the configured positions, so the config must be set before
            // construction; an empty position list leaves no boxes.
            CreatePowerUpSelectors();
        }

        #endregion

        #region public events

        public delegate void GameFinishedHandler();
        public event GameFinishedHandler GameFinished;

        #endregion

        #region properties

        public SimBall          Ball                { get { return ball; } }
        public SimField         Field               { get { return field; } }

        public BasicStates     GameState            
        { 
            get
            {
                return this.gameState;
            }
            
            set
            {
                // Only the gameplay simulator changes state through this setter. Other instances
                // get their state from SyncGameData, which writes the field directly.
                if(IsGamePlaySimulator)
                {
                    logger.Log(" Swtiching game state to: " + value.ToString(), SupressedLogConfigKey.GameStates);

                    // The bit is raised on every assignment, even when the value is unchanged, so
                    // the same state is sent again on the next replication.
                    networkFlags.TurnOnFlag((ulong)(MaskBits.GameState));
                    this.gameState = value;
                }
            }
        }

        public bool             IsServer            { get { return isServer; } }
        public bool             IsGamePlaySimulator { get { return isGamePlaySimulator; } }
        public ILogger          Logger              { get { return logger; } }

        public PhysicsSimulation PhysicsSimulator      { get { return physicsSimulation; } }
        public float            TranscurredTime     { get { return transcurredTime; } }

        public abstract List<SimPlayer> AllPlayers { get; }

        public ConfigContainer  Config              { get { return this.configContainer; } }
        public Hashtable         ConfigValuesTable   { get { return this.configValuesTable; } }

        /// <summary>
        /// Both tables default to empty, so the base class never adds a CustomValues entry.
        /// </summary>
        protected virtual Hashtable DataToReplicate     { get { return new Hashtable(); } }
        protected virtual Hashtable SpecialDataToReplicate { get { return new Hashtable(); } }

        public List<PowerUpBoxTrigger> PowerUpBoxTriggers { get { return powerUpBoxTriggers; } }
        public List<PowerUp> PowerUps
        {
            get { return powerUps; }
            set { powerUps = value; }
        }
        public bool ArePhysicsDisabled { get; set; }
        #endregion

        #region private methods

        private void CreatePowerUpObjects()
        {
            // Creates one object for each index 0 through 8, cast to PowerUpType.
            for (int i = 0; i < 9; i++)
            {
                powerUps.Add(PowerUpFactory.CreateObject((PowerUpType)i, this));
            }
        }

        private void CreatePowerUpSelectors()
        {
            foreach (Vector2D v in Config.gameSim.powerUpBoxPositions)
            {
                powerUpBoxTriggers.Add(new PowerUpBoxTrigger(this, v));
            }
        }

        #endregion

        #region public methods

        public int AcquirePlayerId()
        {
            // Post-increment returns the current value before bumping it, so calls give 0, then 1,
            // then 2.
            return nextAvailablePlayerId++;
        }

        public virtual void OnConfigValuesUpdated()
        {
            if (physicsSimulation != null)
            {
                // Only the vertical component comes from config; x and z gravity stay zero.
                physicsSimulation.Gravity = new Vector(0.0f, this.Config.gameSim.PhysicsSimulationGravity, 0.0f);
            }
        }

        public Hashtable GetGameData()
        {
            Hashtable data = new Hashtable();

            // Non-gameplay instances always get an empty table. Keys are Propkey values cast to
            // byte, and each entry appears only when it has something to send. For example, after
            // a state change with no custom or ball changes, the table holds only GameState with
            // the state as a byte.
            if (IsGamePlaySimulator)
            {
                if (networkFlags.UseFlag((ulong)(MaskBits.GameState)))
                {
                    data.Add((byte)(Propkey.GameState), (byte)(this.gameState));
                }

                Hashtable custom = DataToReplicate;
                if(custom.Count > 0)
                {
                    data.Add((byte)(Propkey.CustomValues), custom);
                }

                //Ball replicated info
                Hashtable ballInfo = ball.DataToReplicate;
                if (ballInfo.Count > 0)
                {
                    data.Add((byte)(Propkey.Ball), ballInfo);                
                }
            }

            return data;
        }

        /// <summary>
        /// Same layout as GetGameData, but it fills from the Special replication tables of the
        /// simulator and the ball.
        /// </summary>
        public Hashtable GetSpecialData()
        {
            Hashtable data = new Hashtable();

            if (IsGamePlaySimulator)
            {
                if (networkFlags.UseFlag((ulong)(MaskBits.GameState)))
                {
                    data.Add((byte)(Propkey.GameState), (byte)(this.gameState));
                }

                Hashtable custom = SpecialDataToReplicate;
                if (custom.Count > 0)
                {
                    data.Add((byte)(Propkey.CustomValues), custom);
                }

                //Ball replicated info
                Hashtable ballInfo = ball.SpecialDataToReplicate;
                if (ballInfo.Count > 0)
                {
                    data.Add((byte)(Propkey.Ball), ballInfo);
                }
            }

            return data;
        }

        public void LogHashtable(Hashtable table)
        {
            foreach(var key in table.Keys)
            {
                object val = table[key];
                // Nested tables are logged under a "Hashtable: key" header and then walked
                // recursively, so every level is printed.
                if(val is Hashtable)
                {
                    Logger.Log("Hashtable: " + key);
                    LogHashtable((Hashtable)val);
                }
                else
                {
                    Logger.Log(key + ": " + table[key]);
                }
            }
        }

        public void SyncGameData(Hashtable gameData)
        {
            // Only non-gameplay instances apply incoming data, which keeps the authoritative
            // simulator from being overwritten by replicated values.
            if (!IsGamePlaySimulator)
            {
                if (gameData.ContainsKey((byte)(Propkey.GameState)))
                {
                    // The stored object must be a boxed byte for this unboxing cast to work.
                    // GetGameData and GetSpecialData write the state as (byte), which satisfies
                    // this.
                    gameState = (BasicStates)(byte)gameData[(byte)Propkey.GameState];
                }

                if (gameData.ContainsKey((byte)(Propkey.CustomValues)))
                {
                    // Custom values go to the virtual SyncWithServer, which does nothing in the
                    // base class.
                    SyncWithServer((Hashtable)gameData[(byte)Propkey.CustomValues]);
                }

                if (gameData.ContainsKey((byte)(Propkey.Ball)))
                {
                    ball.SyncWithServer((Hashtable)gameData[(byte)Propkey.Ball]);
                }
            }
        }

        protected virtual void SyncWithServer(Hashtable gameData)
        {

        }

        public void Step(float deltaTime)
        {
            ExecuteSimulation(deltaTime);
        }

        /// <summary>
        /// When this method is called the game should start
        /// All the game play must be called from this point
        /// Declaring this method eliminates the issue of having
        /// null instances when they are requests to simulate the game
        /// </summary>
        public void StartGame()
        {
            logger.Log("Starting game..... ", SupressedLogConfigKey.NetworkAdvanced);
            // Only the gameplay simulator switches to InGame; other instances learn the state
            // through SyncGameData.
            if (IsGamePlaySimulator)
            {
                GameState = BasicStates.InGame;
            }
        }

        public void EndGame()
        {
            logger.Log("Ending game..... ", SupressedLogConfigKey.NetworkAdvanced);

            if (IsGamePlaySimulator)
            {
                GameState = BasicStates.End;
            }
        }

        protected virtual void ExecuteSimulation(float deltaTime)
        {
            // Physics advances first, so the state handler below runs against this frame's updated
            // positions. ArePhysicsDisabled pauses physics without stopping state handling.
            if (physicsSimulation != null && !ArePhysicsDisabled)
            {
                physicsSimulation.Update(deltaTime);
            }

            // None does nothing, and a state that matches no case also does nothing.
            switch (gameState)
            {
                case BasicStates.None:
                    break;
                case BasicStates.GamePreparation:
                    ExecuteGamePreparationState(deltaTime);
                    break;
                case BasicStates.InGame:
                    ExecuteInGameState(deltaTime);
                    break;
                case BasicStates.End:
                    ExecuteEndState(deltaTime);
                    break;
            }
        }

        protected virtual void ExecuteGamePreparationState(float deltaTime)
        {
        }

        protected virtual void ExecuteInGameState(float deltaTime)
        {

        }

        protected virtual void ExecuteEndState(float deltaTime)
        {
            // Fires the event on every step for as long as the state stays End, unless a subclass
            // overrides this method.
            if (IsGamePlaySimulator)
            {
                FireGameFinishedEvent();
            }
        }

        protected void FireGameFinishedEvent()
        {
            // The null check avoids a NullReferenceException when nothing has subscribed.
            if (GameFinished != null)
            {
                GameFinished();
            }
        }

        public SimPlayer GetSimPlayer(int playerId)
        {
            // Linear scan that returns the first player whose ID matches, or null if none does.
            foreach (SimPlayer player in AllPlayers)
            {
                if (player.ID == playerId)
                {
                    return player;
                }
            }
            
            return null;
        }

        public PowerUp GetPowerUp(PowerUpType type)
        {
            foreach (PowerUp powerUp in powerUps)
            {
                if (powerUp.Type == type)
                {
                    return powerUp;
                }
            }
            return null;
        }

        #region simulation flags

        /// <summary>
        /// Bit values used as dirty flags: GameState is 1 and LastBit is 2. Callers cast them to
        /// ulong before passing them to NetworkFlags.
        /// </summary>
        [System.FlagsAttribute]
        protected enum MaskBits: long
        {
            None            = 0,
            GameState       = 1 << 0
                ,LastBit    = 1 << 1,
        }
        #endregion

        #endregion

    }
}
