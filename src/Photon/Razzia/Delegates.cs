/*
 * Declares Razzia callback types, one for each MessageType member including sendInit. Each takes
 * one instance of its message class and returns nothing.
 */
namespace Photon.Razzia
{
    public delegate void DelegateMessageIncomeInit                           (MessageSendInit Message);

    public delegate void DelegateMessageCallCardFromStack(MessageCallCardFromStack Message);
    public delegate void DelegateMessageCallCheckToAuction(MessageCallCheckToAuction Message);
    public delegate void DelegateMessageCallPass(MessageCallPass Message);
    public delegate void DelegateMessageCallThiefExchangeForTablesCard(MessageCallThiefExchangeForTablesCard Message);
    public delegate void DelegateMessageCallAuction(MessageCallAuction Message);
}
