/*
 * Routes incoming game messages to their listeners. StartEvent takes a raw message code and its
 * parameter Hashtable, and logs it when console debugging is on. For each of the eight codes it
 * handles, it builds the matching message object from the Hashtable and raises that kind's event.
 * When an event has no listener, no object is built and only a log line is written. The class also
 * keeps a static instance and passes ID and name lookups through to PhotonMessageClasses.instance.
 */
using Photon.Alhambra;
using System.Collections;
using UnityEngine;

public class AlhambraMessagesClasses : ApplicationClass
{
    /// <summary>
    /// Points at the first AlhambraMessagesClasses ever constructed. It stays null until one is
    /// made, and later constructions do not replace it.
    /// </summary>
    public static AlhambraMessagesClasses instance;

    public AlhambraMessagesClasses()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    //init events
    public event DelegateMessageBuy EventBuy;
    public event DelegateMessageClipboardIn EventClipboardIn;
    public event DelegateMessageClipboardOut EventClipboardOut;
    public event DelegateMessageClipboardSwitch EventClipboardSwitch;
    public event DelegateMessageTakeMoney EventTakeMoney;
    /// <summary>
    /// Raised for moveBought codes. EventIncomeInit below takes sendInit codes and EventEndTurn
    /// takes EndRound codes, so event names and message names do not always match.
    /// </summary>
    public event DelegateMessageMoveBought EventMoveBough;
    public event DelegateMessageIncomeInit EventIncomeInit;
    public event DelegateMessageEndTurn EventEndTurn;

    /// <summary>
    /// Both lookups forward to PhotonMessageClasses.instance, so that object must exist before
    /// either is called.
    /// </summary>
    public int GetMyID()
    {
        return PhotonMessageClasses.instance.GetMyID();
    }

    public string GetPlayerNameByID(int playerID)
    {
        return PhotonMessageClasses.instance.GetPlayerNameByID(playerID);
    }

    /// <summary>
    /// Called with the raw type byte and the received parameters. The byte is cast straight to
    /// MessageType, so a byte with no named member still reaches the switch and falls to default.
    /// </summary>
    public void StartEvent(byte NewMessageType, Hashtable eventHash)
    {
        //unwrapping and debuging
        MessageType messageType = (MessageType)NewMessageType;
        // Logs only when the debug flag is set, and even then keeps the REQUEST_ALIVE and
        // ALIVE_RESPONCE codes out of the console.
        if (PhotonMessageClasses.instance.DebugAllMessagesToConsole && NewMessageType != MessageCodes.REQUEST_ALIVE && NewMessageType != MessageCodes.ALIVE_RESPONCE)
            Debug.Log("Recived message: " + messageType.ToString());
        //start proper action
        switch (messageType)
        {
            //actions
            case MessageType.buy:
                {
                    // The message object, and with it the unpacking of eventHash, is made only
                    // when a handler is attached. With none, a malformed Hashtable is never read
                    // and just this log line appears.
                    if (EventBuy != null)
                        EventBuy(new MessageBuy(eventHash));
                    else
                        Debug.Log("no function connected to event" + messageType.ToString());
                    break;
                }

            case MessageType.clipboardIn:
                {
                    if (EventClipboardIn != null)
                        EventClipboardIn(new MessageClipboardIn(eventHash));
                    else
                        Debug.Log("no function connected to event" + messageType.ToString());
                    break;
                }

            case MessageType.clipboardOut:
                {
                    if (EventClipboardOut != null)
                        EventClipboardOut(new MessageClipboardOut(eventHash));
                    else
                        Debug.Log("no function connected to event" + messageType.ToString());
                    break;
                }

            case MessageType.clipboardSwitch:
                {
                    if (EventClipboardSwitch != null)
                        EventClipboardSwitch(new MessageClipboardSwitch(eventHash));
                    else
                        Debug.Log("no function connected to event" + messageType.ToString());
                    break;
                }

            case MessageType.takeMoney:
                {
                    if (EventTakeMoney != null)
                        EventTakeMoney(new MessageTakeMoney(eventHash));
                    else
                        Debug.Log("no function connected to event" + messageType.ToString());
                    break;
                }

            case MessageType.moveBought:
                {
                    if (EventMoveBough != null)
                        EventMoveBough(new MessageMoveBought(eventHash));
                    else
                        Debug.Log("no function connected to event" + messageType.ToString());
                    break;
                }

            case MessageType.sendInit:
                {
                    if (EventIncomeInit != null)
                        EventIncomeInit(new MessageSendInit(eventHash));
                    else
                        Debug.Log("no function connected to event" + messageType.ToString());
                    break;
                }

            case MessageType.EndRound:
                {
                    if (EventEndTurn != null)
                        EventEndTurn(new MessageEndTurn(eventHash));
                    else
                        Debug.Log("no function connected to event" + messageType.ToString());
                    break;
                }

            //default
            default:
                {
                    // Code 252 is passed over without a log line; any other unmatched code is
                    // logged with its number.
                    if (NewMessageType != 252)
                        Debug.Log("unrecognized message: " + NewMessageType);
                    break;
                }
        }
        return;
    }
}
