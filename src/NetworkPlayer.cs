/*
 * Holds one networked player: a server actor ID, a login flag and a PlayerParameters set that
 * starts with color -1 and ready 0. Each instance subscribes to player parameter messages and
 * swaps in a whole new parameter set when a message names its ID. The display name comes from the
 * Photon client for the local player and from a lookup by ID for everyone else. Equality and
 * hashing use only playerID.
 */
using System;
using UnityEngine;
using Photon.BaseMessages;

// a player class, defines parameters and playerID
public class NetworkPlayer
{
    // my parameters
    public PlayerParameters parameters;
    public bool playerLoggedIn = false;

    public int playerID = -1;
    public NetworkPlayer(int PlayerID)
    {
        parameters = new PlayerParameters(this);
        parameters.AddParameter(PlayerParameter.color, -1);
        parameters.AddParameter(PlayerParameter.ready, 0);

        playerID = PlayerID;
        PhotonMessageClasses.instance.EventSetPlayerParameters += new DelegateSetPlayerParameters(GetParameters);
    }
    
    public Color PlayerColor
    {
        get
        {
            // Index 0 or anything out of range falls back to colorsList[0]; with MenuGUI's list
            // the default -1 gives blue and 2 gives green.
            int colorIndex = this.parameters.GetIntParameter(PlayerParameter.color);
            if (colorIndex > 0 && colorIndex < BaseMenuGUI.instance.colorsList.Length) return BaseMenuGUI.instance.colorsList[colorIndex];
            return BaseMenuGUI.instance.colorsList[0];
       }
    }

    public string playerDisplayName
    {
        get
        {
            if (this == NetworkController.instance.MyPlayer)
            {
                return NetworkController.instance.photonClient.UserName;
            }
            return PhotonMessageClasses.instance.GetPlayerNameByID(playerID);
        }
    }

    void GetParameters(MessageSetPlayerParameters message)
    {
        if (message.serverPlayerIDToChange == playerID)
        {
            this.parameters = new PlayerParameters(message.parameters, this);
        }

    }
        
    public override bool Equals(object obj)
    {
        NetworkPlayer player = obj as NetworkPlayer;
        if (player != null)
        {
            return playerID.Equals(player.playerID);
        }
        return false;
    }
    public override int GetHashCode()
    {
        return playerID.GetHashCode();
    }
}
