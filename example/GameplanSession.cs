// The sessions' part of the gameplan scene, as its Unity scene file would hold it: the network controller's server (--server),
// the server and player services, the session submenu (name, room and session name boxes, refresh, game list with its filters, create, join by
// name, close), the player list and the chat.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static partial class GameplanScene
{
	static Transform models;

	static partial void BuildSession()
	{
		Host.Describers.Add(DescribeSession);

		// the network controller the tools part made: the server it connects to, and the room setup and services beside it
		GameObject network = roots.Find(r => r.name == "Network");
		string server;
		if (Host.Options.TryGetValue("server", out server)) {
			network.GetComponent<NetworkController>().serverAddress = server;
		}
		ServerSetup setup = network.AddComponent<ServerSetup>();
		setup.MaxPlayers = 8;
		setup.MaxSlots = 8;
		network.AddComponent<PhotonServerService>();
		network.AddComponent<PhotonPlayersService>();

		// the list elements' models, under a root that never becomes active
		models = Make("Session Models", null, Vector3.zero, Config.NO_RENDER_LAYER).transform;
		roots.Remove(models.gameObject);

		Submenu session = SidebarSubmenu("Session", -30);
		Transform t = session.transform;
		// where it fits beside its button, so that a growing chat below does not lift it
		t.localPosition = new Vector3(-28, -20, 30);
		InputBox name = MakeInputBox("Username", t, new Vector3(0, 28, 0), PrefNames.username);
		name.gameObject.AddComponent<NickValidator>();
		name.gameObject.AddComponent<NameChangeBlock>();
		MakeInputBox("Room Name", t, new Vector3(0, 24, 0), PrefNames.roomname);
		MakeInputBox("Session Name", t, new Vector3(0, 32, 0), PrefNames.sessionName);
		Control("Create Room", t, new Vector3(0, 20, 0), 10, 3, 2).gameObject.AddComponent<CreateRoomButton>();
		InputBox joinBox = MakeInputBox("Join Name", t, new Vector3(0, 16, 0), PrefNames.empty);
		JoinSelectedRoomButton join = Control("Join By Name", t, new Vector3(10, 16, 0), 6, 3, 2).gameObject.AddComponent<JoinSelectedRoomButton>();
		join.inputBox = joinBox;
		join.roomSubmenu = session;
		Control("Close Session", t, new Vector3(0, 12, 0), 10, 3, 2).gameObject.AddComponent<CloseSessionButton>();
		Control("Refresh", t, new Vector3(14, 28, 0), 6, 3, 2).gameObject.AddComponent<RefreshButton>().submenu = session;
		string[] filters = Enum.GetNames(typeof(GameList.Filter));
		for (int i = 0; i < filters.Length; i++) {
			FilterButton filter = Control("Sort " + filters[i], t, new Vector3(22 + i * 6, 28, 0), 5, 3, 2).gameObject.AddComponent<FilterButton>();
			filter.filter = (GameList.Filter)i;
		}

		GameObject games = Make("Game List", t, new Vector3(34, 8, 0));
		Make("Slider", games.transform, Vector3.zero);
		GameList gameList = games.AddComponent<GameList>();
		SetSlide(games.GetComponent<SlideList>(), new Vector3(30, 30, 1));
		gameList.listElement = GameElementModel(games.transform);
		gameList.additionPosition = ScalingList.AdditionPosition.Above;

		GameObject players = Make("Players", null, new Vector3(30, -20, 10), Config.GUI_LAYER);
		Make("Slider", players.transform, Vector3.zero);
		PlayerList playerList = players.AddComponent<PlayerList>();
		SetSlide(players.GetComponent<SlideList>(), new Vector3(14, 20, 1));
		playerList.listElement = PlayerElementModel();
		playerList.additionPosition = ScalingList.AdditionPosition.Above;

		// the chat, in the session submenu: its area starts where its lines start (MessageList.elementOffsetX from the list)
		GameObject messages = Make("Messages", t, new Vector3(10, -10, 0));
		Make("Slider", messages.transform, Vector3.zero);
		SetSlide(messages.AddComponent<SlideList>(), new Vector3(38, 20, 1));
		// a chat line's text starts at its position, so its quad and touch area reach right from there
		ObserverCollider lineArea = Control("Chat Line", models, Vector3.zero, 30, 2);
		Mesh lineMesh = lineArea.GetComponent<MeshFilter>().sharedMesh;
		lineMesh.vertices = Array.ConvertAll(lineMesh.vertices, v => v + new Vector3(15, 0, 0));
		lineArea.ColliderPos = new Vector3(15, 0, 0);
		SpriteText line = lineArea.gameObject.AddComponent<SpriteText>();
		// the box is the list's headline, just above its lines (ScalingList moves it up as the lines fill the list),
		// and the list grows no lower than the screen's bottom edge
		InputBox say = MakeInputBox("Say", messages.transform, new Vector3(-4, 0, 0), PrefNames.empty);
		say.boundsRenderer = say.GetComponent<MeshRenderer>();
		say.gameObject.AddComponent<MessageValidator>();
		MessageList chat = messages.AddComponent<MessageList>();
		chat.listElement = line;
		chat.inputBox = say;
		chat.additionPosition = ScalingList.AdditionPosition.Above;
		chat.listSizeModifier = 56;

		roots.Find(r => r.name == "Gameplan").GetComponent<GameController>().messageList = chat;
	}

	static void SetSlide(SlideList slide, Vector3 size)
	{
		slide.orientation = SlideList.Orientation.Vertical;
		slide.direction = SlideList.Direction.Substractive;
		slide.colliderSize = size;
	}

	// A text box that opens the keyboard when tapped, with its text under it.
	static InputBox MakeInputBox(string name, Transform parent, Vector3 position, PrefNames pref)
	{
		ObserverCollider box = Control(name, parent, position, 10, 3);
		Make("Text", box.transform, new Vector3(0, 0, -0.5f)).AddComponent<SpriteText>();
		InputBox input = box.gameObject.AddComponent<InputBox>();
		input.prefName = pref;
		return input;
	}

	// A game of the list: room, host, map and game names, players and their limit, and a join button; inactive in the list, where its copies stand.
	static GameElement GameElementModel(Transform list)
	{
		ObserverCollider row = Control("Game", list, Vector3.zero, 30, 4);
		row.gameObject.SetActive(false);
		GameElement element = row.gameObject.AddComponent<GameElement>();
		element.background = row.renderer;
		element.title = Make("Room", row.transform, new Vector3(-12, 0, -0.5f)).AddComponent<SpriteText>();
		element.host = Make("Host", row.transform, new Vector3(-6, 0, -0.5f)).AddComponent<SpriteText>();
		element.map = Make("Map", row.transform, new Vector3(0, 0, -0.5f)).AddComponent<SpriteText>();
		element.gameName = Make("Name", row.transform, new Vector3(6, 0, -0.5f)).AddComponent<SpriteText>();
		element.playersCount = Make("Players", row.transform, new Vector3(9, 0, -0.5f)).AddComponent<SpriteText>();
		element.playersMax = Make("Limit", row.transform, new Vector3(10, 0, -0.5f)).AddComponent<SpriteText>();
		JoinRoomButton join = Control("Join", row.transform, new Vector3(13, 0, -1), 3, 3, 2).gameObject.AddComponent<JoinRoomButton>();
		join.gameElement = element;
		return element;
	}

	// A player of the list: its name over its colour, the full or lite icon and the host mark.
	static PlayerListElement PlayerElementModel()
	{
		ObserverCollider row = Control("Player", models, Vector3.zero, 14, 3, 2);
		PlayerListElement element = row.gameObject.AddComponent<PlayerListElement>();
		element.background = Quad("Background", row.transform, new Vector3(0, 0, 0.5f), 14, 3).GetComponent<MeshFilter>();
		element.icon = Control("Full", row.transform, new Vector3(-6, 0, -0.5f), 2, 2).animation2D;
		element.liteIcon = Control("Lite", row.transform, new Vector3(-6, 0, -0.5f), 2, 2).animation2D;
		element.hostMark = Control("Host Mark", row.transform, new Vector3(6, 0, -0.5f), 2, 2).animation2D;
		return element;
	}

	static string DescribeSession(Component c)
	{
		ToolManager tools = c as ToolManager;
		if (tools != null && GameController.Instance != null) {
			foreach (KeyValuePair<int, ToolManager> item in GameController.Instance.Tools) {
				if (item.Value == tools) {
					return "player=" + item.Key + (tools == GameController.Instance.LocalTools ? " (local)" : "") + " colour=" + tools.ToolSettings.ToolColor;
				}
			}
		}
		GameList games = c as GameList;
		if (games != null) {
			StringBuilder s = new StringBuilder("games (" + (games.IsEnabled ? "shown" : "hidden") + ", by " + games.CurrentFilter + "):");
			foreach (Transform row in games.transform.Find("Slider")) {
				GameElement game = row.GetComponent<GameElement>();
				s.Append(" [" + game.RoomName + " host=" + game.HostName + " map=" + game.MapName + " name=" + game.GameName + " " + game.PlayersCount + "/" + game.PlayersMax + "]");
			}
			return s.ToString();
		}
		PlayerListElement player = c as PlayerListElement;
		if (player != null) {
			return "player " + player.PlayerName + " colour=" + player.BGColor + (player.hostMark.renderer.enabled ? " host" : "") + (player.liteIcon.renderer.enabled ? " lite" : " full");
		}
		MessageList messages = c as MessageList;
		if (messages != null) {
			return "chat: " + string.Join(" | ", messages.chatLines.ToArray());
		}
		return null;
	}
}
