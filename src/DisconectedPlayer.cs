using Photon.BaseMessages;
using UnityEngine;

/// <summary>
/// A player who left a running game: the others wait for him to reconnect until his time is up or they all vote to drop him.
/// </summary>
public class DisconectedPlayer
{
    public string playerDisplayName;
    public int votesCount = 0;
    public bool myVote = false;

    private float dropTime;

    public DisconectedPlayer(string PlayerDisplayName, float ReconnectTime)
    {
        playerDisplayName = PlayerDisplayName;
        dropTime = Time.time + ReconnectTime;
    }

    // whole seconds left to reconnect
    public int GetRemaningTime()
    {
        return Mathf.Max(0, Mathf.CeilToInt(dropTime - Time.time));
    }

    public void VoteToDisconect()
    {
        if (myVote)
        {
            return;
        }
        myVote = true;
        votesCount++;
        new MessageDCVote(playerDisplayName);
    }
}
