/*
 * Declares nine RushBros callback types, as many as MessageType has members. Each takes its
 * message instance and returns nothing. The names follow MessageType, except
 * DelegateMessageChangeToAirArbaccus, whose spelling differs from the changeForAirAbaccus code.
 */
namespace Photon.RushBros
{
    public delegate void DelegateMessageIncomeInit(MessageSendInit Message);

    public delegate void DelegateMessageSetupPhase(MessageSetupPhase Message);

    public delegate void DelegateMessageBuyPlane(MessageBuyPlane Message);
    public delegate void DelegateMessageTakeCard(MessageTakeCard Message);
    public delegate void DelegateMessageActivateCard(MessageActivateCard Message);
    public delegate void DelegateMessageChangeToAirArbaccus(MessageChangeToAirArbaccus Message);
    public delegate void DelegateMessageTakeMoney(MessageTakeMoney Message);

    public delegate void DelegateMessageEndTurn(MessageEndTurn Message);

    public delegate void DelegateMessageBonus(MessageBonus Message);
}
