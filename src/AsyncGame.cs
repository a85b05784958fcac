using System;
using System.Collections;
using Photon.BaseMessages;

/// <summary>
/// An asynchronous game as the server keeps it: name, id, host, players by seat, whose turn it is, and with all its data the last moves and game states.
/// </summary>
public class AsyncGame
{
    public string name;
    public int uniqueGameID;
    public string host;
    public string[] playersNames = new string[6];
    public int playersAmount;
    public int currentPlayerTurn;
    public bool gameStarted;
    public string[] moves = new string[5];
    public string[] gameStates = new string[6];

    // AllData: the moves and game states came too (getAsyncGameData), not only the list entry
    public AsyncGame(Hashtable GameData, bool AllData)
    {
        name = (string)GameData[(byte)AsyncGameParameter.name];
        uniqueGameID = (int)GameData[(byte)AsyncGameParameter.uniqueGameID];
        host = (string)GameData[(byte)AsyncGameParameter.host];
        playersAmount = (int)GameData[(byte)AsyncGameParameter.playersAmount];
        currentPlayerTurn = (int)GameData[(byte)AsyncGameParameter.currentPlayerTurn];
        gameStarted = (bool)GameData[(byte)AsyncGameParameter.gameStarted];
        for (int i = 0; i < playersNames.Length; i++)
        {
            playersNames[i] = (string)GameData[(byte)((int)AsyncGameParameter.playersNames1 + i)];
        }
        if (AllData)
        {
            for (int i = 0; i < moves.Length; i++)
            {
                moves[i] = (string)GameData[(byte)((int)AsyncGameParameter.moves1 + i)];
            }
            for (int i = 0; i < gameStates.Length; i++)
            {
                gameStates[i] = (string)GameData[(byte)((int)AsyncGameParameter.gameStates1 + i)];
            }
        }
    }

    public EMakeMoveResult MakeMove(string NextMove, string NextGameState, string PlayerName)
    {
        int player = Array.IndexOf(playersNames, PlayerName);
        if (PlayerName == null || player < 0)
        {
            return EMakeMoveResult.MoveError;
        }
        if (player != currentPlayerTurn)
        {
            return EMakeMoveResult.PlayerNotInTurn;
        }
        new MessageMakeAsyncMove(uniqueGameID, NextMove, NextGameState);
        Push(moves, NextMove);
        Push(gameStates, NextGameState);
        currentPlayerTurn = (currentPlayerTurn + 1) % Math.Max(1, playersAmount);
        return EMakeMoveResult.Ok;
    }

    // as the server keeps them: into the first free place, the oldest dropped when all are taken
    private static void Push(string[] Kept, string Value)
    {
        int i = Array.IndexOf(Kept, null);
        if (i < 0)
        {
            Array.Copy(Kept, 1, Kept, 0, Kept.Length - 1);
            i = Kept.Length - 1;
        }
        Kept[i] = Value;
    }

    public override string ToString()
    {
        return "async game " + uniqueGameID + " \"" + name + "\" host: " + host + " players: " + string.Join(", ", Array.FindAll(playersNames, n => n != null))
            + " of " + playersAmount + " turn: " + currentPlayerTurn + (gameStarted ? " started" : " waiting for players");
    }
}
