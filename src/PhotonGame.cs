/*
 * Presents a Photon room as an IGame with a fixed address and port. Host, map, game name and
 * player counts are copied out of the room's string parameters into fields whenever a room is
 * supplied. The name-only constructor leaves those fields at their defaults, which is enough to
 * match an existing game because equality compares room names alone.
 */
using UnityEngine;

using ExitGames.Client.Photon;

public class PhotonGame : IGame 
{
    private RoomParameters room;
    private string roomName;

    private string hostName;
    private string mapName;
    private string gameName;
    private int playerCount;
    private int playerLimit;

    public PhotonGame(RoomParameters room, string roomName)
    {
        // The name is set first because UpdateRoom does not touch it.
        this.roomName = roomName;
        UpdateRoom(room);
    }

    public PhotonGame(string roomName)
    {
        room = new RoomParameters();
        this.roomName = roomName;
    }

    public string IP { get { return "127.0.0.1"; } }
	public int Port { get { return 5055; } }

	public string Name { get { return roomName; } }
	public string HostName { get { return hostName; } }
	public string MapName { get { return mapName; } }
	public string GameName { get { return gameName; } }
	public int PlayersCount { get { return playerCount; } }
	public int PlayersLimit { get { return playerLimit; } }

    /// <summary>
    /// Replaces the stored room and copies every shown field from it again, so the getters reflect
    /// the latest parameters.
    /// </summary>
    public void UpdateRoom(RoomParameters room)
    {
        this.room = room;

        hostName = room.GetStringParameter(RoomsParameters.hostName);
        mapName = room.GetStringParameter(RoomsParameters.mapName);
        gameName = room.GetStringParameter(RoomsParameters.gameName);

        // A missing or non-numeric count becomes 0 instead of failing, and the same holds for the
        // limit below.
        if (!int.TryParse(room.GetStringParameter(RoomsParameters.playerAmount), out playerCount))
            playerCount = 0;
        if (!int.TryParse(room.GetStringParameter(RoomsParameters.maxPlayers), out playerLimit))
            playerLimit = 0;
    }


    public override bool Equals(object other)
    {
        if (other is PhotonGame)
        {
            PhotonGame game = (PhotonGame)other;
            return this.Name.Equals(game.Name);
        }
        return false;
    }

    /// <summary>
    /// Uses only the name's length and its first and last characters, so names that are equal hash
    /// alike. For "12" the result is 89 × (49 + 2) + 50 + 2 = 4591. A null room or an empty name
    /// gives 0.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 0;
        int increment = 89;
        if (this.room == null || string.IsNullOrEmpty(this.Name))
            return 0;
        int length = this.Name.Length;
        if (length > 0)
        {
            char first = this.Name[0], last = this.Name[length - 1];
            int combined = first + length;
            hash = increment * combined + last + length;
        }
        return hash;
    }

    public bool IsChanged(IGame game)
    {
        return false;
    }
}
