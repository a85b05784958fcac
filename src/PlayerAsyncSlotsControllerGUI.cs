/*
 * Drives the six slots of the asynchronous game creation screen. AsyncScreenStarted sets a flag
 * after 0.1 seconds; Update then waits for the panel transition to end before putting the local
 * player in slot 0 and clearing the rest. AddFriend places the friend chosen in FriendsGUI into a
 * free slot, and StartAsyncGame sends the occupied slots' names in MessageStartAsyncGame and
 * switches the menu to the game lobby.
 */
using System;
using System.Collections.Generic;
using Photon.BaseMessages;
using UnityEngine;

public class PlayerAsyncSlotsControllerGUI : MonoBehaviour {

    public static PlayerAsyncSlotsControllerGUI instance;
    public List<PlayerAsyncSlotGUI> slots;
    public UIPanelManager AsyncManager;
    public FriendsDisplayGUI FriendsGUI;
    public SpriteText GameName;
    public PlayersChooserScriptGUI PlayersAmount;

    List<string> PlayersNames;
    /// <summary>
    /// True from the delayed start until Update has filled the slots once.
    /// </summary>
    bool CreateAsyncGameOn = false;

    void Start() {

        instance = this;

    }

    public void AsyncScreenStarted() {

        Invoke("AsyncScreenStartedDelayed", 0.1f);

    }

    void AsyncScreenStartedDelayed() {

        CreateAsyncGameOn = true;
    }

    private void SetupAsyncSlots() {

        // Needs at least six entries in slots; slot 0 always gets the local player.
        slots[0].playerName = NetworkController.instance.MyPlayer.playerDisplayName;
        slots[1].playerName = string.Empty;
        slots[2].playerName = string.Empty;
        slots[3].playerName = string.Empty;
        slots[4].playerName = string.Empty;
        slots[5].playerName = string.Empty;

        slots[0].SetupSlot(AsyncSlotState.Player);
        slots[1].SetupSlot(AsyncSlotState.Empty);
        slots[2].SetupSlot(AsyncSlotState.Empty);
        slots[3].SetupSlot(AsyncSlotState.Empty);
        slots[4].SetupSlot(AsyncSlotState.Empty);
        slots[5].SetupSlot(AsyncSlotState.Empty);

    }

    /* Add friend button clicked */
    public void AddFriend() {

        string friendName = string.Empty;

        friendName = FriendsGUI.ChoosedFriend;

        // Scans in slot order and stops at the first slot that either already holds the name or is
        // Empty. With slots me, Ann, Empty, choosing Ann logs and stops at slot 1, while choosing
        // Bob fills slot 2; if no slot qualifies, nothing changes.
        foreach (PlayerAsyncSlotGUI slot in slots) {
            if (slot.playerName == friendName) {
                Debug.Log("this player allready is in this game");

                break;
            } else if (slot.slotState == AsyncSlotState.Empty) {
                slot.playerName = friendName;
                slot.SetupSlot(AsyncSlotState.Player);

                break;
            }
        }

        ((MenuGUI)BaseMenuGUI.instance).CloseChooseFriendPopup();


    }

    /* OK button clicked */
    public void StartAsyncGame() {

        PlayersNames = new List<string>();

        foreach (PlayerAsyncSlotGUI slot in slots) {

            if (slot.slotState == AsyncSlotState.Player)
                PlayersNames.Add(slot.playerName);

        }

        string gameName = GameName.Text;
        string hostName = NetworkController.instance.MyPlayer.playerDisplayName;

        string[] tempPlayerNames = new string[PlayersNames.Count];

        for (int i = 0; i < PlayersNames.Count; i++) {
            tempPlayerNames[i] = PlayersNames[i];
        }

        // The slot count is never below the number of named players: three names with the chooser
        // at 2 gives 3, and with it at 5 gives 5.
        int maxSlots = Mathf.Max(PlayersNames.Count, PlayersAmount.PlayersAmount);

        new MessageStartAsyncGame(gameName, tempPlayerNames, hostName, maxSlots);

        BaseMenuGUI.instance.menuState = MenuGUIState.GameLobby;

    }


    void Update() {

        if (CreateAsyncGameOn && !AsyncManager.CurrentPanel.IsTransitioning) {

            SetupAsyncSlots();

            CreateAsyncGameOn = false;
        }

    }
}
