using System.Collections;
using UnityEngine;
using Photon.RushBros;

public class AirlinesMessagesClasses: ApplicationClass
{
    public static AirlinesMessagesClasses instance;

    #region evets
    public event DelegateMessageIncomeInit EventIncomeInit;
    public event DelegateTakeCard EventTakeCard;
    public event DelegateBuyPlane EventBuyPlane;
    public event DelegateBonus EventBonus;
    public event DelegateSetupPhase EventSetupPhase;
    #endregion
    #region functions
    public int GetMyID()
    {
        return PhotonMessageClasses.instance.GetMyID();
    }

    public string GetPlayerNameByID(int playerID)
    {
        return PhotonMessageClasses.instance.GetPlayerNameByID(playerID);
    }
    #endregion

    public AirlinesMessagesClasses()
    {
        if (instance == null)
        {
            instance = this;
        }
        

    }

    public void StartEvent(byte NewMessageType, Hashtable eventHash)
    {
        
        MessageType baseMessageType = (MessageType)NewMessageType;
        if (PhotonMessageClasses.instance.DebugAllMessagesToConsole)
        {
            if (NewMessageType != MessageCodes.REQUEST_ALIVE
                && NewMessageType != MessageCodes.ALIVE_RESPONCE)
            { Debug.Log("Recived message: " + baseMessageType.ToString()); }
        }
        
        switch (baseMessageType)
        {
            #region event takeCard
            case MessageType.takeCard:
                if (EventTakeCard == null) { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                else
                {
                    EventTakeCard(new MessageTakeCard(eventHash));
                }
                break;
            #endregion
            case MessageType.buyPlane:
                if (EventBuyPlane == null) { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                else
                {
                    EventBuyPlane(new MessageBuyPlane(eventHash));
                }
                break;
            case MessageType.bonus:
                if (EventBonus == null) { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                else
                {
                    EventBonus(new MessageBonus(eventHash));
                }
                break;
            #region other
            case MessageType.setupPhase:
                if (EventSetupPhase == null) { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                else { EventSetupPhase(new MessageSetupPhase(eventHash)); }
                break;
            case MessageType.sendInit:
                if (EventIncomeInit != null) { EventIncomeInit(new MessageSendInit(eventHash)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            default:
                if (NewMessageType != MessageCodes.REQUEST_ALIVE && NewMessageType != MessageCodes.ALIVE_RESPONCE)
                { Debug.Log("unrecognized message: " + NewMessageType); }
                break;
                #endregion
        }
    }
}
