/*
 * A player known only by a server ID, with a login flag and a display name looked up by that ID.
 * Equality and hashing use playerID alone, both through IEquatable and through the nested comparer
 * for collections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Photon.BaseMessages;

public class Player : IEquatable<Player>
{    
    public bool playerLoggedIn = false;

    public int playerID = -1;
    public Player(int PlayerID)
    {
        playerID = PlayerID;
    }

    public string playerDisplayName
    {
        get
        {
           return PhotonMessageClasses.instance.GetPlayerNameByID(playerID);
        }
    }

    public bool Equals(Player player)
    {
        return playerID.Equals(player.playerID);
    }

    public override int GetHashCode()
    {
        return this.playerID.GetHashCode();
    }

    public class EqualityComparer : IEqualityComparer<Player>
    {

        public bool Equals(Player x, Player y)
        {
            return x.playerID.Equals(y.playerID);
        }

        public int GetHashCode(Player x)
        {
            return x.playerID.GetHashCode();
        }
    }
}
