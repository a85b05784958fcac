/*
 * Draws the whole menu with Unity's immediate-mode GUI: login, registration, lobby, room, waiting,
 * reconnect popups and a debug panel for async games, saves and friends. Each OnGUI pass draws the
 * chat first. The network state reported by NetworkController then picks a group of screens,
 * menuState picks one screen within that group, and any pending popup is drawn last. Network
 * message handlers and button clicks only change menuState or other fields, so their effect
 * appears on the next pass. Update compares menuState with its value on the previous frame and
 * raises the matching On/Off/Still events, which other code, including this class, subscribes to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon;
using Photon.BaseMessages;
using Photon.Chat;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Kept as a single instance: Awake keeps the first component and destroys the game object of any
/// later one, and other code reaches the survivor through the static instance field.
/// </summary>
public class BaseMenuGUI : MonoBehaviour
{
    public Material ColorMaterial;
    /// <summary>
    /// Minimum width (x) and height (y) passed to most buttons and boxes through
    /// GUILayout.MinWidth/MinHeight; the chat display also receives it on every pass.
    /// </summary>
    public Vector2 ButtonsSize;
    public Transform AvatarPrefab;

    /// <summary>
    /// Screen to draw. OnGUI honours it only when the network state matches: login, register, lobby
    /// and async screens while in the lobby room, and room, waiting and game screens while in a
    /// chat room. Update compares it with PreviousMenuState every frame to fire the On/Off/Still
    /// events.
    /// </summary>
    public MenuGUIState menuState = MenuGUIState.None;
    /// <summary>
    /// Value of menuState at the last Update; because both start at None, no change event fires on
    /// the first frame.
    /// </summary>
    private MenuGUIState PreviousMenuState = MenuGUIState.None;

    /// <summary>
    /// Cleared on entering the lobby and on leaving a room; while it is non-null,
    /// RequestRoomParameters keeps asking for room parameters every two seconds.
    /// </summary>
    public RoomParameters currentRoomParameters;

    /// <summary>
    /// Scene index recorded by StartGame just before it loads the game scene, with -1 meaning
    /// nothing is pending; GameWaitForPlayersScreen compares it with Application.loadedLevel to
    /// tell when the new scene has taken over.
    /// </summary>
    private int MenuSceeneID = -1;
    public Color[] colorsList;

    /// <summary>
    /// Set once GameWaitForPlayersScreen has sent its ready message, so that message goes out only
    /// once while the flag stays true.
    /// </summary>
    public bool PlayerLoadingFinished = false;

    #region INPUT_FIELD_VALUES

    /// <summary>
    /// Selects which popup AditionalWindows draws over the current screen; the Activate methods set
    /// it, and each popup's buttons put it back to None.
    /// </summary>
    public AditionalWindowDisplay window;

    #region LOGIN SCREEN

    /// <summary>
    /// Login and Password are restored from PlayerPrefs in Awake and saved there on each LOGIN
    /// click; the initializers are used only when no saved value exists.
    /// </summary>
    public string Login = "player@mail.example";
    public string Password = "password";

    #endregion LOGIN SCREEN

    /// <summary>
    /// Room name typed in the lobby; both the Create Button click and nothing else use it, by
    /// joining a room of this name.
    /// </summary>
    private string NewRoomName = "New Room";

    /// <summary>
    /// This group of strings backs the test fields of CreateAsyncScreen. Each is written back from
    /// its text area on every pass, so typed text persists from frame to frame.
    /// </summary>
    private string gameName = "test";

    private string player1Name = "test";

    private string player2Name = "test2";

    /// <summary>
    /// Kept as text and parsed only when Create is clicked; non-numeric text makes the click do
    /// nothing.
    /// </summary>
    private string playersAmount = "2";

    private string myName = "test";

    private string newState = "teststate";

    private string newMove = "testmove";

    /// <summary>
    /// Parsed with int.TryParse only when make move is clicked; non-numeric text ignores the click.
    /// </summary>
    private string gameID = "0";

    private string movePlayerName = "test";

    private string saveName = "test name";

    private string timestamp = "11-11-2011";

    private string data = "save data";

    /// <summary>
    /// Player and friend names for the friend-list buttons at the bottom of CreateAsyncScreen.
    /// </summary>
    private string playerName = string.Empty;

    private string friendName = string.Empty;

    /// <summary>
    /// Room description typed in the lobby; SendParams sends it as the description room parameter.
    /// </summary>
    private string description = "game description";

    /// <summary>
    /// Typed in the lobby as text. SendParams replaces it with ServerSetup.instance.MaxPlayers when
    /// it does not parse as an integer, and it also decides which of slots 3 to 8 start open.
    /// </summary>
    private string maxPlayers = "5";

    /// <summary>
    /// Registration form fields; RegisterScreen compares each value with its repeat on every pass.
    /// </summary>
    private string email = string.Empty;

    private string repeatEmail = string.Empty;

    private string password = string.Empty;

    private string repeatPassword = string.Empty;

    private string displayName = string.Empty;

    /// <summary>
    /// Text from the last register response, either the success text or the server's error. It is
    /// appended to the client-side mismatch messages on the register screen and cleared on each
    /// REGISTER click and on BACK.
    /// </summary>
    private string lastServerError = string.Empty;

    #endregion INPUT_FIELD_VALUES

    /// <summary>
    /// The surviving singleton, assigned in Awake before any subscriptions are made.
    /// </summary>
    public static BaseMenuGUI instance;

    /// <summary>
    /// Scene loaded by StartGame.
    /// </summary>
    public string GameSceneName;
    /// <summary>
    /// Scene loaded by GoBackToMenu; if it is empty, GoBackToMenu only logs.
    /// </summary>
    public string MenuSceneName;
    /// <summary>
    /// Created in Awake, drawn at the start of every OnGUI pass, and fed incoming chat messages
    /// through the subscription made in Awake.
    /// </summary>
    public ChatController chat;
    /// <summary>
    /// Raised through CallPlayerDropped with the dropped player's display name.
    /// </summary>
    public event PlayerDroped eventPlayerDroped;

    public BaseMenuGUI()
    {

    }

    /// <summary>
    /// Virtual so subclasses can extend it. Only the first instance subscribes to network messages
    /// and menu events; the chat controller is created before chat.IncomeChatMessage is subscribed,
    /// because taking a method group from a null reference would throw.
    /// </summary>
    public virtual void Awake()
    {
        // A later copy destroys its own game object and returns before subscribing anything, so
        // handlers are registered once, by the first instance only.
        if (instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            // Centred popup rectangle set 30% in from the left and top and sized at 40% of the
            // screen; on a 1920x1080 screen that gives x 576, y 324, 768 by 432. It is computed
            // once here, so it does not follow later resolution changes.
            WindowRect = new Rect(Screen.width * 0.3f, Screen.height * .3f, Screen.width * 0.4f, Screen.height * .4f);

            // Restores the credentials that were saved on the last LOGIN click.
            if (PlayerPrefs.HasKey("Login"))
            {
                Login = PlayerPrefs.GetString("Login");
            }

            if (PlayerPrefs.HasKey("Password"))
            {
                Password = PlayerPrefs.GetString("Password");
            }

            chat = new ChatController();

            // Wires network message events to handlers that mostly set menuState or display
            // fields; the screens follow on the next OnGUI pass.
            PhotonMessageClasses.instance.EventIncomeInit += IncomeInitData;
            PhotonMessageClasses.instance.EventLoginResponce += LogingEnd;
            PhotonMessageClasses.instance.EventStartGame += IncomeStartGameMessage;
            PhotonMessageClasses.instance.EventRegisterResponce += IncomeRegisterResponce;
            PhotonMessageClasses.instance.EventChatMessage += chat.IncomeChatMessage;
            PhotonMessageClasses.instance.EventGetMyAsyncGameListResponce += IncomeAsyncGameList;
            PhotonMessageClasses.instance.EventSaveGamesDebugGetList += IncomeSaveList;

            // The class subscribes to its own menu events. Entering GameRoom starts
            // RequestRoomParameters and hides the chat, and entering GameLobby clears
            // currentRoomParameters. All of these are raised from Update through
            // LaunchEventChange.
            this.EventGameRoomScreenOn += RequestRoomParameters;
            this.EventGameRoomScreenOn += ShowRoomChat;
            this.EventGameLobbyScreenOn += EnteringLobby;
        }
    }

    #region EVENTS
    /// <summary>
    /// One parameterless event per MenuGUIState for becoming the current state; LaunchEventChange
    /// raises it on the frame Update sees the change.
    /// </summary>
    public event DelegateMenuMessage EventLoginScreenOn;
    public event DelegateMenuMessage EventConnectingScreenOn;
    public event DelegateMenuMessage EventGameLobbyScreenOn;
    public event DelegateMenuMessage EventGameRoomScreenOn;
    public event DelegateMenuMessage EventGameWaitForPlayersScreenOn;
    public event DelegateMenuMessage EventGameInitializationScreenOn;
    public event DelegateMenuMessage EventGameScreenOn;
    public event DelegateMenuMessage EventRegisterOn;
    public event DelegateMenuMessage EventDisconectedOn;
    public event DelegateMenuMessage EventReconnectingOn;
    public event DelegateMenuMessage EventNoneOn;
    public event DelegateMenuMessage EventCreateAsyncGameOn;
    public event DelegateMenuMessage EventGameLobbyAsyncOn;
    public event DelegateMenuMessage EventMyAsyncGamesOn;
    public event DelegateMenuMessage EventPlayerDetailsOn;
    public event DelegateMenuMessage EventChooseFriendOn;
    public event DelegateMenuMessage EventCreateGameOn;
    public event DelegateMenuMessage EventServerDisconectedOn;


    /// <summary>
    /// Off events are raised by LaunchEventChange for the state being left, after the new state's
    /// On event.
    /// </summary>
    public event DelegateMenuMessage EventLoginScreenOff;
    public event DelegateMenuMessage EventConnectingScreenOff;
    public event DelegateMenuMessage EventGameLobbyScreenOff;
    public event DelegateMenuMessage EventGameRoomScreenOff;
    public event DelegateMenuMessage EventGameWaitForPlayersScreenOff;
    public event DelegateMenuMessage EventGameInitializationScreenOff;
    public event DelegateMenuMessage EventGameScreenOff;
    public event DelegateMenuMessage EventRegisterOff;
    public event DelegateMenuMessage EventDisconectedOff;
    public event DelegateMenuMessage EventReconnectingOff;
    public event DelegateMenuMessage EventNoneOff;
    public event DelegateMenuMessage EventCreateAsyncGameOff;
    public event DelegateMenuMessage EventGameLobbyAsyncOff;
    public event DelegateMenuMessage EventMyAsyncGamesOff;
    public event DelegateMenuMessage EventPlayerDetailsOff;
    public event DelegateMenuMessage EventChooseFriendOff;
    public event DelegateMenuMessage EventCreateGameOff;
    public event DelegateMenuMessage EventServerDisconectedOff;


    /// <summary>
    /// Still events are raised by LaunchEventStill from Update on each frame where menuState has
    /// not changed.
    /// </summary>
    public event DelegateMenuMessage EventLoginScreenStill;
    public event DelegateMenuMessage EventConnectingScreenStill;
    public event DelegateMenuMessage EventGameLobbyScreenStill;
    public event DelegateMenuMessage EventGameRoomScreenStill;
    public event DelegateMenuMessage EventGameWaitForPlayersScreenStill;
    public event DelegateMenuMessage EventGameInitializationScreenStill;
    public event DelegateMenuMessage EventGameScreenStill;
    public event DelegateMenuMessage EventRegisterStill;
    public event DelegateMenuMessage EventDisconectedStill;
    public event DelegateMenuMessage EventReconnectingStill;
    public event DelegateMenuMessage EventNoneStill;
    public event DelegateMenuMessage EventCreateAsyncGameStill;
    public event DelegateMenuMessage EventGameLobbyAsyncStill;
    public event DelegateMenuMessage EventMyAsyncGamesStill;
    public event DelegateMenuMessage EventPlayerDetailsStill;
    public event DelegateMenuMessage EventChooseFriendStill;
    public event DelegateMenuMessage EventCreateGameStill;
    public event DelegateMenuMessage EventServerDisconectedStill;
    #endregion EVENTS
    /// <summary>
    /// Unity may call this several times per frame, once per GUI event, so every branch here must
    /// tolerate repeats: calls such as JoinLobby can run more than once per frame. States not
    /// listed under the current network state draw nothing but the chat and popups.
    /// </summary>
    void OnGUI()
    {
        chat.DisplayChat(ButtonsSize);

        // Gives every text area 15 pixels of top and bottom padding; it is reapplied on each pass.
        GUI.skin.textArea.padding = new RectOffset(0, 0, 15, 15);
        switch (NetworkController.instance.GetNetworkState())
        {
            // Losing the server forces ServerDisconected whatever screen was showing and offers a
            // reconnect button.
            case ChatPhotonClient.ChatStateOption.Offline:
                menuState = MenuGUIState.ServerDisconected;
                CannotConnectToServerScreen();
                break;
            // JoinLobby is called on each pass for as long as the network state stays
            // OutsideOfRooms.
            case ChatPhotonClient.ChatStateOption.OutsideOfRooms:
                NetworkController.instance.JoinLobby("game");
                break;
            // While joining, only the chat and any popup are drawn.
            case ChatPhotonClient.ChatStateOption.JoiningLobbyRoom:
                break;
            case ChatPhotonClient.ChatStateOption.InLobbyRoom:
                switch (menuState)
                {
                    case MenuGUIState.LoginScreen:
                        LogingScreen();
                        break;
                    case MenuGUIState.Register:
                        RegisterScreen();
                        break;
                    case MenuGUIState.GameLobby:
                        GameLobbyScreen();
                        break;
                    case MenuGUIState.CreateAsyncGame:
                        CreateAsyncScreen();
                        break;
                    // After a server drop, reaching the lobby room again returns the menu to the
                    // login screen; nothing is drawn on that pass.
                    case MenuGUIState.ServerDisconected:
                        menuState = MenuGUIState.LoginScreen;
                        break;
                }
                break;
            case ChatPhotonClient.ChatStateOption.JoiningChatRoom:
                break;
            case ChatPhotonClient.ChatStateOption.InChatRoom:
                // Room and game screens are drawn only once the client is inside a chat room, so
                // setting menuState to GameRoom before the join completes shows nothing until it
                // does.
                switch (menuState)
                {
                    case MenuGUIState.GameRoom:
                        GameRoomScreen();
                        break;
                    case MenuGUIState.GameWaitForPlayers:
                        GameWaitForPlayersScreen();
                        break;
                    case MenuGUIState.GameInitialization:
                        GameInitializationScreen();
                        break;
                    case MenuGUIState.Game:
                        GameScreen();
                        break;
                    case MenuGUIState.PlayerDisconected:
                        DisconectedScreen();
                        break;
                    case MenuGUIState.Reconecting:
                        ReconectingScreen();
                        break;
                }
                break;
        }
        AditionalWindows();
    }

    /// <summary>
    /// Full-screen test panel that sends async-game, save and friend messages. Each button builds a
    /// message object and keeps no reference to it; replies come back through the handlers
    /// subscribed in Awake.
    /// </summary>
    public virtual void CreateAsyncScreen()
    {
        GUILayout.BeginArea(new Rect((float) (Screen.width*.0), (float) (Screen.height*.0), (float) (Screen.width*1), Screen.height));

        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();

        int amount;
        // Because && short-circuits, TryParse runs only on a click. The game is created for
        // exactly the two typed player names, with the first name also passed separately.
        if (GUILayout.Button("Create") && int.TryParse(playersAmount, out amount))
        {
            new MessageStartAsyncGame(gameName, new[] {player1Name, player2Name}, player1Name, amount);
        }

        GUILayout.Label("game name: ");
        gameName = GUILayout.TextArea(gameName);

        GUILayout.Label("player1 name: ");
        player1Name = GUILayout.TextArea(player1Name);

        GUILayout.Label("player 2 name: ");
        player2Name = GUILayout.TextArea(player2Name);

        GUILayout.Label("players amount: ");
        playersAmount = GUILayout.TextArea(playersAmount);

        GUILayout.EndVertical();
        GUILayout.BeginVertical();

        if (GUILayout.Button("get my games list"))
        {
            // Asks for the games of myName; the reply reaches IncomeAsyncGameList, which does
            // nothing in this class.
            new MessageGetMyAsyncGameList(myName, false);
        }

        GUILayout.Label("my name: ");
        myName = GUILayout.TextArea(myName);

        GUILayout.EndVertical();
        GUILayout.BeginVertical();

        int id;
        if (GUILayout.Button("make move") && int.TryParse(gameID, out id))
        {
            // The move is checked and applied locally by AsyncGames.instance.MakeMove. Ok logs
            // nothing; each failure value logs a line, and any other result logs as unsupported.
            EMakeMoveResult Result = AsyncGames.instance.MakeMove(id, newMove, newState, movePlayerName);
            switch (Result)
            {
                case EMakeMoveResult.Ok:
                    break;
                case EMakeMoveResult.MoveError:
                    Debug.Log("This player don't exist");
                    break;
                case EMakeMoveResult.PlayerNotInTurn:
                    Debug.Log("It's not current player turn");
                    break;
                default:
                    Debug.Log("unsuported error");
                    break;
            }
        }

        GUILayout.Label("game ID: ");
        gameID = GUILayout.TextArea(gameID);

        GUILayout.Label("new state: ");
        newMove = GUILayout.TextArea(newMove);

        GUILayout.Label("my name: ");
        newState = GUILayout.TextArea(newState);

        GUILayout.Label("new move: ");
        movePlayerName = GUILayout.TextArea(movePlayerName);

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();

        // Sends the save name, data and timestamp exactly as typed; the timestamp is not parsed
        // here.
        if (GUILayout.Button("save game"))
        {
            new MessageSaveDebug(saveName, data, timestamp);
        }

        GUILayout.Label("save name: ");
        saveName = GUILayout.TextArea(saveName);

        GUILayout.Label("timestamp: ");
        timestamp = GUILayout.TextArea(timestamp);

        GUILayout.Label("save data: ");
        data = GUILayout.TextArea(data);

        GUILayout.EndVertical();
        GUILayout.BeginVertical();

        if (GUILayout.Button("get save list"))
        {
            // The reply arrives through IncomeSaveList, which logs each entry.
            new MessageSaveGamesDebugGetList();
        }

        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();

        GUILayout.Label("my player name: ");
        playerName = GUILayout.TextArea(playerName);
        if (GUILayout.Button("Get Friends"))
        {
            // Requests the data of the typed player; no reply handler for it is subscribed in this
            // class.
            new MessageGetPlayerData(playerName);
        }

        GUILayout.Label("friend to add: ");
        friendName = GUILayout.TextArea(friendName);
        if (GUILayout.Button("Add friend"))
        {
            new MessageAddFriend(playerName, friendName);
        }
        if (GUILayout.Button("Back"))
        {
            // Returns to the lobby; Update then raises CreateAsyncGame Off and GameLobby On, which
            // clears currentRoomParameters.
            menuState = MenuGUIState.GameLobby;
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
    /// <summary>
    /// Centred login form taking 70% of the screen width, starting 15% from the left.
    /// </summary>
    public virtual void LogingScreen()
    {
        GUILayout.BeginArea(new Rect((float)(Screen.width * .15), (float)(Screen.height * .0), (float)(Screen.width * .7), Screen.height));

        GUILayout.BeginHorizontal();
        GUILayout.Label("Login: ");
        Login = GUILayout.TextArea(Login);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Password: ");
        Password = GUILayout.PasswordField(Password, '*');
        GUILayout.EndHorizontal();

        // Credentials are saved to PlayerPrefs before the login call, so they come back on the
        // next Awake even when the login fails. The result arrives later through LogingEnd.
        if (GUILayout.Button("LOGIN", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            PlayerPrefs.SetString("Login", Login);
            PlayerPrefs.SetString("Password", Password);
            NetworkController.instance.Login(Login, Password);
        }

        if (GUILayout.Button("REGISTER", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            menuState = MenuGUIState.Register;
        }


        GUILayout.EndArea();
    }
    /// <summary>
    /// Lists the rooms in NetworkController.instance.Lobby.roomlist with join buttons, followed by
    /// a form for a new room.
    /// </summary>
    public virtual void GameLobbyScreen()
    {
        GUILayout.BeginArea(new Rect((float) (Screen.width*.15), (float) (Screen.height*.0), (float) (Screen.width*.7), Screen.height));

        GUILayout.Box("Game Lobby");

        GUILayout.BeginVertical();
        foreach (KeyValuePair<string, RoomParameters> room in NetworkController.instance.Lobby.roomlist)
        {
            // Rooms whose player amount parameter is the text "0" are hidden; the test compares
            // strings, not numbers.
            if (room.Value.GetStringParameter(RoomsParameters.playerAmount) != "0")
            {
                GUILayout.BeginHorizontal();
                if (GUILayout.Button(room.Key, GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
                {
                    // menuState switches to GameRoom at once, but GameRoomScreen draws only after
                    // the network state reaches InChatRoom.
                    NetworkController.instance.JoinRoom(room.Key);
                    menuState = MenuGUIState.GameRoom;
                }
                // Shows occupancy as current/max, for example "3/5".
                GUILayout.Box(room.Value.GetStringParameter(RoomsParameters.playerAmount) + "/" + room.Value.GetStringParameter(RoomsParameters.maxPlayers));
                GUILayout.Box(room.Value.GetStringParameter(RoomsParameters.description));
                GUILayout.Box("Unique room ID: " + room.Value.GetStringParameter(RoomsParameters.roomID));
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name:");
        NewRoomName = GUILayout.TextArea(NewRoomName);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Max players:");
        maxPlayers = GUILayout.TextArea(maxPlayers);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Description:");
        description = GUILayout.TextArea(description);
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Create Button", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            // Joining by the typed name is the whole action: menuState stays GameLobby, and the
            // max players and description fields are read only by SendParams.
            NetworkController.instance.JoinRoom(NewRoomName);
        }
        if (GUILayout.Button("Async Games", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            menuState = MenuGUIState.CreateAsyncGame;
        }

        GUILayout.EndVertical();

        GUILayout.EndArea();
    }
    /// <summary>
    /// Builds the room parameter set and sends it. Slots 1 and 2 always start open, and slot n from
    /// 3 to 8 is open only when maxPlayers is greater than n-1. Slot states go out as the integer
    /// value of SlotState in text form.
    /// </summary>
    public virtual void SendParams()
    {
        RoomParameters parameters = new RoomParameters();
        int max;
        if (!int.TryParse(maxPlayers, out max))
            maxPlayers = ServerSetup.instance.MaxPlayers + string.Empty;
        parameters.AddParameter(RoomsParameters.maxPlayers, maxPlayers);
        parameters.AddParameter(RoomsParameters.description, description);

        parameters.AddParameter(RoomsParameters.slot1State, ((int)SlotState.open) + string.Empty);
        parameters.AddParameter(RoomsParameters.slot2State, ((int)SlotState.open) + string.Empty);
        // Worked example: with maxPlayers "4", the checks 4>2 and 4>3 open slots 3 and 4, while
        // 4>4 through 4>7 fail and close slots 5 to 8, so slots 1 to 4 are open.
        if (Convert.ToInt32(maxPlayers) > 2)
            parameters.AddParameter(RoomsParameters.slot3State, ((int)SlotState.open) + string.Empty);
        else
            parameters.AddParameter(RoomsParameters.slot3State, ((int)SlotState.closed) + string.Empty);
        if (Convert.ToInt32(maxPlayers) > 3)
            parameters.AddParameter(RoomsParameters.slot4State, ((int)SlotState.open) + string.Empty);
        else
            parameters.AddParameter(RoomsParameters.slot4State, ((int)SlotState.closed) + string.Empty);
        if (Convert.ToInt32(maxPlayers) > 4)
            parameters.AddParameter(RoomsParameters.slot5State, ((int)SlotState.open) + string.Empty);
        else
            parameters.AddParameter(RoomsParameters.slot5State, ((int)SlotState.closed) + string.Empty);
        if (Convert.ToInt32(maxPlayers) > 5)
            parameters.AddParameter(RoomsParameters.slot6State, ((int)SlotState.open) + string.Empty);
        else
            parameters.AddParameter(RoomsParameters.slot6State, ((int)SlotState.closed) + string.Empty);
        if (Convert.ToInt32(maxPlayers) > 6)
            parameters.AddParameter(RoomsParameters.slot7State, ((int)SlotState.open) + string.Empty);
        else
            parameters.AddParameter(RoomsParameters.slot7State, ((int)SlotState.closed) + string.Empty);
        if (Convert.ToInt32(maxPlayers) > 7)
            parameters.AddParameter(RoomsParameters.slot8State, ((int)SlotState.open) + string.Empty);
        else
            parameters.AddParameter(RoomsParameters.slot8State, ((int)SlotState.closed) + string.Empty);

        // Nothing reaches the server until this call; the parameters above are only collected.
        parameters.SendParamstoServer();
    }
    /// <summary>
    /// Empty hook for subclasses; it is drawn while in a chat room with menuState Game.
    /// </summary>
    public virtual void GameScreen()
    {

    }
    /// <summary>
    /// Lists each disconnected player with vote count and remaining time, and lets this client vote
    /// once per player to drop them.
    /// </summary>
    public virtual void DisconectedScreen()
    {
        GUILayout.BeginArea(new Rect((float)(Screen.width * .2), (float)(Screen.height * .2), (float)(Screen.width * .6), (float)(Screen.height * .6)));

        GUILayout.BeginVertical();
        GUILayout.Label("Waiting for players");

        foreach (DisconectedPlayer dc in NetworkController.instance.disconects.PlayersDCList)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(dc.playerDisplayName + " Votes: " + dc.votesCount + " Remaining time: " + dc.GetRemaningTime());
            // With && the Drop button is not drawn at all once myVote is set, so each player can
            // receive at most one vote from here.
            if (!dc.myVote && GUILayout.Button("Drop"))
            {
                dc.VoteToDisconect();
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        GUILayout.EndArea();
    }
    /// <summary>
    /// Application.LoadLevel swaps scenes at the end of the frame, so right after StartGame
    /// loadedLevel still equals MenuSceeneID and nothing is sent. Once the game scene is loaded the
    /// indices differ, the ready message is sent, and the flag blocks any repeat.
    /// </summary>
    public virtual void GameWaitForPlayersScreen()
    {
        if (!PlayerLoadingFinished && MenuSceeneID != Application.loadedLevel)
        {
            PlayerLoadingFinished = true;
            new MessagePlayerReady();
            MenuSceeneID = -1;
        }

        GUILayout.Box("wait for players");
    }
    /// <summary>
    /// Chat is disabled on every pass while the game initializes; ShowRoomChat only sets it back to
    /// hidden on the next GameRoom entry.
    /// </summary>
    public virtual void GameInitializationScreen()
    {
        GUILayout.Box("wait for game initialization");
        chat.chatState = ChatState.disabled;
    }
    /// <summary>
    /// Three regions: a slot column on the left fifth of the screen, and a centre column with the
    /// player list and room buttons.
    /// </summary>
    public virtual void GameRoomScreen()
    {
        GUILayout.BeginArea(new Rect((float) (Screen.width*0), (float) (Screen.height*.0), (float) (Screen.width*.2), Screen.height));
        if (NetworkController.instance.Room != null)
        {
            if (NetworkController.instance.Room.roomParameters != null)
            {
                // One slot is drawn per ServerSetup.instance.MaxPlayers, so Room.slots must hold
                // at least that many entries.
                for (int i = 0; i < ServerSetup.instance.MaxPlayers; i++)
                {
                    DisplayPlayerSlot(NetworkController.instance.Room.slots[i], i);
                }
            }
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect((float) (Screen.width*.3), (float) (Screen.height*.0), (float) (Screen.width*.4), Screen.height));

        GUILayout.Box("Game Room");

        if (NetworkController.instance.Room != null)
        {
            if (NetworkController.instance.Room.playersID != null)
            {
                // The list is guarded by playersID but iterates players; each host entry is marked
                // with " HOST".
                foreach (KeyValuePair<int, NetworkPlayer> pl in NetworkController.instance.Room.players)
                {
                    if (NetworkController.instance.Room.IsPlayerIDHost(pl.Value.playerID))
                    {
                        GUILayout.Label(pl.Value.playerDisplayName + " HOST");
                    }
                    else
                    {
                        GUILayout.Label(pl.Value.playerDisplayName);
                    }
                }
            }
        }
        // Only the host sees Begin Game, because the host check comes before the button in the &&
        // chain. The host starts locally at once, while the other clients start through
        // IncomeStartGameMessage.
        if (NetworkController.instance.Room != null && NetworkController.instance.Room.IsPlayerIDHost(NetworkController.instance.MyPlayer.playerID) && GUILayout.Button("Begin Game", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            new MessageStartGame();
            StartGame();
        }
        if (GUILayout.Button("Leave Room", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            // Leaving rejoins the lobby and clears currentRoomParameters, which stops the
            // two-second RequestRoomParameters loop on its next run.
            NetworkController.instance.JoinLobby("game");
            menuState = MenuGUIState.GameLobby;
            currentRoomParameters = null;
        }
        // The button is drawn before the null check, so it shows even without a room but acts only
        // when a room exists.
        if (GUILayout.Button("Send Rankings") && NetworkController.instance.Room != null)
        {
            new MessageGameFinished(NetworkController.instance.Room.playersID);
        }
        GUILayout.EndArea();
    }
    /// <summary>
    /// The host gets buttons that cycle a slot's state and broadcast it; everyone else sees
    /// read-only boxes. An open slot 0 is always labelled as the host and needs a SlotPlayer.
    /// </summary>
    public void DisplayPlayerSlot(RoomSlot slot, int id)
    {
        if (NetworkController.instance.Room.IsPlayerIDHost(PhotonMessageClasses.instance.GetMyID()))
        {
            // For the host only, slot 0 also shows its player's colour and offers no button.
            if (slot.slotState == SlotState.open && id == 0)
            {
                GUILayout.Box(slot.SlotPlayer.playerDisplayName + " HOST", GUILayout.MinHeight(ButtonsSize.y));
                GUILayout.Box(slot.SlotPlayer.PlayerColor.ToString());
            }
            else
            {
                if (slot.slotState == SlotState.open)
                {
                    // An occupied open slot shows its player's name as the button and, below it,
                    // the player's colour.
                    if (slot.SlotPlayer != null)
                    {
                        if (GUILayout.Button(slot.SlotPlayer.playerDisplayName, GUILayout.MinHeight(ButtonsSize.y)))
                        {
                            // Cycles to the next value and wraps: with N names in SlotState, value
                            // N-1 becomes 0. Because Enum.GetNames counts names, this relies on
                            // values running 0..N-1. The broadcast sends the slot's own parameter
                            // plus maxPlayers recounted by GetOpenSlotsAmount after the change, so
                            // closing one of five open slots sends "4".
                            slot.slotState = (SlotState)(((int)slot.slotState + 1) % Enum.GetNames(typeof(SlotState)).Length);
                            Dictionary<RoomsParameters, string> parameters = new Dictionary<RoomsParameters, string>();
                            parameters.Add(slot.StateParameter, (int)slot.slotState + string.Empty);
                            parameters.Add(RoomsParameters.maxPlayers, NetworkController.instance.Room.GetOpenSlotsAmount() + string.Empty);
                            NetworkController.instance.Room.roomParameters.UpdateParametersAndBroadcast(parameters);
                        }
                        GUILayout.Box(slot.SlotPlayer.PlayerColor.ToString());
                    }
                    else
                    {
                        if (GUILayout.Button(slot.slotState.ToString(), GUILayout.MinHeight(ButtonsSize.y)))
                        {
                            slot.slotState = (SlotState)(((int)slot.slotState + 1) % Enum.GetNames(typeof(SlotState)).Length);
                            Dictionary<RoomsParameters, string> parameters = new Dictionary<RoomsParameters, string>();
                            parameters.Add(slot.StateParameter, (int)slot.slotState + string.Empty);
                            parameters.Add(RoomsParameters.maxPlayers, NetworkController.instance.Room.GetOpenSlotsAmount() + string.Empty);
                            NetworkController.instance.Room.roomParameters.UpdateParametersAndBroadcast(parameters);
                        }
                    }
                }
                else
                {
                    // Closed or other non-open slots show their state name; clicking cycles them
                    // the same way as above.
                    if (GUILayout.Button(slot.slotState.ToString(), GUILayout.MinHeight(ButtonsSize.y)))
                    {
                        slot.slotState = (SlotState)(((int)slot.slotState + 1) % Enum.GetNames(typeof(SlotState)).Length);
                        Dictionary<RoomsParameters, string> parameters = new Dictionary<RoomsParameters, string>();
                        parameters.Add(slot.StateParameter, (int)slot.slotState + string.Empty);
                        parameters.Add(RoomsParameters.maxPlayers, NetworkController.instance.Room.GetOpenSlotsAmount() + string.Empty);
                        NetworkController.instance.Room.roomParameters.UpdateParametersAndBroadcast(parameters);
                    }
                }
            }
        }
        else
        {
            // The non-host view mirrors the host's layout but uses boxes only and shows no
            // colours.
            if (slot.slotState == SlotState.open && id == 0)
            {
                GUILayout.Box(slot.SlotPlayer.playerDisplayName + " HOST", GUILayout.MinHeight(ButtonsSize.y));
            }
            else
            {
                if (slot.slotState == SlotState.open)
                {
                    if (slot.SlotPlayer != null)
                    {
                        GUILayout.Box(slot.SlotPlayer.playerDisplayName, GUILayout.MinHeight(ButtonsSize.y));
                    }
                    else
                    {
                        GUILayout.Box(slot.slotState.ToString(), GUILayout.MinHeight(ButtonsSize.y));
                    }
                }
                else
                {
                    GUILayout.Box(slot.slotState.ToString(), GUILayout.MinHeight(ButtonsSize.y));
                }
            }
        }
    }
    /// <summary>
    /// Drawn outside any GUILayout area, at the top-left corner. On every pass it marks the local
    /// player as logged out; Reconect asks NetworkController to connect again.
    /// </summary>
    public virtual void CannotConnectToServerScreen()
    {
        menuState = MenuGUIState.ServerDisconected;
        NetworkController.instance.MyPlayer.playerLoggedIn = false;
        GUILayout.Label("connection problem");
        
        if (GUILayout.Button("Reconect", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            NetworkController.instance.Connect();
        }
    }
    /// <summary>
    /// Registration form; the mismatch messages are rebuilt from the current fields on every pass.
    /// </summary>
    public virtual void RegisterScreen()
    {
        GUILayout.BeginArea(new Rect((float)(Screen.width * .15), (float)(Screen.height * .0), (float)(Screen.width * .7), Screen.height));

        GUILayout.BeginHorizontal();
        GUILayout.Label("enter your email: ");
        email = GUILayout.TextArea(email);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("repeat your email: ");
        repeatEmail = GUILayout.TextArea(repeatEmail);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Password: ");
        password = GUILayout.PasswordField(password, '*');
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("repeat password: ");
        repeatPassword = GUILayout.PasswordField(repeatPassword, '*');
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("display name: ");
        displayName = GUILayout.TextArea(displayName);
        GUILayout.EndHorizontal();

        // Example: with different emails, matching passwords and no server message, only the email
        // line is shown.
        string registerErrors = string.Empty;
        if (email != repeatEmail)
        {
            registerErrors += "email and repeated email don't match\n";
        }
        if (password != repeatPassword)
        {
            registerErrors += "password and repeated password don't match\n";
        }

        registerErrors += lastServerError;

        GUILayout.Label(registerErrors);

        GUILayout.BeginHorizontal();
        // REGISTER acts only when both pairs match. Empty fields equal each other, so an all-empty
        // form also passes this check.
        if (GUILayout.Button("REGISTER", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)) && email == repeatEmail && password == repeatPassword)
        {
            // The old server message is cleared before sending so it is not shown while waiting;
            // IncomeRegisterResponce fills it again.
            lastServerError = string.Empty;
            new MessageRegister(email, password, displayName);
        }
        if (GUILayout.Button("BACK", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            lastServerError = string.Empty;
            menuState = MenuGUIState.LoginScreen;
        }
        GUILayout.EndHorizontal();

        GUILayout.EndArea();
    }
    public virtual void ReconectingScreen()
    {
        GUILayout.Label("Reconecting");
    }

    /// <summary>
    /// Room name, room id and failure reason shown by the reconnect popups; the Activate methods
    /// below fill them.
    /// </summary>
    string reconectingRoomName = string.Empty;
    string reconnectingDescription = string.Empty;
    int reconectingRoomID;
    /// <summary>
    /// Opens the yes/no popup and remembers which room StartReconnecting should use if the player
    /// accepts.
    /// </summary>
    public void ReconectingWindowActivate(string RoomName, int RoomID)
    {
        window = AditionalWindowDisplay.ReconectingQuestion;
        reconectingRoomName = RoomName;
        reconectingRoomID = RoomID;
    }
    public void ReconectingUnsuccesfullActivate(string Description)
    {
        reconnectingDescription = Description;
        window = AditionalWindowDisplay.ReconectingUnsuccesfull;
    }
    public void ReconectingNotPossibleWindowActivate(string RoomName)
    {
        window = AditionalWindowDisplay.ReconectingNotPossible;
        reconectingRoomName = RoomName;
    }
    /// <summary>
    /// Draws at most one popup; all three share window id 0 and WindowRect, and Unity passes that
    /// id to the chosen window function.
    /// </summary>
    public void AditionalWindows()
    {
        switch (window)
        {
            case AditionalWindowDisplay.ReconectingQuestion:
                GUI.Window(0, WindowRect, ReconectingWindow, "Reconecting");
                break;
            case AditionalWindowDisplay.ReconectingNotPossible:
                GUI.Window(0, WindowRect, ReconectingNotPossibleWindow, "Reconecting");
                break;
            case AditionalWindowDisplay.ReconectingUnsuccesfull:
                GUI.Window(0, WindowRect, ReconectingUnsuccesfull, "Reconecting");
                break;
            default:
                break;
        }
    }

    Rect WindowRect;

    /// <summary>
    /// Yes closes the popup and starts reconnecting to the stored room. No closes it and deletes
    /// the saved last-room keys, so that room is forgotten.
    /// </summary>
    public void ReconectingWindow(int WindowID)
    {
        GUILayout.BeginVertical();
        GUILayout.Label("Do you want to reconect to last played game?");
        GUILayout.Label("Game name: " + reconectingRoomName);
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Yes", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            window = AditionalWindowDisplay.None;
            NetworkController.instance.StartReconnecting(reconectingRoomName, reconectingRoomID);
        }
        if (GUILayout.Button("No", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            window = AditionalWindowDisplay.None;

            PlayerPrefs.DeleteKey("photonLastRoomName");
            PlayerPrefs.DeleteKey("photonLastRoomID");
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Acknowledging the popup also deletes the saved last-room keys.
    /// </summary>
    public void ReconectingNotPossibleWindow(int WindowID)
    {
        GUILayout.BeginVertical();
        GUILayout.Label("Reconecting to last played game is impossible becouse last played game have ended");
        GUILayout.Label("Game name: " + reconectingRoomName);
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Ok", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            window = AditionalWindowDisplay.None;

            PlayerPrefs.DeleteKey("photonLastRoomName");
            PlayerPrefs.DeleteKey("photonLastRoomID");
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Shows the reason given to ReconectingUnsuccesfullActivate; Ok closes the popup and deletes
    /// the saved last-room keys.
    /// </summary>
    public void ReconectingUnsuccesfull(int WindowID)
    {
        GUILayout.BeginVertical();
        GUILayout.Label("Reconecting unsuccesfull");
        GUILayout.Label("Reason: " + reconnectingDescription);
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Ok", GUILayout.MinWidth(ButtonsSize.x), GUILayout.MinHeight(ButtonsSize.y)))
        {
            window = AditionalWindowDisplay.None;
            PlayerPrefs.DeleteKey("photonLastRoomName");
            PlayerPrefs.DeleteKey("photonLastRoomID");
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// A value of 1 logs the player in, stores the name from the server, moves to the lobby and
    /// joins the "game" lobby. A value of 0 returns to the login screen, and any other value
    /// changes nothing.
    /// </summary>
    private void LogingEnd(MessageLoginResponce LoginResponce)
    {
        if (LoginResponce.loginSuccesfull == 1)
        {
            NetworkController.instance.MyPlayer.playerLoggedIn = true;
            menuState = MenuGUIState.GameLobby;
            NetworkController.instance.SetPlayerName(LoginResponce.playerName);
            NetworkController.instance.JoinLobby("game");
        }
        if (LoginResponce.loginSuccesfull == 0)
        {
            menuState = MenuGUIState.LoginScreen;
        }
    }
    /// <summary>
    /// Only a client still in GameRoom starts. A host that already ran StartGame is in
    /// GameWaitForPlayers by then, so if it receives a start message it ignores it.
    /// </summary>
    private void IncomeStartGameMessage(MessageStartGame message)
    {
        if (menuState == MenuGUIState.GameRoom)
        {
            StartGame();
        }
    }
    public void EndGameFunction()
    {

    }
    /// <summary>
    /// Destroys the parent game object and loads the menu scene. transform.parent must exist.
    /// Destroy takes effect at the end of the frame, so the menuState change below still applies to
    /// this object.
    /// </summary>
    public void GoBackToMenu()
    {
        if (MenuSceneName != string.Empty)
        {
            Destroy(transform.parent.gameObject);
            Application.LoadLevel(MenuSceneName);
            menuState = MenuGUIState.None;
        }
        else
        {
            Debug.Log("MENU SCENE NAME IS NOT SET");
        }
    }
    /// <summary>
    /// The order matters: the disconnect tracker records the players and the game setup before
    /// leaving the room screen, and MenuSceeneID is recorded before LoadLevel so
    /// GameWaitForPlayersScreen can detect the scene switch.
    /// </summary>
    public void StartGame()
    {
        UIManager.instance.rayCamera.gameObject.active = false;
        NetworkController.instance.disconects.CreatePlayersDictionary();
        NetworkController.instance.disconects.SaveLastGameSetup();
        menuState = MenuGUIState.GameWaitForPlayers;
        MenuSceeneID = Application.loadedLevel;
        Application.LoadLevel(GameSceneName);
    }
    /// <summary>
    /// Sent by the server when game initialization starts; the screen switches to the
    /// initialization message on the next pass.
    /// </summary>
    private void IncomeInitData()
    {
        menuState = MenuGUIState.GameInitialization;
    }
    /// <summary>
    /// Puts the result where RegisterScreen shows it; the player stays on the register screen
    /// either way.
    /// </summary>
    public virtual void IncomeRegisterResponce(MessageRegisterResponce responce)
    {
        if (responce.registerSuccesfull)
        {
            lastServerError = "Registrartion Sucessfull";
        }
        else
        {
            lastServerError = responce.registerError;
        }
    }
    /// <summary>
    /// Empty hook for subclasses; it receives the reply to get my games list.
    /// </summary>
    public virtual void IncomeAsyncGameList(MessageGetMyAsyncGameListResponce message)
    {
        
    }
    /// <summary>
    /// Logs a header and then each save entry as text.
    /// </summary>
    public virtual void IncomeSaveList(MessageSaveGamesDebugGetList message)
    {
        Debug.Log("Income Save List");
        foreach (SaveDebug debug in message.saveList)
        {
            Debug.Log(debug);
        }
    }
    /// <summary>
    /// Reschedules itself by name every two seconds while currentRoomParameters is non-null; the
    /// chain ends on the first run that finds it null, which happens after leaving the room or
    /// entering the lobby.
    /// </summary>
    private void RequestRoomParameters()
    {
        if (currentRoomParameters != null)
        {
            new MessageRequestRoomParameters();
            Invoke("RequestRoomParameters", 2f);
        }
    }

    /// <summary>
    /// Subscribed to GameRoom On, so the chat is reset to hidden on each room entry.
    /// </summary>
    private void ShowRoomChat()
    {
        chat.chatState = ChatState.hidden;
    }

    /// <summary>
    /// Subscribed to GameLobby On; clearing the field ends any pending RequestRoomParameters loop.
    /// </summary>
    private void EnteringLobby()
    {
        currentRoomParameters = null;
    }

    /// <summary>
    /// Asks the disconnect tracker whether the other players let this player back in, then answers
    /// with an empty data table either way; a refusal carries a fixed reason text.
    /// </summary>
    public virtual void PrepareReconnectData(string PlayerName, int PlayerServerID)
    {
        if (NetworkController.instance.disconects.PlayerReconnectDecision(PlayerName) == true)
        {
            NetworkController.instance.SendReconnectingData(true, string.Empty, new Hashtable(), PlayerName, PlayerServerID);
        }
        else
        {
            NetworkController.instance.SendReconnectingData(false, "players decided to drop you from the game", new Hashtable(), PlayerName, PlayerServerID);
        }
    }
    /// <summary>
    /// Hook for subclasses; this version only logs.
    /// </summary>
    public virtual void ReconnectAlowed(string PlayerName, int PlayerServerID, Hashtable ReconnectData)
    {
        Debug.Log("Reconnecting");
    }
    /// <summary>
    /// Forgets the saved last room, returns to the lobby and shows the refusal reason in the
    /// unsuccessful-reconnect popup.
    /// </summary>
    public virtual void ReconnectNotAllowed(string PlayerName, int PlayerServerID, string ReconnectNotAllowedDescription)
    {
        PlayerPrefs.DeleteKey("photonLastRoomName");
        PlayerPrefs.DeleteKey("photonLastRoomID");

        NetworkController.instance.JoinLobby("game");
        menuState = MenuGUIState.GameLobby;
        ReconectingUnsuccesfullActivate(ReconnectNotAllowedDescription);
    }

    /// <summary>
    /// Passes straight through to LoadingScreenController.instance.
    /// </summary>
    public void ActivateLoadingScreen(MenuGUIState TimeOutMenuDisplay, float TimeoutTime, string Text)
    {
        LoadingScreenController.instance.ActivateLoadingScreen(TimeOutMenuDisplay, TimeoutTime, Text);
    }
    /// <summary>
    /// Does nothing when no handler is subscribed.
    /// </summary>
    public void CallPlayerDropped(string PlayerDisplayName)
    {
        if (eventPlayerDroped != null)
        {
            eventPlayerDroped(PlayerDisplayName);
        }
    }

    /// <summary>
    /// Raises the On event of the new state first and then the Off event of the old one, so On
    /// handlers run before the previous screen's Off handlers. A state with no case here only logs.
    /// </summary>
    void LaunchEventChange(MenuGUIState EventToStart, MenuGUIState EventToEnd)
    {
        switch (EventToStart)
        {
            case MenuGUIState.Game:
                if (EventGameScreenOn != null)
                {
                    EventGameScreenOn();
                }
                break;
            case MenuGUIState.GameInitialization:
                if (EventGameInitializationScreenOn != null)
                {
                    EventGameInitializationScreenOn();
                }
                break;
            case MenuGUIState.GameLobby:
                if (EventGameLobbyScreenOn != null)
                {
                    EventGameLobbyScreenOn();
                }
                break;
            case MenuGUIState.GameRoom:
                if (EventGameRoomScreenOn != null)
                {
                    EventGameRoomScreenOn();
                }
                break;
            case MenuGUIState.GameWaitForPlayers:
                if (EventGameWaitForPlayersScreenOn != null)
                {
                    EventGameWaitForPlayersScreenOn();
                }
                break;
            case MenuGUIState.LoginScreen:
                if (EventLoginScreenOn != null)
                {
                    EventLoginScreenOn();
                }
                break;
            case MenuGUIState.Register:
                if (EventRegisterOn != null)
                {
                    EventRegisterOn();
                }
                break;
            case MenuGUIState.PlayerDisconected:
                if (EventDisconectedOn != null)
                {
                    EventDisconectedOn();
                }
                break;
            case MenuGUIState.Reconecting:
                if (EventReconnectingOn != null)
                {
                    EventReconnectingOn();
                }
                break;
            case MenuGUIState.ConnectingScreen:
                if (EventConnectingScreenOn != null)
                {
                    EventConnectingScreenOn();
                }
                break;
            case MenuGUIState.CreateAsyncGame:
                if (EventCreateAsyncGameOn != null)
                {
                    EventCreateAsyncGameOn();
                }
                break;
            case MenuGUIState.GameLobbyAsync:
                if (EventGameLobbyAsyncOn != null)
                {
                    EventGameLobbyAsyncOn();
                }
                break;
            case MenuGUIState.MyAsyncGames:
                if (EventMyAsyncGamesOn != null)
                {
                    EventMyAsyncGamesOn();
                }
                break;
            case MenuGUIState.PlayerDetails:
                if (EventPlayerDetailsOn != null)
                {
                    EventPlayerDetailsOn();
                }
                break;
            case MenuGUIState.ChooseFriend:
                if (EventChooseFriendOn != null)
                {
                    EventChooseFriendOn();
                }
                break;
            case MenuGUIState.CreateGame:
                if (EventCreateGameOn != null)
                {
                    EventCreateGameOn();
                }
                break;
            case MenuGUIState.ServerDisconected:
                if (EventServerDisconectedOn != null)
                {
                    EventServerDisconectedOn();
                }
                break;
            case MenuGUIState.None:
                if (EventNoneOn != null)
                {
                    EventNoneOn();
                }
                break;
            default:
                Debug.Log("Game state don't have start event: " + EventToStart.ToString());
                break;
        }

        // Off events mirror the On cases above, keyed by the state being left.
        switch (EventToEnd)
        {
            case MenuGUIState.Game:
                if (EventGameScreenOff != null)
                {
                    EventGameScreenOff();
                }
                break;
            case MenuGUIState.GameInitialization:
                if (EventGameInitializationScreenOff != null)
                {
                    EventGameInitializationScreenOff();
                }
                break;
            case MenuGUIState.GameLobby:
                if (EventGameLobbyScreenOff != null)
                {
                    EventGameLobbyScreenOff();
                }
                break;
            case MenuGUIState.GameRoom:
                if (EventGameRoomScreenOff != null)
                {
                    EventGameRoomScreenOff();
                }
                break;
            case MenuGUIState.GameWaitForPlayers:
                if (EventGameWaitForPlayersScreenOff != null)
                {
                    EventGameWaitForPlayersScreenOff();
                }
                break;
            case MenuGUIState.LoginScreen:
                if (EventLoginScreenOff != null)
                {
                    EventLoginScreenOff();
                }
                break;
            case MenuGUIState.Register:
                if (EventRegisterOff != null)
                {
                    EventRegisterOff();
                }
                break;
            case MenuGUIState.PlayerDisconected:
                if (EventDisconectedOff != null)
                {
                    EventDisconectedOff();
                }
                break;
            case MenuGUIState.Reconecting:
                if (EventReconnectingOff != null)
                {
                    EventReconnectingOff();
                }
                break;
            case MenuGUIState.ConnectingScreen:
                if (EventConnectingScreenOff != null)
                {
                    EventConnectingScreenOff();
                }
                break;
            case MenuGUIState.CreateAsyncGame:
                if (EventCreateAsyncGameOff != null)
                {
                    EventCreateAsyncGameOff();
                }
                break;
            case MenuGUIState.GameLobbyAsync:
                if (EventGameLobbyAsyncOff != null)
                {
                    EventGameLobbyAsyncOff();
                }
                break;
            case MenuGUIState.MyAsyncGames:
                if (EventMyAsyncGamesOff != null)
                {
                    EventMyAsyncGamesOff();
                }
                break;
            case MenuGUIState.PlayerDetails:
                if (EventPlayerDetailsOff != null)
                {
                    EventPlayerDetailsOff();
                }
                break;
            case MenuGUIState.ChooseFriend:
                if (EventChooseFriendOff != null)
                {
                    EventChooseFriendOff();
                }
                break;
            case MenuGUIState.CreateGame:
                if (EventCreateGameOff != null)
                {
                    EventCreateGameOff();
                }
                break;
            case MenuGUIState.ServerDisconected:
                if (EventServerDisconectedOff != null)
                {
                    EventServerDisconectedOff();
                }
                break;
            case MenuGUIState.None:
                if (EventNoneOff != null)
                {
                    EventNoneOff();
                }
                break;
            default:
                Debug.Log("Game state don't have end event: " + EventToEnd.ToString());
                break;
        }
    }
    /// <summary>
    /// Raised every frame in which menuState did not change; a state with no case logs on each such
    /// frame.
    /// </summary>
    void LaunchEventStill(MenuGUIState EventToStill)
    {
        switch (EventToStill)
        {
            case MenuGUIState.Game:
                if (EventGameScreenStill != null)
                {
                    EventGameScreenStill();
                }
                break;
            case MenuGUIState.GameInitialization:
                if (EventGameInitializationScreenStill != null)
                {
                    EventGameInitializationScreenStill();
                }
                break;
            case MenuGUIState.GameLobby:
                if (EventGameLobbyScreenStill != null)
                {
                    EventGameLobbyScreenStill();
                }
                break;
            case MenuGUIState.GameRoom:
                if (EventGameRoomScreenStill != null)
                {
                    EventGameRoomScreenStill();
                }
                break;
            case MenuGUIState.GameWaitForPlayers:
                if (EventGameWaitForPlayersScreenStill != null)
                {
                    EventGameWaitForPlayersScreenStill();
                }
                break;
            case MenuGUIState.LoginScreen:
                if (EventLoginScreenStill != null)
                {
                    EventLoginScreenStill();
                }
                break;
            case MenuGUIState.Register:
                if (EventRegisterStill != null)
                {
                    EventRegisterStill();
                }
                break;
            case MenuGUIState.PlayerDisconected:
                if (EventDisconectedStill != null)
                {
                    EventDisconectedStill();
                }
                break;
            case MenuGUIState.Reconecting:
                if (EventReconnectingStill != null)
                {
                    EventReconnectingStill();
                }
                break;
            case MenuGUIState.ConnectingScreen:
                if (EventConnectingScreenStill != null)
                {
                    EventConnectingScreenStill();
                }
                break;
            case MenuGUIState.CreateAsyncGame:
                if (EventCreateAsyncGameStill != null)
                {
                    EventCreateAsyncGameStill();
                }
                break;
            case MenuGUIState.GameLobbyAsync:
                if (EventGameLobbyAsyncStill != null)
                {
                    EventGameLobbyAsyncStill();
                }
                break;
            case MenuGUIState.MyAsyncGames:
                if (EventMyAsyncGamesStill != null)
                {
                    EventMyAsyncGamesStill();
                }
                break;
            case MenuGUIState.PlayerDetails:
                if (EventPlayerDetailsStill != null)
                {
                    EventPlayerDetailsStill();
                }
                break;
            case MenuGUIState.ChooseFriend:
                if (EventChooseFriendStill != null)
                {
                    EventChooseFriendStill();
                }
                break;
            case MenuGUIState.CreateGame:
                if (EventCreateGameStill != null)
                {
                    EventCreateGameStill();
                }
                break;
            case MenuGUIState.ServerDisconected:
                if (EventServerDisconectedStill != null)
                {
                    EventServerDisconectedStill();
                }
                break;
            case MenuGUIState.None:
                if (EventNoneStill != null)
                {
                    EventNoneStill();
                }
                break;
            default:
                Debug.Log("Game state don't have still event: " + EventToStill.ToString());
                break;
        }
    }

    /// <summary>
    /// Runs once per frame, so changes made during one frame collapse into one. For example,
    /// LoginScreen to Register and back within a frame raises no On/Off events at all. A frame that
    /// fires change events does not fire a Still event.
    /// </summary>
    public virtual void Update()
    {
        if (PreviousMenuState != menuState)
        {
            LaunchEventChange(menuState, PreviousMenuState);
            PreviousMenuState = menuState;
        }
        else
        {
            LaunchEventStill(menuState);
        }
    }
}
