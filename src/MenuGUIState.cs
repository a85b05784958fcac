/// <summary>
/// State of gui.
/// </summary>
public enum MenuGUIState
{
    /// <summary>
    /// The login screen.
    /// </summary>
    LoginScreen,
    /// <summary>
    /// The game lobby.
    /// </summary>
    GameLobby,

    /// <summary>
    /// Game lobby for asynchronised game
    /// </summary>
    GameLobbyAsync,

    /// <summary>
    /// display async games of current player.
    /// </summary>
    MyAsyncGames,

    /// <summary>
    /// The game room.
    /// </summary>
    GameRoom,

    /// <summary>
    /// Waiting for other players.
    /// </summary>
    GameWaitForPlayers,

    /// <summary>
    /// The game initialization.
    /// </summary>
    GameInitialization,

    /// <summary>
    /// These members have no explicit values, so inserting a state earlier shifts the integer of
    /// every later one.
    /// </summary>
    Game,
    Register,
    PlayerDisconected,

    Reconecting,
    /// <summary>
    /// The connecting screen.
    /// </summary>
    ConnectingScreen,

    CreateAsyncGame,
    PlayerDetails,
    ChooseFriend,
    CreateGame,
    ServerDisconected,
    /// <summary>
    /// None is last, so its value depends on how many states precede it.
    /// </summary>
    None
}
