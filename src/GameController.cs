using System.Collections;
using System.Collections.Generic;
using Photon.BaseMessages;
using Photon.Gameplan;
using UnityEngine;

// Starts the Gameplan app: makes the local player's tools from the tools prefab, loads the last map (the help map at first),
// and keeps every player's ToolManager by player id. It registers the view with Stats at start and a play when a game starts.
// In a session (a room of the server's Gameplan lobby) it keeps a ToolManager for every other player, sends each action of the
// local tools to the others and applies theirs to their copies; a player who joins late gets the game state from the host.
public class GameController : MonoBehaviour
{
	public delegate void ToolEventHandler(int playerID, ToolManager tool);
	public delegate void PlayerIDUpdatedHandler(int oldID, int newID);

	public event VoidDelegate GameStarted;
	public event VoidDelegate GameFinished;
	public event ToolEventHandler ToolCreated;
	public event ToolEventHandler ToolDestroyed;
	public event PlayerIDUpdatedHandler PlayerIDUpdated;
	public event VoidDelegate ErrorConnecting;

	// The tools of one player as a prefab: ToolManager, History, the tools, EditInitalizer and their models.
	public GameObject toolsPrefab;
	// The local player's id until a session gives another.
	public int localPlayerID;
	// The server's lobby whose rooms are the sessions.
	public string lobbyName = "Gameplan";
	// The session's chat, when the scene has one.
	public MessageList messageList;

	private static GameController instance;
	// Each player's lasting id (PrefNamesInt.playerID for the local one) and app version (AppVersion), by player id.
	private Dictionary<int, int> uniqueIds = new Dictionary<int, int>();
	private Dictionary<int, int> appVersions = new Dictionary<int, int>();
	// The id the local tools are kept under: localPlayerID, or the actor number in a session.
	private int myID;
	private bool inSession;
	// While the state or a remote player's change is applied to the local tools, they send nothing.
	private bool applyingRemote;
	private int stateRequestID;

