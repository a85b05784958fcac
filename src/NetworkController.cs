/*
 * Awake keeps one controller across scene loads and wires the client's state and room list events
 * and the base message events to the handlers below. Update pumps the client each frame, then
 * updates the room and the disconnect bookkeeping. Entering the lobby resets the room and the
 * disconnect list; joining a room either sets up the room or, when reconnecting, sends a reconnect
 * request. A player whose menu handles that request answers with SendReconnectingData; the answer
 * arriving at the reconnecting player loads the game scene. Room list updates rebuild Lobby and,
 * once per login, check the last played game saved in player prefs, which a finished game deletes.
 */
using System.Collections;
using Photon.BaseMessages;
using Photon.LoadBalancing;
using UnityEngine;

/// <summary>
/// The network side of the game: creates the client and the message classes of its application, connects, joins lobbies and
/// rooms, keeps the lobby's room list, the room, my player and the disconnected players, and answers the base messages that
/// no screen handles (room and player parameters, reconnecting, drop votes, game finished).
/// </summary>
public class NetworkController : MonoBehaviour
{
    public static NetworkController instance;

    public ApplicationType applicationType = ApplicationType.none;
    public string serverAddress = "127.0.0.1:5055";
    public bool connectOnStart = true;

    public ChatPhotonClient photonClient;
    public NetworkPlayer MyPlayer;
    public Room Room;
    public Lobby Lobby = new Lobby(new Hashtable());
    public Disconects disconects = new Disconects();

    public event LobbyUpdateDelegate EventLobyUpdated;
    public event DelegateNetworkState EventInLobbyRoomOn;
    public event DelegateNetworkState EventOfflineOn;

    private bool reconnecting = false;
    private bool lastGameChecked = false;

    void Awake()
    {
        // Any later copy of this object destroys itself, so the first controller and its client
        // stay the only ones.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        photonClient = new ChatPhotonClient();
        photonClient.EventStateChanged += ClientStateChanged;
        photonClient.EventRoomListUpdated += RoomListUpdated;
        // The constructed object is not kept here; the handlers below are attached through
        // PhotonMessageClasses.instance.
        new PhotonMessageClasses(applicationType, photonClient);
        // The id stays -1 until joining a lobby or a room sets it to the client's actor number.
        MyPlayer = new NetworkPlayer(-1);

        PhotonMessageClasses.instance.EventSetRoomParameters += IncomeRoomParameters;
        PhotonMessageClasses.instance.EventSetPlayerParameters += IncomePlayerParameters;
        PhotonMessageClasses.instance.EventReconnectRequest += IncomeReconnectRequest;
        PhotonMessageClasses.instance.EventReconnectResponce += IncomeReconnectResponce;
        PhotonMessageClasses.instance.EventDCVote += IncomeDCVote;
        PhotonMessageClasses.instance.EventGameFinished += IncomeGameFinished;
    }

    void Start()
    {
        if (connectOnStart)
        {
            Connect();
        }
    }

    void Update()
    {
        // The client is pumped before Room and disconects are updated; disconects is updated even
        // outside a room.
        photonClient.Service();
        if (Room != null)
        {
            Room.Update();
        }
        disconects.Update();
    }

    public void Connect()
    {
        // A failed connect is only logged; no retry is made here.
        if (!photonClient.Connect(serverAddress, applicationType.ToString()))
        {
            Debug.Log("cannot connect to " + serverAddress);
        }
    }

    /// <summary>
    /// Joining and Leaving both map to JoiningChatRoom; any state not listed counts as Offline.
    /// </summary>
    public ChatPhotonClient.ChatStateOption GetNetworkState()
    {
        switch (photonClient.State)
        {
            case ClientState.ConnectedToMaster:
                return ChatPhotonClient.ChatStateOption.OutsideOfRooms;
            case ClientState.JoiningLobby:
                return ChatPhotonClient.ChatStateOption.JoiningLobbyRoom;
            case ClientState.JoinedLobby:
                return ChatPhotonClient.ChatStateOption.InLobbyRoom;
            case ClientState.Joining:
            case ClientState.Leaving:
                return ChatPhotonClient.ChatStateOption.JoiningChatRoom;
            case ClientState.InRoom:
                return ChatPhotonClient.ChatStateOption.InChatRoom;
            default:
                return ChatPhotonClient.ChatStateOption.Offline;
        }
    }

