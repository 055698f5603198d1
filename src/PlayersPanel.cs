using UnityEngine;
using System.Collections;

public class PlayersPanel : MonoBehaviour
{
	public UIGrid grid;
	public UIScrollView scrollView;
	public GameObject playerEntryPrefab;
	public Color tintColorLocalPlayer;
	
	// Use this for initialization
	void Start ()
	{
		Manager.Instance.networkManager.OnAIMPlayerConnected += OnPlayerConnectedCallback;
		Manager.Instance.networkManager.OnAIMPlayerDisconnected += OnPlayerDisconnectedCallback;
	}

	//forces the updating of the current player list
	public void RefreshPlayerList()
	{
		StartCoroutine(RefreshList());
	}

	//updates the list after a short delay, so the connected player 
	//has time to load up all their data, and all the NetworkPlayers are created properly
	IEnumerator RefreshList()
	{
	   // Existing rows are destroyed first, so every refresh rebuilds the list from scratch with
	   // no duplicates.
	   ClearAllEntries();
	   NetworkPlayer[] playerList = Manager.Instance.networkManager.playerList;

	   foreach (NetworkPlayer player in playerList)
	   {
	   	AddEntry (player);
	   }
	   // Waiting one frame lets the new children register before the grid lays them out.
	   yield return null;
	   grid.Reposition();
	   // The short wait lets the repositioned grid settle before the scroll view recomputes its
	   // bounds.
	   yield return new WaitForSeconds(0.1f);
	   scrollView.ResetPosition();
	}

	void AddEntry(NetworkPlayer player)
	{
		PlayerEntry playerEntry = NGUITools.AddChild (grid.gameObject, playerEntryPrefab).GetComponent<PlayerEntry>();
		playerEntry.SetPlayer(player);
		
		if(player.isLocal)
		{	
			//tints the local player entry in the player list
			playerEntry.backgroundEntry.color = tintColorLocalPlayer;
		}
	}
	
	void ClearAllEntries()
	{
		scrollView.ResetPosition();
		
		foreach(Transform child in grid.GetChildList())
		{
			grid.RemoveChild(child);
			// Immediate destruction keeps the removed rows out of the grid's child list during the
			// same frame's reposition.
			DestroyImmediate(child.gameObject);
		}
		
		scrollView.ResetPosition();
	}	
	
	//updates the player list whenever we get notified a new player connected
	public void OnPlayerConnectedCallback(NetworkPlayer p)
	{
		// Events arriving while the panel is hidden are ignored, so RefreshPlayerList must be
		// called when it is shown.
		if(gameObject.activeSelf)
		{
			RefreshPlayerList();
		}
	}

	//updates the player list whenever we get notified a new player disconnected
	public void OnPlayerDisconnectedCallback(NetworkPlayer p)
	{
		if(gameObject.activeSelf)
		{
			RefreshPlayerList();
		}
	}
	
	void OnDestroy()
	{
		// The manager may already be gone during scene teardown.
		if (Manager.Instance != null)
		{
			Manager.Instance.networkManager.OnAIMPlayerConnected -= OnPlayerConnectedCallback;
			Manager.Instance.networkManager.OnAIMPlayerDisconnected -= OnPlayerDisconnectedCallback;
		}
	}
}
