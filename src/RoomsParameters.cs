/// <summary>
/// Rooms/game parameters for network communication.
/// </summary>
public enum RoomsParameters
{
    playerAmount = 0,
    roomID,

    /// <summary>
    /// The eight slot states take consecutive values 2 through 9, one per slot.
    /// </summary>
    slot1State,
    slot2State,
    slot3State,
    slot4State,
    slot5State,
    slot6State,
    slot7State,
    slot8State,

    /// <summary>
    /// Values jump to 50 here, leaving 10 through 49 unused; the keys after it count up to isLite
    /// at 59.
    /// </summary>
    maxPlayers = 50,
    description = 51,

    visibleInLobby = 52,

    gameName = 53,
    mapName = 54,
    hostName = 55,
    password = 56,
    toolCount = 57,

    networkVersion = 58,
    isLite = 59
}
