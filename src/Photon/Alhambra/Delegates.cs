/*
 * Declares one callback type for each Alhambra message class. Each takes an instance of that class
 * and returns nothing, so a handler for one message kind cannot be attached where another kind is
 * expected.
 */
namespace Photon.Alhambra
{
    public delegate void DelegateMessageIncomeInit           (MessageSendInit Message);
    public delegate void DelegateMessageBuy                  (MessageBuy Message);
    public delegate void DelegateMessageClipboardIn          (MessageClipboardIn Message);
    public delegate void DelegateMessageClipboardOut         (MessageClipboardOut Message);
    public delegate void DelegateMessageClipboardSwitch      (MessageClipboardSwitch Message);
    public delegate void DelegateMessageTakeMoney            (MessageTakeMoney Message);
    public delegate void DelegateMessageMoveBought           (MessageMoveBought Message);
    public delegate void DelegateMessageEndTurn              (MessageEndTurn Message);
}
