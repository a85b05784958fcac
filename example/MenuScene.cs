// The board-game menu scene as its .unity file would hold it: NetworkController, then the menu (MenuGUI with its EZ GUI panels,
// or with --gui imgui the plain BaseMenuGUI screens), and the "game" scene that starting a game loads (with Gameplan's test script).
using System;
using System.Collections.Generic;
using System.Text;
using Photon.BaseMessages;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Registers the board-game menu and game scenes with Host and builds them in code. Build makes the
/// network controller first, then the menu root with cameras, setup and either the EZ GUI menu
/// (BuildEZGUI) or the IMGUI one, and keeps the menu across scene loads; BuildGame runs when the
/// menu loads "game". The small helpers make inactive roots, panels, texts and buttons whose method
/// names the EZ GUI buttons invoke on the script they are given.
/// </summary>
public static class MenuScene
{
	public static void Register()
	{
		// "menu" and "PhotonMenu" both map to Build, so either name builds the same menu; "game"
		// builds the game scene.
		Host.Scenes["menu"] = Build;
		Host.Scenes["game"] = BuildGame;
		// the menu scene under the name that TestScript's "go to menu" loads
		Host.Scenes["PhotonMenu"] = Build;
		Host.Describers.Add(Describe);
		// edit NAME TEXT: types TEXT into the EZ GUI text on the GameObject NAME
		Host.Commands["edit"] = Edit;
	}

	/// <summary>
	/// Returns the --name option's value when it was given, even if empty, and otherwise the
	/// fallback.
	/// </summary>
	static string Option(string name, string fallback)
	{
		string value;
		return Host.Options.TryGetValue(name, out value) ? value : fallback;
	}

	public static void Build()
	{
		// the project's Script Execution Order: NetworkController after the default time, so that the menu notes a state it set
		// (the loading screen) before the network's answer, handled in NetworkController.Update, changes it
		PlayerLoop.executionOrder[typeof(NetworkController)] = 100;
		GameObject netRoot = Root("NetworkController");
		NetworkController net = netRoot.AddComponent<NetworkController>();
		// The app name is parsed ignoring case, "Alhambra" by default; a name that is not an
		// ApplicationType value makes Enum.Parse throw, and Build stops before the menu is made.
		net.applicationType = (ApplicationType)Enum.Parse(typeof(ApplicationType), Option("app", "Alhambra"), true);
		net.serverAddress = Option("server", "127.0.0.1:5055");
		// Activating here wakes the network controller before any menu object is created.
		netRoot.SetActive(true);

		GameObject root = Root("Menu");
		Transform menu = root.transform;
		ServerSetup setup = Make("ServerSetup", menu).AddComponent<ServerSetup>();
		// Six players and six slots, matching the six slot objects and six colours built below.
		setup.MaxPlayers = 6;
		setup.MaxSlots = 6;
		GameObject uiCamera = Make("UICamera", menu);
		// The UI manager casts its rays through the separate UI camera, not the main camera.
		Make("UIManager", menu).AddComponent<UIManager>().rayCamera = uiCamera.AddComponent<Camera>();
		GameObject mainCamera = Make("MainCamera", menu);
		// The tag lets Camera.main find this camera.
		mainCamera.tag = "MainCamera";
		Camera camera = mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<AudioListener>();
		mainCamera.AddComponent<Helper>().myMainCamera = camera;
		mainCamera.AddComponent<Helper2>().myMainCamera = camera;

		GameObject menuObject = Make("MenuGUI", menu);
		// Only the exact text "imgui" picks the IMGUI screens; any other value, or none, builds
		// the EZ GUI menu.
		bool imgui = Option("gui", "ez") == "imgui";
		// gui is typed as BaseMenuGUI, so the settings below apply in both modes.
		BaseMenuGUI gui = imgui ? menuObject.AddComponent<BaseMenuGUI>() : menuObject.AddComponent<MenuGUI>();
		// These names match the scenes Register adds: "game" runs BuildGame and "menu" runs Build.
		gui.GameSceneName = "game";
		gui.MenuSceneName = "menu";
		gui.ButtonsSize = new Vector2(100, 40);
		// the menu waits on the disconnected screen until its lobby is joined, however soon that is
		gui.menuState = MenuGUIState.ServerDisconected;
		if (imgui)
		{
			// Only the IMGUI menu gets a colour list; the EZ GUI menu uses the colour chooser's
			// six buttons instead.
			gui.colorsList = new Color[] { Color.blue, Color.cyan, Color.green, Color.magenta, Color.red, Color.yellow };
		}
		// AsyncGames is added in both modes, but only BuildEZGUI sets its parents and prefab.
		AsyncGames asyncGames = menuObject.AddComponent<AsyncGames>();
		if (!imgui)
		{
			// gui is a MenuGUI whenever imgui is false, since the choice above uses the same flag.
			BuildEZGUI((MenuGUI)gui, asyncGames, menu);
		}
		// The root is activated only after everything under it is built, so its components wake
		// with their references already set; DontDestroyOnLoad then keeps it when "game" loads.
		root.SetActive(true);
		Object.DontDestroyOnLoad(root);
	}

