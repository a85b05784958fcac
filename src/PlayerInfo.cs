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
    public int Player2;
    public int Player3;
    public int Player4;
    public int Player5;
    public int Player6;

    public PlayerInfo(Hashtable PlayerData)
    {
        playerID = (int)PlayerData[(byte)PlayerParameterType.playerID];
        imageID = (int)PlayerData[(byte)PlayerParameterType.imageID];
        playerDisplayName = (string)PlayerData[(byte)PlayerParameterType.playerDisplayName];
        FriendsNames = (string[])PlayerData[(byte)PlayerParameterType.friends];
        PlayerGlobalRating = (int)PlayerData[(byte)PlayerParameterType.rankingGlobal];
        Player2 = (int)PlayerData[(byte)PlayerParameterType.ranking2];
        Player3 = (int)PlayerData[(byte)PlayerParameterType.ranking3];
        Player4 = (int)PlayerData[(byte)PlayerParameterType.ranking4];
        Player5 = (int)PlayerData[(byte)PlayerParameterType.ranking5];
        Player6 = (int)PlayerData[(byte)PlayerParameterType.ranking6];
    }
}
