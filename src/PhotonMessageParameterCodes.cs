/// <summary>
/// Keys of message bodies shared by several message sets: the async game keys (as Photon.BaseMessages.AsyncGameParameter numbers them) and the sender's player id of the game messages.
/// </summary>
public static class PhotonMessageParameterCodes
{
    public const byte GameName = 0;
    public const byte GameListID = 1;
    public const byte PlayerName = 8;
    public const byte Player1Name = 8;
    public const byte Player2Name = 9;
    public const byte Player3Name = 10;
    public const byte Player4Name = 11;
    public const byte Player5Name = 12;
    public const byte Player6Name = 13;
    public const byte HostName = 14;
    public const byte GameList = 27;
    public const byte NextMove = 28;
    public const byte NextGameState = 29;
    public const byte PlayersAmount = 30;
    public const byte AllGames = 32;

    // ParametrType.playerId of every game's message set
    public const byte PlayerId = 152;
}
