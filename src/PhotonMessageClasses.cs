/*
 * Holds the process-wide entry point for incoming Photon events and creates the game-specific
 * dispatcher it feeds. The constructor stores the client and application type in a static
 * singleton and builds the dispatcher for that game, whose own constructor registers itself as its
 * class's instance. StartEvent first maps the event code to BaseMessageType and raises one of the
 * shared events (login, rooms, chat, reconnect, async games and so on) with a typed message built
 * from the Hashtable. Any code it does not handle, and sendInit after its event, is passed on
 * unchanged to the dispatcher chosen by applicationType.
 */
using Photon.BaseMessages;
using System.Collections;
using UnityEngine;

/// <summary>
/// Empty common base for the per-game dispatchers.
/// </summary>
public class ApplicationClass
{

}

/// <summary>
/// Contain all app messages classes
/// </summary>
public class PhotonMessageClasses
{
    /// <summary>
    /// Assigned by the first constructor only; game dispatchers and message classes reach the
    /// client and settings through it.
    /// </summary>
    public static PhotonMessageClasses instance;
    /// <summary>
    /// Also read by the game dispatchers, so turning it on logs incoming codes other than
    /// keep-alives at both levels.
    /// </summary>
    public bool DebugAllMessagesToConsole = false;

    /// <summary>
    /// Used by GetMyID, GetPlayerNameByID and by the Send methods of the game messages.
    /// </summary>
    public ChatPhotonClient photonClinet;
    /// <summary>
    /// Must match the dispatcher built in the constructor, because StartEvent reads that class's
    /// static instance when forwarding.
    /// </summary>
    public ApplicationType applicationType = ApplicationType.none;
    public event DelegateChatMessage EventChatMessage;
    public event DelegateMessageLoginResponce EventLoginResponce;
    public event DelegateMessageStartGame EventStartGame;
    /// <summary>
    /// Raised without a message object; the sendInit payload is left for the game dispatcher.
    /// </summary>
    public event DelegateInfoMessage EventIncomeInit;
    public event DelegateSetRoomParameters EventSetRoomParameters;
    public event DelegateRegisterResponce EventRegisterResponce;
    public event DelegatePlayerImageIDRequest EventPlayerImageIDRequest;
    public event DelegateReconnectRequest EventReconnectRequest;
    public event DelegateReconnectResponce EventReconnectResponce;

    public event DelegateDCVote EventDCVote;

    public event DelegateGameFinished EventGameFinished;
    public event DelegateSetPlayerParameters EventSetPlayerParameters;

    public event DelegateReqestRoomParameters EventRequestRoomParameteres;
    public event DelegateReqestPlayerParameters EventRequestPlayerParameteres;

    public event DelegateGetMyAsyncGameListResponce EventGetMyAsyncGameListResponce;
    public event DelegateSaveGamesDebugGetList EventSaveGamesDebugGetList;

    public event DelegateGetAsyncGameData EventGetAsyncGameData;

    public event DelegateGetPlayerData EventGetPlayerData;
    public PhotonMessageClasses(ApplicationType ApplicationType, ChatPhotonClient PhotonClient)
    {
        // A second construction does nothing at all: it neither overwrites the client nor builds
        // another dispatcher, and its own events are never raised through instance.
        if (instance == null)
        {

            instance = this;
            photonClinet = PhotonClient;
            applicationType = ApplicationType;
            // Trace for none: this error is logged, then the switch below has no none case and its
            // default logs a second error, so no dispatcher exists and forwarded codes reach only
            // the none branch of StartEvent.
            if (applicationType == ApplicationType.none)
            {
                Debug.LogError("Application type in PhotonMessageClasses not set");
            }

            switch (applicationType)
            {
                case ApplicationType.Alhambra:
                    new AlhambraMessagesClasses();
                    break;
                case ApplicationType.Navegador:
                    new NavegadorMessagesClasses();
                    break;
                case ApplicationType.Airlines:
                    new AirlinesMessagesClasses();
                    break;
                case ApplicationType.Gameplan:
                    new GamePlanMessagesClasses();
                    break;
                // RushBros reuses the Airlines dispatcher, matching the RushBros branch in
                // StartEvent; the created object is kept only through that class's instance field.
                case ApplicationType.RushBros:
                    new AirlinesMessagesClasses();
                    break;
                case ApplicationType.Razzia:
                    new RazziaMessagesClasses();
                    break;
                default:
                    Debug.LogError("Applications Server name is not set!!");
                    break;
            }

        }

    }

    /// <summary>
    /// Both helpers read from the stored client, so they need a constructed instance with a
    /// non-null client.
    /// </summary>
    public int GetMyID()
    {
        return photonClinet.ActorNumber;
    }

    public string GetPlayerNameByID(int playerID)
    {
        return photonClinet.GetActorPropertyNameOf(playerID);
    }


