using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.BaseMessages;
using Photon.Chat;
using UnityEngine;
using Xunit;

// The menu's jobs through NetworkController and PhotonMessageClasses against the stand-in server; the other players are bare peers.
public class NetworkTests : IClassFixture<StandInServer>
{
	/// <summary>
	/// Port of the shared fixture server. The client's serverAddress and every OtherPlayer connect
	/// to it.
	/// </summary>
	readonly int port;

	public NetworkTests(StandInServer server)
	{
		port = server.Port;
	}

	/// <summary>
	/// Appends the first 8 hex digits of a new GUID, so "room" becomes "room" plus 8 characters.
	/// Rooms, accounts and saves then don't collide with those made by other tests on the shared
	/// server.
	/// </summary>
	static string Unique(string name)
	{
		return name + Guid.NewGuid().ToString("N").Substring(0, 8);
	}

	// the client under test hosts a new room, and another player joins it
	NetworkController HostWithGuest(string room, out OtherPlayer guest, string guestName)
	{
		// The order matters. The host must be in the lobby before JoinRoom, and its room must have
		// parameters before the guest joins. Otherwise the guest could create the room first and
		// become its host.
		NetworkController net = Net.Client(port, typeof(BaseMenuGUI));
		Net.Until(() => net.GetNetworkState() == ChatPhotonClient.ChatStateOption.InLobbyRoom);
		net.JoinRoom(room);
		Net.Until(() => net.Room != null && net.Room.roomParameters != null);
		guest = new OtherPlayer(port, guestName);
		guest.Join(room);
		// Waits for the host's own view to hold both players. Callers read the guest's entry,
		// keyed by the guest's actorNr, straight afterwards.
		Net.Until(() => net.Room.players.Count == 2);
		return net;
	}

	[Fact]
	public void ConnectsJoinsTheLobbyAndReconnectsAfterTheServerRestarts()
	{
		// Uses its own server rather than the fixture, because disposing it would otherwise cut
		// off every later test.
		StandInServer server = new StandInServer();
		NetworkController net = Net.Client(server.Port, typeof(BaseMenuGUI));
		Net.Until(() => net.GetNetworkState() == ChatPhotonClient.ChatStateOption.InLobbyRoom && BaseMenuGUI.instance.menuState == MenuGUIState.LoginScreen);
		Assert.Equal("game", net.photonClient.RoomName);
		bool offline = false;
		// EventOfflineOn is subscribed only now, so the flag can only record the loss caused by
		// stopping the server.
		net.EventOfflineOn += () => offline = true;
		server.Dispose();
		Net.Until(() => offline && BaseMenuGUI.instance.menuState == MenuGUIState.ServerDisconected);
		Assert.Contains("button: Reconect", GUI.drawn);
		// Makes the next StandInServer listen on the same port. The client keeps its configured
		// address, so reconnecting can only succeed there.
		StandInServer.Restart = server.Port;
		using (new StandInServer())
		{
			// Queues a click on the button that the menu was just seen drawing.
			GUI.clicks.Add("Reconect");
			Net.Until(() => net.GetNetworkState() == ChatPhotonClient.ChatStateOption.InLobbyRoom && BaseMenuGUI.instance.menuState == MenuGUIState.LoginScreen);
		}
	}

	[Fact]
	public void RegisterRefusesAMismatchedRepeatAndATakenEmail()
	{
		NetworkController net = Net.Client(port, typeof(BaseMenuGUI));
		Net.Until(() => BaseMenuGUI.instance.menuState == MenuGUIState.LoginScreen);
		List<MessageRegisterResponce> answers = new List<MessageRegisterResponce>();
		PhotonMessageClasses.instance.EventRegisterResponce += answers.Add;
		string email = Unique("reg") + "@mail.example";
		// Switches the menu straight to the register screen. The typed values are keyed by the
		// label drawn before each field and are read when the fields are drawn.
		BaseMenuGUI.instance.menuState = MenuGUIState.Register;
		GUI.typed["enter your email: "] = email;
		GUI.typed["repeat your email: "] = "other" + email;
		GUI.typed["display name: "] = "reg";
		GUI.typed["Password: "] = "secret";
		GUI.typed["repeat password: "] = "secret";
		// One frame lets the fields pick up the typed text before the click is queued.
		Net.Frames(1);
		GUI.clicks.Add("REGISTER");
		// Twenty frames is the window in which a request would have been answered. Since none
		// arrives, the mismatch is caught on the client and nothing is sent.
		Net.Frames(20);
		Assert.Empty(answers);
		Assert.Contains("label: email and repeated email don't match\n", GUI.drawn);
		// the password boxes show a mask, not what was typed
		Assert.Equal(2, GUI.drawn.FindAll(line => line == "field: ******").Count);
		Assert.DoesNotContain("field: secret", GUI.drawn);
		GUI.typed["repeat your email: "] = email;
		Net.Frames(1);
		GUI.clicks.Add("REGISTER");
		Net.Until(() => answers.Count == 1);
		Assert.True(answers[0].registerSuccesfull);
		// Sends the same email directly, without the GUI. The server must refuse it because the
		// first registration took it.
		new MessageRegister(email, "other", "reg2");
		Net.Until(() => answers.Count == 2);
		Assert.False(answers[1].registerSuccesfull);
	}

