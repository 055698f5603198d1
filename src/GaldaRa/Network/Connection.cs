/*
 * Wraps the network manager for the game. It opens connections after filling in the local player's
 * properties, remembers whether and why a connection was lost, and on lobby join either starts
 * normal play or rejoins the saved room and minigame. Once connected it samples ping every half
 * second while outside a room and keeps a rolling average that other code reads as averagePing.
 * Lobby, connect, fail and disconnect events are attached in Start and drive these steps.
 */
using UnityEngine;
using System.Collections;
using GaldaRa.Network.Minigames;

namespace GaldaRa.Network
{
    public class Connection : MonoBehaviour
    {
        public int maxPlayersPerRoom = 6;
        public bool autoJoinInLobby = true;
        public bool autoJoinInRoom = false;
        public bool connected { get {
            return Manager.Instance.networkManager.connected;
        } }
        public bool connecting { get {
            return Manager.Instance.networkManager.connecting;
        } }
        /// <summary>
        /// Stays -1 until the first ping sample after a connect.
        /// </summary>
        public int averagePing = -1;
        public bool connectionLost = false;
        public bool lostInGame = false;
        public int pingSamples = 0;
        public DisconnectionCause connectionLostCause;
        public ReconnectData reconnectionData;

        /// <summary>
        /// Holds what is needed to return to a room after a lost connection: room name, minigame,
        /// and a position and rotation.
        /// </summary>
        [System.Serializable]
        public struct ReconnectData
        {
            public string roomName;
            public Vector3 position;
            public Quaternion rotation;

            public MiniGameLogic.MiniGameType miniGameType;
            public ReconnectData( string roomName, MiniGameLogic.MiniGameType minigameType, Vector3 p, Quaternion r )
            {
                this.roomName = roomName;
                this.miniGameType = minigameType;
                this.position = p;
                this.rotation = r;
            }
        }

        // Use this for initialization
        void Start()
        {
            if ( Manager.Instance.networkManager )
            {

                Manager.Instance.networkManager.OnAIMJoinedLobby += OnJoinedLobbyCallback;
                Manager.Instance.networkManager.OnAIMConnect += OnConnectCallback;
                Manager.Instance.networkManager.OnAIMConnectionFail += OnConnectionFailCallback;
                Manager.Instance.networkManager.OnAIMDisconnect += OnDisconnectCallback;
            }
        }

        void OnJoinedLobbyCallback()
        {
            // Only acts when the last Connect asked for room auto-join; connectionLost then
            // chooses between normal matchmaking and rejoining the room stored in
            // reconnectionData.
            if ( autoJoinInRoom )
            {
                if ( !connectionLost )
                {
                    Manager.Instance.networkRooms.Play();
                }
                else
                {
                    Manager.Instance.networkGame.miniGameSelected = reconnectionData.miniGameType;
                    Manager.Instance.networkRooms.JoinRoom( reconnectionData.roomName );
                }
            }
        }

        void OnConnectionFailCallback( DisconnectionCause cause )
        {
            Debug.Log("Fallo de conexion. Causa: " + cause.ToString());
            connectionLost = true;
            // lostInGame records whether the player was in multiplayer mode when the failure
            // happened, and the menu scene is then loaded.
            lostInGame = Manager.Instance.gameMode == Manager.GameMode.Multiplayer;    connectionLostCause = cause;
            Application.LoadLevel(Manager.SCENE_MENU);
        }
        void OnConnectCallback()
        {
            Manager.Instance.networkManager.offline = false;
            // Ping averaging starts on every successful connect.
            StartToCalculateAveragePing();
        }
        void OnDisconnectCallback()
        {
            if(Manager.Instance.gameMode == Manager.GameMode.Multiplayer)
            {
                Application.LoadLevel(Manager.SCENE_MENU);
            }
            Manager.Instance.networkManager.offline = true;
        }