    public void JoinLobby(string LobbyName)
    {
        photonClient.OpJoinLobby(LobbyName);
    }

    public void JoinRoom(string RoomName)
    {
        photonClient.OpJoinRoom(RoomName);
    }

    public void Login(string Email, string Password)
    {
        // Clearing the flag lets the next room list update offer the last game again for this
        // login.
        lastGameChecked = false;
        new MessageLogin(Email, Password);
    }

    public void SetPlayerName(string PlayerName)
    {
        photonClient.OpSetActorName(PlayerName);
    }

    // joins the last played game's room again, if the lobby still lists it with the same id, and asks its players to let me back in
    public void StartReconnecting(string RoomName, int RoomID)
    {
        // A saved room that is gone or now has another id can't be rejoined, so the menu shows why
        // instead of joining.
        if (!LobbyStillHasGame(RoomName, RoomID))
        {
            BaseMenuGUI.instance.ReconectingNotPossibleWindowActivate(RoomName);
            return;
        }
        // The flag makes RoomJoined send a reconnect request instead of the normal room setup.
        reconnecting = true;
        BaseMenuGUI.instance.menuState = MenuGUIState.Reconecting;
        JoinRoom(RoomName);
    }

    public void SendReconnectingData(bool ReconnectingAllowed, string NotAllowedDescription, Hashtable ReconnectingData, string PlayerName, int PlayerServerID)
    {
        new MessageReconnectResponce(ReconnectingAllowed, NotAllowedDescription, ReconnectingData, PlayerName, PlayerServerID);
        // Only an allowed reconnect takes the player off the disconnect list kept here.
        if (ReconnectingAllowed)
        {
            disconects.PlayerReconnected(PlayerName, PlayerServerID);
        }
    }

    private void ClientStateChanged()
    {
        switch (photonClient.State)
        {
            case ClientState.JoinedLobby:
                // Back in the lobby, the room and all disconnect bookkeeping of the last room are
                // dropped.
                Room = null;
                disconects.Clear();
                MyPlayer.playerID = photonClient.ActorNumber;
                if (EventInLobbyRoomOn != null)
                {
                    EventInLobbyRoomOn();
                }
                break;
            case ClientState.InRoom:
                RoomJoined();
                break;
            case ClientState.Disconnected:
                // A disconnect also ends any reconnect in progress, so a later room join is
                // handled as a normal one.
                Room = null;
                reconnecting = false;
                if (EventOfflineOn != null)
                {
                    EventOfflineOn();
                }
                break;
        }
    }

    private void RoomJoined()
    {
        MyPlayer.playerID = photonClient.ActorNumber;
        Room = new Room(photonClient);
        // Without the menu GUI, only the player id and the Room are set up.
        if (BaseMenuGUI.instance == null)
        {
            return;
        }
        if (reconnecting)
        {
            new MessageReconectRequest(MyPlayer.playerDisplayName, MyPlayer.playerID);
            return;
        }
        if (photonClient.ActorNumbersInRoom.Length == 1)
        {
            // a new room: its host sets it up, and asks for it back as the server keeps it
            BaseMenuGUI.instance.SendParams();
            new MessageRequestRoomParameters();
        }
        // Both a new and an existing room take the menu to the room screen.
        BaseMenuGUI.instance.menuState = MenuGUIState.GameRoom;
    }

    private void RoomListUpdated()
    {
        // Lobby is rebuilt from scratch on each update, so rooms no longer listed disappear from
        // it.
        Lobby = new Lobby(photonClient.RoomList);
        if (EventLobyUpdated != null)
        {
            EventLobyUpdated();
        }
        CheckLastGame();
    }