	[Fact]
	public void LoginRefusesAWrongPasswordThenLogsInAndJoinsTheLobbyByName()
	{
		NetworkController net = Net.Client(port, typeof(BaseMenuGUI));
		// Net.LoggedIn already logs in once, so the wrong-password attempt below is refused from a
		// logged-in session.
		string email = Net.LoggedIn(net, "lena");
		List<MessageLoginResponce> answers = new List<MessageLoginResponce>();
		PhotonMessageClasses.instance.EventLoginResponce += answers.Add;
		net.Login(email, "wrong");
		Net.Until(() => answers.Count == 1);
		// A refused login leaves the menu on the login screen, and loginSuccesfull arrives as 0.
		Assert.Equal(0, answers[0].loginSuccesfull);
		Assert.Equal(MenuGUIState.LoginScreen, BaseMenuGUI.instance.menuState);
		net.Login(email, "pw");
		Net.Until(() => answers.Count == 2 && BaseMenuGUI.instance.menuState == MenuGUIState.GameLobby);
		Assert.Equal("lena", answers[1].playerName);
		Assert.True(net.MyPlayer.playerLoggedIn);
		Assert.Equal("lena", net.MyPlayer.playerDisplayName);
	}

	[Fact]
	public void MenuLogsInByItselfWithTheSavedLoginAndLogsOut()
	{
		NetworkController net = Net.Client(port, typeof(BaseMenuGUI));
		string email = Net.LoggedIn(net, "auto");
		// Replaces the scene with the EZ menu scene against the same server, so the account from
		// the first client is already registered.
		MenuGUI menu = Net.EZMenu(port);
		// The saved Login and Password prefs are set after the menu is built but before its frames
		// run. The menu picks them up on its own and logs in without a click.
		PlayerPrefs.SetString("Login", email);
		PlayerPrefs.SetString("Password", "pw");
		Net.Until(() => menu.menuState == MenuGUIState.GameLobby && NetworkController.instance.photonClient.UserName == "auto");
		// Frames(n) runs exactly n frames, each sleeping 10 ms, so 160 frames take at least 1.6
		// seconds. The lobby state must survive that.
		Net.Frames(160); // past the loading screen's timeout
		Assert.Equal(MenuGUIState.GameLobby, menu.menuState);
		menu.ButtonLogout();
		Net.Frames(2);
		Assert.Equal(MenuGUIState.LoginScreen, menu.menuState);
	}

	[Fact]
	public void TheEZRoomScreenGivesWayToTheReconnectWhenTheServerGoesAway()
	{
		StandInServer server = new StandInServer();
		MenuGUI menu = Net.EZMenu(server.Port);
		Net.Until(() => menu.menuState == MenuGUIState.LoginScreen);
		NetworkController.instance.JoinRoom(Unique("gone"));
		// Waits for the EZ room screen object, so the disconnect hits while that screen is up.
		Net.Until(() => GameObject.Find("Room") != null);
		List<string> log = new List<string>();
		Action<string> output = Debug.output;
		// Routes log output into a list so exceptions thrown while the screen is torn down can be
		// asserted. The finally block restores the previous output, even when Until fails.
		Debug.output = log.Add;
		try
		{
			server.Dispose();
			Net.Until(() => menu.menuState == MenuGUIState.ServerDisconected && GUI.drawn.Contains("button: Reconect"));
			// Two more frames give the teardown time to throw before the log is checked.
			Net.Frames(2);
		}
		finally
		{
			Debug.output = output;
		}
		Assert.DoesNotContain(log, line => line.StartsWith("Exception"));
		Assert.Null(GameObject.Find("Room"));
	}

