/*
 * Turns incoming game messages, each a type byte plus a Hashtable body, into typed message objects
 * and raises a matching event for each one. StartEvent casts the byte to MessageType and logs it
 * when debugging is on. For each known type it either logs that nothing is subscribed, or builds
 * the typed message from the hashtable and invokes that event with it. Consumers subscribe to the
 * events on the static instance, which the first constructed object claims. Player id and name
 * lookups are passed through to PhotonMessageClasses.instance.
 */
using System.Collections;
using Photon.BaseMessages;
using Photon.Navegador;

/// <summary>
/// CLASA NA POSIELANIE A PRIJIMANIE MESSAGES
/// </summary>
public class NavegadorMessagesClasses : ApplicationClass
{

    /// <summary>
    /// Assigned only by the first constructor call and never replaced, so it keeps pointing at the
    /// earliest object.
    /// </summary>
    public static NavegadorMessagesClasses instance;

    /// <summary>
    /// StartEvent raises each event below with a message object built from the received Hashtable.
    /// If an event has no subscribers, its message only produces a log line.
    /// </summary>
    public event DelegateMessageSendInit EventSendInit;
    public event DelegateMessageResetOK EventResetOK;

    public event DelegateMessagePlayerInfo EventePlayerInfo;
    public event DelegateMessageColonyPrices EventColonyPrices;
    public event DelegateMessageRondelMove EventRondelMove;
    public event DelegateMessageBuild EventBuild;
    public event DelegateMessageSailing EventSailing;
    public event DelegateMessageWorkers EventWorkers;
    public event DelegateMessageMarket EventMarket;
    public event DelegateMessageColony EventColony;
    public event DelegateMessagePrivilage EventPrivilage;
    public event DelegateMessageShips EventShips;
    public event DelegateMessageTakeShip EventTakeShip;
    public event DelegateMessageKingPrivilage EventKingPrivilage;
    public event DelegateMessageStart EventStart;
    public event DelegateMessageSettingPlayers EventSettingPlayers;

    public event DelegateMessageRondel EventRondel;
    public event DelegateMessageNavegador EventNavegador;

    public NavegadorMessagesClasses()     
    {
        // A later instance still works as an object, but its events are separate from those on
        // instance, so handlers attached to it are not reached through instance.
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// returns the id of the player
    /// </summary>
    public int GetMyID()
    {
        // Both lookups return whatever PhotonMessageClasses.instance reports; this class keeps no
        // player data of its own.
        return PhotonMessageClasses.instance.GetMyID();
    }

    public string GetPlayerNameByID(int playerID)
    {
        return PhotonMessageClasses.instance.GetPlayerNameByID(playerID);
    }


    /// <summary>
    /// PRIJIMANIE SPRAV. posielam nazov spravy a jej data, dalsia funkcia prepise data na pouzite spravy a spusti prislusnu udalost
    /// </summary>
    public void StartEvent(byte NewMessageType, Hashtable eventHash)
    {


        // Casting a byte to an enum never fails in C#. A value with no matching member falls
        // through to the default case below.
        MessageType msgType = (MessageType)NewMessageType;

        // Keep-alive codes are compared as raw bytes against MessageCodes and left out of the
        // debug log, so the alive request and response don't fill the console when
        // DebugAllMessagesToConsole is on.
        if (PhotonMessageClasses.instance.DebugAllMessagesToConsole && NewMessageType != MessageCodes.REQUEST_ALIVE && NewMessageType != MessageCodes.ALIVE_RESPONCE)
        {
            UnityEngine.Debug.Log("Recived message: " + msgType.ToString());
        }

        // Every case follows one pattern: if the event has no handler, log the type name;
        // otherwise build the typed message from eventHash and invoke the event. The message is
        // only constructed when a handler exists. Parsing done in constructors such as
        // MessageColony(Hashtable), and any cast error from it, therefore happens only when
        // someone listens. Adding a message type needs an enum member, an event and a case here.
        switch (msgType)
        {
            case MessageType.settingPlayers:
                // The null test matters because invoking an event that has no subscribers throws a
                // NullReferenceException in C#.
                if (EventSettingPlayers == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventSettingPlayers(new MessageSettingPlayers(eventHash));
                break;
            case MessageType.rondel:
                if (EventRondel == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventRondel(new MessageRondel(eventHash));
                break;
            case MessageType.navegador:
                if (EventNavegador == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventNavegador(new MessageNavegador(eventHash));
                break;
            case MessageType.start:
                if (EventStart == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventStart(new MessageStart(eventHash));
                break; 
            case MessageType.sendInit:
                if (EventSendInit == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventSendInit(new MessageSendInit(eventHash));
                break;
            case MessageType.resetOK:
                if (EventResetOK == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventResetOK(new MessageResetOK(eventHash));
                break;
            case MessageType.playerInfo:
                if (EventePlayerInfo == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventePlayerInfo(new MessagePlayerInfo(eventHash));
                break;
            case MessageType.colonyPrices:
                if (EventColonyPrices == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventColonyPrices(new MessageColonyPrices(eventHash));
                break;
            case MessageType.rondelMove:
                if (EventRondelMove == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventRondelMove(new MessageRondelMove(eventHash));
                break;
            case MessageType.build:
                if (EventBuild == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventBuild(new MessageBuild(eventHash));
                break;
            case MessageType.sailing:
                if (EventSailing == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventSailing(new MessageSailing(eventHash));
                break;
            case MessageType.workers:
                if (EventWorkers == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventWorkers(new MessageWorkers(eventHash));
                break;
            case MessageType.market:
                if (EventMarket == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventMarket(new MessageMarket(eventHash));
                break;
            case MessageType.colony:
                if (EventColony == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventColony(new MessageColony(eventHash));
                break;
            case MessageType.privilage:
                if (EventPrivilage == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventPrivilage(new MessagePrivilage(eventHash));
                break;
            case MessageType.ships:
                if (EventShips == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventShips(new MessageShips(eventHash));
                break;
            case MessageType.takeShip:
                if (EventTakeShip == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventTakeShip(new MessageTakeShip(eventHash));
                break;
            case MessageType.kingPrivilage:
                if (EventKingPrivilage == null)
                    UnityEngine.Debug.Log("no function connected to event" + msgType.ToString());
                else
                    EventKingPrivilage(new MessageKingPrivilage(eventHash));
                break;
           
            default:
                // Alive codes that land here are dropped without a log line. Any other unmatched
                // byte is logged as its number, since it has no enum name to print.
                if (NewMessageType != MessageCodes.REQUEST_ALIVE && NewMessageType != MessageCodes.ALIVE_RESPONCE)
                UnityEngine.Debug.Log("unrecognized message: " + NewMessageType);
                break;
        }
    }
}