	static void BuildEZGUI(MenuGUI gui, AsyncGames asyncGames, Transform menu)
	{
		// Root leaves the prefabs inactive and nothing here activates them, so the room, friend
		// and async game prefabs never wake themselves; DontDestroyOnLoad keeps them for the menu
		// that outlives a scene load.
		GameObject prefabs = Root("Prefabs");
		Object.DontDestroyOnLoad(prefabs);

		// the main panels, and the scripts that live beside them
		UIPanelManager panels = Make("Panels", menu).AddComponent<UIPanelManager>();
		gui.panelManager = panels;
		Transform p = panels.transform;

		Transform login = Panel("LoginScreen", p);
		gui.emailText = Text("Email", login, "");
		gui.passwordText = Text("Password", login, "");
		Button("LoginButton", login, gui, "ButtonLogin");
		Button("RegisterButton", login, gui, "ButtonRegister");

		Transform register = Panel("Register", p);
		gui.registerEmailText = Text("RegisterEmail", register, "");
		gui.registerRepeatEmailText = Text("RegisterRepeatEmail", register, "");
		gui.registerPasswordText = Text("RegisterPassword", register, "");
		gui.registerRepeatPasswordText = Text("RegisterRepeatPassword", register, "");
		gui.registerDisplayNameText = Text("RegisterDisplayName", register, "");
		gui.errorText = Text("ErrorText", register, "");
		Button("RegisterNewPlayerButton", register, gui, "ButtonRegisterNewPlayer");
		Button("BackButton", register, gui, "ButtonBackRegister");

		Transform lobby = Panel("Lobby", p);
		// Panel leaves every panel inactive, so scripts such as NetworkLobby go on the Panels
		// object itself and wake with the menu even while all panels are hidden.
		NetworkLobby networkLobby = p.gameObject.AddComponent<NetworkLobby>();
		networkLobby.RoomsParent = Make("Rooms", lobby);
		networkLobby.GameList = new List<GameRoomGUIController>();
		networkLobby.scriptWithMethodToInvoke = gui;
		Transform roomPrefab = Make("RoomPrefab", prefabs.transform).transform;
		GameRoomGUIController roomController = roomPrefab.gameObject.AddComponent<GameRoomGUIController>();
		roomController.name = Text("Name", roomPrefab, "");
		roomController.host = Text("Host", roomPrefab, "");
		roomController.players = Text("Players", roomPrefab, "");
		roomController.expansions = Text("Expansions", roomPrefab, "");
		roomController.description = Text("Description", roomPrefab, "");
		// Each room copy calls ButtonJoinRoom; no script to invoke is set on the prefab here.
		roomPrefab.gameObject.AddComponent<UIButton>().methodToInvoke = "ButtonJoinRoom";
		networkLobby.RoomPrefab = roomPrefab;
		Button("CreateGameButton", lobby, gui, "PopupEnterGameNameON");
		Button("AsyncGameButton", lobby, gui, "ButtonAsync");
		Button("AsyncLobbyButton", lobby, gui, "ButtonLobbyAsync");
		Button("MyAsyncButton", lobby, gui, "ButtonMyAsync");

		// the colour chooser that the slots' colour buttons open
		ColorChooserGUI colors = p.gameObject.AddComponent<ColorChooserGUI>();
		colors.ColorPanelManager = Make("ColorPanels", menu).AddComponent<UIPanelManager>();
		Transform colorPanel = Panel("ColorChoose", colors.ColorPanelManager.transform);
		colors.ColorPanel = colorPanel.gameObject;
		// One button per colour, in this order, each calling ButtonColorChooser on the colour
		// chooser.
		foreach (string color in new string[] { "Blue", "Cyan", "Green", "Pink", "Red", "Yellow" })
		{
			Button(color, colorPanel, colors, "ButtonColorChooser");
		}

		Transform room = Panel("Room", p);
		PlayerSlotsControllerGUI slots = p.gameObject.AddComponent<PlayerSlotsControllerGUI>();
		slots.playersSlotsList = new List<PlayerSlotGUI>();
		// Names count from 1 and ids from 0: i = 0 builds "Slot1" with slotID 0, up to "Slot6"
		// with slotID 5.
		for (int i = 0; i < 6; i++)
		{
			string n = "Slot" + (i + 1);
			PlayerSlotGUI slot = Make(n, room).AddComponent<PlayerSlotGUI>();
			Transform s = slot.transform;
			slot.slotID = i;
			// The UIPanel that Panel added to the room panel.
			slot.myPanel = room.GetComponent<UIPanel>();
			slot.ready = Text(n + "Ready", s, "ready").gameObject;
			slot.notReady = Text(n + "NotReady", s, "not ready").gameObject;
			slot.emptySlot = Make(n + "Empty", s);
			slot.SlotStateText = Text(n + "State", s, "");
			slot.stateChooser = Make(n + "StateChooser", s);
			slot.EmptyPlayerSlot = Make(n + "EmptyPlayerSlot", s).transform;
			slot.PlayerSlot = Make(n + "Player", s).transform;
			// The name, colour and details controls sit under the slot's PlayerSlot child, while
			// the slot button sits on the slot itself.
			slot.playerText1 = Text(n + "Name", slot.PlayerSlot, "");
			Button(n + "Button", s, slot, "ButtonSlot");
			Button(n + "Color", slot.PlayerSlot, colors, "ButtonColor");
			Button(n + "Details", slot.PlayerSlot, gui, "PlayerDetails");
			slots.playersSlotsList.Add(slot);
		}
		// The five-argument Button adds a UIBtnChangePanel, so casting its result to that type
		// holds.
		slots.mainButton = (UIBtnChangePanel)Button("MainRoomButton", room, slots, "MainRoomButton", typeof(UIBtnChangePanel));
		Button("LeaveRoomButton", room, gui, "ButtonLeaveRoom");

		// async games: creating one, the lists of all games and of mine, and the in-game window
		Transform asyncRoom = Panel("AsyncRoom", p);
		PlayerAsyncSlotsControllerGUI asyncSlots = p.gameObject.AddComponent<PlayerAsyncSlotsControllerGUI>();
		// The async slots switch panels through the main panel manager.
		asyncSlots.AsyncManager = panels;
		asyncSlots.slots = new List<PlayerAsyncSlotGUI>();
		for (int i = 0; i < 6; i++)
		{
			string n = "AsyncSlot" + (i + 1);
			PlayerAsyncSlotGUI slot = Make(n, asyncRoom).AddComponent<PlayerAsyncSlotGUI>();
			slot.EmptySlot = Make(n + "Empty", slot.transform);
			slot.AddPlayerText = Text(n + "AddPlayer", slot.transform, "add player").gameObject;
			slot.Avatar = Make(n + "Avatar", slot.transform);
			slot.AvatarBorder = Make(n + "AvatarBorder", slot.transform);
			slot.PlayerName = Text(n + "Name", slot.transform, "").gameObject;
			asyncSlots.slots.Add(slot);
		}
		asyncSlots.GameName = Text("AsyncGameName", asyncRoom, "");
		asyncSlots.PlayersAmount = Make("PlayersAmount", asyncRoom).AddComponent<PlayersChooserScriptGUI>();
		// The amount text is on the chooser's own object.
		asyncSlots.PlayersAmount.AmountText = asyncSlots.PlayersAmount.gameObject.AddComponent<SpriteText>();
		Button("MorePlayersButton", asyncRoom, asyncSlots.PlayersAmount, "ButtonMorePlayers");
		Button("LessPlayersButton", asyncRoom, asyncSlots.PlayersAmount, "ButtonLessPlayers");
		Button("AddAsyncPlayerButton", asyncRoom, gui, "OpenChooseFriendPopup");
		Button("StartAsyncButton", asyncRoom, asyncSlots, "StartAsyncGame");
		Transform asyncLobby = Panel("AsyncLobby", p);
		asyncGames.AllGamesParent = Make("AllAsyncGames", asyncLobby).transform;
		Button("AsyncLobbyBackButton", asyncLobby, gui, "ButtonLobby");
		Transform myAsync = Panel("MyAsync", p);
		asyncGames.MyGamesParent = Make("MyAsyncGames", myAsync).transform;
		Button("MyAsyncBackButton", myAsync, gui, "ButtonLobby");
		// The popup panel is made inline and only its close button is kept.
		Button("CloseAsyncWindowButton", Panel("MyAsyncPopup", p), gui, "CloseAsyncWindowInGame");
		asyncGames.scriptWithMethodToInvoke = gui;
		asyncGames.GamePrefab = Make("AsyncGamePrefab", prefabs.transform).transform;
		asyncGames.GamePrefab.gameObject.AddComponent<SpriteText>();
		asyncGames.GamePrefab.gameObject.AddComponent<UIButton>().methodToInvoke = "ButtonJoinAsyncRoom";

		Transform connecting = Panel("ConnectingScreen", p);
		LoadingScreenController loading = p.gameObject.AddComponent<LoadingScreenController>();
		loading.panelManager = panels;
		loading.LoadingImage = Text("LoadingImage", connecting, "loading...").gameObject;

		UIPanelManager chat = Make("ChatPanels", menu).AddComponent<UIPanelManager>();
		gui.chatPanelManager = chat;
		Panel("None", chat.transform);
		Panel("Chat", chat.transform);

		// top bar, player details with friends, popups
		Transform friendPrefab = Make("FriendPrefab", prefabs.transform).transform;
		friendPrefab.gameObject.AddComponent<SpriteText>();
		// Each friend prefab carries a child button besides its own text.
		Make("FriendButton", friendPrefab).AddComponent<UIBtnChangePanel>();

		UIPanelManager top = Make("TopPanels", menu).AddComponent<UIPanelManager>();
		gui.topPanelManager = top;
		Panel("None", top.transform);
		Transform topPanel = Panel("TopPanel", top.transform);
		Button("MyDetailsButton", topPanel, gui, "MyPlayerDetails");
		Button("LogoutButton", topPanel, gui, "ButtonLogout");

		UIPanelManager info = Make("PlayerInfoPanels", menu).AddComponent<UIPanelManager>();
		gui.PlayerInfoManager = info;
		PlayerStatsPopupGUI stats = info.gameObject.AddComponent<PlayerStatsPopupGUI>();
		// The top bar's player name text belongs to the stats popup, though it sits in the top
		// panel.
		stats.TopPanelPlayerName = Text("TopPanelPlayerName", topPanel, "");
		Transform details = Panel("Details", info.transform);
		stats.playerNameText = Text("PlayerName", details, "");
		stats.Globalanking = Text("GlobalRanking", details, "");
		stats.Ranking2Players = Text("Ranking2Players", details, "");
		stats.Ranking3Players = Text("Ranking3Players", details, "");
		stats.Ranking4Players = Text("Ranking4Players", details, "");
		stats.Ranking5Players = Text("Ranking5Players", details, "");
		stats.Ranking6Players = Text("Ranking6Players", details, "");
		stats.FriendsDisplay = Friends("DetailsFriends", details, friendPrefab);
		Button("AddFriendButton", details, gui, "AddFriendButton");
		Button("CloseDetailsButton", details, gui, "ClosePlayerDetails");

		UIPanelManager popups = Make("Popups", menu).AddComponent<UIPanelManager>();
		gui.PopupManager = popups;
		Transform ok = Panel("OkPopup", popups.transform);
		gui.OkPopupText = Text("OkPopupText", ok, "");
		Button("OkButton", ok, gui, "HideOkPopup");
		Transform newGame = Panel("NewGameName", popups.transform);
		gui.PopupEnterGameNameText = Text("NewGameNameText", newGame, "");
		Button("CreateButton", newGame, gui, "ButtonCreate");
		Transform chooseFriend = Panel("FriendChoosePopup", popups.transform);
		gui.FriendsPopupScript = Friends("FriendChooser", chooseFriend, friendPrefab);
		// The async slots share the friend chooser object with the menu, and ChooseFriendButton
		// calls AddFriend on the async slots.
		asyncSlots.FriendsGUI = gui.FriendsPopupScript;
		Button("ChooseFriendButton", chooseFriend, asyncSlots, "AddFriend");
		Button("CloseFriendPopupButton", chooseFriend, gui, "CloseChooseFriendPopup");
	}