	[Fact]
	public void GameplansTestScriptShowsAndClosesTheInGameChooserAndGoesBackToTheMenu()
	{
		// The "Gameplan" app option selects that example's flow, unlike the default Alhambra.
		MenuGUI menu = Net.EZMenu(port, "Gameplan");
		MenuScene.Register();
		// With a level loader set, loading the game level builds its scene, so the object named
		// TestScript can appear.
		Application.levelLoader = Host.Build;
		Net.Until(() => menu.menuState == MenuGUIState.LoginScreen);
		NetworkController.instance.JoinRoom(Unique("plan"));
		Net.Until(() => NetworkController.instance.Room != null && NetworkController.instance.Room.roomParameters != null);
		Net.Frames(2);
		// Presses the room's main button through the EZ button stub rather than GUI.clicks.
		GameObject.Find("MainRoomButton").GetComponent<UIButton>().Press();
		Net.Until(() => GameObject.Find("TestScript") != null);
		GUI.clicks.Add("show chooser");
		Net.Until(() => GameObject.Find("MyAsyncPopup") != null);
		GUI.clicks.Add("close chooser");
		Net.Until(() => GameObject.Find("MyAsyncPopup") == null);
		GUI.clicks.Add("go to menu");
		Net.Frames(2);
		Assert.Equal("PhotonMenu", Application.loadedLevelName);
		// After returning to the menu level, the menu reports the Game state, not a lobby state.
		Assert.Equal(MenuGUIState.Game, menu.menuState);
	}

	[Fact]
	public void TheHostCyclesAnEZSlotThroughItsStatesAndBackWithoutDisablingIt()
	{
		MenuGUI menu = Net.EZMenu(port);
		Net.Until(() => menu.menuState == MenuGUIState.LoginScreen);
		NetworkController.instance.JoinRoom(Unique("cycle"));
		Net.Until(() => NetworkController.instance.Room != null && NetworkController.instance.Room.roomParameters != null);
		Net.Frames(2);
		// Slot3Button maps to slots[2], because the slot list is zero-based.
		UIButton slot = GameObject.Find("Slot3Button").GetComponent<UIButton>();
		// Five presses are expected to step the slot through easy, medium and hard AI, then
		// closed, then back to open. The button object must still exist after each one.
		foreach (SlotState state in new[] { SlotState.AIEasy, SlotState.AIMedium, SlotState.AIHard, SlotState.closed, SlotState.open })
		{
			slot.Press();
			Net.Frames(2);
			Assert.Equal(state, NetworkController.instance.Room.slots[2].slotState);
			Assert.NotNull(GameObject.Find("Slot3Button"));
		}
	}

	[Fact]
	public void LobbyListsTheRoomsOfOtherPlayers()
	{
		NetworkController net = Net.Client(port, typeof(BaseMenuGUI));
		Net.Until(() => net.GetNetworkState() == ChatPhotonClient.ChatStateOption.InLobbyRoom);
		int updates = 0;
		// Counts lobby updates only after the client is in the lobby. At least two are expected,
		// because two rooms appear.
		net.EventLobyUpdated += () => updates++;
		string first = Unique("first"), second = Unique("second");
		using (OtherPlayer a = new OtherPlayer(port, "a"))
		using (OtherPlayer b = new OtherPlayer(port, "b"))
		{
			a.Join(first);
			b.Join(second);
			Net.Until(() => net.Lobby.roomlist.ContainsKey(first) && net.Lobby.roomlist.ContainsKey(second));
			// The second room holds only the player who created it, so its player count reads "1".
			Assert.Equal("1", net.Lobby.roomlist[second].GetStringParameter(RoomsParameters.playerAmount));
			Assert.True(updates >= 2);
		}
		// Leaving the using block disconnects both other players. The emptied first room must then
		// drop out of the client's lobby list.
		Net.Until(() => !net.Lobby.roomlist.ContainsKey(first));
	}

