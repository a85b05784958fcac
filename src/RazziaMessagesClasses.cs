/*
 * Dispatches Razzia game messages. Codes the shared PhotonMessageClasses dispatcher does not
 * handle arrive at StartEvent, which casts them to the Razzia MessageType, builds the matching
 * receiving message class from the Hashtable and raises the corresponding event. The singleton
 * instance is set by the first construction, which PhotonMessageClasses performs for the Razzia
 * application type, and StartEvent and both helpers reach the debug flag and Photon client through
 * PhotonMessageClasses.instance.
 */
using System.Collections;
using UnityEngine;
using Photon.Razzia;

public class RazziaMessagesClasses : ApplicationClass
{
    /// <summary>
    /// Holds the first constructed object only; later constructions leave it unchanged, and
    /// forwarding always goes through it.
    /// </summary>
    public static RazziaMessagesClasses instance;

    #region evets
    public event DelegateMessageIncomeInit EventIncomeInit;
    public event DelegateMessageCallCardFromStack EventCallCardFromStack;
    public event DelegateMessageCallCheckToAuction EventCallCheckToAuction;
    public event DelegateMessageCallPass EventCallPass;
    public event DelegateMessageCallThiefExchangeForTablesCard EventCallThiefExchangeForTablesCard;
    public event DelegateMessageCallAuction EventCallAuction;
    #endregion
    #region functions
    /// <summary>
    /// Both helpers delegate to the PhotonMessageClasses singleton and throw if it does not exist
    /// yet.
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

    public RazziaMessagesClasses()
    {
        if (instance == null)
        {
            instance = this;
        }

    }

    public void StartEvent(byte NewMessageType, Hashtable eventHash)
    {

        // No range check is made: an unknown code falls to the default branch.
        MessageType messageType = (MessageType)NewMessageType;
        if (PhotonMessageClasses.instance.DebugAllMessagesToConsole)
        {
            if (NewMessageType != MessageCodes.REQUEST_ALIVE
                && NewMessageType != MessageCodes.ALIVE_RESPONCE)
            { Debug.Log("Recived message: " + messageType.ToString()); }
        }

        switch (messageType)
        {
            #region event Call

            case MessageType.CallAuction:
                // Without subscribers the Hashtable is never unpacked, so a malformed body goes
                // unnoticed; with subscribers the constructor unpacks first, and a missing int
                // field throws before any handler runs.
                if (EventCallAuction == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else
                {
                    EventCallAuction(new MessageCallAuction(eventHash));
                }
                break;
            case MessageType.CallCardFromStack:
                if (EventCallCardFromStack == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else
                {
                    EventCallCardFromStack(new MessageCallCardFromStack(eventHash));
                }
                break;
            case MessageType.CallCheckToAuction:
                if (EventCallCheckToAuction == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else
                    {
                    EventCallCheckToAuction(new MessageCallCheckToAuction(eventHash));
                    }
                break;
            case MessageType.CallPass:
                if (EventCallPass == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else
                    {
                    EventCallPass(new MessageCallPass(eventHash));
                    }
                break;
            case MessageType.CallThiefExchangeForTablesCard:
                if (EventCallThiefExchangeForTablesCard == null) { Debug.Log("no function connected to event" + messageType.ToString()); }
                else
                {
                    EventCallThiefExchangeForTablesCard(new MessageCallThiefExchangeForTablesCard(eventHash));
                }
                break;
            #endregion
            #region other
            case MessageType.sendInit:
                // The init event carries the seed and player order, which MessageSendInit reads
                // under AlhambraParameterCodes keys.
                if (EventIncomeInit != null) { EventIncomeInit(new MessageSendInit(eventHash)); }
                else { Debug.Log("no function connected to event" + messageType.ToString()); }
                break;
            default:
                // Keep-alive codes end here silently; every other unknown code is logged as a
                // number.
                if (NewMessageType != MessageCodes.REQUEST_ALIVE && NewMessageType != MessageCodes.ALIVE_RESPONCE)
                { Debug.Log("unrecognized message: " + NewMessageType); }
                break;
                #endregion
        }
    }
}
