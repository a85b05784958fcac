/*
 * Coordinates the six lobby seats held in playersSlotsList. It pushes slot state changes to the
 * room and redraws the seat. It decides what the main button does through currentMainButtonState,
 * which SetMainButtonFrame keeps in step with the frame shown. Each frame in the game room, it
 * leaves the room if the local player holds no seat after a five-second grace period.
 */
using System;
using System.Collections.Generic;
using Photon.BaseMessages;
using UnityEngine;

public class PlayerSlotsControllerGUI : MonoBehaviour {

    public static PlayerSlotsControllerGUI instance;
    public List<PlayerSlotGUI> playersSlotsList;//Этот список присваивается в Unity инспекторе - 6 слотов находящихся в коммутах комнаты лобби игры
    public UIBtnChangePanel mainButton;//кнопка готов для переключения панелей -Ready/Not ready
    float JoinTime = 0;

    void Start() {
        instance = this;
    }

    /// <summary>
    /// Обновляет отображение слота с указанным номером
    /// </summary>
    public void SetupSlotsStates(int SlotID) {//Здесь передается номер слота

        // Seat numbers past the end of the list are ignored.
        if (SlotID < playersSlotsList.Count) {
            playersSlotsList[SlotID].UpdateSlotState();
        }

    }

    public void ChangeSlotState(PlayerSlotGUI playerSlot, SlotState state) {

        RoomSlot roomSlot = NetworkController.instance.Room.slots[playerSlot.slotID];
        // The local state is written before the open-slot count is taken, so maxPlayers in the
        // broadcast already includes this change.
        roomSlot.slotState = state;

        var parameters = new Dictionary<RoomsParameters, string>();
        parameters.Add(roomSlot.StateParameter, (int)roomSlot.slotState + string.Empty);
        parameters.Add(RoomsParameters.maxPlayers, NetworkController.instance.Room.GetOpenSlotsAmount() + string.Empty);

        NetworkController.instance.Room.roomParameters.UpdateParametersAndBroadcast(parameters);

        playerSlot.UpdateSlotState();
    }

    /// <summary>
    /// Обновляет слот указанного игрока и слот хоста
    /// </summary>
    public void updatePlayerColor(NetworkPlayer player) {

        // Players are matched by reference. Each seat holding the player gets its ready markers
        // refreshed, and seat 0 is then fully redrawn so that the host's start button follows.
        foreach (PlayerSlotGUI slot in playersSlotsList) {

            if (slot.mySlot.SlotPlayer != null) {
                if (slot.mySlot.SlotPlayer == player) {
                    slot.ReadySetup(false);
                    playersSlotsList[0].UpdateSlotState();
                }
            }
        }

    }

    public bool AllPlayersReady() {

        Debug.Log("check players ready");

        // Non-hosts always get false. The host's own flag is skipped, so a room holding only the
        // host counts as ready, and any other player with ready 0 makes the result false.
        if (NetworkController.instance.Room.IsPlayerIDHost(NetworkController.instance.MyPlayer.playerID)) {

            bool allReady = true;

            foreach (KeyValuePair<int, NetworkPlayer> player in NetworkController.instance.Room.players) {
                if (player.Value.playerID != NetworkController.instance.MyPlayer.playerID) {
                    if (player.Value.parameters.GetIntParameter(PlayerParameter.ready) == 0) {
                        allReady = false;
                    }
                }
            }

            Debug.Log(allReady);

            return allReady;
        }

        return false;
    }

    /* Return last active slot */
    public PlayerSlotGUI GetLastActiveSlot() {

        // Scans from the last seat down to seat 1; seat 0 is never tested but is the fallback.
        // With seats 0 to 2 open and 3 to 5 closed, it returns seat 2.
        for (int i = playersSlotsList.Count - 1; i > 0; i--) {

            RoomSlot slot = NetworkController.instance.Room.slots[playersSlotsList[i].slotID];

            if (slot.slotState == SlotState.open) {
                return playersSlotsList[i];
            }
        }

        return playersSlotsList[0];

    }

    /// <summary>
    /// Start game when pressed
    /// </summary>
    public void MainRoomButton() {

        PlayerSlotGUI mySlotGUI = null;

        // If more than one seat shows the local player's ID, the last one wins.
        foreach (PlayerSlotGUI slot in playersSlotsList) {

            if (slot.mySlot.SlotPlayer != null) {
                if (slot.mySlot.SlotPlayer.playerID == NetworkController.instance.MyPlayer.playerID) {
                    mySlotGUI = slot;
                }
            }
        }

        if (mySlotGUI == null) {
            Debug.Log("My slot not found!!");
            return;
        }

        if (NetworkController.instance.Room.IsPlayerIDHost(mySlotGUI.mySlot.SlotPlayer.playerID)) {

            // if current state is start, we are going to start
            if (currentMainButtonState == 0) {

                // notify everyone
                new MessageStartGame();

                // start the game
                BaseMenuGUI.instance.StartGame();
            }

        } else {
            // A non-host toggles their own ready flag and broadcasts it.
            mySlotGUI.ReadySetup(true);
        }
    }

    /// <summary>
    /// Starts at 0, the start frame, until SetMainButtonFrame is first called.
    /// </summary>
    int currentMainButtonState = 0;

    public void SetMainButtonFrame(int frame) {
        currentMainButtonState = frame;
        mainButton.SetState(frame);
    }

    public void CheckForDroppedPlayers() {

        bool iAmHere = false;

        foreach (PlayerSlotGUI slot in playersSlotsList) {

            // A seat counts as the local player's only while MyPlayer.playerDisplayName is not
            // null.
            if (slot.mySlot.SlotPlayer != null)
                if (NetworkController.instance.MyPlayer.playerDisplayName != null)
                    if (slot.mySlot.SlotPlayer.playerID == NetworkController.instance.MyPlayer.playerID) {
                        iAmHere = true;
                        break;
                    }
        }

        // JoinTime holds the time of the last frame before the game room showed, so entering at 10
        // s and still being missing at 15.5 s calls ButtonLeaveRoom.
        if (iAmHere == false && Time.time - JoinTime > 5) {
            ((MenuGUI)BaseMenuGUI.instance).ButtonLeaveRoom();
            Debug.Log("I've been droped from game");
        }



    }


    void Update() {

        // Outside the game room, JoinTime keeps moving to the current time, which restarts the
        // grace period on every entry.
        if (BaseMenuGUI.instance.menuState == MenuGUIState.GameRoom) {
            CheckForDroppedPlayers();
        }
        else
            JoinTime = Time.time;

    }
}