	[Fact]
	public void HostCreatesARoomAnotherPlayerJoinsAndLeaves()
	{
		OtherPlayer guest;
		NetworkController net = HostWithGuest(Unique("room"), out guest, "gus");
		Assert.Equal(MenuGUIState.GameRoom, BaseMenuGUI.instance.menuState);
		// The host sees six slots: five open and the sixth closed.
		Assert.Equal(new[] { SlotState.open, SlotState.open, SlotState.open, SlotState.open, SlotState.open, SlotState.closed }, net.Room.slots.ConvertAll(s => s.slotState).ToArray());
		Assert.True(net.Room.IsPlayerIDHost(net.MyPlayer.playerID));
		Assert.Equal("gus", net.Room.players[guest.actorNr].playerDisplayName);
		// The host takes the first slot and the guest lands in the second.
		Assert.Equal("gus", net.Room.slots[1].SlotPlayer.playerDisplayName);
		guest.Dispose();
		Net.Until(() => net.Room.players.Count == 1);
		// Leaving through JoinLobby must clear Room, and not just change the network state.
		net.JoinLobby("game");
		Net.Until(() => net.GetNetworkState() == ChatPhotonClient.ChatStateOption.InLobbyRoom);
		Assert.Null(net.Room);
	}

	[Fact]
	public void SlotChangesOfTheHostReachTheOtherPlayers()
	{
		OtherPlayer guest;
		NetworkController net = HostWithGuest(Unique("slots"), out guest, "gus");
		// Sets the slot locally and broadcasts the same change. GetOpenSlotsAmount then gives 4,
		// because slot 3 is now closed as well as slot 6.
		net.Room.slots[2].slotState = SlotState.closed;
		net.Room.roomParameters.UpdateParametersAndBroadcast(new Dictionary<RoomsParameters, string> { { RoomsParameters.slot3State, "1" }, { RoomsParameters.maxPlayers, net.Room.GetOpenSlotsAmount() + "" } });
		// Under key 54, the message with code 55 carries the changed room parameters, keyed by
		// their enum byte.
		Hashtable sent = (Hashtable)guest.Receive(55)[(byte)54];
		Assert.Equal("1", sent[(byte)RoomsParameters.slot3State]);
		Assert.Equal("4", sent[(byte)RoomsParameters.maxPlayers]);
		// and the other way: a room changed elsewhere is set up from the parameters that come in
		guest.Send(55, Net.H(54, Net.H(RoomsParameters.slot3State, "2", RoomsParameters.slot6State, "2")));
		// The guest's message sets slots 3 and 6 to "2". After that the host counts all six as
		// open, so that value counts as open here.
		Net.Until(() => net.Room.GetOpenSlotsAmount() == 6);
		guest.Dispose();
	}

	[Fact]
	public void ColourAndReadyOfAPlayerReachTheRoom()
	{
		OtherPlayer guest;
		NetworkController net = HostWithGuest(Unique("ready"), out guest, "gus");
		// Under key 54 are the player parameters, and under 53 the actor they belong to. Colour
		// "4" picks index 4 of the scene's colorsList, which is red.
		guest.Send(67, Net.H(54, Net.H(PlayerParameter.color, "4", PlayerParameter.ready, "1"), 53, guest.actorNr));
		Net.Until(() => net.Room.players[guest.actorNr].parameters.GetIntParameter(PlayerParameter.ready) == 1);
		Assert.Equal(Color.red, net.Room.players[guest.actorNr].PlayerColor);
		NetworkPlayer me = net.Room.players[net.MyPlayer.playerID];
		// The reverse direction: the host's own ready flag must reach the guest with the host's
		// playerID under key 53.
		me.parameters.UpdateParametersAndBroadcast(new Dictionary<PlayerParameter, string> { { PlayerParameter.ready, "1" } });
		Hashtable sent = guest.Receive(67);
		Assert.Equal(net.MyPlayer.playerID, sent[(byte)53]);
		Assert.Equal("1", ((Hashtable)sent[(byte)54])[(byte)PlayerParameter.ready]);
		guest.Dispose();
	}

	[Fact]
	public void AColourChosenOnASlotReachesTheRoom()
	{
		OtherPlayer guest;
		NetworkController net = HostWithGuest(Unique("colour"), out guest, "gus");
		// A new slot GUI object is enough to send the colour. It goes out for the local player,
		// whose ID arrives under key 53.
		new GameObject("Slot1").AddComponent<PlayerSlotGUI>().SetPlayerColor(4);
		Hashtable sent = guest.Receive(67);
		Assert.Equal(net.MyPlayer.playerID, sent[(byte)53]);
		Assert.Equal("4", ((Hashtable)sent[(byte)54])[(byte)PlayerParameter.color]);
		guest.Dispose();
	}

