using Photon.RushBros;

namespace Photon.Airlines
{
    /// <summary>
    /// Recived card activate event.
    /// </summary>
    /// <param name="Message">Message.</param>
    public delegate void DelegateMessageActivateCard(MessageActivateCard Message);

    /// <summary>
    /// Received bonus message event.
    /// </summary>
    /// <param name="Message">Message.</param>
    public delegate void DelegateMessageBonus(MessageBonus Message);

    /// <summary>
    /// received buy plane event.
    /// </summary>
    /// <param name="Message">Message.</param>
    public delegate void DelegateMessageBuyPlane(MessageBuyPlane Message);
    /// <summary>
    /// The message types come from the Photon.RushBros namespace imported above, not from
    /// Photon.Airlines.
    /// </summary>
    public delegate void DelegateMessageChangeToAirArbaccus(MessageChangeToAirArbaccus Message);
    public delegate void DelegateMessageEndTurn(MessageEndTurn Message);
    /// <summary>
    /// Named for income init but takes a MessageSendInit argument.
    /// </summary>
    public delegate void DelegateMessageIncomeInit(MessageSendInit Message);
    public delegate void DelegateMessageSetupPhase(MessageSetupPhase Message);
    public delegate void DelegateMessageTakeCard(MessageTakeCard Message);
    public delegate void DelegateMessageTakeMoney(MessageTakeMoney Message);
}
