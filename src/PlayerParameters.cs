/*
 * Stores a player's parameters in a Hashtable keyed by the PlayerParameter value cast to byte, for
 * the NetworkPlayer that owns it. Values are set one at a time or from a dictionary, and
 * SendParamstoServer sends the whole table with the owner's ID; UpdateParametersAndBroadcast does
 * both.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Photon.BaseMessages;

public class PlayerParameters
{
    //parameters are stored in Hashtable
    private Hashtable playerParameters;
    NetworkPlayer myPlayer;
    public PlayerParameters(NetworkPlayer MyPlayer)
    {
        playerParameters = new Hashtable();
        myPlayer = MyPlayer;
    }

    public PlayerParameters(Hashtable incomingHashtable, NetworkPlayer MyPlayer)
    {
        myPlayer = MyPlayer;
        // Hashtable.Clone makes a shallow copy, so later changes to the incoming table don't show
        // up here.
        playerParameters = incomingHashtable.Clone() as Hashtable;
    }

    public void AddParameter(PlayerParameter paramType, string value)
    {
        playerParameters[(byte)paramType] = value;
    }

    public void AddParameter(PlayerParameter paramType, int value)
    {
        playerParameters[(byte)paramType] = value;
    }

    public string GetStringParameter(PlayerParameter paramType)
    {
        if (playerParameters.ContainsKey((byte)paramType)) return (string)playerParameters[(byte)paramType];
        return "-";
    }

    public int GetIntParameter(PlayerParameter paramType)
    {
        // Convert.ToInt32 reads both the ints stored by AddParameter and numeric strings stored by
        // UpdateParameters; a missing key gives -1.
        if (playerParameters.ContainsKey((byte)paramType)) return Convert.ToInt32(playerParameters[(byte)paramType]);
        return -1;
    }

    public void UpdateParametersAndBroadcast(Dictionary<PlayerParameter, string> ParamsToChange)
    {
        foreach (KeyValuePair<PlayerParameter, string> k in ParamsToChange)
        {
            playerParameters[(byte)k.Key] = k.Value;
        }
        SendParamstoServer();
    }

    public void UpdateParameters(Dictionary<PlayerParameter, string> ParamsToChange)
    {
        foreach (KeyValuePair<PlayerParameter, string> k in ParamsToChange)
        {
            playerParameters[(byte)k.Key] = k.Value;
        }
    }
        
    public void SetParameters(Hashtable Params)
    {
        // Unlike the constructor, this keeps the caller's table itself rather than a copy, so
        // later changes by the caller show up here.
        playerParameters = Params;
    }
    public void SendParamstoServer()
    {
        new MessageSetPlayerParameters(myPlayer.playerID, playerParameters);
    }
   
}
