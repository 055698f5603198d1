/*
 * Sends and receives chat lines for one networked player object. Outgoing text is word-filtered
 * and broadcast by RPC to all clients, where each receiver filters it again and hands it to the
 * shared ChatPanel. Only the locally owned instance registers itself with that panel as the
 * sender.
 */
using GaldaRa.Network;
using Crosstales.BadWord;
using System.Collections;
using UnityEngine;

public class Chat : NetworkBehaviour
{
    public ChatPanel _chatPanel;

    public NetworkCarTimeout carTimeout;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        StartCoroutine(WaitAndSearchChatPanel());
    }

    private IEnumerator WaitAndSearchChatPanel()
    {
        // The panel is looked up only after this one-second delay, so _chatPanel stays null until
        // then.
        yield return new WaitForSeconds(1f);
        _chatPanel = Manager.Instance.guiGameLogic.pnChat.GetComponent<ChatPanel>();
        if (isMine)
        {
            _chatPanel.chatPlayer = this;
        }
    }

    public void SendChatMessage(string message)
    {
        // Stamps the timeout's last-update time with unscaled time, so the game's time scale does
        // not affect it.
        carTimeout.lastTimeUpdated = Time.unscaledTime;
        var messageClean = BadWordManager.ReplaceAll(
                message,
                new[] { "spanish", "english", "portuguese", "french", "japanese", "korean", "dutch", "polish", "russian", "chinese" }
            );
        networkView.RPC("RPC_SendMessageToChat", PhotonTargets.All, messageClean);
    }

    [RPC]
    void RPC_SendMessageToChat(string message, PhotonMessageInfo info)
    {
        var messageClean = BadWordManager.ReplaceAll(
                message,
                new[] { "spanish", "english", "portuguese", "french", "japanese", "korean", "dutch", "polish", "russian", "chinese" }
            );
        _chatPanel.AddMessage(new NetworkPlayer(info.sender), messageClean);
    }

}
