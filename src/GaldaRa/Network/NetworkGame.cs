/*
 * Keeps the state of the current multiplayer match and reacts to events from the network manager.
 * Awake creates a map from each remote player to their car's transform and subscribes handlers.
 * When a room is joined or a player connects, those handlers check the remote player's version and
 * refresh a friend's stored name; disconnects remove cars from the map. RemoteCarInstantiated
 * fills the map and then raises its own event. The class also edits the saved ignore list, turns
 * off offline-only scene objects, loads the racing scene additively and spawns the local car at a
 * spawn point or at a saved reconnection pose.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GaldaRa.Network
{
    using Minigames;

    /// <summary>
    /// Componente que contiene la información de la partida multijugador actual
    /// </summary>
    public class NetworkGame : MonoBehaviour
    {
        /// <summary>
        /// Scene that InitializeMiniGame loads on top of the current one when Racing is selected.
        /// </summary>
        public const string RACING_ADDITIVE_SCENE = "RacingMiniGame";

        /// <summary>
        /// Raised by RemoteCarInstantiated only after carsByPlayers is updated, so handlers can
        /// already look up the owner's car in the map.
        /// </summary>
        public delegate void RemoteCarInstantiatedCallback(GameObject car, NetworkPlayer owner);
        public event RemoteCarInstantiatedCallback OnRemoteCarInstantiated;

        /// <summary>
        /// Created in Awake, filled by RemoteCarInstantiated, trimmed on player disconnect and
        /// emptied on full disconnect; it holds one transform per player key.
        /// </summary>
        public Dictionary<NetworkPlayer, Transform> carsByPlayers;

        /// <summary>
        /// Mini-juego seleccionado para jugar
        /// </summary>
        public MiniGameLogic.MiniGameType miniGameSelected;

        /// <summary>
        /// Backing field for miniGameLogic; it can be written at any time but is only handed out
        /// while Racing is selected.
        /// </summary>
        private MiniGameLogic _miniGameLogic;

        //Datos de TODOS los jugadores
        public NetworkPlayer[] playerList
        {
            get
            {
                return Manager.Instance.networkManager.playerList;
            }
        }

        public int playerCount
        {
            get
            {
                return Manager.Instance.networkManager.playersCount;
            }
        }

        /// <summary>
        /// Reads depend on miniGameSelected: Racing returns the stored logic, None logs an error
        /// and returns null, and any other type returns null without logging.
        /// </summary>
        public MiniGameLogic miniGameLogic
        {
            get
            {
                switch (miniGameSelected)
                {
                    case MiniGameLogic.MiniGameType.None:
                        Debug.LogError("Se ha intentado acceder a un MiniGameLogic cuando no estamos"
                                        + " en un minijuego");
                        return null;
                    case MiniGameLogic.MiniGameType.Racing:
                        return _miniGameLogic;
                    default:
                        return null;
                }
            }
            set
            {
                _miniGameLogic = value;
            }
        }

        void Awake()
        {
            // The map is created here so it exists before any of the subscribed handlers below can
            // touch it.
            carsByPlayers = new Dictionary<NetworkPlayer, Transform>();

            // All four handlers stay on the network manager's events, so
            // Manager.Instance.networkManager must already exist when this component wakes.
            Manager.Instance.networkManager.OnAIMJoinedRoom += OnPlayerJoinRoom;
            Manager.Instance.networkManager.OnAIMPlayerConnected += OnPlayerConnect;
            Manager.Instance.networkManager.OnAIMPlayerDisconnected += OnPlayerDisconnect;
            Manager.Instance.networkManager.OnAIMDisconnect += OnDisconnect;
        }

        /// <summary>
        /// On entering a room, every player already in it except the local one gets a version
        /// check, and friends among them get their stored name refreshed.
        /// </summary>
        void OnPlayerJoinRoom()
        {
            foreach (NetworkPlayer player in Manager.Instance.networkManager.playerList)
            {
                if (player.isLocal)
                    continue;
                NetworkVersion.CheckPlayerVersionOf(player);
                if (Manager.Instance.networkFriends.IsFriend(player))
                {
                    UpdateNameFriend(player);
                }
            }
        }

        void OnPlayerConnect(NetworkPlayer newPlayer)
        {
            // Joins are only handled in Multiplayer game mode, while the disconnect handler below
            // posts its chat message in any mode.
            if (Manager.Instance.gameMode == Manager.GameMode.Multiplayer)
            {
                NetworkVersion.CheckPlayerVersionOf(newPlayer);
                Manager.Instance.guiGameLogic.pnChat.GetComponent<ChatPanel>()
                            .PlayerAddMessage(newPlayer);
                if (Manager.Instance.networkFriends.IsFriend(newPlayer))
                {
                    UpdateNameFriend(newPlayer);
                }
            }
        }

        void OnPlayerDisconnect(NetworkPlayer otherPlayer)
        {
            Manager.Instance.guiGameLogic.pnChat.GetComponent<ChatPanel>()
                        .PlayerLeftMessage(otherPlayer);
            // Removing a player with no car entry leaves the map unchanged.
            carsByPlayers.Remove(otherPlayer);
        }

        void OnDisconnect()
        {
            carsByPlayers.Clear();
        }

        public void RemoteCarInstantiated(GameObject car, NetworkPlayer player)
        {
            // A player whose car is instantiated again keeps a single entry, now pointing at the
            // new car's transform.
            if (carsByPlayers.ContainsKey(player))
            {
                carsByPlayers[player] = car.transform;
            }
            else
            {
                carsByPlayers.Add(player, car.transform);
            }
            Debug.Log("RemoteCarInstantiated " + player.ID + " " + carsByPlayers[player]);

            // The event field is null when nobody has subscribed, so it is only invoked after this
            // check.
            if (OnRemoteCarInstantiated != null)
            {
                OnRemoteCarInstantiated(car, player);
            }
        }

        /// <summary>
        /// Bloquea o desbloquea a otro jugador.
        /// </summary>
        /// <param name="player">El jugador a bloquear/desbloquear.</param>
        /// <param name="ignored">Booleano a false si quieres desbloquear y a
        /// true si quieres bloquearlo.</param>
        public void SetIgnorePlayer(NetworkPlayer player, bool ignored)
        {
            // The saved ignore list is one string in which each entry ends with "-", for example
            // "abc-def-".
            string UPID = player.UPID;

            //Get the ignore list.
            string ignorePlayers = SettingsManager.GetIgnorePlayers();
            if (ignored)
            {
                // A player with a real id is stored by id. A player with the default id is stored
                // by name, and nothing is stored if the name is the default as well. Example:
                // blocking "ef" with list "abc-def-" finds no "-ef-" in "-abc-def-", so the list
                // becomes "abc-def-ef-".
                if (UPID != SettingsManager.DEFAULT_UPID)
                {
                    // With a leading "-", Contains matches only a whole entry, so an id already
                    // listed is not added twice.
                    if (!("-" + ignorePlayers).Contains("-" + UPID + "-"))
                    {
                        ignorePlayers += UPID + "-";
                    }
                }
                else if (player.name != NetworkPlayer.DEFAULT_PLAYER_NAME && !("-" + ignorePlayers).Contains("-" + player.name + "-"))
                {
                    ignorePlayers += player.name + "-";
                }
            }
            else
            {
                // Unblocking removes both the id and the name form, because the entry may have
                // been stored either way; the "none" case removes "none-" harmlessly only if never
                // stored. A leading "-" makes each match a whole entry.
                ignorePlayers = ("-" + ignorePlayers).Replace("-" + UPID + "-", "-").Substring(1);
                // Example: unblocking "def" from "abc-def-" turns "-abc-def-" into "-abc-", and
                // Substring(1) leaves "abc-". An entry that is not listed leaves the string
                // unchanged.
                ignorePlayers = ("-" + ignorePlayers).Replace("-" + player.name + "-", "-").Substring(1);
            }

            //Save the ignore list.
            SettingsManager.SetIgnorePlayers(ignorePlayers);
        }

        /// <summary>
        /// Stores the player's current display name under their id in the friends data.
        /// </summary>
        void UpdateNameFriend(NetworkPlayer player)
        {
            Manager.Instance.networkFriends.UpdateNameFriend(player.UPID, player.name);
        }

        /// <summary>
        /// Activa los componentes adicionales necesarios para jugar online y 
        /// desactiva los que ya no son necesarios
        /// </summary>
        public void DisableOfflineElements()
        {
            // FindObjectOfType returns null when no such object is active. infoZone and
            // gamePersistentInfo are used without a check, so both must be in the scene, while the
            // collectables parent and the challenge manager are optional.
            InfoZone infoZone = FindObjectOfType<InfoZone>();
            GamePersistentInfo gamePersistentInfo = FindObjectOfType<GamePersistentInfo>();
            //Desactivar los componentes que ya no son necesarios
            infoZone.DisableWorkshops();
            gamePersistentInfo.EnableNetworkBounds();

            if (infoZone.collectablesZoneParent != null)
            {
                infoZone.collectablesZoneParent.SetActive(false);
            }
            gamePersistentInfo.collectablesAllZones.SetActive(false);

            ChallangeModeManager challengeManager = FindObjectOfType<ChallangeModeManager>();

            if (challengeManager != null)
            {
                challengeManager.gameObject.SetActive(false);
            }

            Manager.Instance.guiGameLogic.exclusiveFreeElements.SetActive(false);
        }

        public void InitializeMiniGame()
        {
            switch (miniGameSelected)
            {
                case MiniGameLogic.MiniGameType.None:
                    break;
                case MiniGameLogic.MiniGameType.Racing:
                    // Additive loading keeps the current scene and adds the racing scene's objects
                    // to it.
                    Application.LoadLevelAdditive(RACING_ADDITIVE_SCENE);
                    break;
                default:
                    break;
            }
        }

        public void InstantiatePlayerCar()
        {
            Vector3 carPosition;
            Quaternion carRotation;

            // A spawn is picked on every call, so a RandomSpawns object must exist even when the
            // reconnection pose is used instead.
            Transform spawn = FindObjectOfType<RandomSpawns>().GetSpawn();

            // After a lost connection the car returns to the saved pose. The saved data is then
            // replaced with the current room, the selected minigame and this object's own pose,
            // and the flag is cleared so the next call uses a spawn point.
            if (Manager.Instance.connection.connectionLost)
            {
                carPosition = Manager.Instance.connection.reconnectionData.position;
                carRotation = Manager.Instance.connection.reconnectionData.rotation;

                //Datos para la reconexión (la sala y la posición en la que te has caído)
                Manager.Instance.connection.reconnectionData = 
                    new Connection.ReconnectData(Manager.Instance.networkRooms.currentRoom.name, 
                    Manager.Instance.networkGame.miniGameSelected, this.transform.position, this.transform.rotation);
                //He vuelto a mi estado normal de juego
                Manager.Instance.connection.connectionLost = false;
            }
            else
            {
                carPosition = spawn.position;
                carRotation = spawn.rotation;
            }
                
            // The car prefab is created through the network manager at the chosen position and
            // rotation, with 0 and null as its last two arguments.
            Manager.Instance.networkManager.Instantiate("NetworkCarInstantiater", carPosition, carRotation, 0, null);
        }
    }
}
