/*
 * Loads one player's data by name and fills the stats popup with that player's name, friends list
 * and rankings. Every frame, it also keeps the top panel showing the local player's display name.
 * LoadPlayerInfo sends the request after a short delay, and the shared EventGetPlayerData reply is
 * used only while WaitForInfo is set.
 */
using Photon.BaseMessages;
using UnityEngine;

public class PlayerStatsPopupGUI : MonoBehaviour {

    public static PlayerStatsPopupGUI instance;

    /// <summary>
    /// Hidden in the Inspector, yet the reply handler calls Initialize on it, so it has to hold a
    /// FriendsDisplayGUI by the time a reply arrives.
    /// </summary>
    [HideInInspector]
    public FriendsDisplayGUI FriendsDisplay;

    private bool WaitForInfo = false;

    public SpriteText playerNameText;
    public SpriteText Globalanking;
    public SpriteText Ranking2Players;
    public SpriteText Ranking3Players;
    public SpriteText Ranking4Players;
    public SpriteText Ranking5Players;
    public SpriteText Ranking6Players;
    public SpriteText TopPanelPlayerName;

    public string PlayerNameToLoad = string.Empty;

    void Start() {
        instance = this;
        /* Hook up to stats loaded event */
        PhotonMessageClasses.instance.EventGetPlayerData += new DelegateGetPlayerData(instance_EventGetPlayerData);
    }

    void instance_EventGetPlayerData(MessageGetPlayerData Message) {
        if (WaitForInfo) {
            WaitForInfo = false;

            /* Player stats */
            SetupPlayerInfo(Message);

            FriendsDisplay.Initialize(Message.playerInfo.FriendsNames);

            /* Player ranking */
            Globalanking.Text = string.Empty + Message.playerInfo.PlayerGlobalRating;
            // Concatenating with an empty string turns each ranking into text.
            Ranking2Players.Text = string.Empty + Message.playerInfo.Ranking2Players;
            Ranking3Players.Text = string.Empty + Message.playerInfo.Ranking3Players;
            Ranking4Players.Text = string.Empty + Message.playerInfo.Ranking4Players;
            Ranking5Players.Text = string.Empty + Message.playerInfo.Ranking5Players;
            Ranking6Players.Text = string.Empty + Message.playerInfo.Ranking6Players;
        }
    }

    /* Setup player stat info */
    public void SetupPlayerInfo(MessageGetPlayerData Message) {

        /* Set player name */
        playerNameText.Text = Message.playerInfo.playerDisplayName;

    }

    /* Load & display player info */
    public void LoadPlayerInfo() {
        Invoke("DelayedLoad", 0.05f);
    }

    void DelayedLoad() {
        WaitForInfo = true;
        // PlayerNameToLoad is read only at this point, so it can still be changed during the
        // 0.05-second delay.
        new MessageGetPlayerData(PlayerNameToLoad);
    }

    /* Set panel player name */
    public void SetTopPanemPlayerName() {
        // The label is written only when the local name differs from what is shown.
        if (TopPanelPlayerName.Text != NetworkController.instance.MyPlayer.playerDisplayName) {
            TopPanelPlayerName.Text = NetworkController.instance.MyPlayer.playerDisplayName;
        }
    }



    void Update() {
        SetTopPanemPlayerName();
    }
}
