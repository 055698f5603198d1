/*
 * Shows chat lines in an NGUI text list and takes the local player's typed input. System, join and
 * leave lines are built here in the system color, while player lines arrive through AddMessage
 * from Chat's RPC. OnSubmit passes typed text to the Chat instance registered as chatPlayer, which
 * has to be set before a submit.
 */
using GaldaRa.Network;
using UnityEngine;

public class ChatPanel : MonoBehaviour
{

    public UITextList textList;

    public UIInput inputNewMessage;

    public Color colorSystem = Color.yellow;

    public Chat chatPlayer;

    void Awake()
    {
        textList = GetComponentInChildren<UITextList>();
        inputNewMessage = GetComponentInChildren<UIInput>();
        inputNewMessage.label.maxLineCount = 1;
    }

    void Start()
    {
        AddSystemMessage(Localization.Get("chat_welcome"));
        if (SettingsManager.GetIsObsolete())
        {
            ObsoleteMessage();
        }
    }

    public void AddSystemMessage(string message)
    {
        // Wraps the text in NGUI color markup, with colorSystem given as hex; player names below
        // get the same wrapper in each player's own color.
        var chatMessage = "[c][" + Utils.ColorRBGAToHex(colorSystem) + "]" + message + "[-][/c]";
        if (!string.IsNullOrEmpty(chatMessage))
        {
            textList.Add(chatMessage);
            // Each add here sets the scroll value to 1, the end of the list's range.
            textList.scrollValue = 1f;
        }
    }
    public void ObsoleteMessage()
    {
        var chatMessage = "[c][" + Utils.ColorRBGAToHex(colorSystem) + "]" + Localization.Get("chat_new_version_available") + "[-][/c]";
        if (!string.IsNullOrEmpty(chatMessage))
        {
            textList.Add(chatMessage);
            textList.scrollValue = 1f;
        }
    }

    public void PlayerAddMessage(NetworkPlayer player)
    {
        var playerAddMessage = "[c][" + Utils.ColorRBGAToHex(colorSystem) + "]" + Localization.Get("chat_player_add") + "[-][/c]";
        Color playerColor = player.GetColor();
        var chatNamePlayer = "[c][" + Utils.ColorRBGAToHex(playerColor) + "]" + player.name + "[-][/c]";
        string chatAddMessage = chatNamePlayer + " " + playerAddMessage;
        if (!string.IsNullOrEmpty(chatAddMessage))
        {
            textList.Add(chatAddMessage);
            textList.scrollValue = 1f;
        }
    }
    public void PlayerLeftMessage(NetworkPlayer player)
    {
        var playerLeftMessage = "[c][" + Utils.ColorRBGAToHex(colorSystem) + "]" + Localization.Get("chat_player_left") + "[-][/c]";
        Color playerColor = player.GetColor();
        var chatNamePlayer = "[c][" + Utils.ColorRBGAToHex(playerColor) + "]" + player.name + "[-][/c]";
        string chatLeftMessage = chatNamePlayer + " " + playerLeftMessage;
        if (!string.IsNullOrEmpty(chatLeftMessage))
        {
            textList.Add(chatLeftMessage);
            textList.scrollValue = 1f;
        }
    }

    public void AddMessage(NetworkPlayer player, string message)
    {
        // Lines from ignored remote players are dropped, but the local player's own lines always
        // show, even if that player is flagged as ignored.
        if (!player.isLocal && player.isIgnored)
        {
            return;
        }
        if (textList != null)
        {
            // Markup is stripped from the player's text only, so a message cannot recolor itself,
            // while the colored name wrapper added afterwards is kept.
            string input = NGUIText.StripSymbols(message);
            Color playerColor = player.GetColor();
            var chatName = "[c][" + Utils.ColorRBGAToHex(playerColor) + "]" + player.name + "[-][/c]";
            input = chatName + ": " + input;
            if (!string.IsNullOrEmpty(input))
            {
                textList.Add(input);
                textList.scrollValue = 1f;
            }
        }
    }

    public void OnSubmit()
    {
        if (inputNewMessage.value.Length > 0)
        {
            chatPlayer.SendChatMessage(inputNewMessage.value);
        }

        // The field is cleared and deselected even when nothing was sent, so an empty submit just
        // closes input.
        inputNewMessage.value = string.Empty;
        inputNewMessage.isSelected = false;
    }
}
