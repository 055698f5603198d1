using UnityEngine;
using System.Collections.Generic;
using GaldaRa.SocialPlugin;

namespace GaldaRa.Network
{
    /// <summary>
    /// MonoBehaviour encargado de gestionar a los amigos del usuario del juego
    /// </summary>
    public class NetworkFriends : MonoBehaviour
    {        
        /// <summary>
        /// Lista de amigos
        /// </summary>
        public List<Friend> friends;

        public event OnRefreshFriendListDelegate OnRefreshFriendList;

        // Use this for initialization
        void Start()
        {
            if (Manager.Instance.networkManager)
                Manager.Instance.networkManager.OnAIMUpdateFriendsList += OnUpdateFriendsListCallback;
            LoadPlayerPrefsFriends();
        }

        /// <summary>
        /// Actualiza la lista de amigos a partir de los datos almacenados en la cola
        /// </summary>
        public void LoadPlayerPrefsFriends()
        {
            friends = new List<Friend>(SettingsManager.GetFriends());
        }
        
        /// <summary>
        /// Actualiza la cola a partir de la lista de amigos
        /// </summary>
        public void UpdatePlayerPrefs()
        {
            SettingsManager.SetFriends(friends.ToArray());
        }

        /// <summary>
        /// Añade un amigo y actualiza la cola
        /// </summary>
        /// <param name="upid">UPID del nuevo amigo</param>
        /// <param name="name">Nombre del nuevo amigo</param>
        /// <param name="isFBFriend">Indica si el nuevo amigo es un amigo de facebook</param>
        public void AddFriend(string upid, string name, bool isFBFriend)
        {
            // Duplicates are not checked; adding an existing upid stores it twice.
            friends.Add(new Friend(upid, name, isFBFriend));
            UpdatePlayerPrefs();
            // Reloading from saved settings rebuilds every Friend, so references held earlier no
            // longer point into the list and their online state is reset.
            LoadPlayerPrefsFriends();
        }

        public void AddFriend(FBFriend fbFriend)
        {
            // The Facebook id is stored as the upid, which lets ContainsFBFriend match by upid.
            AddFriend(fbFriend.id, fbFriend.firstName, true);
        }

        /// <summary>
        /// Elimina de la lista y de la cola la referencia al amigo indicado por el UPID del identidicador de usuario del juego que se le pasa
        /// </summary>
        /// <param name="upid">UPID del jugador que se quiere eliminar como amigo</param>
        public void RemoveFriend(string upid)
        {
            bool found = false;
            Friend removedFriend = null;
            foreach (Friend friend in friends)
            {
                if (friend.upid.Equals(upid))
                {
                    removedFriend = friend;
                    found = true;
                    break;
                }
            }
            if (found)
            {
                // Only the first entry with a matching upid is removed.
                friends.Remove(removedFriend);
                UpdatePlayerPrefs();
                LoadPlayerPrefsFriends();
            }
        }

        /// <summary>
        /// Comprueba si un jugador es amigo del jugador
        /// </summary>
        /// <param name="player">Identidicador online del jugador</param>
        /// <returns>TRUE si es amigo del jugador; FALSE en caso contrario</returns>
        public bool IsFriend(NetworkPlayer player)
        {
            foreach (Friend friend in friends)
            {
                if (friend.upid.Equals(player.UPID))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Actualiza el de un amigo asociado a su UPID si existe en la lista de amigos
        /// </summary>
        /// <param name="friendUpid">UPID del amigo</param>
        /// <param name="name">Nuevo nombre del amigo</param>
        public void UpdateNameFriend(string friendUpid, string name)
        {
            bool foundFriend = false;
            bool friendUpdated = false;
            foreach (Friend friend in friends)
            {
                if (friend.upid.Equals(friendUpid))
                {
                    foundFriend = true;
                    if (friend.lastKnownUsername != name)
                    {
                        Debug.Log("El jugador amigo " + friend.lastKnownUsername + " ha actualizado su nombre a " + name);
                        friend.lastKnownUsername = name;
                        friendUpdated = true;
                    }
                    break;
                }
            }
            if (!foundFriend)
                Debug.LogWarning("El jugador con nombre " + name + " y UPID " + friendUpid + " no está en la lista de amigos. ¿Seguro que es tu amigo?");
            else if (foundFriend)
            {
                if (friendUpdated)
                    UpdatePlayerPrefs();
            }
        }
        
        /// <summary>
        /// Retorna el objeto de un amigo dado su UPID si existe
        /// </summary>
        /// <param name="upid">UPID del amigo</param>
        /// <returns>Amigo asociado al UPID o null</returns>
        public Friend GetFriendByUPID(string upid)
        {
            foreach (Friend friend in friends)
            {
                if (friend.upid.Equals(upid))
                    return friend;
            }
            return null;
        }

        public bool ContainsFBFriend(FBFriend fbFriend)
        {
            foreach (Friend friend in friends)
            {
                if (friend.upid.Equals(fbFriend.id))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Método que refresca la información de los amigos online en el servidor
        /// </summary>
        public void RefreshOnlineFriends()
        {
            // With no friends, no request is sent and OnRefreshFriendList is not raised.
            if (friends.Count > 0)
            {
                string[] upids = new string[friends.Count];
                for (int i = 0; i < friends.Count; i++)
                    upids[i] = friends[i].upid;
                Manager.Instance.networkManager.FindFriends(upids);
            }
        }

        /// <summary>
        /// Callback del evento OnAIMUpdateFriendsList
        /// </summary>
        private void OnUpdateFriendsListCallback()
        {
            // Each server entry updates the first friend whose upid matches its Name; entries with
            // no match are ignored.
            foreach (FriendInfo friendInfo in Manager.Instance.networkManager.friends)
            {
                foreach (Friend friend in friends)
                {
                    if (friend.upid.Equals(friendInfo.Name))
                    {
                        friend.UpdateData(friendInfo);
                        break;
                    }
                }
            }

            // Subscribers are notified after all updates, once per callback.
            if (OnRefreshFriendList != null)
                OnRefreshFriendList();
        }
    }
}
