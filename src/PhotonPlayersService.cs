/*
 * Once a frame, compares the known players with the current room's. Each known player missing from
 * the room is dropped and reported through PlayerTimeout, and then the room's players are
 * recorded. Without a room the record is cleared and no events are raised.
 */
using System.Collections.Generic;
using UnityEngine;

// Watches the players of the session's room: a player that is no longer in the room has timed out (PlayerTimeout), once.
public class PhotonPlayersService : MonoBehaviour
{
	public delegate void PlayerTimeoutHandler(NetworkPlayer player);
	public event PlayerTimeoutHandler PlayerTimeout;

	private static PhotonPlayersService instance;
	private Dictionary<int, NetworkPlayer> players = new Dictionary<int, NetworkPlayer>();

	public static PhotonPlayersService Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(PhotonPlayersService)) as PhotonPlayersService;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		Room room = NetworkController.instance.Room;
		if (room == null) {
			players.Clear();
			return;
		}
		// Iterates over a copy, because removing from the dictionary while enumerating it throws.
		foreach (NetworkPlayer player in new List<NetworkPlayer>(players.Values)) {
			if (!room.players.ContainsKey(player.playerID)) {
				players.Remove(player.playerID);
				OnPlayerTimeout(player);
			}
		}
		foreach (KeyValuePair<int, NetworkPlayer> player in room.players) {
			players[player.Key] = player.Value;
		}
	}

	private void OnPlayerTimeout(NetworkPlayer player)
	{
		if (PlayerTimeout != null) {
			PlayerTimeout(player);
		}
	}
}