    public void StartEvent(byte EventCode, Hashtable EventHashtable)
    {
        // Codes are tested against the base enum first, so a game code equal to a base code
        // handled below is consumed here and never forwarded; game codes must stay clear of those
        // values.
        BaseMessageType baseMessageType = (BaseMessageType)EventCode;
        if (DebugAllMessagesToConsole)
        {
            if (EventCode!=MessageCodes.REQUEST_ALIVE
                && EventCode != MessageCodes.ALIVE_RESPONCE)
            { Debug.Log("Recived message: " + baseMessageType.ToString()); }
        }
        switch (baseMessageType) 
        {
            
            
            // login, initRequest and playerReady are only logged when received; no event exists
            // for them.
            case BaseMessageType.login:
                Debug.Log("You recived login message is't a little strange");
                break;
            case BaseMessageType.initRequest:
                Debug.Log("You recived initRequest message is't a little strange");
                break;
            case BaseMessageType.loginResponce:
                if (EventLoginResponce != null) { EventLoginResponce(new MessageLoginResponce(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
               break;
            case BaseMessageType.playerReady:
                Debug.Log("You recived playerReady message is't a little strange");
                break;
            case BaseMessageType.startGame:
                if (EventStartGame != null) { EventStartGame(new MessageStartGame(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.setRoomParameters:
                if (EventSetRoomParameters != null) { EventSetRoomParameters(new MessageSetRoomParameters(EventHashtable, true)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.sendInit:
                // Unlike the other cases this one continues into default, so after the
                // parameterless event the same code and Hashtable also go to the game dispatcher,
                // which interprets the code with its own enum.
                if (EventIncomeInit!= null) { EventIncomeInit(); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString());}
                goto default;
            case BaseMessageType.registerResponce:
                if (EventRegisterResponce != null) { EventRegisterResponce(new MessageRegisterResponce(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.chatMessage:
                if (EventChatMessage != null) { EventChatMessage(new MessageChatMessage(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.playerImageIDRequest:
                if (EventPlayerImageIDRequest != null) { EventPlayerImageIDRequest(new MessagePlayerImageIDRequest(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.reconnectRequest:
                if (EventReconnectRequest != null) { EventReconnectRequest(new MessageReconectRequest(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.reconnectingResponce:
                if (EventReconnectResponce != null) { EventReconnectResponce(new MessageReconnectResponce(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.dcVote:
                if (EventDCVote != null) { EventDCVote(new MessageDCVote(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.gameFinished:
                if (EventGameFinished != null) { EventGameFinished(new MessageGameFinished(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.requestRoomParameters:
                if (EventRequestRoomParameteres != null) { EventRequestRoomParameteres(new MessageRequestRoomParameters(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.setPlayerParameters:
                if (EventSetPlayerParameters != null) { EventSetPlayerParameters(new MessageSetPlayerParameters(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.requestPlayerParameters:
                if (EventRequestPlayerParameteres != null) { EventRequestPlayerParameteres(new MessageRequestPlayerParameters(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.getMyAsyncGamesListResponce:
                if (EventGetMyAsyncGameListResponce != null) { EventGetMyAsyncGameListResponce(new MessageGetMyAsyncGameListResponce(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.saveGamesDebugGetList:
                if (EventSaveGamesDebugGetList != null) { EventSaveGamesDebugGetList(new MessageSaveGamesDebugGetList(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.getAsyncGameData:
                if (EventGetAsyncGameData != null) { EventGetAsyncGameData(new MessageGetAsyncGameData(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            case BaseMessageType.getPlayerData:
                if (EventGetPlayerData != null) { EventGetPlayerData(new MessageGetPlayerData(EventHashtable)); }
                else { Debug.Log("no function connected to event" + baseMessageType.ToString()); }
                break;
            default:
                // Each branch reads that dispatcher's static instance, which stays null if the
                // constructor built a different dispatcher or none, and calling StartEvent on it
                // then throws.
                switch (applicationType)
                {
                    case ApplicationType.Alhambra:
                        AlhambraMessagesClasses.instance.StartEvent(EventCode, EventHashtable);
                        break;
                    case ApplicationType.Navegador:
                        NavegadorMessagesClasses.instance.StartEvent(EventCode, EventHashtable);
                        break;
                    case ApplicationType.Airlines:
                        AirlinesMessagesClasses.instance.StartEvent(EventCode, EventHashtable);
                        break;
                    case ApplicationType.Gameplan:
                        GamePlanMessagesClasses.instance.StartEvent(EventCode, EventHashtable);
                        break;
                    case ApplicationType.RushBros:
                        AirlinesMessagesClasses.instance.StartEvent(EventCode, EventHashtable);
                        break;
                    case ApplicationType.Razzia:
                        RazziaMessagesClasses.instance.StartEvent(EventCode, EventHashtable);
                        break;
                    // Reached when the constructor was given none; the event is dropped after
                    // logging.
                    case ApplicationType.none:
                        Debug.LogError("Application type in PhotonMessageClasses not set");
                        break;
                    default:
                        Debug.LogError("This application is not done");
                        break;
                }
                break;
        }
    }
}
