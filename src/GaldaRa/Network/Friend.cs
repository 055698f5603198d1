using UnityEngine;
using System.Collections;
using GaldaRa.Network.Minigames;

namespace GaldaRa.Network
{
    /// <summary>
    /// Clase que albergará una referencia al amigo del usuario
    /// </summary>
    public class Friend
    {
        /// <summary>
        /// Nombre del amigo
        /// </summary>
        public string lastKnownUsername;

        /// <summary>
        /// UPID de juego del amigo
        /// </summary>
        public string upid;

        /// <summary>
        /// Indica si el amigo está online
        /// </summary>
        public bool isOnline;

        /// <summary>
        /// Indica si el amigo del usuario está en alguna sala jugando
        /// </summary>
        public bool isInRoom;

        /// <summary>
        /// Nombre de la sala donde se encuentra el amigo
        /// </summary>
        public string roomName;

        /// <summary>
        /// Tipo de minigame en el que está una sala donde está el amigo
        /// </summary>
        public MiniGameLogic.MiniGameType minigameType;

        /// <summary>
        /// Propiedades extra de la sala (indica cuando una sala está llena u otros datos)
        /// </summary>
        public ExitGames.Client.Photon.Hashtable roomProperties;

        /// <summary>
        /// Indica si la sala está llena
        /// </summary>
        public bool isRoomFull;

        /// <summary>
        /// Indica si el amigo es un amigo de facebook
        /// </summary>
        public bool isFBFriend;

        /// <summary>
        /// x holds the current players and y the room capacity.
        /// </summary>
        public Vector2 playersInRoom;
        /// <summary>
        /// Constructor que establece el UPID del amigo y el último nombre conocido de éste
        /// </summary>
        /// <param name="upid"></param>
        /// <param name="lastKnownUsername"></param>
        public Friend(string upid, string lastKnownUsername, bool fbFriend)
        {
            this.upid = upid;
            this.lastKnownUsername = lastKnownUsername;
            this.isFBFriend = fbFriend;
            this.isOnline = false;
            this.isInRoom = false;
            this.roomName = null;
            this.minigameType = MiniGameLogic.MiniGameType.None;
            this.roomProperties = null;
            this.isRoomFull = false;
            // Reads the manager's connection, so the Manager singleton must exist before any
            // Friend is built.
            this.playersInRoom = new Vector2(0, Manager.Instance.connection.maxPlayersPerRoom);
        }

        /// <summary>
        /// Método que convierte la lista de la cola en una cadena de texto
        /// </summary>
        /// <param name="friends">Lista de amigos</param>
        /// <returns>Array de amigos de tipo string que se separan mediante el carácter '_' y los 3 campos de la clase mediante el carácter '-'</returns>
        public static string FriendsToString(Friend[] friends)
        {
            string rawData = string.Empty;
            for (int i = 0; i < friends.Length; i++)
            {
                // Saved as upid-name-flag joined by '_'. A '-' inside a name is read back whole; a
                // '_' inside a name or upid would break parsing on load.
                rawData += friends[i].upid + "-" + friends[i].lastKnownUsername + "-" + (friends[i].isFBFriend ? 1 : 0);
                if (i < friends.Length - 1)
                    rawData += "_";
            }
            return rawData;
        }

        /// <summary>
        /// Método que convierte una cadena de texto formateada en una lista de friends
        /// </summary>
        /// <param name="rawData">Datos guardados en formato "UPID-NAME-FB_UPID-NAME-FB_.."</param>
        /// <returns></returns>
        public static Friend[] StringToFriends(string rawData)
        {
            // "none", or the empty string that an emptied list saves, means no saved friends. Any
            // other string is split and needs at least three '-' fields per entry: the first is the
            // upid, the last the flag, and those between make the name.
            if (rawData == "none" || rawData.Length == 0)
                return new Friend[] { };
            string[] friends = rawData.Split('_');
            Friend[] friendsConverted = new Friend[friends.Length];
            for (int i = 0; i < friends.Length; i++)
            {
                string[] data = friends[i].Split('-');
                // Only "1" reads as a Facebook friend; anything else reads as false.
                friendsConverted[i] = new Friend(data[0], string.Join("-", data, 1, data.Length - 2), (data[data.Length - 1] == "1"));
            }
            return friendsConverted;
        }

        /// <summary>
        /// Actualiza los datos de sala de este amigo en función de los datos del estado online del amigo
        /// </summary>
        /// <param name="info">Información del amigo (es la que retorna el evento OnUpdatedFriendsList de PUN</param>
        public void UpdateData(FriendInfo info)
        {
            isOnline = info.IsOnline;
            isInRoom = info.IsInRoom;
            roomName = info.Room;
            // A null roomName, as when the friend is not in a room, is passed on to the room
            // lookups unchanged.
            RoomInfo infoRoom = Manager.Instance.networkRooms.GetRoom(roomName);
            playersInRoom = Manager.Instance.networkRooms.GetPlayersInRoom(roomName);
            if (infoRoom != null)
            {
                roomProperties = infoRoom.customProperties;
                // Racing rooms read capacity and fullness from the custom properties "gameMode"
                // and "customFull" and need both present with these types.
                minigameType = (MiniGameLogic.MiniGameType)(int)roomProperties[NetworkRooms.ROOMPROP_GAMEMODE];
                if (minigameType == MiniGameLogic.MiniGameType.Racing)
                {
                    // Racing rooms are capped at 4 players whatever the general limit is.
                    playersInRoom.y = RacingMiniGameLogic.MAX_REAL_PLAYER_COUNT;
                    byte customFull = (byte)roomProperties[NetworkRooms.ROOMPROP_CUSTOMFULL];
                    isRoomFull = customFull == 1;
                }
                else
                    isRoomFull = playersInRoom.x == playersInRoom.y;
            }
            else
                isRoomFull = playersInRoom.x == playersInRoom.y;
        }

        public override string ToString()
        {
            // Room fullness is shown for any online friend, even one not in a room.
            return lastKnownUsername + " " + upid + (isFBFriend? " FB" : string.Empty) + (isOnline? " ONLINE" : string.Empty) + (isInRoom? " PLAYING" : string.Empty) + (isOnline? (isRoomFull? " ROOM_FULL" : " ROOM_AVAILABLE") : string.Empty);
        }
    }
}
