/*
 * Reads a player's stats from a Hashtable keyed by PlayerParameterType values cast to byte, one
 * direct cast per field.
 */
using System.Collections;
using Photon.BaseMessages;

/// <summary>
/// A player's stats as getPlayerData answers them: id, image, name, friends and rankings.
/// </summary>
public class PlayerInfo
{
    public int playerID;
    public int imageID;
    public string playerDisplayName;
    public string[] FriendsNames;

    public int PlayerGlobalRating;
    public int Ranking2Players;
    public int Ranking3Players;
    public int Ranking4Players;
    public int Ranking5Players;
    public int Ranking6Players;

    public PlayerInfo(Hashtable PlayerData)
    {
        // The key is boxed as a byte, so an entry stored under an int key with the same number
        // does not match. If an int field's key is missing, unboxing null throws
        // NullReferenceException, while a missing name or friends key leaves that field null.
        playerID = (int)PlayerData[(byte)PlayerParameterType.playerID];
        imageID = (int)PlayerData[(byte)PlayerParameterType.imageID];
        playerDisplayName = (string)PlayerData[(byte)PlayerParameterType.playerDisplayName];
        FriendsNames = (string[])PlayerData[(byte)PlayerParameterType.friends];
        PlayerGlobalRating = (int)PlayerData[(byte)PlayerParameterType.rankingGlobal];
        Ranking2Players = (int)PlayerData[(byte)PlayerParameterType.ranking2];
        Ranking3Players = (int)PlayerData[(byte)PlayerParameterType.ranking3];
        Ranking4Players = (int)PlayerData[(byte)PlayerParameterType.ranking4];
        Ranking5Players = (int)PlayerData[(byte)PlayerParameterType.ranking5];
        Ranking6Players = (int)PlayerData[(byte)PlayerParameterType.ranking6];
    }
}