        public void Connect( bool autoJoinInLobby = true, bool autoJoinRoom = true, bool forceConnection = false )
        {
            // When already connected, the call does nothing unless forceConnection is set, in
            // which case the current session is closed first.
            if ( Manager.Instance.networkManager.connected )
            {
                if ( forceConnection )
                {
                    Disconnect( DisconnectionCause.DisconnectByServerLogic );
                }
                else
                {
                    return;
                }
            }
            // Set before connecting so that OnJoinedLobbyCallback sees this connection's value.
            this.autoJoinInRoom = autoJoinRoom;
            InitializePlayerProperties();
            Manager.Instance.networkManager.Connect( autoJoinInLobby );
        }

        public void Reconnect()
        {
            // Reconnecting auto-joins both lobby and room, so the lobby callback rejoins the saved
            // room when connectionLost is set.
            Connect( true, true, false );
        }

        public void Disconnect(DisconnectionCause cause = DisconnectionCause.DisconnectByServerLogic)
        {
            if ( connected )
            {
                // Client and server-logic disconnects are deliberate and are not recorded as a
                // lost connection; any other cause sets the loss flags.
                if ( cause != DisconnectionCause.DisconnectByClient && cause != DisconnectionCause.DisconnectByServerLogic )
                {
                    connectionLost = true;
                    lostInGame = Manager.Instance.networkManager.inRoom;
                    connectionLostCause = cause;
                }
                Manager.Instance.networkManager.Disconnect();
            }
        }

        void InitializePlayerProperties()
        {
            // Needs guiMenuLogic.currentCar to carry an InfoCar component; that car's saved
            // colour, or its default, is sent with the player.
            var playerCar = Manager.Instance.guiMenuLogic.currentCar.GetComponent<InfoCar>();
            Color chosenColor = SettingsManager.GetCarColor( playerCar.id, playerCar.defaultColor );

            var player = Manager.Instance.networkManager.player;
            player.SetColor( chosenColor );
            player.SetVersion( SettingsManager.GetMultiplayerVersion() );
            player.SetDateVersion(SettingsManager.GetMultiplayerDateVersion());
            player.SetIsObsolete(SettingsManager.GetIsObsolete());
            player.isSpectator = false;
            player.isReady = false;
            player.name = SettingsManager.GetPlayername();
            player.UPID = SettingsManager.GetUPID();
        }

        public void StartToCalculateAveragePing()
        {
            // Started by name so that StopToCalculateAveragePing can stop it by the same name.
            StartCoroutine( "CalculateAveragePing" );
        }

        public void StopToCalculateAveragePing()
        {
            StopCoroutine( "CalculateAveragePing" );
        }

        IEnumerator CalculateAveragePing()
        {
            int[] samples = new int[50];
            averagePing = -1;
            pingSamples = 0;
            // Samples until the connection drops or a room is joined.
            while ( Manager.Instance.connection.connected && !Manager.Instance.networkManager.inRoom )
            {
                int ping = Manager.Instance.networkManager.ping;
                pingSamples++;
                // The first 49 samples fill the array in place. From the 50th on, the oldest is
                // dropped by shifting and the newest goes at the end, keeping a window of 50.
                if ( pingSamples >= 50 )
                {
                    // Shift 1 position to left
                    for ( int i = 1; i < samples.Length; i++ )
                    {
                        samples[i - 1] = samples[i];
                    }
                    samples[samples.Length - 1] = ping;
                }
                else
                {
                    samples[pingSamples] = ping;
                }
                int sum = 0;
                for ( int i = 0; i < samples.Length; i++ )
                {
                    sum += samples[i];
                }
                // The sum covers the whole array, where unfilled slots are zero, and is divided by
                // the number of samples taken so far, capped at 50. Example: pings of 100 then 120
                // give 220 / 2 = 110.
                averagePing = sum / Mathf.Min( pingSamples, 50 );
                yield return new WaitForSeconds( 0.5f );
            }
        }
    }
}