	[Fact]
	public void ReadyOfAPlayerStaysWhenAnotherJoins()
	{
		OtherPlayer guest;
		string room = Unique("stay");
		NetworkController net = HostWithGuest(room, out guest, "gus");
		guest.Send(67, Net.H(54, Net.H(PlayerParameter.ready, "1"), 53, guest.actorNr));
		Net.Until(() => net.Room.players[guest.actorNr].parameters.GetIntParameter(PlayerParameter.ready) == 1);
		using (OtherPlayer carol = new OtherPlayer(port, "carol"))
		{
			carol.Join(room);
			// Waiting on both conditions together confirms that the third join did not reset the
			// guest's ready flag.
			Net.Until(() => net.Room.players.Count == 3 && net.Room.players[guest.actorNr].parameters.GetIntParameter(PlayerParameter.ready) == 1);
		}
		guest.Dispose();
	}

	[Fact]
	public void HostStartsTheGameBothSendReadyAndGetTheInit()
	{
		OtherPlayer guest;
		NetworkController net = HostWithGuest(Unique("start"), out guest, "gus");
		GUI.clicks.Add("Begin Game");
		// The guest must see the code 54 message that the Begin Game click sends before the host's
		// loading is checked.
		guest.Receive(54);
		Net.Until(() => BaseMenuGUI.instance.menuState == MenuGUIState.GameWaitForPlayers && BaseMenuGUI.instance.PlayerLoadingFinished);
		// The host has loaded level 1, the "game" scene name, which Net.Fresh registers after
		// "menu".
		Assert.Equal(1, Application.loadedLevel);
		Net.Frames(20);
		Assert.DoesNotContain(guest.events, e => e.Code == 99); // not before every player is ready
		// Only after the guest's code 52 message does the server send the code 99 init. Until then
		// the host alone is ready.
		guest.Send(52, new Hashtable());
		Hashtable init = guest.Receive(99);
		// Key 153 holds the actor numbers of both players. They are sorted because their order in
		// the message is not fixed.
		Assert.Equal(new[] { net.MyPlayer.playerID, guest.actorNr }, ((int[])init[(byte)153]).OrderBy(i => i));
		Net.Until(() => BaseMenuGUI.instance.menuState == MenuGUIState.GameInitialization);
		guest.Dispose();
	}

	[Fact]
	public void RoomChatGoesBothWays()
	{
		OtherPlayer guest;
		NetworkController net = HostWithGuest(Unique("chat"), out guest, "gus");
		// The chat panel's SHOW button is only drawn after the room is up, so the test waits for
		// it before clicking.
		Net.Until(() => GUI.drawn.Contains("button: SHOW"));
		GUI.clicks.Add("SHOW");
		Net.Frames(1);
		GUI.typed["SEND"] = "hello";
		Net.Frames(1);
		GUI.clicks.Add("SEND");
		// The message arrives under key 59 with a sender prefix. Only the text after it is
		// checked.
		Assert.EndsWith(": hello", (string)guest.Receive(61)[(byte)59]);
		guest.Send(61, Net.H(59, "hi there"));
		Net.Until(() => GUI.drawn.Contains("label: hi there"));
		guest.Dispose();
	}

	[Fact]
	public void ReconnectingPlayerIsLetBackIntoTheLastGame()
	{
		string room = Unique("last");
		using (OtherPlayer host = new OtherPlayer(port, "host"))
		{
			host.Join(room);
			NetworkController net = Net.Client(port, typeof(BaseMenuGUI));
			PlayerPrefs.SetString(PrefNames.photonLastRoomName.ToString(), room);
			// The room ID is read from the host's room properties under key 1, which it received
			// when it joined.
			PlayerPrefs.SetInt(PrefNamesInt.photonLastRoomID.ToString(), int.Parse((string)host.roomProperties[(byte)1]));
			// The saved room name and ID are in place before the login. The login is what makes
			// the menu offer to reconnect.
			Net.LoggedIn(net, "back");
			Net.Until(() => BaseMenuGUI.instance.window == AditionalWindowDisplay.ReconectingQuestion);
			GUI.clicks.Add("Yes");
			Hashtable request = host.Receive(63);
			Assert.Equal("back", request[(byte)58]);
			Assert.Equal(MenuGUIState.Reconecting, BaseMenuGUI.instance.menuState);
			// The host answers with the request's key 53 value echoed back and true under key 62.
			// That answer moves the menu into the Game state and loads level 1.
			host.Send(64, Net.H(62, true, 63, "", 61, new Hashtable(), 58, "back", 53, request[(byte)53]));
			Net.Until(() => BaseMenuGUI.instance.menuState == MenuGUIState.Game);
			Assert.Equal(1, Application.loadedLevel);
		}
	}

