using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ExitGames.Client.Photon;
using Photon.BaseMessages;
using UnityEngine;

// The stand-in server (stubs/PhotonServer) on a free loopback port, or on a given one; it stops when its stdin closes.
public sealed class StandInServer : IDisposable
{
	public readonly int Port;
	readonly Process process;
	// the port of the next server started, to start one again where an earlier one was (0: a free port)
	public static int Restart;

	public StandInServer()
	{
		// Restart applies to one start only; the server after that gets a free port again.
		int port = Restart;
		Restart = 0;
		string bin = AppContext.BaseDirectory.TrimEnd('/', '\\');
		// For a base directory like .../tests/bin/Debug/net10.0/ this gives "Debug".
		string config = Path.GetFileName(Path.GetDirectoryName(bin));
		DirectoryInfo root = new DirectoryInfo(bin);
		while (!File.Exists(Path.Combine(root.FullName, "Game.slnx"))) root = root.Parent;
		string dll = Path.Combine(root.FullName, "stubs", "PhotonServer", "bin", config, "net10.0", "PhotonServer.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + port) { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		process = Process.Start(info);
		string line = process.StandardOutput.ReadLine(); // PhotonServer listening on 127.0.0.1:PORT
		Port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
	}

	public void Dispose()
	{
		process.StandardInput.Close();
		// The wait for exit is at most ten seconds.
		process.WaitForExit(10000);
	}
}

// Another player: a bare peer of the client library stand-in, in the same room as the client under test.
public sealed class OtherPlayer : IPhotonPeerListener, IDisposable
{
	public readonly PhotonPeer peer;
	public readonly List<EventData> events = new List<EventData>();
	public int actorNr;
	public Hashtable roomProperties;

	public OtherPlayer(int port, string name)
	{
		peer = new PhotonPeer(this);
		peer.Connect("127.0.0.1:" + port, "test");
		// The player is registered before the wait, because Until services only the peers in
		// Net.others.
		Net.others.Add(this);
		Net.Until(() => peer.PeerState == PeerStateValue.Connected);
		peer.OpCustom(StandInCodes.OpSetActorName, new Dictionary<byte, object> { { StandInCodes.ParamActorName, name } }, true);
	}

	public void Join(string room)
	{
		// The reset makes the wait hold until this join is answered, not an earlier one.
		actorNr = 0;
		peer.OpCustom(StandInCodes.OpJoinOrCreateRoom, new Dictionary<byte, object> { { StandInCodes.ParamRoomName, room } }, true);
		Net.Until(() => actorNr != 0);
	}

	public void Send(byte code, Hashtable body)
	{
		peer.OpCustom(code, new Dictionary<byte, object> { { StandInCodes.ParamData, body } }, true);
	}

	// the body of the next message with this code that came from the client under test or the server
	public Hashtable Receive(byte code)
	{
		EventData found = null;
		Net.Until(() => (found = events.Find(e => e.Code == code)) != null);
		// The event is removed, so the next Receive with the same code gets the following message.
		events.Remove(found);
		return (Hashtable)found[StandInCodes.ParamData];
	}

	public void Dispose()
	{
		Net.others.Remove(this);
		peer.Disconnect();
	}

	public void DebugReturn(DebugLevel level, string message) { }
	public void OnStatusChanged(StatusCode statusCode) { }
	public void OnEvent(EventData eventData) { events.Add(eventData); }
	public void OnOperationResponse(OperationResponse r)
	{
		if (r.OperationCode == StandInCodes.OpJoinOrCreateRoom)
		{
			roomProperties = (Hashtable)r[StandInCodes.ParamRoomProperties];
			actorNr = (int)r[StandInCodes.ParamActorNr];
		}
	}
}

public static class Net
{
	public static List<OtherPlayer> others = new List<OtherPlayer>();

	// A fresh scene as the menu scene holds it (NetworkController, ServerSetup, UIManager, and with a menu type the menu), still inactive.
	public static GameObject Scene(int port, Type menu)
	{
		Fresh();
		GameObject root = new GameObject("Scene");
		// The scene stays inactive so callers can change fields before its components start.
		root.SetActive(false);
		NetworkController net = Child(root, "Net").AddComponent<NetworkController>();
		net.applicationType = ApplicationType.Alhambra;
		net.serverAddress = "127.0.0.1:" + port;
		ServerSetup setup = Child(root, "Setup").AddComponent<ServerSetup>();
		setup.MaxPlayers = 6;
		setup.MaxSlots = 6;
		Child(root, "UI").AddComponent<UIManager>().rayCamera = Child(root, "Camera").AddComponent<Camera>();
		if (menu != null)
		{
			BaseMenuGUI gui = (BaseMenuGUI)Child(root, "Menu").AddComponent(menu);
			gui.GameSceneName = "game";
			gui.menuState = MenuGUIState.ServerDisconected;
			gui.colorsList = new Color[] { Color.blue, Color.cyan, Color.green, Color.magenta, Color.red, Color.yellow };
		}
		return root;
	}

	// no objects, prefs or levels left from an earlier test
	public static void Fresh()
	{
		PlayerLoop.Reset();
		PhotonMessageClasses.instance = null;
		PlayerPrefs.DeleteAll();
		Application.levels.Clear();
		Application.levels.Add("menu");
		Application.loadedLevel = 0;
		Application.levelLoader = null;
	}

	// the example's menu scene, with its EZ GUI menu, against the server on this port
	public static MenuGUI EZMenu(int port, string app = "Alhambra")
	{
		Fresh();
		Host.Options["server"] = "127.0.0.1:" + port;
		Host.Options["app"] = app;
		MenuScene.Build();
		Host.Options.Clear();
		return (MenuGUI)BaseMenuGUI.instance;
	}

	public static NetworkController Client(int port, Type menu)
	{
		Scene(port, menu).SetActive(true);
		return NetworkController.instance;
	}

	// logs in a new account, through the menu's login screen when there is one
	public static string LoggedIn(NetworkController net, string name)
	{
		// A fresh address each time means registration never meets an existing account.
		string email = name + Guid.NewGuid().ToString("N") + "@mail.example";
		bool registered = false;
		PhotonMessageClasses.instance.EventRegisterResponce += m => registered = m.registerSuccesfull;
		// Registering needs the client to be online first.
		Until(() => net.GetNetworkState() != ChatPhotonClient.ChatStateOption.Offline);
		new MessageRegister(email, "pw", name);
		Until(() => registered);
		net.Login(email, "pw");
		Until(() => net.photonClient.UserName == name && net.GetNetworkState() == ChatPhotonClient.ChatStateOption.InLobbyRoom);
		return email;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// runs frames (and the other players' peers) until done, for at most five seconds
	public static void Until(Func<bool> done)
	{
		// This runs at most 500 rounds of 10 ms, about five seconds, and checks done before each
		// round.
		for (int i = 0; i < 500 && !done(); i++)
		{
			Thread.Sleep(10);
			// A copy is taken, so the list can change while the peers are serviced.
			foreach (OtherPlayer other in others.ToArray())
			{
				other.peer.Service();
			}
			PlayerLoop.Frame();
		}
		// The last check fails the test if the condition still does not hold.
		Xunit.Assert.True(done());
	}

	public static void Frames(int n)
	{
		int i = 0;
		// Exactly n frames run; with n of 0 none do.
		Until(() => i++ >= n);
	}

	public static Hashtable H(params object[] keysAndValues)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			// Keys are stored as bytes; an odd number of arguments throws on the last key.
			h[Convert.ToByte(keysAndValues[i])] = keysAndValues[i + 1];
		}
		return h;
	}
}
