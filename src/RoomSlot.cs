/*
 * One slot of a Room, with a state whose changes are pushed to the slots GUI when that GUI exists.
 * A slot maps to its own room parameter and, when open, to the room player at its position among
 * the open slots.
 */
using UnityEngine;

public class RoomSlot
{
    int slotID;
    Room myRoom;
    public RoomsParameters StateParameter;

    SlotState state;

    public RoomSlot(int SlotID, Room MyRoom)
    {
        slotID = SlotID;
        myRoom = MyRoom;
        // Slots map to consecutive RoomsParameters values starting at slot1State, so slot 2 uses
        // slot1State + 2.
        StateParameter = RoomsParameters.slot1State + SlotID;
    }

    public SlotState slotState
    {
        get
        {
            return this.state;
        }

        set
        {
            this.state = value;
            if (PlayerSlotsControllerGUI.instance != null)  PlayerSlotsControllerGUI.instance.SetupSlotsStates(slotID);
        }
    }

    public NetworkPlayer SlotPlayer
    {
        get
        {
            if (this.slotState == SlotState.open)
            {
                // Null when the room has no player at that position yet.
                if (myRoom.players.Count > OpenSlotID)
                {
                    return myRoom.GetPlayerByIterator(OpenSlotID);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    }
        
    public int OpenSlotAmount
    {
        get
        {
            int Result = 0;
            foreach (RoomSlot Slot in myRoom.slots) if (Slot.state == SlotState.open) Result++;
            return Result;
        }
    }
    public int OpenSlotID
    {
        get
        {
            // Position among open slots: slotID minus the non-open slots before it. With states
            // open, closed, open, slot 2 gives 1.
            int Result = slotID;
            for (int i = 0; i < slotID; i++)
            {
                if (myRoom.slots[i].state != SlotState.open) Result--;
            }
            return Result;
        }
    }

}
