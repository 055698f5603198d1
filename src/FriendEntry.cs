/*
 * Fills one row of the friend list from a Friend record: name, Facebook marker, online or offline
 * state and, for friends in a room, the player count with a join button. Joining re-checks the
 * room's current player count before setting the target room and minigame and opening the
 * connecting panel. Removal asks for confirmation and calls RemoveFriend through a delegate bound
 * by method name.
 */
using UnityEngine;
using GaldaRa.Network;

public class FriendEntry : MonoBehaviour 
{

    public Color greenColor;
    public Color redColor;
    public Color greyColor;
    public UILabel name;
    public UILabel moreInfo;
    public UILabel onlineStatus;
    public UILabel offlineStatus;
    public UISprite isFBFriend;
    public UISprite isNotFBFriend;
    public UIButton btRemoveFriend;
    public UIButton btJoin;

    private Friend friend;

    // Use this for initialization
    void Start () 
    {
        // Anchors this row's sprite to the enclosing panel, so the row needs a UIPanel among its
        // parents.
        GetComponent<UISprite>().SetAnchor(GetComponentInParent<UIPanel>().transform);
	}

    public void SetFriend( Friend f )
    {
        // Every element is hidden and join is disabled first, so a row reused for another friend
        // carries no state from the previous one.
        NGUITools.SetActive(name.gameObject, false);
        NGUITools.SetActive(moreInfo.gameObject, false);
        NGUITools.SetActive(onlineStatus.gameObject, false);
        NGUITools.SetActive(offlineStatus.gameObject, false);
        NGUITools.SetActive(isFBFriend.gameObject, false);
        NGUITools.SetActive(isNotFBFriend.gameObject, false);
        NGUITools.SetActive(btRemoveFriend.gameObject, true);
        NGUITools.SetActive(btJoin.gameObject, true);
        btJoin.isEnabled = false;
        this.friend = f;
        name.text = friend.lastKnownUsername;
        NGUITools.SetActive(name.gameObject, true);
        NGUITools.SetActive(isFBFriend.gameObject, friend.isFBFriend);
        // Facebook friends cannot be removed here; the button stays visible but disabled.
        btRemoveFriend.isEnabled = !friend.isFBFriend;
        NGUITools.SetActive(isNotFBFriend.gameObject, !friend.isFBFriend);
        if (friend.isOnline)
        {
            NGUITools.SetActive(offlineStatus.gameObject, false);
            if (friend.isInRoom)
            {
                NGUITools.SetActive(moreInfo.gameObject, true);
                // playersInRoom holds the current count in x and the capacity in y, floored to
                // whole numbers for the text.
                moreInfo.text = string.Format(Localization.Get("room_multiplayer"), Mathf.FloorToInt(friend.playersInRoom.x), Mathf.FloorToInt(friend.playersInRoom.y));
                if (friend.isRoomFull)
                {
                    btJoin.isEnabled = false;
                    moreInfo.color = redColor;
                }
                else
                {
                    btJoin.isEnabled = true;
                    moreInfo.color = greenColor;
                }
            }
            else
            {
                NGUITools.SetActive(onlineStatus.gameObject, true);
            }

        }
        else
        {
            NGUITools.SetActive(offlineStatus.gameObject, true);
        }
    }

    public void OnClickJoin()
    {
        Vector2 playersInRoom = Manager.Instance.networkRooms.GetPlayersInRoom(friend.roomName);
        // Uses a fresh count instead of the one shown in the row. Example: 5 of 6 joins, while 6
        // of 6 shows the room-full notification.
        if ( playersInRoom.x < playersInRoom.y )
        {
            Manager.Instance.networkRooms.targetRoom = friend.roomName;
            Manager.Instance.networkGame.miniGameSelected = friend.minigameType;
            Manager.Instance.guiMenuLogic.GoToConnectingPanel();
        }
        else
        {
            Manager.Instance.guiMenuLogic.ShowMultiplayerNotification(MultiplayerNotificationPanel.NotificationType.RoomFull);
        }
    }

    public void OnClickRemoveFriend()
    {
        string message = string.Format(Localization.Get("multiplayer_friend_remove_confirmation"), friend.lastKnownUsername);
        // The EventDelegate finds RemoveFriend by name, so renaming that method breaks the
        // confirmation.
        Manager.Instance.notificationManager.RequestNotificationYesNo(message, Localization.Get("yes"), Localization.Get("no"), new EventDelegate(this, "RemoveFriend"), null);
    }

    void RemoveFriend()
    {
        Manager.Instance.networkFriends.RemoveFriend(friend.upid);
        // The list only refreshes in the menu scene, where the current GUI logic is cast to
        // GUIMenuLogic.
        if (Application.loadedLevel == Manager.SCENE_MENU)
        {
            ((GUIMenuLogic)Manager.Instance.guiCurrentLogic).RefreshFriendList();
        }
    }
}
