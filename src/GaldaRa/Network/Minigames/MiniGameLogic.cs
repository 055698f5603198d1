/*
 * Base class for networked minigames. Awake subscribes to player connect, player disconnect and
 * remote car creation events, registers this object as networkGame.miniGameLogic and sizes
 * playerCars to the room's player limit. Subclasses override the empty virtual hooks for reset,
 * car preparation, start, finish and player or car events. OnDestroy unsubscribes the same three
 * handlers.
 */
using UnityEngine;

namespace GaldaRa.Network.Minigames
{
    public class MiniGameLogic : NetworkBehaviour
    {
      #region Enums
        public enum MiniGameType
        {
            None = 0,
            Racing,
          
        }
        #endregion

        #region Constants
        public const string guiParentName = "pnMiniGames";
        #endregion

        #region Public variables
        public Transform[] playerCars;
        public Transform[] spawnPoints;
        public short timeBetweenGames = 50;
        public MiniGameType miniGameType = MiniGameType.None;
        public bool endless = false;
        public bool hasWinner = false;
        public bool finished = false;

        #endregion


        #region Getters
        /// <summary>
        /// Read live from networkGame on every access, never cached.
        /// </summary>
        public int playersCount
        {
            get
            {
                return Manager.Instance.networkGame.playerCount;
            }
        }
        #endregion

        #region Functions

        protected override void Awake()
        {
            // Runs the NetworkBehaviour setup before the event subscriptions.
            base.Awake();
            Manager.Instance.networkManager.OnAIMPlayerConnected += OnNewPlayerJoin;
            Manager.Instance.networkManager.OnAIMPlayerDisconnected += OnPlayerLeft;
            Manager.Instance.networkGame.OnRemoteCarInstantiated += OnNewCarInstantiated;
            Manager.Instance.networkGame.miniGameLogic = this;

            // Reallocates when the array is null or its length differs from the room limit. For
            // example, 4 cars set in the inspector with a limit of 8 are replaced by 8 null
            // entries.
            if (playerCars == null || playerCars.Length != Manager.Instance.connection.maxPlayersPerRoom)
            {
                playerCars = new Transform[Manager.Instance.connection.maxPlayersPerRoom];
            }
        }

        protected virtual void ResetGame() { }

        protected virtual void PrepareCarsToStart() { }

        protected virtual void StartGame() { }

        protected virtual void Finish() { }

        protected virtual void OnNewPlayerJoin(NetworkPlayer player) { }

        protected virtual void OnNewCarInstantiated(GameObject car, NetworkPlayer owner) { }

        protected virtual void OnPlayerLeft(NetworkPlayer player) { }

        /// <summary>
        /// Overrides must call base, or the three handlers stay subscribed after this object is
        /// destroyed.
        /// </summary>
        protected virtual void OnDestroy()
        {
            // Skips unsubscribing when Manager.Instance is already gone.
            if(Manager.Instance)
            {
                Manager.Instance.networkManager.OnAIMPlayerConnected -= OnNewPlayerJoin;
                Manager.Instance.networkManager.OnAIMPlayerDisconnected -= OnPlayerLeft;
                Manager.Instance.networkGame.OnRemoteCarInstantiated -= OnNewCarInstantiated;
            }
        }

        #endregion
    }
}
