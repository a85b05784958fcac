/*
 * Displays one seat of the game room lobby, rereading
 * NetworkController.instance.Room.slots[slotID] on every refresh to show the seat's state text,
 * the occupant's name and the ready markers. The host can click the seat to cycle its state, and
 * the local player's ready flag is toggled through ReadySetup. Both changes are broadcast as room
 * or player parameters and then redrawn by UpdateSlotState. Refreshes requested while myPanel is
 * moving are postponed and replayed from Update once the transition ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSlotGUI : MonoBehaviour {

    /// <summary>
    /// Тут лежит айди слота, т.е. его номер.
    /// Присваивается из инспектора
    /// </summary>
    public int slotID;

    /// <summary>
    /// Ready and not-ready markers. SetReady shows at most one of them, and seat 0 and the host's
    /// own refresh hide both.
    /// </summary>
    public GameObject ready;
    public GameObject notReady;

    public SpriteText playerText1;
    public GameObject emptySlot;


    public UIPanel myPanel;
    public SpriteText SlotStateText;

    public GameObject stateChooser;

    public Transform PlayerSlot = null;
    public Transform EmptyPlayerSlot = null;

    /// <summary>
    /// Set when UpdateSlotState is called during a panel transition; several such calls collapse
    /// into one rerun from Update.
    /// </summary>
    bool updateInQueue = false;

    /// <summary>
    /// Looked up on every access, so it reflects the room's current slot; slotID must be a valid
    /// index into Room.slots.
    /// </summary>
    public RoomSlot mySlot {
        get {
            return NetworkController.instance.Room.slots[slotID];
        }
    }

    /// <summary>
    /// The label text is the only storage for the name, so reading it returns whatever was last
    /// shown, including the " HOST" suffix on seat 0.
    /// </summary>
    public string playerName {
        get {
            return playerText1.Text;
        }

        set {
            playerText1.Text = value;
        }
    }

    /// <summary>
    /// ColorID is an index as sent by ColorChooserGUI (0 to 5) and is stored as its decimal text,
    /// so 4 becomes "4". A seat with no player ignores the call.
    /// </summary>
    public void SetPlayerColor(int ColorID) {

        RoomSlot slot = NetworkController.instance.Room.slots[slotID];

        // the slots show their players' colours through here too: only a changed colour is sent to the room
        if (slot.SlotPlayer != null && slot.SlotPlayer.parameters.GetIntParameter(PlayerParameter.color) != ColorID) {

            var parameters = new Dictionary<PlayerParameter, string>();
            parameters.Add(PlayerParameter.color, ColorID + string.Empty);

            slot.SlotPlayer.parameters.UpdateParametersAndBroadcast(parameters);
        }
    }

    public void SetPlayerSlotState(SlotState state) {

        PlayerSlotsControllerGUI.instance.ChangeSlotState(this, state);

    }

    /// <summary>
    /// Окно выбора состояния открыт/закрыт не отображается, если нажали этот слот.
    /// Если игрок host - то меняется состояние коммуты
    /// </summary>
    public void ButtonSlot() {

        RoomSlot slot = NetworkController.instance.Room.slots[slotID];

        // Only the host changes the state, but every caller gets the redraw at the end. The
        // formula keeps the result in 1 to N-1 for N names in SlotState: with four names, 1, 2 and
        // 3 become 2, 3 and 1, and 0 becomes 1.
        if (NetworkController.instance.Room.IsPlayerIDHost(PhotonMessageClasses.instance.GetMyID())) {
            // the host cycles a slot through its states past disabled, which only a slot past the game's limit takes
            slot.slotState = (SlotState)((int)slot.slotState % (System.Enum.GetNames(typeof(SlotState)).Length - 1) + 1);

            var parameters = new Dictionary<RoomsParameters, string>();
            parameters.Add(slot.StateParameter, (int)slot.slotState + string.Empty);
            // The local state was set first, so the open-slot count sent as maxPlayers already
            // includes this change; both values go out in one broadcast.
            parameters.Add(RoomsParameters.maxPlayers, NetworkController.instance.Room.GetOpenSlotsAmount() + string.Empty);

            NetworkController.instance.Room.roomParameters.UpdateParametersAndBroadcast(parameters);
        }

        UpdateSlotState();
    }

    public void ColorSetup() {

        RoomSlot slot = NetworkController.instance.Room.slots[slotID];

        if (slot.SlotPlayer != null) {
        }
    }

    public void ReadySetup(bool Broadcast) {
        RoomSlot slot = NetworkController.instance.Room.slots[slotID];

        if (slot.SlotPlayer == null)
            return;

        if (Broadcast) {
            Debug.Log("ok");
            // Toggles the stored flag: 0 becomes 1, and any other value becomes 0.
            if (slot.SlotPlayer.parameters.GetIntParameter(PlayerParameter.ready) == 0) {
                var parameters = new Dictionary<PlayerParameter, string>();
                parameters.Add(PlayerParameter.ready, 1 + string.Empty);

                slot.SlotPlayer.parameters.UpdateParametersAndBroadcast(parameters);
            }
            else {
                var parameters = new Dictionary<PlayerParameter, string>();
                parameters.Add(PlayerParameter.ready, 0 + string.Empty);

                slot.SlotPlayer.parameters.UpdateParametersAndBroadcast(parameters);
            }
        }

        // Only the values 0 and 1 change the markers. The main button frame follows (2 for not
        // ready, 1 for ready) only when this seat holds the local player and that player is not
        // the host.
        if (mySlot.SlotPlayer != null) {
            if (slot.SlotPlayer.parameters.GetIntParameter(PlayerParameter.ready) == 0) {
                SetReady(false);

                if (NetworkController.instance.Room.IsPlayerIDHost(NetworkController.instance.MyPlayer.playerID) == false && mySlot.SlotPlayer.playerID == NetworkController.instance.MyPlayer.playerID) {
                    PlayerSlotsControllerGUI.instance.SetMainButtonFrame(/*notReadyFrame*/ 2);
                }
            }

            if (slot.SlotPlayer.parameters.GetIntParameter(PlayerParameter.ready) == 1) {
                SetReady(true);

                if (NetworkController.instance.Room.IsPlayerIDHost(NetworkController.instance.MyPlayer.playerID) == false && mySlot.SlotPlayer.playerID == NetworkController.instance.MyPlayer.playerID) {
                    PlayerSlotsControllerGUI.instance.SetMainButtonFrame(/*readyFrame*/ 1);
                }
            }
        }

    }


    /// <summary>
    /// For any seat other than 0, shows exactly one of the two markers; seat 0 never shows either,
    /// whatever Ready is.
    /// </summary>
    public void SetReady(bool Ready) {

        if (slotID == 0) { //If it's the host
            ready.active = false;
            notReady.active = false;
        }
        else {
            if (Ready) {
                ready.active = true;
                notReady.active = false;
            }
            else {
                ready.active = false;
                notReady.active = true;
            }
        }
    }

    /// <summary>
    /// Acts only when the local player is the host. It hides the host's markers, then sets the main
    /// button to start frame 0 once every other player's ready flag is nonzero, or to frame 3
    /// otherwise; MainRoomButton starts the game only at frame 0.
    /// </summary>
    public void SetReadyForHost() {

        if (mySlot.SlotPlayer != null) {

            if (NetworkController.instance.Room.IsPlayerIDHost(PhotonMessageClasses.instance.GetMyID())) {
    
                Debug.Log(PhotonMessageClasses.instance.GetMyID() + " is host: " + NetworkController.instance.Room.IsPlayerIDHost(PhotonMessageClasses.instance.GetMyID()));

                ready.active = false;
                notReady.active = false;

                if (PlayerSlotsControllerGUI.instance.AllPlayersReady()) {
                    PlayerSlotsControllerGUI.instance.SetMainButtonFrame(/*startButtonFrame*/ 0);
                }
                else {
                    PlayerSlotsControllerGUI.instance.SetMainButtonFrame(/*waitForPlayersFrame*/ 3);
                }
            }
        }
    }

    public void UpdateSlotState() {

        if (myPanel.IsTransitioning) {
            updateInQueue = true;
            return;
        }

            ColorSetup();

            // Ready markers are refreshed first: the host's seat through SetReadyForHost, and the
            // other seats from their stored flag without broadcasting.
            if (mySlot.SlotPlayer != null) {
                if (NetworkController.instance.Room.IsPlayerIDHost(mySlot.SlotPlayer.playerID)) {
                    SetReadyForHost();
                } else
                    ReadySetup(false);
            }

            RoomSlot slot = NetworkController.instance.Room.slots[slotID];

            /* If player deactivated the state (reduce slots amount) disable it in main room */
            if (slotID >= ServerSetup.instance.MaxSlots && slot != null && slot.slotState != SlotState.disabled) {
                Debug.Log(slotID);
                Debug.Log("Slot disabled");
                // The change is local only and is not broadcast; with MaxSlots 4, seats 4 and 5
                // are forced to disabled on each refresh.
                slot.slotState = SlotState.disabled;
            }

            // All three branches write the enum name, so a closed seat reads "closed".
            if (slot.slotState != SlotState.open) {

                SlotStateText.Text = slot.slotState.ToString();
            } else if (slot.SlotPlayer == null) {

                SlotStateText.Text = slot.slotState.ToString();
            } else if (SlotStateText != null) {

                SlotStateText.Text = slot.slotState.ToString();
            }

            switch (slot.slotState) {

                case SlotState.closed:

                    stateChooser.active = true;
                    emptySlot.active = true;
                    SlotStateText.gameObject.active = true;
                    PlayerSlot.gameObject.active = false;
                    EmptyPlayerSlot.gameObject.active = true;

                    playerName = string.Empty;
                    break;

                case SlotState.disabled:

                    // Deactivates the whole seat object, so a disabled seat shows nothing, and its
                    // Update does not run while it stays inactive.
                    Helper.MyAwesomeSetActiveRecursively(this.gameObject, false);

                    playerName = string.Empty;
                    break;

                case SlotState.open:

                    PlayerSlot.gameObject.active = true;
                    EmptyPlayerSlot.gameObject.active = true;
                    emptySlot.active = false;

                    if (slotID == 0) {
                        if (slot.SlotPlayer != null) {

                            playerText1.gameObject.active = true;
                            emptySlot.active = false;

                            // Seat 0 is labelled as the host, for example "Ann HOST"; passing the
                            // player's own color broadcasts nothing.
                            playerName = slot.SlotPlayer.playerDisplayName + " HOST";

                            SetPlayerColor(slot.SlotPlayer.parameters.GetIntParameter(PlayerParameter.color));

                        } else {
                            playerName = string.Empty;
                        }

                    } else {
                        if (slot.SlotPlayer != null) {

                            stateChooser.active = true;
                            playerText1.gameObject.active = true;

                            emptySlot.active = false;
                            SlotStateText.gameObject.active = false;

                            playerName = slot.SlotPlayer.playerDisplayName;

                            SetPlayerColor(slot.SlotPlayer.parameters.GetIntParameter(PlayerParameter.color));


                        } else {

                            // An open seat without a player hides the name and both markers and
                            // shows the state text instead.
                            stateChooser.active = true;
                            playerName = string.Empty;
                            ready.active = false;
                            notReady.active = false;
                            playerText1.gameObject.active = false;
                            emptySlot.active = false;

                            SlotStateText.gameObject.active = true;
                        }
                    }
                    break;

                default:
                    Debug.Log("unknown slot state");
                    break;
            }
    }

    void Start() {

    }

    void Update() {

        // Runs the postponed refresh only after the transition has finished.
        if (updateInQueue && !myPanel.IsTransitioning) {
            UpdateSlotState();
            updateInQueue = false;
        }
    }
}
