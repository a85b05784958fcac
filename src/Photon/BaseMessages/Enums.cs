/*
 * Defines numeric codes shared by all games: which game an application is, base message kinds,
 * base parameter keys, fields of an async game record and fields of a player profile. Base message
 * codes use 50–80 and base parameter keys use 50–69. These sit below the 99-and-up message codes
 * and 152-and-up parameter keys of the per-game enums, so the two sets do not collide, except
 * sendInit, which is 99 in both.
 */
namespace Photon.BaseMessages
{
    public enum ApplicationType : int
    {
        Alhambra = 0,
        Navegador = 1,
        Airlines = 2,
        Gameplan = 3,
        RushBros = 4,
        Razzia = 5,

        /// <summary>
        /// none comes after the last game at 6, so it can mean "no game" without clashing with a
        /// real game.
        /// </summary>
        none = 6
    }
    
    public enum BaseMessageType : int
    {
        /// <summary>
        /// Listed first but numbered 99, outside the 50–80 block, the same value as sendInit in
        /// every game's MessageType.
        /// </summary>
        sendInit = 99,

        login = 50,
        loginResponce = 51,

        playerReady = 52,
        initRequest = 53,
        startGame = 54,
        setRoomParameters = 55,
        requestRoomParameters = 56,
        getRoomParameters = 57,

        register = 58,
        registerResponce = 59,
        logout = 60,

        chatMessage = 61,

        playerImageIDRequest = 62,

        reconnectRequest = 63,
        reconnectingResponce = 64,

        dcVote = 65,
        gameFinished = 66,

        setPlayerParameters = 67,
        requestPlayerParameters = 68,

        startAsyncGame = 69,
        getMyAsyncGamesList = 70,
        getMyAsyncGamesListResponce = 71,
        
        makeAsyncMove = 72,

        joinAsyncGame = 73,

        saveGameDebug = 74,
        saveGamesDebugGetList = 75,

        getPlayerData = 76,
        addFriend = 77,

        getAsyncGameData = 78,
        setFirstAsyncGameState = 79,

        addIDToDatabaseForGameplan = 80
        }

    public enum BaseParametrType : int
    {
        email = 50,

        password = 51,

        LoginSuccesfull = 52,
        
        playerId = 53,

        roomParameters = 54,

        displayName = 55,

        registerSuccesfull = 56,
        registerError = 57,
        
        playerName = 58,

        chatText = 59,

        imageID = 60,
        
        reconnectingData = 61,
        
        reconnectingAllowed = 62,
        reconnectingDescription = 63,
        
        playersIDArray = 64,

        playerParametes = 65,

        gameName = 66,
        data = 67,
        timestamp = 68,
        id = 69
    }
    public enum AsyncGameParameter : int
    {
        
        /// <summary>
        /// Numbered 0–32 without gaps. There are six player slots, six name slots, five moves slots
        /// and six gameStates slots.
        /// </summary>
        name = 0,
        uniqueGameID = 1,
        players1 = 2,
        players2 = 3,
        players3 = 4,
        players4 = 5,
        players5 = 6,
        players6 = 7,
        playersNames1 = 8,
        playersNames2 = 9,
        playersNames3 = 10,
        playersNames4 = 11,
        playersNames5 = 12,
        playersNames6 = 13,
        host = 14,
        currentPlayerTurn = 15,
        moves1 = 16,
        moves2 = 17,
        moves3 = 18,
        moves4 = 19,
        moves5 = 20,
        gameStates1 = 21,
        gameStates2 = 22,
        gameStates3 = 23,
        gameStates4 = 24,
        gameStates5 = 25,
        gameStates6 = 26,
        gamesArray = 27,
        nextMove = 28,
        nextState = 29,
        playersAmount = 30,
        gameStarted = 31,
        allGames = 32
        
    }

    /// <summary>
    /// No underlying type is given, so the members are int. The six ranking entries run from 5 to
    /// 10.
    /// </summary>
    public enum PlayerParameterType
    {
        playerID = 0,
        imageID = 1,
        playerDisplayName = 2,

        friends = 3,

        friendsTable = 4,

        rankingGlobal = 5,
        ranking2 = 6,
        ranking3 = 7,
        ranking4 = 8,
        ranking5 = 9,
        ranking6 = 10,

    }
}