	[Fact]
	public void PlayersWaitForADisconnectedPlayerAndDropHimByVote()
	{
		OtherPlayer guest;
		string room = Unique("drop");
		NetworkController net = HostWithGuest(room, out guest, "bob");
		// The game is started directly, so a lost player puts the room into the waiting state
		// instead of simply leaving.
		BaseMenuGUI.instance.StartGame();
		string dropped = null;
		BaseMenuGUI.instance.eventPlayerDroped += name => dropped = name;
		guest.Dispose();
		Net.Until(() => BaseMenuGUI.instance.menuState == MenuGUIState.PlayerDisconected);
		Assert.Equal("bob", net.disconects.PlayersDCList[0].playerDisplayName);
		// bob comes back and is let in
		OtherPlayer back = new OtherPlayer(port, "bob");
		back.Join(room);
		// The returning player asks to be let in with the same display name. Key 53 carries its
		// new actor number.
		back.Send(63, Net.H(58, "bob", 53, back.actorNr));
		Assert.True((bool)back.Receive(64)[(byte)62]);
		Net.Until(() => BaseMenuGUI.instance.menuState == MenuGUIState.GameWaitForPlayers);
		// The accepted return removes the player from the disconnect list.
		Assert.Empty(net.disconects.PlayersDCList);
		// bob leaves again, and the one player left votes him out: he may not come back
		back.Dispose();
		Net.Until(() => net.disconects.PlayersDCList.Count == 1);
		// The host is the only player left, so its single vote is enough to drop the player.
		net.disconects.PlayersDCList[0].VoteToDisconect();
		Net.Until(() => dropped == "bob" && net.disconects.PlayersDCList.Count == 0);
		using (OtherPlayer again = new OtherPlayer(port, "bob"))
		{
			again.Join(room);
			again.Send(63, Net.H(58, "bob", 53, again.actorNr));
			Hashtable answer = again.Receive(64);
			Assert.False((bool)answer[(byte)62]);
			// After the vote, the same name is refused, and the reason arrives under key 63.
			Assert.Equal("players decided to drop you from the game", answer[(byte)63]);
		}
	}

	[Fact]
	public void RankingsSentAfterAGameShowInThePlayersStatsWithFriends()
	{
		NetworkController net = Net.Client(port, typeof(BaseMenuGUI));
		string me = Unique("carl"), friend = Unique("dora");
		Net.LoggedIn(net, me);
		new MessageRegister(friend + "@mail.example", "pw", friend);
		string room = Unique("ranked");
		net.JoinRoom(room);
		Net.Until(() => net.Room != null);
		using (OtherPlayer guest = new OtherPlayer(port, friend))
		{
			guest.Join(room);
			Net.Until(() => net.Room.players.Count == 2);
			// Finishing the game sends the room's player IDs. The guest receives them under key
			// 64, host first.
			new MessageGameFinished(net.Room.playersID);
			Assert.Equal(new[] { net.MyPlayer.playerID, guest.actorNr }, (int[])guest.Receive(66)[(byte)64]);
			// a game finished elsewhere can't be reconnected to
			PlayerPrefs.SetString(PrefNames.photonLastRoomName.ToString(), room);
			// A code 66 message from the guest covers the room named in the saved prefs. Receiving
			// it must delete the saved last-room name.
			guest.Send(66, Net.H(64, new[] { guest.actorNr }));
			Net.Until(() => !PlayerPrefs.HasKey(PrefNames.photonLastRoomName.ToString()));
		}
		PlayerInfo info = null;
		PhotonMessageClasses.instance.EventGetPlayerData += m => info = m.playerInfo;
		new MessageAddFriend(me, friend);
		// AddFriend and the data request are sent back to back. The wait covers only the data
		// reply.
		new MessageGetPlayerData(me);
		Net.Until(() => info != null);
		Assert.Equal(me, info.playerDisplayName);
		Assert.Equal(new[] { friend }, info.FriendsNames);
	}

