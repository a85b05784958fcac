/*
 * Tests that drive a Gameplan client through GameController on a local server, with OtherPlayer
 * peers acting as the remote players. Each test builds the scene with Scene, which resets the
 * player loop, prefs and message class singletons, so no state carries over between tests. It then
 * connects, hosts or joins, and trades messages with the peers by event code and Hashtable.
 * Net.Until polls frames until the client reaches the state the next step relies on. Dispose tears
 * down the peers first, then the client's own peer, then the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Gameplan;
using UnityEngine;
using Xunit;
using static Touches;

// Gameplan sessions through GameController in the example's gameplan scene (the date check taken out, as in ToolTests) against the
// stand-in server; the other players are bare peers (OtherPlayer) that send and read the Gameplan messages as Hashtables.
public class SessionTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance of the class for each test, so each test gets its own server and
	/// port.
	/// </summary>
	StandInServer server = new StandInServer();

	public void Dispose()
	{
		// Loops over a copy of Net.others, so the loop does not depend on whether disposing a peer
		// changes that collection.
		foreach (OtherPlayer other in Net.others.ToArray()) {
			other.Dispose();
		}
		// The client disconnects before the server goes away.
		NetworkController.instance.photonClient.peer.Disconnect();
		server.Dispose();
	}

	/// <summary>
	/// MessageType values are the event codes the peers send and receive, and Send and Receive take
	/// them as a byte.
	/// </summary>
	static byte Code(MessageType type) { return (byte)type; }
	/// <summary>
	/// The client's own ToolManager, as opposed to the copies in GameController.Instance.Tools that
	/// are keyed by each remote actor number.
	/// </summary>
	static ToolManager Local { get { return GameController.Instance.LocalTools; } }
	static MapInfo Map(string id) { MapInfo map = new MapInfo(); map.mapid = id; return map; }
	/// <summary>
	/// A point packed as the two-float array the message hashtables carry.
	/// </summary>
	static float[] P(float x, float y) { return new float[] { x, y }; }

	static void OpenSidebar(string name)
	{
		// Taps the collider named after the sidebar plus " Button", then runs 30 frames so
		// whatever the tap starts can settle before the next touch.
		Tap(Find<ObserverCollider>(c => c.name == name + " Button"));
		Frames(30);
	}

	// The gameplan scene of the player named, offline, on map M1 (not the help map).
	void Scene(string user)
	{
		// Resets the frame loop, prefs and both message class singletons, so each build starts
		// from empty static state.
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		PhotonMessageClasses.instance = null;
		GamePlanMessagesClasses.instance = null;
		// Points the client at this test's server port before the scene is built.
		Host.Options["server"] = "127.0.0.1:" + server.Port;
		GameplanScene.Build();
		// Removes DateVerification right after the build, so its popup and input lock never take
		// effect.
		UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType(typeof(DateVerification)));
		PlayerPrefs.SetString(PrefNames.username.ToString(), user);
		// Waits for the first map to load, then switches to M1 and waits again. Hosting refuses
		// the help map, so tests that host need M1.
		Net.Until(() => global::Map.Instance.Info != null);
		GameController.Instance.ChangeMap(Map("M1"));
		Net.Until(() => global::Map.Instance.Info.mapid == "M1");
	}

	static void Until(ChatPhotonClient.ChatStateOption state)
	{
		Net.Until(() => NetworkController.instance.GetNetworkState() == state);
	}

	static void Connect()
	{
		GameController.Instance.ConnectToPhoton();
		Until(ChatPhotonClient.ChatStateOption.InLobbyRoom);
	}

	// Another player's room with the parameters a host sets.
	OtherPlayer Room(string room, string host, string map, string maxPlayers = "4", string visible = "1")
	{
		// Builds a bare peer that joins the room and then publishes the room's parameters. Tracing
		// RefreshListsTheLobbysSessionsSortedByTheChosenFilter shows the inner keys: 55 is read
		// back as the host, 54 as the map, 53 as the game name, 50 as the player limit, and 52 as
		// the visibility checked through visibleInLobby.
		OtherPlayer other = new OtherPlayer(server.Port, host);
		other.Join(room);
		// The room name is sent upper-cased, so a listed game for room "r-beta" reads "R-BETA".
		other.Send(55, Net.H(54, Net.H(55, host, 54, map, 53, room.ToUpper(), 50, maxPlayers, 52, visible)));
		return other;
	}

	// alice hosts r1 and bob (a full version) comes in and announces himself.
	OtherPlayer Hosting()
	{
		// The room name pref is set before StartGame, which reads it from there. Without it,
		// StartGame only shows NEW_SESSION_ROOM_NAME_WARNING.
		Scene("alice");
		PlayerPrefs.SetString(PrefNames.roomname.ToString(), "r1");
		Connect();
		GameController.Instance.StartGame();
		Until(ChatPhotonClient.ChatStateOption.InChatRoom);
		OtherPlayer bob = new OtherPlayer(server.Port, "bob");
		bob.Join("r1");
		// bob announces himself as a full version. The wait that follows makes sure GameController
		// has built a ToolManager for him, so callers can index Tools[bob.actorNr] straight away.
		bob.Send(Code(MessageType.playerData), Net.H(152, bob.actorNr, 172, 77, 178, (int)AppVersion.Full));
		Net.Until(() => GameController.Instance.Tools.ContainsKey(bob.actorNr));
		return bob;
	}

	static List<string> Listed()
	{
		// Returns room names in child order, which is the order the list's current filter sorted
		// them into.
		return GameList.Instance.GetComponentsInChildren<GameElement>().Select(e => e.RoomName).ToList();
	}

	[Fact]
	public void RefreshListsTheLobbysSessionsSortedByTheChosenFilter()
	{
		Scene("carol");
		OtherPlayer zed = Room("r-alpha", "zed", "M-city");
		Room("r-beta", "amy", "M-desert");
		// Visibility "0" keeps this room out of the list, so only two rooms are ever listed.
		Room("r-hidden", "hid", "M-x", "4", "0");
		OpenSidebar("Session");
		Tap(Find<RefreshButton>(b => true));
		Net.Until(() => Listed().Count == 2);
		Assert.True(GameList.Instance.IsEnabled);
		Assert.Equal(new[] { "r-alpha", "r-beta" }, Listed());
		// The Host filter sorts by host name: "amy" comes before "zed", so r-beta moves ahead of
		// r-alpha. The Map filter then sorts "M-city" before "M-desert", which puts r-alpha first
		// again.
		Tap(Find<FilterButton>(b => b.filter == GameList.Filter.Host));
		Assert.Equal(new[] { "r-beta", "r-alpha" }, Listed());
		Tap(Find<FilterButton>(b => b.filter == GameList.Filter.Map));
		Assert.Equal(new[] { "r-alpha", "r-beta" }, Listed());
		// Choosing the Map filter returns the Host button's animation to frame 0.
		Assert.Equal(0, Find<FilterButton>(b => b.filter == GameList.Filter.Host).collider.animation2D.CurrentFrame);
		GameElement beta = GameList.Instance.GetComponentsInChildren<GameElement>()[1];
		Assert.Equal("amy", beta.HostName);
		Assert.Equal("R-BETA", beta.GameName);
		Assert.Equal(4, beta.PlayersMax);
		PhotonGame game = (PhotonGame)beta.Game;
		// UpdateRoom reparses all the parameters. The string counts "3" and "6" come back as the
		// ints 3 and 6.
		game.UpdateRoom(new RoomParameters(Net.H(55, "bea", 54, "M-sea", 53, "SEA", 0, "3", 50, "6")));
		Assert.Equal(new object[] { "bea", "M-sea", "SEA", 3, 6 }, new object[] { game.HostName, game.MapName, game.GameName, game.PlayersCount, game.PlayersLimit });
		// When zed's peer disconnects, its room drops out of the refreshed list.
		zed.Dispose();
		Net.Until(() => Listed().Count == 1);
	}

	[Fact]
	public void HostingAndJoiningFromTheListOrByTypedName()
	{
		Scene("bob");
		Connect();
		GameController.Instance.StartGame();
		// Without a room name pref, starting a game only warns.
		Told(PopupText.NEW_SESSION_ROOM_NAME_WARNING);
		Room("r1", "alice", "M-city", "2");
		PlayerPrefs.SetString(PrefNames.roomname.ToString(), "r1");
		// Waits until the lobby has listed r1, so that StartGame with that name sees it already
		// exists.
		Net.Until(() => NetworkController.instance.Lobby.roomlist.ContainsKey("r1"));
		GameController.Instance.StartGame();
		Told(PopupText.NEW_SESSION_ROOM_EXISTS);
		GameController.Instance.JoinGame("nope");
		Told(PopupText.JOIN_SESSION_ROOM_NOT_EXISTS);

		// from the list: its join button
		OpenSidebar("Session");
		Tap(Find<RefreshButton>(b => true));
		Net.Until(() => Listed().Count == 1);
		Tap(Find<JoinRoomButton>(b => b.gameElement.RoomName == "r1"));
		Until(ChatPhotonClient.ChatStateOption.InChatRoom);
		Assert.Equal("r1", NetworkController.instance.Room.roomName);
		GameController.Instance.LeaveGame();
		Until(ChatPhotonClient.ChatStateOption.InLobbyRoom);

		// a room that is full, then one by its typed name, shown in the lobby or not
		OtherPlayer carol = new OtherPlayer(server.Port, "carol");
		carol.Join("r1");
		// With a limit of "2", the host peer plus carol fill r1, so joining it is refused as full.
		Net.Until(() => NetworkController.instance.Lobby.roomlist["r1"].GetStringParameter(RoomsParameters.playerAmount) == "2");
		GameController.Instance.JoinGame("r1");
		Told(PopupText.JOIN_SESSION_FULL_ROOM);
		Room("r-hidden", "dan", "M-x", "4", "0");
		Net.Until(() => NetworkController.instance.Lobby.roomlist.ContainsKey("r-hidden") && NetworkController.instance.Lobby.roomlist["r-hidden"].GetStringParameter(RoomsParameters.visibleInLobby) == "0");
		// A room hidden from the lobby list can still be joined by typing its exact name into the
		// join box.
		Assert.Empty(Listed().Where(n => n == "r-hidden"));
		Find<JoinSelectedRoomButton>(b => true).inputBox.textMesh.Text = "r-hidden";
		Tap(Find<JoinSelectedRoomButton>(b => true));
		Until(ChatPhotonClient.ChatStateOption.InChatRoom);
		Assert.Equal("r-hidden", NetworkController.instance.Room.roomName);

		// hosting needs a map other than the help map
		GameController.Instance.LeaveGame();
		Until(ChatPhotonClient.ChatStateOption.InLobbyRoom);
		PlayerPrefs.SetString(PrefNames.roomname.ToString(), "r2");
		GameController.Instance.ChangeMap(Map(MapInfo.HELP_ID));
		Net.Until(() => global::Map.Instance.Info.IsHelp);
		GameController.Instance.StartGame();
		Told(PopupText.HELP_MAP_WARNING);
		GameController.Instance.ChangeMap(Map("M2"));
		Net.Until(() => global::Map.Instance.Info.mapid == "M2");
		// The name typed into the Session Name box becomes the game name unchanged, so it is not
		// upper-cased the way Room's parameter is. eve, joining as a peer, reads the host, map and
		// game name from the room's properties.
		Tap(Find<InputBox>(x => x.name == "Session Name"));
		TouchScreenKeyboard.Type("Night raid");
		Frames(3);
		GameController.Instance.StartGame();
		Until(ChatPhotonClient.ChatStateOption.InChatRoom);
		OtherPlayer eve = new OtherPlayer(server.Port, "eve");
		eve.Join("r2");
		RoomParameters r2 = new RoomParameters(eve.roomProperties);
		Assert.Equal("bob", r2.GetStringParameter(RoomsParameters.hostName));
		Assert.Equal("M2", r2.GetStringParameter(RoomsParameters.mapName));
		Assert.Equal("Night raid", r2.GetStringParameter(RoomsParameters.gameName));
	}

	[Fact]
	public void TheLocalToolsActionsReachTheOthers()
	{
		OtherPlayer bob = Hosting();
		int me = NetworkController.instance.MyPlayer.playerID;
		OpenSidebar("Tools");
		Tap(Find<FreeHandButton>(b => true));
		Drag(600, 300, 700, 350);
		// The first stroke message is BeginStroke, carrying the local line's first point and the
		// sender's player ID. The loop then reads stroke messages until EndStroke.
		MessageStroke stroke = new MessageStroke(bob.Receive(Code(MessageType.stroke)));
		Assert.Equal(me, stroke.senderID);
		Assert.Equal(LineToolGL.DrawingState.BeginStroke, stroke.drawingState);
		Assert.Equal((Vector2)Local.Draw.Lines[0].Points[0], stroke.position);
		while (stroke.drawingState != LineToolGL.DrawingState.EndStroke) {
			stroke = new MessageStroke(bob.Receive(Code(MessageType.stroke)));
		}

		Tap(Find<WaypointToolButton>(b => true));
		Tap(650, 650);
		Tap(750, 650);
		Tap(Local.Waypoint.finishButton);
		// Two waypoint taps give a start message, two place messages and a finish, in that order.
		// The second place message is read and dropped.
		Assert.Equal(0, new MessageStartWaypoint(bob.Receive(Code(MessageType.waypointStart))).lineID);
		Assert.Equal((Vector2)Local.Waypoint.Elements[0].Position, new MessagePlaceWaypoint(bob.Receive(Code(MessageType.waypoint))).position);
		bob.Receive(Code(MessageType.waypoint));
		Assert.Equal(0, new MessageFinishWaypoint(bob.Receive(Code(MessageType.waypointFinish))).lineID);

		Tap(Find<FigureToolButton>(b => b.figure == FigureTool.Shape.Square));
		Tap(620, 120);
		MessagePlaceFigure figure = new MessagePlaceFigure(bob.Receive(Code(MessageType.figure)));
		Assert.Equal(FigureTool.Shape.Square, figure.shape);
		// A tap without a drag places a figure at the default size of 5 by 5.
		Assert.Equal(new Vector2(5, 5), figure.size);

		Tap(Find<IconToolMenuButton>(b => true));
		Frames(10);
		Tap(700, 120);
		MessagePlaceIcon icon = new MessagePlaceIcon(bob.Receive(Code(MessageType.icon)));
		// The icon ID sent is the animation event shown by the placed icon.
		Assert.Equal(Local.Icon.Elements[0].GetComponent<Animation2D>().CurrentEvent, icon.iconID);

		Tap(Find<TextToolButton>(b => true));
		Tap(620, 220);
		TouchScreenKeyboard.Type("Hi");
		Frames(3);
		Assert.Equal("Hi", new MessagePlaceText(bob.Receive(Code(MessageType.text))).text);

		// the icon held, moved, then dropped on the delete area
		Down(700, 120);
		Frames(10);
		Move(680, 140);
		Up(650, 150);
		MessageEditObject edit = new MessageEditObject(bob.Receive(Code(MessageType.editObject)));
		Assert.Equal((int)ToolType.Icon, edit.toolType);
		Assert.Equal(0, edit.objectID);
		Assert.Equal(Local.Icon.Elements[0].Position, edit.positionAfter);
		Down(650, 150);
		Frames(10);
		// Dragging the held icon onto the delete area sends a remove for the icon tool.
		Vector3 bin = OnScreen(DeleteArea.Instance);
		Move(bin.x, bin.y);
		Up(bin.x, bin.y);
		MessageRemoveObject removed = new MessageRemoveObject(bob.Receive(Code(MessageType.removeObject)));
		Assert.Equal(ToolType.Icon, removed.toolType);

		Tap(Find<HistoryButton>(b => b.direction == HistoryDirection.Undo));
		Tap(Find<HistoryButton>(b => b.direction == HistoryDirection.Redo));
		// Undo and redo each send their own history message, in the order they were tapped.
		Assert.Equal(HistoryDirection.Undo, new MessageHistoryChange(bob.Receive(Code(MessageType.historyChange))).historyDirection);
		Assert.Equal(HistoryDirection.Redo, new MessageHistoryChange(bob.Receive(Code(MessageType.historyChange))).historyDirection);
		Tap(Find<ClearLayerButton>(b => true));
		// Buttons[0] confirms the clear popup. In ToolTests, buttons[1] cancels it.
		Tap(Popup.Instance.buttons[0]);
		Assert.Equal(me, new MessageClearLayer(bob.Receive(Code(MessageType.clearLayer))).senderID);
	}

	[Fact]
	public void TheOthersActionsReachTheirCopyAndAreNotSentBack()
	{
		OtherPlayer bob = Hosting();
		int b = bob.actorNr;
		ToolManager copy = GameController.Instance.Tools[b];
		// Three stroke messages build a line of only two points, (1,2) and (3,4). The last message
		// repeats (3,4) and adds no third point.
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 0, 158, P(1, 2)));
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 1, 158, P(3, 4)));
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 2, 158, P(3, 4)));
		bob.Send(Code(MessageType.waypointStart), Net.H(152, b, 163, 0));
		bob.Send(Code(MessageType.waypoint), Net.H(152, b, 163, 0, 158, P(10, 10)));
		bob.Send(Code(MessageType.waypoint), Net.H(152, b, 163, 0, 158, P(20, 10)));
		bob.Send(Code(MessageType.waypointFinish), Net.H(152, b, 163, 0));
		bob.Send(Code(MessageType.figure), Net.H(152, b, 165, (int)FigureTool.Shape.Circle, 164, P(4, 3), 159, new float[] { -10, -10, 0 }));
		bob.Send(Code(MessageType.colorChangedRequest), Net.H(152, b, 166, 3));
		bob.Send(Code(MessageType.icon), Net.H(152, b, 162, 38, 158, P(5, -5)));
		bob.Send(Code(MessageType.text), Net.H(152, b, 167, "Go", 158, P(-5, 5)));
		// Waits on the text, the last of these messages to be sent, before reading the icon's
		// position.
		Net.Until(() => copy.Text.Elements.Count == 1);
		Vector3 iconAt = copy.Icon.Elements[0].Position;
		// The before and after positions keep the icon's z, so only x and y change, to (8,-8).
		bob.Send(Code(MessageType.editObject), Net.H(152, b, 160, (int)ToolType.Icon, 163, 0, 168, new float[] { iconAt.x, iconAt.y, iconAt.z }, 169, new float[] { 8, -8, iconAt.z }));
		bob.Send(Code(MessageType.removeObject), Net.H(152, b, 160, (int)ToolType.Text, 163, 0));
		Net.Until(() => copy.Text.Elements[0].IsDeleted);

		Assert.Equal(new[] { new Vector2(1, 2), new Vector2(3, 4) }, copy.Draw.Lines[0].Points);
		Assert.Equal(new[] { new Vector2(10, 10), new Vector2(20, 10) }, copy.Waypoint.Lines[0].Points);
		Assert.True(copy.Waypoint.Lines[0].IsFinished);
		Assert.IsType<CircleLine>(copy.Figure.Lines[0]);
		Assert.Equal(new Vector2(4, 3), copy.Figure.Lines[0].Size);
		Assert.Equal(38, copy.Icon.Elements[0].GetComponent<Animation2D>().CurrentEvent);
		// in bob's colour, whatever colour the host's own tools take
		GameController.Instance.SetPlayerColor(1);
		Assert.Equal(GameplanScene.PaletteColors[1], Local.ToolSettings.ToolColor);
		Assert.Equal(GameplanScene.PaletteColors[3], copy.Icon.Elements[0].GetComponent<MeshFilter>().sharedMesh.colors[0]);
		Assert.Equal(new Vector2(8, -8), (Vector2)copy.Icon.Elements[0].Position);
		Assert.Equal("Go", copy.Text.Elements[0].GetComponentInChildren<SpriteText>().Text);
		// Nothing bob sent lands in the host's own layer.
		Assert.Empty(Local.Draw.Lines);

		// Undo brings back the text that was removed, and redo removes it again.
		bob.Send(Code(MessageType.historyChange), Net.H(152, b, 166, (int)HistoryDirection.Undo));
		Net.Until(() => !copy.Text.Elements[0].IsDeleted);
		bob.Send(Code(MessageType.historyChange), Net.H(152, b, 166, (int)HistoryDirection.Redo));
		Net.Until(() => copy.Text.Elements[0].IsDeleted);
		bob.Send(Code(MessageType.clearLayer), Net.H(152, b));
		Net.Until(() => copy.Draw.Lines.Count == 0);
		Assert.Empty(copy.Icon.Elements);
		Assert.Empty(copy.Waypoint.Lines);
		Net.Frames(10);
		// After 10 frames, bob has received no event whose code lies between stroke and
		// clearLayer. The host applies a remote player's drawing messages without echoing them.
		Assert.DoesNotContain(bob.events, e => e.Code >= Code(MessageType.stroke) && e.Code <= Code(MessageType.clearLayer));
	}

	[Fact]
	public void ARemotePlayersClearEmptiesWhatCameInTheFrameItsToolsWereMade()
	{
		Hosting();
		OtherPlayer carol = new OtherPlayer(server.Port, "carol");
		carol.Join("r1");
		int c = carol.actorNr;
		// her data and an icon arrive before the next frame
		carol.Send(Code(MessageType.playerData), Net.H(152, c, 172, 78, 178, (int)AppVersion.Full));
		carol.Send(Code(MessageType.icon), Net.H(152, c, 162, 38, 158, P(5, -5)));
		System.Threading.Thread.Sleep(300);
		Net.Until(() => GameController.Instance.Tools.ContainsKey(c) && GameController.Instance.Tools[c].Icon.Elements.Count == 1);
		carol.Send(Code(MessageType.clearLayer), Net.H(152, c));
		Net.Until(() => GameController.Instance.Tools[c].Icon.Elements.Count == 0);
	}

	static LineSerializable Line(params Vector2[] points)
	{
		LineSerializable line = new LineSerializable();
		line.points = points;
		// Marked as drawn, so a line restored from state is shown.
		line.isDrawn = true;
		return line;
	}

	// A layer as a host's game state holds it: lines only, all shown, one history action each.
	static ToolStateData Layer(int player, params LineSerializable[] lines)
	{
		ToolStateData data = new ToolStateData();
		data.playerID = player;
		data.color = Color.green;
		data.lines = new LineData();
		data.lines.lines = lines.ToList();
		// The tool index and history index point at the last line. For a layer with no lines both
		// are -1, the same value the empty tools use for actionIndex.
		data.lines.toolIndex = lines.Length - 1;
		data.waypoints = new WaypointData();
		data.waypoints.lines = new List<LineSerializable>();
		data.figures = new FigureData();
		data.figures.figures = new List<FigureLineSerializable>();
		data.icons = new IconData();
		data.icons.icons = new List<IconSerializable>();
		data.texts = new TextData();
		data.texts.texts = new List<TextSerializable>();
		foreach (ToolData tool in new ToolData[] { data.lines, data.waypoints, data.figures, data.icons, data.texts }) {
			tool.actions = new List<ActionSerializable>();
			tool.actionIndex = -1;
		}
		data.history = new HistorySerializable();
		// One history action per line, each with the value 0.
		data.history.actions = lines.Select(l => 0).ToList();
		data.history.index = lines.Length - 1;
		return data;
	}

	/// <summary>
	/// The uniqueId values link each playerMap entry to its appVersion entry: 11 to Full for alice
	/// and 12 to Lite for dan.
	/// </summary>
	static PlayerMapData Id(int player, int unique) { PlayerMapData p = new PlayerMapData(); p.playerId = player; p.uniqueId = unique; return p; }
	static AppVersionData Version(int unique, AppVersion v) { AppVersionData a = new AppVersionData(); a.uniqueId = unique; a.appVersion = (int)v; return a; }

	[Fact]
	public void ALateJoinerGetsTheWholeBoardAndOnlyConfirmedSendersQueuedMessages()
	{
		Scene("carol");
		OtherPlayer alice = Room("r1", "alice", "M2");
		OtherPlayer dan = new OtherPlayer(server.Port, "dan");
		dan.Join("r1");
		Connect();
		GameController.Instance.JoinGame("r1");
		Until(ChatPhotonClient.ChatStateOption.InChatRoom);
		int me = NetworkController.instance.MyPlayer.playerID, a = alice.actorNr, d = dan.actorNr;
		// On joining, the client asks the host for the game state and announces itself as Lite,
		// since no license has been granted.
		MessageGameStateRequest request = new MessageGameStateRequest(alice.Receive(Code(MessageType.gameStateRequest)));
		Assert.Equal(me, request.senderID);
		Assert.Equal(AppVersion.Lite, (AppVersion)new MessagePlayerData(alice.Receive(Code(MessageType.playerData))).appVersion);

		// alice's stroke before her confirm is in the state; after it, it is not; dan never confirms
		alice.Send(Code(MessageType.stroke), Net.H(152, a, 161, 0, 158, P(9, 9)));
		alice.Send(Code(MessageType.stroke), Net.H(152, a, 161, 2, 158, P(9, 9)));
		alice.Send(Code(MessageType.gameStateRequestConfirm), Net.H(152, a, 173, request.requestID));
		alice.Send(Code(MessageType.stroke), Net.H(152, a, 161, 0, 158, P(7, 7)));
		alice.Send(Code(MessageType.stroke), Net.H(152, a, 161, 2, 158, P(7, 7)));
		dan.Send(Code(MessageType.stroke), Net.H(152, d, 161, 0, 158, P(6, 6)));
		dan.Send(Code(MessageType.stroke), Net.H(152, d, 161, 2, 158, P(6, 6)));
		Net.Frames(20);
		// No copy of alice's tools exists until the game state arrives.
		Assert.False(GameController.Instance.Tools.ContainsKey(a));

		GameStateData state = new GameStateData();
		state.mapID = "M2";
		state.playerMap = new List<PlayerMapData> { Id(a, 11), Id(d, 12) };
		state.appVersion = new List<AppVersionData> { Version(11, AppVersion.Full), Version(12, AppVersion.Lite) };
		LineSerializable moved = Line(new Vector2(1, 1), new Vector2(2, 3));
		moved.position = new Vector3(4, 0, 0);
		state.toolsData = new List<ToolStateData> { Layer(a, moved, Line(new Vector2(9, 9))), Layer(d) };
		// The state is addressed to this client's player ID.
		alice.Send(Code(MessageType.gameState), Net.H(152, a, 171, me, 170, state.Serialize()));
		Net.Until(() => GameController.Instance.Tools.ContainsKey(d) && global::Map.Instance.Info.mapid == "M2");

		ToolManager aliceCopy = GameController.Instance.Tools[a];
		// The two lines from the state plus the queued (7,7) line make three. The history index is
		// 2, the last of them.
		Assert.Equal(3, aliceCopy.Draw.Lines.Count);
		Assert.Equal(new[] { new Vector2(1, 1), new Vector2(2, 3) }, aliceCopy.Draw.Lines[0].Points);
		Assert.Equal(new Vector3(4, 0, 0), aliceCopy.Draw.Lines[0].Position);
		Assert.Equal(new Vector2(7, 7), aliceCopy.Draw.Lines[2].Points[0]);
		Assert.Equal(Color.green, aliceCopy.ToolSettings.ToolColor);
		Assert.Equal(2, aliceCopy.Draw.HistoryIndex);
		Assert.Empty(GameController.Instance.Tools[d].Draw.Lines);
		Assert.Equal((int)AppVersion.Full, GameController.Instance.GetPlayerAppVersion(a));
		Assert.Equal((int)AppVersion.Lite, GameController.Instance.GetPlayerAppVersion(d));
		Assert.True(Find<PlayerListElement>(e => e.PlayerName == "alice").icon.renderer.enabled);
		Assert.True(Find<PlayerListElement>(e => e.PlayerName == "dan").liteIcon.renderer.enabled);

		// the host's new map: the board cleared, the map loaded, the host told
		alice.Send(Code(MessageType.newMap), Net.H(152, a, 174, "M3", 175, null, 173, 5));
		Assert.Equal(5, new MessageChangeMapConfirm(alice.Receive(Code(MessageType.newMapConfirm))).requestID);
		Net.Until(() => global::Map.Instance.Info.mapid == "M3");
		Assert.Empty(aliceCopy.Draw.Lines);
	}

	[Fact]
	public void TheHostsMapChangeReachesAllAndTheirDrawingsOfTheOldMapAreIgnored()
	{
		OtherPlayer bob = Hosting();
		int b = bob.actorNr;
		OpenSidebar("Tools");
		Tap(Find<FreeHandButton>(x => true));
		// The host's own line is wiped by its own map change.
		Drag(600, 300, 700, 350);
		Assert.Single(Local.Draw.Lines);
		GameController.Instance.ChangeMap(Map("M3"));
		MessageChangeMap change = new MessageChangeMap(bob.Receive(Code(MessageType.newMap)));
		Assert.Equal("M3", change.uniqueMapId);
		Net.Until(() => global::Map.Instance.Info.mapid == "M3");
		Assert.Empty(Local.Draw.Lines);

		ToolManager copy = GameController.Instance.Tools[b];
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 0, 158, P(1, 1)));
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 2, 158, P(1, 1)));
		// A confirm with the wrong request ID does not count. Only strokes sent after the confirm
		// that matches change.requestID land on the board, so the copy holds just the (3,3) line.
		bob.Send(Code(MessageType.newMapConfirm), Net.H(152, b, 173, change.requestID + 1));
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 0, 158, P(2, 2)));
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 2, 158, P(2, 2)));
		bob.Send(Code(MessageType.newMapConfirm), Net.H(152, b, 173, change.requestID));
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 0, 158, P(3, 3)));
		bob.Send(Code(MessageType.stroke), Net.H(152, b, 161, 2, 158, P(3, 3)));
		Net.Until(() => copy.Draw.Lines.Count > 0);
		Assert.Single(copy.Draw.Lines);
		Assert.Equal(new Vector2(3, 3), copy.Draw.Lines[0].Points[0]);
		GameStateData state = new GameStateData();
		// A state built after the change reports the new map.
		state.CreateGameState();
		Assert.Equal("M3", state.mapID);
	}

	[Fact]
	public void TheGameStateRoundTrip()
	{
		Scene("alice");
		OpenSidebar("Tools");
		Tap(Find<FreeHandButton>(x => true));
		// Creates one object of each kind, moves the second icon so there is an edit action, and
		// undoes the text, so the round trip must carry hidden objects and a pending redo.
		Drag(600, 300, 700, 350);
		Tap(Find<WaypointToolButton>(x => true));
		Tap(650, 650);
		Tap(750, 650);
		Tap(Find<FigureToolButton>(x => x.figure == FigureTool.Shape.Circle));
		Tap(300, 600);
		Tap(Find<IconToolMenuButton>(x => true));
		Frames(10);
		Tap(700, 120);
		Tap(620, 120);
		Down(700, 120);
		Frames(10);
		Move(680, 140);
		Up(650, 150);
		Tap(Find<TextToolButton>(x => true));
		Tap(620, 220);
		TouchScreenKeyboard.Type("Go");
		Frames(3);
		Local.GetComponent<History>().Undo();

		GameStateData state = new GameStateData();
		state.CreateGameState();
		GameStateData back = GameStateData.Deserialize(state.Serialize());
		// Reassigning the player ID to 99 makes ApplyGameState build a new ToolManager instead of
		// reusing the local one.
		back.toolsData[0].playerID = 99;
		GameController.Instance.ApplyGameState(back);
		ToolManager copy = GameController.Instance.Tools[99];
		// Two frames pass before the copy is compared with the local layer.
		Frames(2);

		Assert.Equal(Local.Draw.Lines[0].Points, copy.Draw.Lines[0].Points);
		Assert.Equal(Local.Waypoint.Lines[0].Points, copy.Waypoint.Lines[0].Points);
		Assert.Equal(Local.Figure.Lines[0].Size, copy.Figure.Lines[0].Size);
		Assert.Equal(Local.Figure.Lines[0].Position, copy.Figure.Lines[0].Position);
		Assert.Equal(2, copy.Icon.Elements.Count);
		Assert.Equal(Local.Icon.Elements[1].Position, copy.Icon.Elements[1].Position);
		Assert.Equal(Local.Icon.Edit.Actions.Count, copy.Icon.Edit.Actions.Count);
		Assert.Equal(Local.Text.Elements.Count, copy.Text.Elements.Count);
		Assert.False(copy.Text.Elements[0].gameObject.activeInHierarchy);
		Assert.Equal(Local.GetComponent<History>().Actions, copy.GetComponent<History>().Actions);
		Assert.Equal(Local.GetComponent<History>().HistoryIndex, copy.GetComponent<History>().HistoryIndex);
		foreach (ToolType tool in Local.Tools.Keys) {
			Assert.Equal(Local.Tools[tool].HistoryIndex, copy.Tools[tool].HistoryIndex);
		}
		// the copy's history works on: redo brings the text back
		copy.GetComponent<History>().Redo();
		Assert.True(copy.Text.Elements[0].gameObject.activeInHierarchy);
	}

	[Fact]
	public void PlayerListShowsNamesColoursHostLiteAndADisconnectedPlayer()
	{
		OtherPlayer bob = Hosting();
		int me = NetworkController.instance.MyPlayer.playerID, b = bob.actorNr;
		List<int> destroyed = new List<int>();
		bool finished = false;
		// Records the order in which tool managers are destroyed, and whether the game-finished
		// event fires.
		GameController.Instance.ToolDestroyed += (id, tool) => destroyed.Add(id);
		GameController.Instance.GameFinished += () => finished = true;
		Func<string, PlayerListElement> element = name => Find<PlayerListElement>(e => e.PlayerName == name);
		Net.Until(() => element("bob") != null);
		// alice is the host and runs without a license, so she gets the host mark and the lite
		// icon. bob announced Full, so he gets the plain icon.
		Assert.True(element("alice").hostMark.renderer.enabled);
		Assert.True(element("alice").liteIcon.renderer.enabled);
		Assert.False(element("bob").hostMark.renderer.enabled);
		Assert.True(element("bob").icon.renderer.enabled);
		Assert.Equal(Local.ToolSettings.ToolColor, element("alice").BGColor);

		// bob asks the host for a colour: granted to all
		bob.Send(Code(MessageType.colorChangedRequest), Net.H(152, b, 166, 2));
		MessageColorChange granted = new MessageColorChange(bob.Receive(Code(MessageType.colorChanged)));
		Assert.Equal(b, granted.playerID);
		Assert.Equal(GameplanScene.PaletteColors[2], element("bob").BGColor);

		bob.peer.Disconnect();
		// A peer that drops stays in the list as "Disconnected".
		Net.Until(() => element("Disconnected") != null);
		GameController.Instance.LeaveGame();
		Until(ChatPhotonClient.ChatStateOption.InLobbyRoom);
		// Leaving destroys bob's tools before the host's own, fires GameFinished, and leaves only
		// the local player's entry in Tools.
		Assert.Equal(new[] { b, me }, destroyed);
		Assert.True(finished);
		Assert.Equal(new[] { GameController.Instance.localPlayerID }, GameController.Instance.Tools.Keys);
	}

	[Fact]
	public void ChatLinesReachTheOtherSide()
	{
		OtherPlayer bob = Hosting();
		OpenSidebar("Session");
		Tap(Find<InputBox>(x => x.name == "Say"));
		// The typed text is MAX_MESSAGE_LENGTH + 6 characters. The sent line keeps the first
		// MAX_MESSAGE_LENGTH of them, "hello " plus MAX-6 x's, prefixed with "alice: ".
		TouchScreenKeyboard.Type("hello " + new string('x', Config.MAX_MESSAGE_LENGTH));
		Frames(3);
		string sent = new Photon.BaseMessages.MessageChatMessage(bob.Receive(61)).messageText;
		Assert.Equal("alice: hello " + new string('x', Config.MAX_MESSAGE_LENGTH - 6), sent);
		// Event 61 is the same code the client's chat line went out on.
		bob.Send(61, Net.H(59, "bob: hi"));
		MessageList chat = Find<MessageList>(x => true);
		Net.Until(() => chat.chatLines.Contains("bob: hi"));

		// reopened with its chat lines, the submenu stands where it stood
		Submenu session = chat.transform.parent.GetComponent<Submenu>();
		Vector3 at = session.transform.position;
		// Tapping twice closes the submenu and reopens it. It must come back enabled and at the
		// same position.
		OpenSidebar("Session");
		OpenSidebar("Session");
		Assert.True(session.Enabled);
		Assert.Equal(at, session.transform.position);
	}

	[Fact]
	public void AFailedConnectionIsTold()
	{
		Scene("bob");
		// With the server disposed before connecting, ConnectToPhoton must raise ErrorConnecting.
		server.Dispose();
		bool failed = false;
		GameController.Instance.ErrorConnecting += () => failed = true;
		GameController.Instance.ConnectToPhoton();
		Net.Until(() => failed);
	}
}
