/*
 * Wraps a PhotonPeer and keeps the client's view of the server: its connection state, its own
 * actor number, the actors in the current lobby or room and the lobby's room list. Connect,
 * OpJoinLobby and OpJoinRoom send a request and move State on only when the peer accepts it. The
 * answers come back through the listener methods while Service runs, and must be pumped regularly.
 * Join responses and join, leave and name events refresh the actor arrays, and room list events
 * replace RoomList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

/// <summary>
/// The connection to the game's Photon server application: one lobby or room at a time, the actors in it and their names, and the lobby's room list.
/// </summary>
public class PhotonClient : IPhotonPeerListener
{
    public PhotonPeer peer;

    /// <summary>
    /// Stays -1 until a join response sets it.
    /// </summary>
    public int ActorNumber = -1;
    /// <summary>
    /// Parallel to actorNames: the name of ActorNumbersInRoom[i] is actorNames[i]. SetActors
    /// replaces both arrays together.
    /// </summary>
    public int[] ActorNumbersInRoom = new int[0];
    public string RoomName = string.Empty;
    public string UserName = string.Empty;

    // room name -> room properties, as the lobby last listed them
    public Hashtable RoomList = new Hashtable();

    public event DelegateNetworkState EventStateChanged;
    public event LobbyUpdateDelegate EventRoomListUpdated;

    private ClientState state = ClientState.Uninitialized;
    private string[] actorNames = new string[0];

    public PhotonClient()
    {
        peer = new PhotonPeer(this);
    }

    public ClientState State
    {
        get
        {
            return state;
        }

        set
        {
            state = value;
            // Raised on every assignment, even when the state does not change.
            if (EventStateChanged != null)
            {
                EventStateChanged();
            }
        }
    }

    public bool Connect(string ServerAddress, string ApplicationName)
    {
        // If the peer refuses the connect, State is left as it was.
        if (!peer.Connect(ServerAddress, ApplicationName))
        {
            return false;
        }
        State = ClientState.ConnectingToMasterserver;
        return true;
    }

    public bool OpJoinLobby(string LobbyName)
    {
        if (!peer.OpCustom(StandInCodes.OpJoinLobby, new Dictionary<byte, object> { { StandInCodes.ParamRoomName, LobbyName } }, true))
        {
            return false;
        }
        State = ClientState.JoiningLobby;
        return true;
    }

    public bool OpJoinRoom(string NewRoomName)
    {
        if (!peer.OpCustom(StandInCodes.OpJoinOrCreateRoom, new Dictionary<byte, object> { { StandInCodes.ParamRoomName, NewRoomName } }, true))
        {
            return false;
        }
        State = ClientState.Joining;
        return true;
    }

    public void OpSetActorName(string ActorName)
    {
        // UserName is set before the request goes out, and whether the peer accepts it is not
        // checked.
        UserName = ActorName;
        peer.OpCustom(StandInCodes.OpSetActorName, new Dictionary<byte, object> { { StandInCodes.ParamActorName, ActorName } }, true);
    }

    public string GetActorPropertyNameOf(int ActorNr)
    {
        int i = Array.IndexOf(ActorNumbersInRoom, ActorNr);
        // With numbers {3, 7} and names {"a", "b"}, actor 7 is at index 1 and gives "b"; actor 5
        // is not found and gives the empty string.
        return i < 0 ? string.Empty : actorNames[i];
    }

    // delivers what came from the server since the last call; called once a frame
    public virtual void Service()
    {
        peer.Service();
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        Debug.Log(message);
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        if (statusCode == StatusCode.Connect)
        {
            State = ClientState.ConnectedToMaster;
            return;
        }
        Debug.Log("Photon: " + statusCode);
        // A status other than Connect that arrives while the peer is still connected is only
        // logged.
        if (peer.PeerState == PeerStateValue.Connected)
        {
            return; // a warning or notice that the connection outlives
        }
        // Room data is cleared before State changes, so listeners of EventStateChanged see an
        // empty room when they get Disconnected.
        RoomName = string.Empty;
        ActorNumbersInRoom = new int[0];
        actorNames = new string[0];
        State = ClientState.Disconnected;
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        // Only join responses carry room and actor data; responses to other operations, such as
        // setting the actor name, are ignored.
        if (operationResponse.OperationCode != StandInCodes.OpJoinLobby && operationResponse.OperationCode != StandInCodes.OpJoinOrCreateRoom)
        {
            return;
        }
        RoomName = (string)operationResponse[StandInCodes.ParamRoomName];
        ActorNumber = (int)operationResponse[StandInCodes.ParamActorNr];
        SetActors(operationResponse.Parameters);
        // The same response layout serves both joins, and only the operation code decides between
        // JoinedLobby and InRoom.
        State = operationResponse.OperationCode == StandInCodes.OpJoinLobby ? ClientState.JoinedLobby : ClientState.InRoom;
    }

    public virtual void OnEvent(EventData eventData)
    {
        switch (eventData.Code)
        {
            case StandInCodes.EvJoin:
            case StandInCodes.EvLeave:
            case StandInCodes.EvActorName:
                SetActors(eventData.Parameters);
                break;
            case StandInCodes.EvRoomList:
                // The whole table is replaced, not merged, so a room missing from the event
                // disappears from RoomList.
                RoomList = (Hashtable)eventData[StandInCodes.ParamRoomList];
                if (EventRoomListUpdated != null)
                {
                    EventRoomListUpdated();
                }
                break;
        }
    }

    private void SetActors(Dictionary<byte, object> Parameters)
    {
        // Both keys must be present in the parameters, or the dictionary indexer throws
        // KeyNotFoundException.
        ActorNumbersInRoom = (int[])Parameters[StandInCodes.ParamActorList];
        actorNames = (string[])Parameters[StandInCodes.ParamActorNames];
    }
}