	[Fact]
	public void AsyncGamesAreCreatedListedJoinedOpenedAndPlayed()
	{
		GameObject root = Net.Scene(port, typeof(BaseMenuGUI));
		Net.Child(root, "Async").AddComponent<AsyncGames>();
		root.SetActive(true);
		NetworkController net = NetworkController.instance;
		Net.Until(() => net.GetNetworkState() == ChatPhotonClient.ChatStateOption.InLobbyRoom);
		string ann = Unique("ann"), ben = Unique("ben");
		// The last argument differs between the two games. After the list request, "duel" is
		// started and "open" is not.
		new MessageStartAsyncGame("duel", new[] { ann, ben }, ann, 2);
		new MessageStartAsyncGame("open", new[] { ann }, ann, 3);
		new MessageGetMyAsyncGameList(ann, false);
		Net.Until(() => AsyncGames.instance.asyncGamesList.Count == 2);
		AsyncGame duel = AsyncGames.instance.asyncGamesList[0], open = AsyncGames.instance.asyncGamesList[1];
		Assert.True(duel.gameStarted);
		Assert.False(open.gameStarted);
		// Renames the local player before joining, so the join adds the second name to the "open"
		// game.
		net.SetPlayerName(ben);
		AsyncGames.instance.JoinAsyncGame(open.uniqueGameID);
		// Only the first listed player may move first. An unknown name gives MoveError and an
		// unknown game ID gives GameNotFound.
		Assert.Equal(EMakeMoveResult.PlayerNotInTurn, AsyncGames.instance.MakeMove(duel.uniqueGameID, "m", "s", ben));
		Assert.Equal(EMakeMoveResult.MoveError, AsyncGames.instance.MakeMove(duel.uniqueGameID, "m", "s", "nobody"));
		Assert.Equal(EMakeMoveResult.GameNotFound, AsyncGames.instance.MakeMove(-1, "m", "s", ann));
		Assert.Equal(EMakeMoveResult.Ok, AsyncGames.instance.MakeMove(duel.uniqueGameID, "first move", "state 1", ann));
		new MessageGetMyAsyncGameList(ben, false);
		Net.Until(() => AsyncGames.instance.asyncGamesList.Count == 2 && AsyncGames.instance.asyncGamesList[1].playersNames[1] == ben);
		AsyncGame opened = null;
		PhotonMessageClasses.instance.EventGetAsyncGameData += m => opened = m.asyncGameData;
		new MessageGetAsyncGameData(duel.uniqueGameID);
		Net.Until(() => opened != null);
		Assert.Equal("first move", opened.moves[0]);
		Assert.Equal("state 1", opened.gameStates[0]);
		// After the first player's move, the turn index moves from 0 to 1.
		Assert.Equal(1, opened.currentPlayerTurn);
		Assert.Equal(EMakeMoveResult.Ok, opened.MakeMove("second move", "state 2", ben));
		// a list as long as its byte keys go: 256 games
		for (int i = 0; i < 256; i++) {
			new MessageStartAsyncGame("many", new[] { ann }, ann, 2);
		}
		new MessageGetMyAsyncGameList(ann, true);
		Net.Until(() => AsyncGames.instance.asyncGamesList.Count == 256);
	}

	[Fact]
	public void DebugSavesAreListed()
	{
		// No menu type is passed, so the scene has no menu. The client is awaited in the
		// OutsideOfRooms state instead of the lobby.
		NetworkController net = Net.Client(port, null);
		Net.Until(() => net.GetNetworkState() == ChatPhotonClient.ChatStateOption.OutsideOfRooms);
		List<SaveDebug> saves = null;
		PhotonMessageClasses.instance.EventSaveGamesDebugGetList += m => saves = m.saveList;
		string name = Unique("save");
		new MessageSaveDebug(name, "board A", "11-11-2011");
		new MessageSaveDebug(name + "2", "board B", "12-11-2011");
		new MessageSaveGamesDebugGetList();
		Net.Until(() => saves != null);
		// The list can hold saves from other tests, so both saves are found by their unique names.
		SaveDebug first = saves.Find(s => s.name == name), second = saves.Find(s => s.name == name + "2");
		Assert.Equal("board A", first.data);
		Assert.Equal("12-11-2011", second.timestamp);
	}
}
