/*
 * Drives the multiplayer lobby panel. It cleans and saves the nickname and shows either a login
 * prompt or a friends list, depending on facebookManager.isLoggedIn. Friend rows are rebuilt
 * whenever networkFriends raises OnRefreshFriendList. A login with a new account ID stores that ID
 * and reconnects. With the same ID it merges new game friends into networkFriends and asks for
 * their online state; joining the lobby also starts that refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GaldaRa.Network;

public class MultiplayerPanel : MonoBehaviour
{
	public bool logged = false;
	
	public UIGrid grid;
	public GameObject friendEntryPrefab;
	
	//FRIENDS LOGIN WITH FACEBOOK
	public GameObject spLoginWithFacebook;
	
	//FRIENDS LIST
	public GameObject btRefresh;
	public UILabel lbNoPlayers;
	public GameObject btJoin;
	
	//NICKNAME
	public GameObject spNickname;
	public UIInput inputNickname;
	
	public GameObject spFriends;
	public UIScrollView pnFriendList;
	private List<FriendEntry> friendEntries;
	
	//Nickname options
	public string[] invalidSymbols = new string[] { "_", "-" };

	/*****************/
	/* Unity methods */
	/*****************/
	private void Start()
	{
		// Both subscriptions reach the Manager singleton and are removed in OnDestroy.
		Manager.Instance.networkFriends.OnRefreshFriendList += OnFriendListRefreshedCallback;
		Manager.Instance.networkManager.OnAIMJoinedLobby += OnJoinedLobbyCallback;
		
		// The stored name is cleaned, given a default if empty, saved back and copied to the
		// network player, so the field, settings and network name agree from the start.
		inputNickname.value = SettingsManager.GetPlayername();
		// Cleaning comes before the empty check because stripping can empty a name: "__-" becomes
		// "" and then DEFAULT_PUBLIC_NAME.
		CheckNicknameIsValidAndFix();
		CheckNicknameIsEmptyAndFix();
		SettingsManager.SetPlayername(inputNickname.value);
		Manager.Instance.networkManager.player.name = SettingsManager.GetPlayername();
		
		RefreshGUI();
	}

	private void Update()
	{
		if(Manager.Instance.facebookManager != null)
		{
			logged = Manager.Instance.facebookManager.isLoggedIn;
		}
	}
	
	/******************/
	/* Public methods */
	/******************/
	public void OnChangeNickname()
	{
		// Unlike Start, no empty check runs here, so an edited name can be saved empty.
		CheckNicknameIsValidAndFix();
		
		SettingsManager.SetPlayername(inputNickname.value);
		
		Manager.Instance.networkManager.player.name = SettingsManager.GetPlayername();
	}
	
	private void CheckNicknameIsValidAndFix()
	{
		
		//Check for invalidSymbols
		for(int i = 0; i < invalidSymbols.Length; i++)
		{
			// For example, "_Max-9" becomes "Max9"; the symbols are removed anywhere in the name.
			inputNickname.value = inputNickname.value.Replace(invalidSymbols[i], string.Empty);
		}
		
		//Check for whitespaces at the beginning, not for coder purposes, but to avoid this common mistake in peoples' nicknames.
		inputNickname.value = inputNickname.value.TrimStart();
		
		//Check for bad words.
		inputNickname.value = Crosstales.BadWord.BadWordManager.ReplaceAll(inputNickname.value, new string[] { "spanish", "english", "portuguese", "french", "japanese", "korean", "dutch", "polish", "russian", "chinese" });
	}
	
	public void CheckNicknameIsEmptyAndFix()
	{
		// A name made only of spaces also counts as empty.
		if(inputNickname.value.Trim().Length == 0)
		{
			inputNickname.value = SettingsManager.DEFAULT_PUBLIC_NAME;
		}
	}

	public void RefreshGUI()
	{				
		// Everything is hidden first, so each branch only switches on what it needs; the join and
		// nickname controls show in both states.
		HideAll();

		NGUITools.SetActive(btJoin, true);
		NGUITools.SetActive(spNickname, true);
	
		if(Manager.Instance.facebookManager.isLoggedIn)
		{
			NGUITools.SetActive(spLoginWithFacebook, false);
			NGUITools.SetActive(spFriends, true);
			NGUITools.SetActive(btRefresh, true);
			NGUITools.SetActive(pnFriendList.gameObject, true);
			
			//Show "NO FRIENDS" if there are no friends to play with
			if(Manager.Instance.networkFriends.friends.Count == 0)
				NGUITools.SetActive(lbNoPlayers.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(spLoginWithFacebook, true);
			NGUITools.SetActive(spFriends, false);
			NGUITools.SetActive(pnFriendList.gameObject, false);
			NGUITools.SetActive(lbNoPlayers.gameObject, false);
		}
	}
	
	private void HideAll()
	{
		NGUITools.SetActive(spLoginWithFacebook, false);
		NGUITools.SetActive(btRefresh, false);
		NGUITools.SetActive(lbNoPlayers.gameObject, false);
		NGUITools.SetActive(btJoin, false);
		NGUITools.SetActive(spNickname, false);
		NGUITools.SetActive(spFriends, false);
		NGUITools.SetActive(pnFriendList.gameObject, false);
	}
	
	public void LoginFacebook()
	{
		// The panel stays blank until one of the three callbacks runs RefreshGUI or starts a
		// reconnect.
		HideAll();
		
		Manager.Instance.facebookManager.Login(LoginSuccessCallback, LoginFailedCallback, LoginCancelCallback, new GaldaRa.SocialPlugin.SocialScope[] {GaldaRa.SocialPlugin.SocialScope.Friends});
	}
	
	public void LoginSuccessCallback()
	{
		// A different account ID means a new player identity: it is stored and given to the
		// network player, and the connection is dropped before the connecting panel is shown.
		if(SettingsManager.GetUPID() != Manager.Instance.facebookManager.ID)
		{
			Debug.Log("Reconectando por UPID nuevo\nAnterior: "+SettingsManager.GetUPID()+"\nNuevo: "+Manager.Instance.facebookManager.ID);
			SettingsManager.SetUPID(Manager.Instance.facebookManager.ID);
			Manager.Instance.networkManager.player.UPID = SettingsManager.GetUPID();
			
			Manager.Instance.connection.Disconnect(GaldaRa.Network.DisconnectionCause.DisconnectByServerLogic);
			
			Manager.Instance.guiMenuLogic.ShowConnectingToMultiplayerModePanel();
		}
		else
		{
			RefreshGUI();
			RefreshFriendsList();
		}
	}
	
	public void LoginFailedCallback()
	{
		RefreshGUI();
	}
	
	public void LoginCancelCallback()
	{
		RefreshGUI();
	}
	
	public void Logout()
	{
		Debug.Log("Logout");
		Manager.Instance.facebookManager.Logout();
		
		// RefreshGUI reads isLoggedIn, so it runs half a second after Logout rather than straight
		// away.
		StartCoroutine(WaitAndRefreshAfterLogout());
	}
	
	IEnumerator WaitAndRefreshAfterLogout()
	{
		yield return new WaitForSeconds(0.5f);
		RefreshGUI();
	}
	
	public void RefreshFriendsList()
	{
		// Without a login, only the existing friends' online state is refreshed.
		if(Manager.Instance.facebookManager.isLoggedIn)
		{
			//RECOGEMOS LA LISTA DE AMIGOS DE FACEBOOK, LOS COMPARAMOS CON LOS QUE YA TENEMOS Y LES ENVIAMOS A TODOS UN PING
			Manager.Instance.facebookManager.RequestGameFriends(RequestGameFriendsCallback);
		}
		else
		{
			Manager.Instance.networkFriends.RefreshOnlineFriends();
		}
	}
	
	public void RequestGameFriendsCallback(GaldaRa.SocialPlugin.FBFriend[] friends)
	{
		foreach(GaldaRa.SocialPlugin.FBFriend f in friends)
		{
			// Friends already in networkFriends are skipped, so repeated refreshes add no
			// duplicates.
			if(!Manager.Instance.networkFriends.ContainsFBFriend(f))
			{
				//ADD THE FRIEND
				Manager.Instance.networkFriends.AddFriend(f);
			}
		}
		// Runs after the merge, so newly added friends are included.
		Manager.Instance.networkFriends.RefreshOnlineFriends();
	}
	
	void OnJoinedLobbyCallback()
	{		
		RefreshFriendsList();
	}
	
	public void OnFriendListRefreshedCallback()
	{
		// Old rows are removed at once; the rebuild is a coroutine so the layout steps can wait
		// for later frames.
		ClearAllEntries();
		StartCoroutine(RefreshList());
	}
	
	IEnumerator RefreshList()
	{
		NGUITools.SetActive(lbNoPlayers.gameObject, Manager.Instance.networkFriends.friends.Count==0);
		
		foreach(GaldaRa.Network.Friend friend in Manager.Instance.networkFriends.friends)
		{
			// The local player's own entry, matched by UPID, is not shown.
			if(friend.upid == Manager.Instance.networkManager.player.UPID)
				continue;
			
			AddEntry(friend);
		}
		
		// Reposition waits one frame after the rows are added, and the scroll view resets 0.1 s
		// after that.
		yield return null;
		
		grid.Reposition();
		
		yield return new WaitForSeconds(0.1f);
		
		pnFriendList.ResetPosition();
	}
	

	private void AddEntry(GaldaRa.Network.Friend friend)
	{
		FriendEntry entry = NGUITools.AddChild(grid.gameObject, friendEntryPrefab).GetComponent<FriendEntry>();
		entry.SetFriend(friend);
	}
	
	private void ClearAllEntries()
	{
		pnFriendList.ResetPosition();
		
		foreach(Transform child in grid.GetChildList())
		{
			// Each row leaves the grid before it is destroyed, so the grid holds no destroyed
			// transform.
			grid.RemoveChild(child);
			DestroyImmediate(child.gameObject);
		}
		
		pnFriendList.ResetPosition();
	}
	
	private void OnDestroy()
	{
		// Unsubscribing is skipped when the Manager is already gone.
		if(Manager.Instance != null)
		{
			Manager.Instance.networkFriends.OnRefreshFriendList -= OnFriendListRefreshedCallback;
			Manager.Instance.networkManager.OnAIMJoinedLobby -= OnJoinedLobbyCallback;
		}	
	}
}
