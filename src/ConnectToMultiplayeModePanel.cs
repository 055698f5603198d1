/*
 * Shows a connecting message while the shared connection is opened for multiplayer. Once the lobby
 * is joined it moves to the multiplayer panel; if connecting fails it shows an error for two
 * seconds and then returns to the main menu. Handlers are attached in Start and detached in
 * OnDestroy, and because Unity runs OnEnable before Start, the first Connect call is made before
 * they are attached.
 */
using UnityEngine;
using System.Collections;
using GaldaRa.Network;

public class ConnectToMultiplayeModePanel : MonoBehaviour 
{

    public UILabel lbMessage;
    public UILabel lbError;


    // Use this for initialization
    void Start () 
    {
        Manager.Instance.networkManager.OnAIMFailedToConnect += OnFailedConnectToServersCallback;
        Manager.Instance.networkManager.OnAIMJoinedLobby += OnConnecToLobbyCallback;
    }

	void OnEnable()
	{
        NGUITools.SetActive(lbError.gameObject, false);
        NGUITools.SetActive(lbMessage.gameObject, true);

        if ( !Manager.Instance.connection.connected )
        {
            // Joins the lobby automatically but not a room, and does not force a reconnect.
            Manager.Instance.connection.Connect( true, false, false );
        }
        else
        {
            Manager.Instance.guiMenuLogic.ShowMenu();
        }
	}

    void OnFailedConnectToServersCallback( DisconnectionCause cause )
    {
        NGUITools.SetActive(lbError.gameObject, true);
        NGUITools.SetActive(lbMessage.gameObject, false);
        StartCoroutine( WaitAndGoToMenu() );
    }

    IEnumerator WaitAndGoToMenu()
    {
        yield return new WaitForSeconds(2.0f);
        Manager.Instance.guiMenuLogic.ShowMenu();
    }

    void OnConnecToLobbyCallback()
    {
        Manager.Instance.guiMenuLogic.ShowMultiplayerPanel();
    }
    void OnDestroy()
    {
        if (Manager.Instance != null)
        {
            Manager.Instance.networkManager.OnAIMFailedToConnect -= OnFailedConnectToServersCallback;
            Manager.Instance.networkManager.OnAIMJoinedLobby -= OnConnecToLobbyCallback;
        }
    }
}
