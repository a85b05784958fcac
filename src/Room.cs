/*
 * Tracks the room the Photon client is in: one RoomSlot for each of
 * ServerSetup.instance.MaxPlayers and one NetworkPlayer per actor number. The constructor builds
 * slots and players and asks the server for room and player parameters. Update compares the
 * client's actor numbers with the stored ones on each call, and when they change it rebuilds all
 * players and refreshes the slot GUIs. Slot states come from room parameters, and the host and
 * colour helpers read playersID and players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.BaseMessages;


public class Room : BaseRoom
{
    public RoomParameters roomParameters;
    public List<RoomSlot> slots;

    /// <summary>
    /// Actor count seen at the end of the previous Update.
    /// </summary>
    int previousPlayersAmount = 0;

    public Room(ChatPhotonClient PhotonClient) : base()
    {
        slots = new List<RoomSlot>();
        for (int i = 0; i < ServerSetup.instance.MaxPlayers; i++)
        {
            slots.Add(new RoomSlot(i, this));
        }
        photonClient = PhotonClient;
        playersID = photonClient.ActorNumbersInRoom;
        roomName = photonClient.RoomName;
        players = new Dictionary<int, NetworkPlayer>();
        SetupPlayers();
        FirstRequestForRoomParameters();
    }

    public void RoomParametersSetup()
    {
        int MaxPlayers = ServerSetup.instance.MaxPlayers;
        int MaxCombatants = Convert.ToInt32(roomParameters.GetStringParameter(RoomsParameters.maxPlayers));
        
        // A disabled first slot marks slots not yet set up: the first maxPlayers slots open and
        // the rest close, so MaxPlayers 4 with maxPlayers "2" gives open, open, closed, closed.
        // Otherwise each slot takes the state stored under its own parameter, when present.
        if (slots[0].slotState == SlotState.disabled)
        {
            for (int i = 0; i < MaxPlayers; i++)
            {
                if (i < MaxCombatants)
                {
                    slots[i].slotState = SlotState.open;
                }
                else
                {
                    slots[i].slotState = SlotState.closed;
                }
            }
        }
        else
        {
            for (int i = 0; i < MaxPlayers; i++)
            {
                if (roomParameters.GetStringParameter(slots[i].StateParameter) != "-")
                {
                    slots[i].slotState = (SlotState)Convert.ToInt32(roomParameters.GetStringParameter(slots[i].StateParameter));
                }
            }
        }
    }

    public void SetupPlayers()
    {
        // Rebuilds every player, so existing players' parameters go back to their defaults until
        // new parameter messages arrive.
        players.Clear();
        foreach (int ID in playersID)
        {
            players.Add(ID, new NetworkPlayer(ID));
        }
    }

    /// <summary>
    /// Send inital request for room parameters after sucesfull join
    /// the same with players if he does not have parameters set already
    /// </summary>
    public void FirstRequestForRoomParameters()
    {
        if (roomParameters == null)
        {
            new MessageRequestRoomParameters();
            new MessageRequestPlayerParameters(0);
        }    
    }

    public bool IsPlayerIDHost(int PlayerID)
    {
        bool PlayerIDFound = false;
        bool HostFound = true;
        foreach (int ID in playersID)
        {
            // The host is the lowest actor number: true only when PlayerID is present and no ID is
            // smaller. With IDs 3, 5, 7, 3 gives true and 5 gives false; an absent ID gives false.
            if (!PlayerIDFound && ID == PlayerID)
            {
                PlayerIDFound = true;
            }

            if (ID < PlayerID)
            {
                HostFound = false;
            }            
        }
        if (PlayerIDFound && HostFound) return true;
        return false;
    }

    public int GetOpenSlotsAmount()
    {
        int Result = 0;
        foreach (RoomSlot Slot in slots)
        {
            if (Slot.slotState == SlotState.open) Result++;
        }
        return Result;
    }

    public void UniqeColorSetup()
    {
        int MyID = PhotonMessageClasses.instance.GetMyID();
        foreach (KeyValuePair<int, NetworkPlayer> player in players)
        {
            // Only the local player changes colour, and only when someone else already has the
            // same non-default colour; the new index is sent and the loop stops at the first
            // clash.
            if ((player.Key != MyID) && (player.Value.PlayerColor == players[MyID].PlayerColor) && player.Value.PlayerColor != BaseMenuGUI.instance.colorsList[0])
            {
                players[MyID].parameters.AddParameter(PlayerParameter.color, GetNextUniqueColorID());
                players[MyID].parameters.SendParamstoServer();
                break;
            }
        }
    }

    public int GetNextUniqueColorID()
    {
        // Returns the first index from 1 whose colour no player has, or 0 when every colour is
        // taken.
        for (int i = 1; i < BaseMenuGUI.instance.colorsList.Length; i++)
        {
            bool ColorUsed = false;
            foreach (KeyValuePair<int, NetworkPlayer> player in players)
            {
                if (player.Value.PlayerColor == BaseMenuGUI.instance.colorsList[i]) ColorUsed = true;
            }
            if (!ColorUsed) return i;
        }
        return 0; // normaly you dont call this funktion from here, but just in case, return default 

    }

    public override void Update()
    {        
        // A different count or a different order of actor numbers both count as a change.
        bool playersChanged = photonClient.ActorNumbersInRoom.Length != previousPlayersAmount || !photonClient.ActorNumbersInRoom.SequenceEqual(playersID);
        if (playersChanged)
        {
            playersID = photonClient.ActorNumbersInRoom;
            SetupPlayers();
        }

        if (PlayerSlotsControllerGUI.instance != null && playersChanged)
        {
            foreach (PlayerSlotGUI ps in PlayerSlotsControllerGUI.instance.playersSlotsList)
            {
                ps.UpdateSlotState();
            }
        }
     
        previousPlayersAmount = photonClient.ActorNumbersInRoom.Length;
    }
}
