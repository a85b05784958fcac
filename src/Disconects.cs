using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players of the running game and those of them who are gone: a player who leaves the room is waited for, shown on the
/// disconnected screen, and dropped when every player left has voted so or his time is up; a dropped player may not reconnect.
/// </summary>
public class Disconects
{
    public List<DisconectedPlayer> PlayersDCList = new List<DisconectedPlayer>();

    // seconds a disconnected player has to come back
    public float reconnectTime = 60f;

    private Dictionary<int, string> gamePlayers = new Dictionary<int, string>();
    private List<string> droppedPlayers = new List<string>();
    private MenuGUIState stateBeforeDisconect;

    // the players of the game that starts, from the room
    public void CreatePlayersDictionary()
    {
        Clear();
        foreach (KeyValuePair<int, NetworkPlayer> player in NetworkController.instance.Room.players)
        {
            gamePlayers[player.Key] = player.Value.playerDisplayName;
        }
    }

    // kept so that the game can be found again after this client is restarted
    public void SaveLastGameSetup()
    {
        Room room = NetworkController.instance.Room;
        PlayerPrefs.SetString(PrefNames.photonLastRoomName.ToString(), room.roomName);
        PlayerPrefs.SetInt(PrefNamesInt.photonLastRoomID.ToString(), room.roomParameters == null ? -1 : room.roomParameters.GetIntParameter(RoomsParameters.roomID));
    }

    public bool PlayerReconnectDecision(string PlayerDisplayName)
    {
        return gamePlayers.ContainsValue(PlayerDisplayName) && !droppedPlayers.Contains(PlayerDisplayName);
    }

    public void PlayerReconnected(string PlayerDisplayName, int PlayerServerID)
    {
        PlayersDCList.RemoveAll(dc => dc.playerDisplayName == PlayerDisplayName);
        foreach (KeyValuePair<int, string> player in new List<KeyValuePair<int, string>>(gamePlayers))
        {
            if (player.Value == PlayerDisplayName)
            {
                gamePlayers.Remove(player.Key);
            }
        }
        gamePlayers[PlayerServerID] = PlayerDisplayName;
    }

    public void IncomeVote(string PlayerDisplayName)
    {
        foreach (DisconectedPlayer dc in PlayersDCList)
        {
            if (dc.playerDisplayName == PlayerDisplayName)
            {
                dc.votesCount++;
            }
        }
    }

    public void Clear()
    {
        gamePlayers.Clear();
        droppedPlayers.Clear();
        PlayersDCList.Clear();
    }

    // finds who left, drops whom every remaining player voted out or whose time is up, and shows or hides the disconnected screen
    public void Update()
    {
        Room room = NetworkController.instance.Room;
        if (gamePlayers.Count == 0 || room == null)
        {
            return;
        }
        foreach (KeyValuePair<int, string> player in gamePlayers)
        {
            if (Array.IndexOf(room.playersID, player.Key) < 0 && !droppedPlayers.Contains(player.Value) && PlayersDCList.Find(dc => dc.playerDisplayName == player.Value) == null)
            {
                Debug.Log(player.Value + " disconnected");
                PlayersDCList.Add(new DisconectedPlayer(player.Value, reconnectTime));
            }
        }
        foreach (DisconectedPlayer dc in PlayersDCList.ToArray())
        {
            if (dc.votesCount >= room.playersID.Length || dc.GetRemaningTime() == 0)
            {
                PlayersDCList.Remove(dc);
                droppedPlayers.Add(dc.playerDisplayName);
                Debug.Log(dc.playerDisplayName + " dropped from the game");
                if (BaseMenuGUI.instance != null)
                {
                    BaseMenuGUI.instance.CallPlayerDropped(dc.playerDisplayName);
                }
            }
        }
        if (BaseMenuGUI.instance == null)
        {
            return;
        }
        MenuGUIState state = BaseMenuGUI.instance.menuState;
        if (PlayersDCList.Count > 0 && (state == MenuGUIState.Game || state == MenuGUIState.GameInitialization || state == MenuGUIState.GameWaitForPlayers))
        {
            stateBeforeDisconect = state;
            BaseMenuGUI.instance.menuState = MenuGUIState.PlayerDisconected;
        }
        else if (PlayersDCList.Count == 0 && state == MenuGUIState.PlayerDisconected)
        {
            BaseMenuGUI.instance.menuState = stateBeforeDisconect;
        }
    }
}
