using System.Collections.Generic;

/// <summary>
/// What every room holds: the client, the actor numbers of its players in the order they joined, and the players by actor number.
/// </summary>
public abstract class BaseRoom
{
    public ChatPhotonClient photonClient;
    public int[] playersID;
    public string roomName;
    public Dictionary<int, NetworkPlayer> players;

    // follows the actors joining and leaving; called once a frame
    public abstract void Update();

    public NetworkPlayer GetPlayerByIterator(int Iterator)
    {
        return players[playersID[Iterator]];
    }
}
