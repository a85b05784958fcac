/*
 * Routes game-specific network messages for the Airlines and RushBros modes. The shared
 * PhotonMessageClasses dispatcher forwards every code it does not handle itself to StartEvent
 * here. StartEvent turns the raw byte into a MessageType, wraps the received Hashtable in the
 * matching message class, whose constructor unpacks the fields, and raises the matching event so
 * subscribers get typed objects rather than hashtables. The static instance is set by the first
 * construction, which PhotonMessageClasses performs when built for either of those application
 * types, and StartEvent reads the debug flag through PhotonMessageClasses.instance, so that object
 * must exist first.
 */
using System.Collections;
using UnityEngine;
using Photon.RushBros;

public class AirlinesMessagesClasses: ApplicationClass
{
    /// <summary>
    /// Set by the first constructor call only; later instances never replace it, and the forwarding
    /// in PhotonMessageClasses always goes through this reference.
    /// </summary>
    public static AirlinesMessagesClasses instance;

    #region evets
    public event DelegateMessageIncomeInit EventIncomeInit;
    public event DelegateMessageTakeCard EventTakeCard;
    public event DelegateMessageBuyPlane EventBuyPlane;
    public event DelegateMessageBonus EventBonus;
    public event DelegateMessageSetupPhase EventSetupPhase;
    public event DelegateMessageActivateCard EventActivateCard;
    public event DelegateMessageChangeToAirArbaccus EventChangeToAirArbaccus;
    public event DelegateMessageTakeMoney EventTakeMoney;
    public event DelegateMessageEndTurn EventEndTurn;
    #endregion
    #region functions
    /// <summary>
    /// Both helpers just forward to the shared PhotonMessageClasses singleton, so they throw
    /// NullReferenceException if it has not been constructed yet.
    /// </summary>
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
        
        // The byte is cast without a range check; a code with no matching case ends in the default
        // branch.
        MessageType messageType = (MessageType)NewMessageType;
        if (PhotonMessageClasses.instance.DebugAllMessagesToConsole)
        {
            // Keep-alive codes are compared as raw bytes and left out of the debug log, which
            // keeps that traffic out of the console even when full logging is on.
            if (NewMessageType != MessageCodes.REQUEST_ALIVE
                && NewMessageType != MessageCodes.ALIVE_RESPONCE)
            { Debug.Log("Recived message: " + messageType.ToString()); }
        }
        
        switch (messageType)
        {
            #region event takeCard
            case MessageType.takeCard:
                // Each case follows the same pattern: with no subscriber the message is only
                // logged and the Hashtable is never unpacked; otherwise the message object is
                // built, which unpacks its fields in the constructor, and it is passed to every
                // handler.
                if (EventTakeCard == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else
                {
                    EventTakeCard(new MessageTakeCard(eventHash));
                }
                break;
            #endregion
            case MessageType.buyPlane:
                if (EventBuyPlane == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else
                {
                    EventBuyPlane(new MessageBuyPlane(eventHash));
                }
                break;
            case MessageType.bonus:
                if (EventBonus == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else
                {
                    EventBonus(new MessageBonus(eventHash));
                }
                break;
            case MessageType.activateCard:
                if (EventActivateCard == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else { EventActivateCard(new MessageActivateCard(eventHash)); }
                break;
            case MessageType.changeForAirAbaccus:
                if (EventChangeToAirArbaccus == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else { EventChangeToAirArbaccus(new MessageChangeToAirArbaccus(eventHash)); }
                break;
            case MessageType.takeMoney:
                if (EventTakeMoney == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else { EventTakeMoney(new MessageTakeMoney(eventHash)); }
                break;
            case MessageType.endTurn:
                if (EventEndTurn == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else { EventEndTurn(new MessageEndTurn(eventHash)); }
                break;
            #region other
            case MessageType.setupPhase:
                if (EventSetupPhase == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else { EventSetupPhase(new MessageSetupPhase(eventHash)); }
                break;
            case MessageType.sendInit:
                if (EventIncomeInit != null) { EventIncomeInit(new MessageSendInit(eventHash)); }
                else { Debug.Log("no function connected to event" + messageType.ToString()); }
                break;
            // Keep-alive codes also land here but are dropped silently; any other unmatched code
            // is logged with its numeric value.
            default:
                if (NewMessageType != MessageCodes.REQUEST_ALIVE && NewMessageType != MessageCodes.ALIVE_RESPONCE)
                { Debug.Log("unrecognized message: " + NewMessageType); }
                break;
                #endregion
        }
    }
}
