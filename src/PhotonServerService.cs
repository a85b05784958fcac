using System.Collections.Generic;
using UnityEngine;

// The sessions on the server, as IGames: each room of the lobby's list is found as a PhotonGame (again when its parameters change),
// and a room that has left the list times out. A room whose host keeps it out of the lobby (visibleInLobby "0") is not found.
public class PhotonServerService : MonoBehaviour
{
	public delegate void GameHandler(IGame game);
	public event GameHandler ServerFound;
	public event GameHandler ServerTimeout;

	private static PhotonServerService instance;
	private Dictionary<string, IGame> games = new Dictionary<string, IGame>();

	public static PhotonServerService Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(PhotonServerService)) as PhotonServerService;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		NetworkController.instance.EventLobyUpdated += HandleLobbyUpdated;
	}

	void OnDestroy()
	{
		if (NetworkController.instance != null) {
			NetworkController.instance.EventLobyUpdated -= HandleLobbyUpdated;
		}
	}

	private void HandleLobbyUpdated()
	{
		List<string> gone = new List<string>(games.Keys);
		foreach (KeyValuePair<string, RoomParameters> room in NetworkController.instance.Lobby.roomlist) {
			if (room.Value.GetStringParameter(RoomsParameters.visibleInLobby) != "0") {
				gone.Remove(room.Key);
				OnServerFound(new PhotonGame(room.Value, room.Key));
			}
		}
		foreach (string name in gone) {
			OnServerTimeout(games[name]);
		}
	}

	public void OnServerFound(IGame game)
	{
		games[game.Name] = game;
		if (ServerFound != null) {
			ServerFound(game);
		}
	}

	public void OnServerTimeout(IGame game)
	{
		games.Remove(game.Name);
		if (ServerTimeout != null) {
			ServerTimeout(game);
		}
	}
}