	public static GameController Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(GameController)) as GameController;
			}
			return instance;
		}
	}

	public ToolManager LocalTools { get; private set; }

	public Dictionary<int, ToolManager> Tools { get; private set; }

	void Awake()
	{
		instance = this;
		Tools = new Dictionary<int, ToolManager>();
	}

	void Start()
	{
		GameStarted += Stats.RegisterPlay;
		Stats.RegisterView();

		LocalTools = CreateTools(localPlayerID);
		LocalTools.IsLocal = true;
		LocalTools.ToolSettings = new Settings();
		LocalTools.ToolSettings.InitAsLocal();
		// the lasting id, made once per installation
		if (!PlayerPrefs.HasKey(PrefNamesInt.playerID.ToString())) {
			PlayerPrefs.SetInt(PrefNamesInt.playerID.ToString(), Random.Range(1, int.MaxValue));
		}
		myID = localPlayerID;
		uniqueIds[localPlayerID] = PlayerPrefs.GetInt(PrefNamesInt.playerID.ToString());
		appVersions[localPlayerID] = (int)(LicenseCheck.Instance.IsLite ? AppVersion.Lite : AppVersion.Full);
		OnToolCreated(localPlayerID, LocalTools);
		if (NetworkController.instance != null) {
			RouteLocalTools();
			ListenToSession();
		}

		string lastMap = PlayerPrefs.GetString(PrefNames.lastMapID.ToString());
		MapInfo map = new MapInfo();
		map.mapid = string.IsNullOrEmpty(lastMap) ? MapInfo.HELP_ID : lastMap;
		ChangeMap(map);
	}

	// A player's tools: a copy of the tools prefab, kept under the player's id.
	private ToolManager CreateTools(int playerID)
	{
		GameObject tools = Instantiate(toolsPrefab) as GameObject;
		tools.name = "Tools " + playerID;
		tools.SetActive(true);
		ToolManager manager = tools.GetComponent<ToolManager>();
		Tools[playerID] = manager;
		return manager;
	}

	// Loads a map; in a session the host loads it for all (their boards cleared), and anyone else leaves the session first.
	public void ChangeMap(MapInfo info)
	{
		if (!inSession) {
			Map.Instance.LoadMap(info);
		} else if (IsPlayerIDHost(myID)) {
			int requestID = Random.Range(1, int.MaxValue);
			GamePlanMessagesClasses.instance.BeginIgnoringMessages(requestID);
			new MessageChangeMap(myID, info.mapid, requestID);
			ClearBoard();
			Map.Instance.LoadMap(info);
			SendRoomParameters(info);
		} else {
			Popup.Instance.DisplayQuestion(PopupText.NOT_HOST_MAP_LOAD_WARNING, delegate(bool answer, object param) {
				if (answer) {
					LeaveGame();
					Map.Instance.LoadMap(info);
				}
			});
		}
	}

	// Asks for the local player's colour by its palette index; alone, the colour is taken at once, in a session the host grants it.
	public void SetPlayerColor(int colorIndex)
	{
		if (!inSession) {
			LocalTools.ToolSettings.ToolColor = ColorPallete.Instance.GetColor(colorIndex);
		} else if (IsPlayerIDHost(myID)) {
			GrantColor(myID, colorIndex);
		} else {
			new MessageColorChangeRequest(myID, colorIndex);
		}
	}

	public List<PlayerMapData> GetPlayerMap()
	{
		List<PlayerMapData> map = new List<PlayerMapData>();
		foreach (KeyValuePair<int, int> item in uniqueIds) {
			PlayerMapData data = new PlayerMapData();
			data.playerId = item.Key;
			data.uniqueId = item.Value;
			map.Add(data);
		}
		return map;
	}

	public List<AppVersionData> GetAppVersion()
	{
		List<AppVersionData> versions = new List<AppVersionData>();
		foreach (KeyValuePair<int, int> item in appVersions) {
			AppVersionData data = new AppVersionData();
			data.appVersion = item.Value;
			data.uniqueId = uniqueIds[item.Key];
			versions.Add(data);
		}
		return versions;
	}

	public void OnToolCreated(int playerID, ToolManager tool)
	{
		if (ToolCreated != null) {
			ToolCreated(playerID, tool);
		}
	}

	public void OnToolDestroyed(int playerID, ToolManager tool)
	{
		if (ToolDestroyed != null) {
			ToolDestroyed(playerID, tool);
		}
	}

	#region Session

	// Connects to the server; once connected the player's name is set and the lobby joined (ErrorConnecting when that fails).
	public void ConnectToPhoton()
	{
		NetworkController.instance.Connect();
		if (NetworkController.instance.photonClient.State != Photon.LoadBalancing.ClientState.ConnectingToMasterserver) {
			OnErrorConnecting();
		}
	}

	// Hosts a session: a new room named by the room name setting, on a map other than the help map.
	public void StartGame()
	{
		string roomName = PlayerPrefs.GetString(PrefNames.roomname.ToString());
		if (string.IsNullOrEmpty(PlayerPrefs.GetString(PrefNames.username.ToString()))) {
			Popup.Instance.DisplayMessage(PopupText.NEW_SESSION_USERNAME_WARNING);
		} else if (string.IsNullOrEmpty(roomName)) {
			Popup.Instance.DisplayMessage(PopupText.NEW_SESSION_ROOM_NAME_WARNING);
		} else if (Map.Instance.Info == null || Map.Instance.Info.IsHelp) {
			Popup.Instance.DisplayMessage(PopupText.HELP_MAP_WARNING);
		} else if (NetworkController.instance.Lobby.roomlist.ContainsKey(roomName)) {
			Popup.Instance.DisplayMessage(PopupText.NEW_SESSION_ROOM_EXISTS);
		} else {
			NetworkController.instance.JoinRoom(roomName);
		}
	}

	// Joins a session the lobby lists (by name, whether shown in the game list or not) that is not full.
	public void JoinGame(string roomName)
	{
		RoomParameters room;
		if (string.IsNullOrEmpty(PlayerPrefs.GetString(PrefNames.username.ToString()))) {
			Popup.Instance.DisplayMessage(PopupText.JOIN_SESSION_USERNAME_WARNING);
		} else if (roomName == null || !NetworkController.instance.Lobby.roomlist.TryGetValue(roomName, out room)) {
			Popup.Instance.DisplayMessage(PopupText.JOIN_SESSION_ROOM_NOT_EXISTS);
		} else {
			PhotonGame game = new PhotonGame(room, roomName);
			if (game.PlayersLimit > 0 && game.PlayersCount >= game.PlayersLimit) {
				Popup.Instance.DisplayMessage(PopupText.JOIN_SESSION_FULL_ROOM);
			} else {
				NetworkController.instance.JoinRoom(roomName);
			}
		}
	}

	// Leaves the session for the lobby; the local layer stays.
	public void LeaveGame()
	{
		NetworkController.instance.JoinLobby(lobbyName);
	}

	// The host is the player who has been longest in the room.
	public bool IsPlayerIDHost(int playerID)
	{
		return NetworkController.instance.Room != null && NetworkController.instance.Room.IsPlayerIDHost(playerID);
	}

	// The player's AppVersion as a number, -1 while it is not known.
	public int GetPlayerAppVersion(int playerID)
	{
		int version;
		return appVersions.TryGetValue(playerID, out version) ? version : -1;
	}

	private bool IsSending
	{
		get { return inSession && !applyingRemote; }
	}

	private void ListenToSession()
	{
		NetworkController.instance.photonClient.EventStateChanged += HandleNetworkStateChanged;
		GamePlanMessagesClasses messages = GamePlanMessagesClasses.instance;
		messages.EventPlayerData += HandlePlayerData;
		messages.EventPlayerDataUpdate += HandlePlayerDataUpdate;
		messages.EventStroke += HandleStroke;
		messages.EventStartWaypoint += HandleStartWaypoint;
		messages.EventPlaceWaypoint += HandlePlaceWaypoint;
		messages.EventFinishWaypoint += HandleFinishWaypoint;
		messages.EventPlaceIcon += HandlePlaceIcon;
		messages.EventPlaceText += HandlePlaceText;
		messages.EventPlaceFigure += HandlePlaceFigure;
		messages.EventEditObject += HandleEditObject;
		messages.EventRemoveObject += HandleRemoveObject;
		messages.EventHistoryChange += HandleHistoryChange;
		messages.EventClearLayer += HandleClearLayer;
		messages.EventColorChangeRequest += HandleColorChangeRequest;
		messages.EventColorChange += HandleColorChange;
		messages.EventGameStateRequest += HandleGameStateRequest;
		messages.EventGameState += HandleGameState;
		messages.EventChangeMap += HandleChangeMap;
		PhotonMessageClasses.instance.EventChatMessage += HandleChatMessage;
		LicenseCheck.Instance.LicenseChange += HandleLicenseChange;
		if (messageList != null) {
			messageList.MessageCreated += HandleMessageCreated;
		}
	}

	private void HandleNetworkStateChanged()
	{
		switch (NetworkController.instance.photonClient.State) {
		case Photon.LoadBalancing.ClientState.ConnectedToMaster:
			NetworkController.instance.SetPlayerName(PlayerPrefs.GetString(PrefNames.username.ToString()));
			NetworkController.instance.JoinLobby(lobbyName);
			break;
		case Photon.LoadBalancing.ClientState.InRoom:
			BeginSession();
			break;
		case Photon.LoadBalancing.ClientState.JoinedLobby:
			EndSession();
			break;
		case Photon.LoadBalancing.ClientState.Disconnected:
			if (!EndSession()) {
				OnErrorConnecting();
			}
			break;
		}
	}

	// In the room: the local tools go under the actor number; the first in the room sets it up, a later one asks for the game state
	// (holding the others' messages until it comes); everyone learns the player's lasting id, app version and colour.
	private void BeginSession()
	{
		inSession = true;
		ChangeID(myID, NetworkController.instance.MyPlayer.playerID);
		OnToolCreated(myID, LocalTools);
		// the others make this player's (empty) tools before any state request, so the state clears what it drew alone
		new MessagePlayerData(myID, uniqueIds[myID], appVersions[myID]);
		if (NetworkController.instance.photonClient.ActorNumbersInRoom.Length == 1) {
			SendRoomParameters(Map.Instance.Info);
		} else {
			GamePlanMessagesClasses.instance.BeginEventQueue();
			stateRequestID = Random.Range(1, int.MaxValue);
			new MessageGameStateRequest(myID, stateRequestID);
		}
		new MessageColorChangeRequest(myID, ColorPallete.Instance.GetColorIndex(LocalTools.ToolSettings.ToolColor));
		if (GameStarted != null) {
			GameStarted();
		}
	}

	// Out of the room: the other players' tools go, the local ones are kept under the local id again. False when not in a session.
	private bool EndSession()
	{
		if (!inSession) {
			return false;
		}
		inSession = false;
		GamePlanMessagesClasses.instance.FinishEventQueueWithError();
		foreach (KeyValuePair<int, ToolManager> item in new Dictionary<int, ToolManager>(Tools)) {
			if (item.Value != LocalTools) {
				Tools.Remove(item.Key);
				uniqueIds.Remove(item.Key);
				appVersions.Remove(item.Key);
				Destroy(item.Value.gameObject);
				OnToolDestroyed(item.Key, item.Value);
			}
		}
		OnToolDestroyed(myID, LocalTools);
		ChangeID(myID, localPlayerID);
		if (GameFinished != null) {
			GameFinished();
		}
		return true;
	}

	private void ChangeID(int oldID, int newID)
	{
		Tools.Remove(oldID);
		Tools[newID] = LocalTools;
		int uniqueId = uniqueIds[oldID], appVersion = appVersions[oldID];
		uniqueIds.Remove(oldID);
		appVersions.Remove(oldID);
		uniqueIds[newID] = uniqueId;
		appVersions[newID] = appVersion;
		myID = newID;
		if (PlayerIDUpdated != null) {
			PlayerIDUpdated(oldID, newID);
		}
	}

	// The room's parameters as the game list shows them.
	private void SendRoomParameters(MapInfo map)
	{
		RoomParameters parameters = new RoomParameters();
		parameters.AddParameter(RoomsParameters.hostName, PlayerPrefs.GetString(PrefNames.username.ToString()));
		parameters.AddParameter(RoomsParameters.gameName, PlayerPrefs.GetString(PrefNames.sessionName.ToString()));
		parameters.AddParameter(RoomsParameters.mapName, string.IsNullOrEmpty(map.mapname) ? map.mapid : map.mapname);
		parameters.AddParameter(RoomsParameters.maxPlayers, PlayerPrefs.GetInt(PrefNamesInt.playermax.ToString(), ServerSetup.instance.MaxPlayers).ToString());
		parameters.AddParameter(RoomsParameters.visibleInLobby, PlayerPrefs.GetInt(PrefNamesInt.showInLobby.ToString(), 1).ToString());
		parameters.SendParamstoServer();
	}

	private ToolManager CreateRemoteTools(int playerID)
	{
		ToolManager tools = CreateTools(playerID);
		tools.InitTools();
		tools.ToolSettings = new Settings();
		OnToolCreated(playerID, tools);
		return tools;
	}

	// The tools of another player in the session, or null.
	private ToolManager RemoteTools(int playerID)
	{
		ToolManager tools;
		return playerID != myID && Tools.TryGetValue(playerID, out tools) ? tools : null;
	}

	// Clears every player's layer (a new map).
	private void ClearBoard()
	{
		applyingRemote = true;
		foreach (ToolManager tools in Tools.Values) {
			tools.ClearAllObjects();
		}
		applyingRemote = false;
	}

	private void OnErrorConnecting()
	{
		if (ErrorConnecting != null) {
			ErrorConnecting();
		}
	}

	#endregion

	#region Local tools -> messages

	private void RouteLocalTools()
	{
		LocalTools.Draw.StrokeBegin += HandleStrokeBegin;
		LocalTools.Draw.StrokeProgress += HandleStrokeProgress;
		LocalTools.Draw.StrokeEnd += HandleStrokeEnd;
		LocalTools.Waypoint.WaypointLineStarted += HandleWaypointLineStarted;
		LocalTools.Waypoint.WaypointPlaced += HandleWaypointPlaced;
		LocalTools.Waypoint.WaypointLineEnded += HandleWaypointLineEnded;
		LocalTools.Icon.IconPlaced += HandleIconPlaced;
		LocalTools.Text.TextPlaced += HandleTextPlaced;
		LocalTools.Figure.FigurePlaced += HandleFigurePlaced;
		foreach (ToolBase tool in LocalTools.Tools.Values) {
			tool.Edit.ActionRegistered += HandleActionRegistered;
		}
		LocalTools.GetComponent<History>().HistoryChanged += HandleHistoryChanged;
		LocalTools.LayerCleared += HandleLayerCleared;
	}

	private void HandleStrokeBegin(Vector2 position)
	{
		if (IsSending) {
			new MessageStroke(myID, LineToolGL.DrawingState.BeginStroke, position);
		}
	}

	private void HandleStrokeProgress(Vector2 position)
	{
		if (IsSending) {
			new MessageStroke(myID, LineToolGL.DrawingState.Stroking, position);
		}
	}

	private void HandleStrokeEnd(Vector2 position)
	{
		if (IsSending) {
			new MessageStroke(myID, LineToolGL.DrawingState.EndStroke, position);
		}
	}

	private void HandleWaypointLineStarted(int lineId)
	{
		if (IsSending) {
			new MessageStartWaypoint(myID, lineId);
		}
	}

	private void HandleWaypointPlaced(int lineId, Vector3 position)
	{
		if (IsSending) {
			new MessagePlaceWaypoint(myID, lineId, position);
		}
	}

	private void HandleWaypointLineEnded(int lineId)
	{
		if (IsSending) {
			new MessageFinishWaypoint(myID, lineId);
		}
	}

	private void HandleIconPlaced(int eventId, Vector3 position)
	{
		if (IsSending) {
			new MessagePlaceIcon(myID, eventId, position);
		}
	}

	private void HandleTextPlaced(string text, Vector3 position)
	{
		if (IsSending) {
			new MessagePlaceText(myID, text, position);
		}
	}

	private void HandleFigurePlaced(FigureTool.Shape shape, Vector3 position, Vector2 size)
	{
		if (IsSending) {
			new MessagePlaceFigure(myID, size, position, shape);
		}
	}

	private void HandleActionRegistered(Edit.Action action, ToolType toolType)
	{
		if (!IsSending) {
			return;
		}
		Edit.EditAction move = action as Edit.EditAction;
		if (move != null) {
			new MessageEditObject(myID, (int)toolType, action.ElementId, move.Before, move.After);
		} else {
			new MessageRemoveObject(myID, toolType, action.ElementId);
		}
	}

	private void HandleHistoryChanged(HistoryDirection direction)
	{
		if (IsSending) {
			new MessageHistoryChange(myID, direction);
		}
	}

	private void HandleLayerCleared()
	{
		if (IsSending) {
			new MessageClearLayer(myID);
		}
	}

	private void HandleMessageCreated(string text)
	{
		if (inSession) {
			new MessageChatMessage(text);
		}
	}

	private void HandleLicenseChange()
	{
		appVersions[myID] = (int)(LicenseCheck.Instance.IsLite ? AppVersion.Lite : AppVersion.Full);
		if (inSession) {
			new MessagePlayerDataUpdate(myID, uniqueIds[myID], appVersions[myID]);
		}
	}

	#endregion

	#region Messages -> the sender's tools

	// A player who came in: its lasting id and version, and its tools; the messages after it wait until the tools have started (their history listens from then).
	private void HandlePlayerData(MessagePlayerData message)
	{
		uniqueIds[message.senderID] = message.uniquePlayerId;
		appVersions[message.senderID] = message.appVersion;
		if (!Tools.ContainsKey(message.senderID)) {
			CreateRemoteTools(message.senderID);
			GamePlanMessagesClasses.instance.HoldEvents();
			StartCoroutine(ReleaseEventsNextFrame());
		}
	}

	private IEnumerator ReleaseEventsNextFrame()
	{
		yield return null;
		GamePlanMessagesClasses.instance.ReleaseEvents();
	}

	private void HandlePlayerDataUpdate(MessagePlayerDataUpdate message)
	{
		uniqueIds[message.senderID] = message.uniquePlayerId;
		appVersions[message.senderID] = message.appVersion;
		PlayerList list = FindObjectOfType(typeof(PlayerList)) as PlayerList;
		if (list != null) {
			list.UpdatePlayerAppVersion(message.senderID);
		}
	}

	private void HandleStroke(MessageStroke message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools == null) {
			return;
		}
		switch (message.drawingState) {
		case LineToolGL.DrawingState.BeginStroke:
			tools.Draw.PrepareNewLine();
			tools.Draw.RegisterTouch(message.position);
			break;
		case LineToolGL.DrawingState.Stroking:
			tools.Draw.RegisterTouch(message.position);
			break;
		case LineToolGL.DrawingState.EndStroke:
			tools.Draw.PrepareLineFinish();
			break;
		}
	}

	private void HandleStartWaypoint(MessageStartWaypoint message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.Waypoint.RemoteCreateLine(message.lineID);
		}
	}

	private void HandlePlaceWaypoint(MessagePlaceWaypoint message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.Waypoint.RemoteCreatePoint(message.lineID, message.position);
		}
	}

	private void HandleFinishWaypoint(MessageFinishWaypoint message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.Waypoint.RemoteFinishLine(message.lineID);
		}
	}

	private void HandlePlaceIcon(MessagePlaceIcon message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.Icon.PlaceIcon(message.iconID, message.position);
		}
	}

	private void HandlePlaceText(MessagePlaceText message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.Text.PlaceText(message.text, message.position);
		}
	}

	private void HandlePlaceFigure(MessagePlaceFigure message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.Figure.RemotePlaceFigure(message.shape, message.position, message.size);
		}
	}

	private void HandleEditObject(MessageEditObject message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.Tools[(ToolType)message.toolType].Edit.RemoteRegisterEdit(message.objectID, message.positionBefore, message.positionAfter);
		}
	}

	private void HandleRemoveObject(MessageRemoveObject message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.Tools[message.toolType].Edit.RemoteRegisterEdit(message.objectID);
		}
	}

	private void HandleHistoryChange(MessageHistoryChange message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools == null) {
			return;
		}
		if (message.historyDirection == HistoryDirection.Undo) {
			tools.GetComponent<History>().Undo();
		} else {
			tools.GetComponent<History>().Redo();
		}
	}

	private void HandleClearLayer(MessageClearLayer message)
	{
		ToolManager tools = RemoteTools(message.senderID);
		if (tools != null) {
			tools.ClearAllObjects();
		}
	}

	// The host grants each colour asked for, and tells everyone.
	private void HandleColorChangeRequest(MessageColorChangeRequest message)
	{
		if (IsPlayerIDHost(myID)) {
			GrantColor(message.senderID, message.colorID);
		}
	}

	private void GrantColor(int playerID, int colorIndex)
	{
		new MessageColorChange(myID, playerID, colorIndex);
		SetToolsColor(playerID, colorIndex);
	}

	private void HandleColorChange(MessageColorChange message)
	{
		SetToolsColor(message.playerID, message.colorID);
	}

	private void SetToolsColor(int playerID, int colorIndex)
	{
		ToolManager tools;
		if (Tools.TryGetValue(playerID, out tools)) {
			tools.ToolSettings.ToolColor = ColorPallete.Instance.GetColor(colorIndex);
		}
	}

	// Each player confirms a request for the game state (later messages of theirs are not in it); the host sends the state.
	private void HandleGameStateRequest(MessageGameStateRequest message)
	{
		new MessageGameStateRequestConfirm(myID, message.requestID);
		if (IsPlayerIDHost(myID)) {
			GameStateData state = new GameStateData();
			state.CreateGameState();
			new MessageGameState(myID, message.senderID, state.Serialize());
		}
	}

	private void HandleGameState(MessageGameState message)
	{
		if (message.receiverID != myID) {
			return;
		}
		GameStateData state = GameStateData.Deserialize(message.gameState);
		if (state == null) {
			GamePlanMessagesClasses.instance.FinishEventQueueWithError();
			Popup.Instance.DisplayMessage(PopupText.GAME_STATE_SYNCH_ERROR);
			return;
		}
		// the players are known, and their new tools start, before the state is applied to them (their history then follows what is replayed after it)
		ApplyPlayers(state);
		foreach (ToolStateData data in state.toolsData) {
			if (!Tools.ContainsKey(data.playerID)) {
				CreateRemoteTools(data.playerID);
			}
		}
		StartCoroutine(ApplyGameStateNextFrame(state));
	}

	private IEnumerator ApplyGameStateNextFrame(GameStateData state)
	{
		yield return null;
		ApplyGameState(state);
		GamePlanMessagesClasses.instance.FinishEventQueue(stateRequestID);
	}

	// The joiner's side: the session's map, every player's lasting id and version, and every layer as the host has it.
	public void ApplyGameState(GameStateData state)
	{
		applyingRemote = true;
		ApplyPlayers(state);
		if (!string.IsNullOrEmpty(state.mapID) && (Map.Instance.Info == null || Map.Instance.Info.mapid != state.mapID)) {
			MapInfo map = new MapInfo();
			map.mapid = state.mapID;
			Map.Instance.LoadMap(map);
		}
		foreach (ToolStateData data in state.toolsData) {
			ToolManager tools;
			if (!Tools.TryGetValue(data.playerID, out tools)) {
				tools = CreateRemoteTools(data.playerID);
			}
			data.ApplyToolData(tools);
		}
		applyingRemote = false;
	}

	// Every other player's lasting id and app version, as the state holds them.
	private void ApplyPlayers(GameStateData state)
	{
		foreach (PlayerMapData player in state.playerMap) {
			if (player.playerId != myID) {
				uniqueIds[player.playerId] = player.uniqueId;
				foreach (AppVersionData version in state.appVersion) {
					if (version.uniqueId == player.uniqueId) {
						appVersions[player.playerId] = version.appVersion;
					}
				}
			}
		}
	}

	// The host's new map: the board is cleared, the map loaded, and the host told; it ignores the others until they have.
	private void HandleChangeMap(MessageChangeMap message)
	{
		ClearBoard();
		MapInfo map = new MapInfo();
		map.mapid = message.uniqueMapId;
		Map.Instance.LoadMap(map);
		new MessageChangeMapConfirm(myID, message.requestID);
	}

	private void HandleChatMessage(MessageChatMessage message)
	{
		if (messageList != null) {
			messageList.AddMessage(message.messageText);
		}
	}

	#endregion
}