    // once a login: offers to go back to the last played game, or tells that it has ended
    private void CheckLastGame()
    {
        // Any of these conditions puts the check off to a later room list update; lastGameChecked
        // is set only once it passes, so the window shows at most once per login.
        if (lastGameChecked || BaseMenuGUI.instance == null || !MyPlayer.playerLoggedIn || !PlayerPrefs.HasKey(PrefNames.photonLastRoomName.ToString()))
        {
            return;
        }
        lastGameChecked = true;
        string roomName = PlayerPrefs.GetString(PrefNames.photonLastRoomName.ToString());
        // The id gives 0 when its key is missing.
        int roomID = PlayerPrefs.GetInt(PrefNamesInt.photonLastRoomID.ToString());
        if (LobbyStillHasGame(roomName, roomID))
        {
            BaseMenuGUI.instance.ReconectingWindowActivate(roomName, roomID);
        }
        else
        {
            BaseMenuGUI.instance.ReconectingNotPossibleWindowActivate(roomName);
        }
    }

    // whether the lobby still lists the room, with the same id
    private bool LobbyStillHasGame(string RoomName, int RoomID)
    {
        RoomParameters room;
        // A room with the same name but another id is a new game and counts as gone: saved id 12
        // against listed id 13 gives false.
        return Lobby.roomlist.TryGetValue(RoomName, out room) && room.GetIntParameter(RoomsParameters.roomID) == RoomID;
    }

    private void IncomeRoomParameters(MessageSetRoomParameters Message)
    {
        if (Room == null)
        {
            return;
        }
        // The room's parameters are replaced as a whole, then applied.
        Room.roomParameters = new RoomParameters(Message.parameters);
        Room.RoomParametersSetup();
    }

    private void IncomePlayerParameters(MessageSetPlayerParameters Message)
    {
        NetworkPlayer player;
        if (Room == null)
        {
            return;
        }
        // players who joined or left earlier in this frame are in the room's list before the parameters go to one of them
        Room.Update();
        // Parameters for a player not in the room are ignored.
        if (!Room.players.TryGetValue(Message.serverPlayerIDToChange, out player))
        {
            return;
        }
        player.parameters = new PlayerParameters(Message.parameters, player);
        if (PlayerSlotsControllerGUI.instance != null)
        {
            PlayerSlotsControllerGUI.instance.updatePlayerColor(player);
        }
    }

    private void IncomeReconnectRequest(MessageReconectRequest Message)
    {
        if (BaseMenuGUI.instance != null)
        {
            BaseMenuGUI.instance.PrepareReconnectData(Message.playerName, Message.playerServerID);
        }
    }

    private void IncomeReconnectResponce(MessageReconnectResponce Message)
    {
        if (!reconnecting || Message.playerName != MyPlayer.playerDisplayName)
        {
            if (Message.reconnectingAllowed)
            {
                disconects.PlayerReconnected(Message.playerName, Message.playerServerId);
            }
            return;
        }
        // The flag is cleared before the answer is handled, so a later answer is not taken as
        // mine.
        reconnecting = false;
        if (!Message.reconnectingAllowed)
        {
            BaseMenuGUI.instance.ReconnectNotAllowed(Message.playerName, Message.playerServerId, Message.reconectingNotAllowedDesription);
            return;
        }
        BaseMenuGUI.instance.ReconnectAlowed(Message.playerName, Message.playerServerId, Message.reconnectingData);
        // The disconnect dictionary and the last game setup are prepared before the game scene
        // loads; this controller outlives the load.
        disconects.CreatePlayersDictionary();
        disconects.SaveLastGameSetup();
        BaseMenuGUI.instance.menuState = MenuGUIState.Game;
        Application.LoadLevel(BaseMenuGUI.instance.GameSceneName);
    }

    private void IncomeDCVote(MessageDCVote Message)
    {
        disconects.IncomeVote(Message.votedPlayerName);
    }

    // the game is over: no one is waited for any more and it can't be reconnected to
    private void IncomeGameFinished(MessageGameFinished Message)
    {
        string ranking = string.Empty;
        // Builds the ranking as the players' names in the order of the message's ids, each led by
        // a space.
        foreach (int playerID in Message.playersIDs)
        {
            ranking += " " + PhotonMessageClasses.instance.GetPlayerNameByID(playerID);
        }
        Debug.Log("Game finished, ranking:" + ranking);
        disconects.Clear();
        // With both keys gone, CheckLastGame returns early, so the ended game is no longer offered
        // at the next login.
        PlayerPrefs.DeleteKey(PrefNames.photonLastRoomName.ToString());
        PlayerPrefs.DeleteKey(PrefNamesInt.photonLastRoomID.ToString());
    }
}
