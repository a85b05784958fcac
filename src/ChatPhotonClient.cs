using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

/// <summary>
/// The client the game talks through: each message a byte code and a Hashtable body, sent to the others of the lobby or room,
/// and every message that comes in handed to PhotonMessageClasses; it also keeps the connection alive.
/// </summary>
public class ChatPhotonClient : PhotonClient
{
    public enum ChatStateOption
    {
        Offline,
        OutsideOfRooms,
        JoiningLobbyRoom,
        InLobbyRoom,
        JoiningChatRoom,
        InChatRoom
    }

    // seconds between two REQUEST_ALIVE messages while connected
    public float keepAliveInterval = 10f;
    private float lastAliveTime;

    public bool SendMessage(byte MessageCode, Hashtable MessageBody)
    {
        // The body goes under the ParamData key and is sent reliably.
        return peer.OpCustom(MessageCode, new Dictionary<byte, object> { { StandInCodes.ParamData, MessageBody } }, true);
    }

    public override void Service()
    {
        base.Service();
        // lastAliveTime starts at 0, so the first REQUEST_ALIVE goes once Time.time passes
        // keepAliveInterval.
        if (peer.PeerState == PeerStateValue.Connected && Time.time - lastAliveTime > keepAliveInterval)
        {
            lastAliveTime = Time.time;
            SendMessage(MessageCodes.REQUEST_ALIVE, new Hashtable());
        }
    }

    public override void OnEvent(EventData eventData)
    {
        // Codes from EvRoomList up are the client's own events. Lower codes are game messages.
        if (eventData.Code >= StandInCodes.EvRoomList)
        {
            base.OnEvent(eventData);
            return;
        }
        Hashtable body = eventData[StandInCodes.ParamData] as Hashtable;
        // A message without a body gets an empty Hashtable.
        PhotonMessageClasses.instance.StartEvent(eventData.Code, body == null ? new Hashtable() : body);
    }
}