	/// <summary>
	/// A friends display with a "Selector" child, the given text prefab and an empty friends list.
	/// </summary>
	static FriendsDisplayGUI Friends(string name, Transform parent, Transform prefab)
	{
		FriendsDisplayGUI friends = Make(name, parent).AddComponent<FriendsDisplayGUI>();
		friends.Selector = Make(name + "Selector", friends.transform).transform;
		friends.TextPrefab = prefab;
		friends.FriendsList = new List<SpriteText>();
		return friends;
	}

	static void BuildGame()
	{
		Make("GameCamera", null).AddComponent<Camera>();
		// Gameplan's game scene holds its test script, whose buttons work on the EZ GUI menu
		if (NetworkController.instance.applicationType == ApplicationType.Gameplan && BaseMenuGUI.instance is MenuGUI)
		{
			// The test script is added only for Gameplan with the EZ GUI menu, that is when --gui
			// is not "imgui".
			Make("TestScript", null).AddComponent<TestScript>();
		}
	}

	// a root that stays inactive while it is built, as a scene's objects are woken only once all are loaded
	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static GameObject Make(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			// Setting the parent keeps the world position, so the local position is reset to sit
			// each child at its parent's origin; roots with no parent keep the default position.
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	static Transform Panel(string name, Transform parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<UIPanel>();
		// The panel is deactivated after its UIPanel is added.
		go.SetActive(false);
		return go.transform;
	}

	static SpriteText Text(string name, Transform parent, string text)
	{
		SpriteText t = Make(name, parent).AddComponent<SpriteText>();
		t.Text = text;
		return t;
	}

	static UIButton Button(string name, Transform parent, MonoBehaviour script, string method)
	{
		// Plain buttons add a UIButton.
		return Button(name, parent, script, method, typeof(UIButton));
	}

	static UIButton Button(string name, Transform parent, MonoBehaviour script, string method, Type type)
	{
		// type must be UIButton or derive from it for this cast to hold.
		UIButton b = (UIButton)Make(name, parent).AddComponent(type);
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	static void Edit(List<string> w)
	{
		// GameObject.Find searches only active objects, so a text on a hidden panel gets "no text
		// named".
		GameObject go = GameObject.Find(w[1]);
		SpriteText text = go == null ? null : go.GetComponent<SpriteText>();
		if (text == null)
		{
			Console.WriteLine("no text named " + w[1]);
			return;
		}
		// Words after the name are joined with single spaces: ["edit", "Email", "a", "b"] types "a
		// b", and with no words after the name the text is emptied.
		text.Text = w.Count > 2 ? string.Join(" ", w.GetRange(2, w.Count - 2)) : "";
		Host.Frames(1);
	}

	// what the network and the menu hold, for dump
	static string Describe(Component c)
	{
		NetworkController net = c as NetworkController;
		if (net != null)
		{
			// The network state, actor number and quoted user name come first; room details follow
			// only while in a room.
			StringBuilder s = new StringBuilder("network=" + net.GetNetworkState() + " actor=" + net.photonClient.ActorNumber + " name=\"" + net.photonClient.UserName + "\"");
			if (net.Room != null)
			{
				s.Append(" room=\"" + net.Room.roomName + "\" players:");
				foreach (KeyValuePair<int, NetworkPlayer> player in net.Room.players)
				{
					// Each player shows its id, display name, "(host)" when that id is the host,
					// and its colour and ready parameters as integers.
					s.Append(" " + player.Key + "=" + player.Value.playerDisplayName + (net.Room.IsPlayerIDHost(player.Key) ? "(host)" : "")
						+ "[colour " + player.Value.parameters.GetIntParameter(PlayerParameter.color) + ", ready " + player.Value.parameters.GetIntParameter(PlayerParameter.ready) + "]");
				}
				s.Append(" slots:");
				foreach (RoomSlot slot in net.Room.slots)
				{
					// Slot states are listed in slot order.
					s.Append(" " + slot.slotState);
				}
			}
			return s.ToString();
		}
		BaseMenuGUI menu = c as BaseMenuGUI;
		if (menu != null)
		{
			// The extra window is shown only when it is not None.
			return "menu=" + menu.menuState + (menu.window != AditionalWindowDisplay.None ? " window=" + menu.window : "");
		}
		UIButton button = c as UIButton;
		// Buttons in state 0 return null and are left out of the dump.
		if (button != null && button.state != 0)
		{
			return "state=" + button.state;
		}
		return null;
	}
}
