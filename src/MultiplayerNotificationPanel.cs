using UnityEngine;

/// <summary>
/// Panel telling the player the room is full, and pointing its button back to the right menu.
/// </summary>
public class MultiplayerNotificationPanel : MonoBehaviour
{
	public enum NotificationType
	{
		RoomFull,
	}
	
	public UILabel lbMessage;
	
	public GUIMenuButton btButton;
	
	private void Start()
	{
		// RoomFull is the only notification type, so the panel always starts with it.
		SetNotification(MultiplayerNotificationPanel.NotificationType.RoomFull);
	}
	
	public void SetNotification(MultiplayerNotificationPanel.NotificationType type)
	{
		switch(type)
		{
			case NotificationType.RoomFull:
				
				//Localization
				lbMessage.text = Localization.Get("multiplayernotification_roomfull");
				//if we want to go back to Multiplayer Panel, we have to be connected in order to activate the FriendsPanel Objects
				if(Manager.Instance.networkManager.connected)
					btButton.function = GUIMenuButton.MenuButtonFunction.GoToMultiplayerPanel;
				else
					btButton.function = GUIMenuButton.MenuButtonFunction.GoToConnectingToMultiplayerModePanel;
				// Without a connection the friends objects cannot be activated, so the button goes
				// through the connecting panel instead.
				break;
		}
	}
}
