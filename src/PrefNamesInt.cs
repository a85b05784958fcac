/// <summary>
/// Keys for integer-valued stored preferences, numbered consecutively from playerID at 0 through
/// installSent at 14.
/// </summary>
public enum PrefNamesInt
{
    playerID = 0,
    sessionID,
    playermax,
    showInLobby,

    currentShowInLobby,
    currentPlayerMax,

    gameInProgress,
    localMapsVersion,
    gridOverlay,
    color,
    dragOffset,
    photonLastRoomID,
    gridColor,
    appVersion,
    installSent
}
