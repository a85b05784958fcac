/*
 * Declares callback types for the messages every game shares: login, registration, rooms, chat,
 * reconnects, async games and player data. Every delegate except DelegateInfoMessage takes the one
 * message object of its kind and returns nothing.
 */
namespace Photon.BaseMessages
{
    /// <summary>
    /// Takes no argument, so it fits notifications that carry no message object.
    /// </summary>
    public delegate void DelegateInfoMessage();
    public delegate void DelegateMessageLoginResponce(MessageLoginResponce Message);
    public delegate void DelegateMessageStartGame(MessageStartGame Message);
    public delegate void DelegateSetRoomParameters(MessageSetRoomParameters Message);
    public delegate void DelegateReqestRoomParameters(MessageRequestRoomParameters Message);
    public delegate void DelegateRegisterResponce(MessageRegisterResponce Message);
    public delegate void DelegateChatMessage(MessageChatMessage Message);
    public delegate void DelegatePlayerImageIDRequest(MessagePlayerImageIDRequest Message);
    public delegate void DelegateReconnectResponce(MessageReconnectResponce Message);
    public delegate void DelegateReconnectRequest(MessageReconectRequest Message);
    public delegate void DelegateDCVote(MessageDCVote Message);
    public delegate void DelegateGameFinished(MessageGameFinished Message);

    public delegate void DelegateSetPlayerParameters(MessageSetPlayerParameters Message);
    public delegate void DelegateReqestPlayerParameters(MessageRequestPlayerParameters Message);
    /// <summary>
    /// Receives the reply to the async-game list request. The request code getMyAsyncGamesList has
    /// no delegate of its own here.
    /// </summary>
    public delegate void DelegateGetMyAsyncGameListResponce(MessageGetMyAsyncGameListResponce Message);
    public delegate void DelegateSaveGamesDebugGetList(MessageSaveGamesDebugGetList Message);
    public delegate void DelegateGetPlayerData(MessageGetPlayerData Message);
    public delegate void DelegateGetAsyncGameData(MessageGetAsyncGameData Message);
}
