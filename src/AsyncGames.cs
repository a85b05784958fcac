using System.Collections.Generic;
using Photon.BaseMessages;
using UnityEngine;

/// <summary>
/// The async games the server listed last, asked for when the async lobby (all games) or my async games screen comes up,
/// shown like NetworkLobby's rooms on the screen that asked: a button per game named by its id, which the menu's ButtonJoinAsyncRoom reads.
/// </summary>
public class AsyncGames : MonoBehaviour
{
    public static AsyncGames instance;

    public List<AsyncGame> asyncGamesList = new List<AsyncGame>();

    public Transform AllGamesParent;            // where the game buttons go in the async lobby
    public Transform MyGamesParent;             // and in my async games
    public Transform GamePrefab;                // a button with a SpriteText and a UIButton
    public MonoBehaviour scriptWithMethodToInvoke;

    private List<GameObject> gameButtons = new List<GameObject>();
    private Transform gamesParent;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        PhotonMessageClasses.instance.EventGetMyAsyncGameListResponce += IncomeAsyncGameList;
        BaseMenuGUI.instance.EventGameLobbyAsyncOn += RequestAllGames;
        BaseMenuGUI.instance.EventMyAsyncGamesOn += RequestMyGames;
    }

    void RequestAllGames()
    {
        gamesParent = AllGamesParent;
        new MessageGetMyAsyncGameList(NetworkController.instance.MyPlayer.playerDisplayName, true);
    }

    void RequestMyGames()
    {
        gamesParent = MyGamesParent;
        new MessageGetMyAsyncGameList(NetworkController.instance.MyPlayer.playerDisplayName, false);
    }

    void IncomeAsyncGameList(MessageGetMyAsyncGameListResponce Message)
    {
        asyncGamesList = Message.asyncGamesList;
        foreach (GameObject button in gameButtons)
        {
            Destroy(button);
        }
        gameButtons.Clear();
        foreach (AsyncGame game in asyncGamesList)
        {
            if (GamePrefab == null || gamesParent == null)
            {
                continue;
            }
            Transform clone = Instantiate(GamePrefab) as Transform;
            clone.parent = gamesParent;
            clone.localPosition = new Vector3(0, -9 * gameButtons.Count, 0);
            clone.name = game.uniqueGameID.ToString();
            clone.GetComponent<SpriteText>().Text = game.name + " (" + game.host + ")";
            clone.GetComponent<UIButton>().scriptWithMethodToInvoke = scriptWithMethodToInvoke;
            gameButtons.Add(clone.gameObject);
        }
    }

    public void JoinAsyncGame(int UniqueGameID)
    {
        new MessageJoinAsyncGame(UniqueGameID, NetworkController.instance.MyPlayer.playerDisplayName);
    }

    public EMakeMoveResult MakeMove(int UniqueGameID, string NextMove, string NextGameState, string PlayerName)
    {
        foreach (AsyncGame game in asyncGamesList)
        {
            if (game.uniqueGameID == UniqueGameID)
            {
                return game.MakeMove(NextMove, NextGameState, PlayerName);
            }
        }
        return EMakeMoveResult.GameNotFound;
    }
}
