/*
 * Declares callback types for Navegador messages: player setup and info, the rondel, privileges,
 * building, workers, markets, colonies, ships and sailing, plus start and reset confirmation. Each
 * takes one instance of its message class and returns nothing.
 */
namespace Photon.Navegador
{
    public delegate void DelegateMessageSettingPlayers        (MessageSettingPlayers Message);
    /// <summary>
    /// Named DelegateMessageSendInit here, while the other games name their init delegate
    /// DelegateMessageIncomeInit.
    /// </summary>
    public delegate void DelegateMessageSendInit              (MessageSendInit Message);
    public delegate void DelegateMessageKingPrivilage         (MessageKingPrivilage Message);
    public delegate void DelegateMessagePrivilage             (MessagePrivilage Message);
    public delegate void DelegateMessageColonyPrices          (MessageColonyPrices Message);
    public delegate void DelegateMessageBuild                 (MessageBuild Message);
    public delegate void DelegateMessageWorkers               (MessageWorkers Message);
    public delegate void DelegateMessageMarket                (MessageMarket Message);
    public delegate void DelegateMessageColony                (MessageColony Message);
    public delegate void DelegateMessageShips                 (MessageShips Message);
    public delegate void DelegateMessageTakeShip              (MessageTakeShip Message);
    public delegate void DelegateMessageSailing               (MessageSailing Message);
    public delegate void DelegateMessagePlayerInfo            (MessagePlayerInfo Message);
    public delegate void DelegateMessageNavegador             (MessageNavegador Message);
    public delegate void DelegateMessageRondel                (MessageRondel Message);
    /// <summary>
    /// Rondel moves have a type separate from the rondel message, just as rondelMove and rondel
    /// have separate codes.
    /// </summary>
    public delegate void DelegateMessageRondelMove            (MessageRondelMove Message);
    public delegate void DelegateMessageStart                 (MessageStart Message);
    public delegate void DelegateMessageResetOK               (MessageResetOK Message);
}
