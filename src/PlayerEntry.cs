using UnityEngine;
using System.Collections.Generic;

public class PlayerEntry : MonoBehaviour
{
	
	//components
	public UILabel lbPlayerName;
	public UIButton btAddFriend;
	public UIButton btMutePlayer;
	public UIButton btUnMutePlayer;
	public bool isAlreadyMyFriend = false;
	
	//parts of the background image that have tint color
	public UISprite backgroundEntry;
	
	//network info for this button
	private NetworkPlayer player;
	
	//updates the name, background, and mute button of this element
	public void SetPlayer(NetworkPlayer player)
	{
		this.player = player;
		
		// The label shows the name as it was at this call; a later rename needs another SetPlayer.
		lbPlayerName.text=this.player.name;
		
		Color nameColor = this.player.GetColor();
		// Player colours may carry transparency, so alpha is forced to 1 to keep the name fully
		// opaque.
		nameColor.a = 1;
		lbPlayerName.color = nameColor;
		
		if(!player.isLocal)
		{
			bool isFacebookLoggedInLocally = Manager.Instance.facebookManager.isLoggedIn;
			// A remote player without a Facebook login reports the UPID "none".
			bool isRemoteFacebookLoggedIn = (player.UPID != SettingsManager.DEFAULT_UPID);
			
			//check if the player's playerID is in our friends list. Could be optimized by using a distinct List container with a contains method
			isAlreadyMyFriend = Manager.Instance.networkFriends.IsFriend(player); // keep track for later updates
			// True only for a logged-in remote player who is not yet a friend.
			bool isRemoteFacebookNewFriend = (isRemoteFacebookLoggedIn && !isAlreadyMyFriend);
			
			// show Add Friend button iff local and remote have signed into fb, and the remote is not already friend
			bool showAddFriendBtn = (isFacebookLoggedInLocally && isRemoteFacebookLoggedIn && isRemoteFacebookNewFriend);
			
			NGUITools.SetActive(btAddFriend.gameObject, showAddFriendBtn);
			NGUITools.SetActive(btMutePlayer.gameObject, !player.isIgnored);
			NGUITools.SetActive(btUnMutePlayer.gameObject, player.isIgnored);
		}
		else
		{
			// The local player cannot friend or mute themselves, so every button is hidden.
			NGUITools.SetActive(btMutePlayer.gameObject, false);
			NGUITools.SetActive(btAddFriend.gameObject, false);
			NGUITools.SetActive(btMutePlayer.gameObject, false);
			NGUITools.SetActive(btUnMutePlayer.gameObject, false);
		}
	}
	
	public void ShowAddFriendNotification()
	{
		Manager.Instance.guiGameLogic.playerEntrySelected = this;
		Manager.Instance.guiGameLogic.ShowAddFriendConfirmation();
	}
	
	public void AddThisPlayerAsFriend()
	{
		// The button is hidden only if the friend check passes right after the add, so it stays
		// visible when the add has not taken effect.
		Manager.Instance.networkFriends.AddFriend(player.UPID, player.name, false);
		
		if(Manager.Instance.networkFriends.IsFriend(player))
		{
			NGUITools.SetActive(btAddFriend.gameObject, false);
		}
	}
	
	public void IgnorePlayer()
	{
		Manager.Instance.networkGame.SetIgnorePlayer(player, true);
		
		// The buttons follow player.isIgnored as read back after the call, so mute and unmute stay
		// mutually exclusive.
		NGUITools.SetActive(btMutePlayer.gameObject, !player.isIgnored);
		NGUITools.SetActive(btUnMutePlayer.gameObject, player.isIgnored);
	}
	
	public void UnignorePlayer()
	{
		Manager.Instance.networkGame.SetIgnorePlayer(player, false);
		
		NGUITools.SetActive(btMutePlayer.gameObject, !player.isIgnored);
		NGUITools.SetActive(btUnMutePlayer.gameObject, player.isIgnored);
	}
}
