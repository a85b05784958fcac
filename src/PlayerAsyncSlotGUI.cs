/*
 * Shows one player slot of the asynchronous game setup in one of three looks chosen by SetupSlot,
 * and keeps the chosen state in slotState for PlayerAsyncSlotsControllerGUI to read.
 */
using UnityEngine;

public class PlayerAsyncSlotGUI : MonoBehaviour {

    public GameObject EmptySlot;
    public GameObject AddPlayerText;
    public GameObject Avatar;
    public GameObject AvatarBorder;
    public GameObject PlayerName;
    public string playerName;

    public AsyncSlotState slotState;

    /// <summary>
    /// playerName must be set before calling with Player, because it is copied to the label only at
    /// that point. Empty and Disabled differ only in whether AddPlayerText shows, and an unlisted
    /// state is stored but changes nothing on screen.
    /// </summary>
    public void SetupSlot(AsyncSlotState SlotState) {

        slotState = SlotState;

        switch (slotState) {
            case AsyncSlotState.Empty:

                EmptySlot.active = true;
                Avatar.active = false;
                AvatarBorder.active = false;
                PlayerName.active = false;
                AddPlayerText.active = true;

                break;
            case AsyncSlotState.Player:

                EmptySlot.active = false;
                Avatar.active = true;
                AvatarBorder.active = true;
                PlayerName.active = true;
                AddPlayerText.active = false;

                PlayerName.GetComponent<SpriteText>().Text = playerName;

                break;
            case AsyncSlotState.Disabled:

                EmptySlot.active = true;
                Avatar.active = false;
                AvatarBorder.active = false;
                PlayerName.active = false;
                AddPlayerText.active = false;

                break;
            default:

                break;
        }


    }

    void Start() {


    }

    void Update() {
    }
}
