/*
 * Receives game-plan messages as a type byte plus a Hashtable, filters or defers them, and turns
 * the rest into typed message objects raised through one C# event per message type. StartEvent is
 * the entry point for every message. Types 102 to 148 can be parked in a queue or a hold buffer,
 * and types 101 to 148 can be dropped per sender while an ignore phase is active. BeginEventQueue
 * and FinishEventQueue bracket a phase whose events are replayed only for senders that sent a
 * matching game-state-request confirm. BeginIgnoringMessages starts a phase that ends once no
 * player still in the room is marked ignored, and each mark is cleared by a new-map confirm
 * carrying the request id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon.Gameplan;
using UnityEngine;

public class GamePlanMessagesClasses:  ApplicationClass
{
	/// <summary>
	/// Raw form of a deferred message: the type byte and its unparsed Hashtable, kept so the
	/// message can later be replayed through StartEvent or ProcessEvent exactly as it arrived.
	/// </summary>
	public struct PhotonEvent
	{
		public byte messageType;
		public Hashtable eventHash;
	}
	
	/// <summary>
	/// StartEvent raises each of these with an object built from the received Hashtable, or only
	/// logs when nothing is subscribed.
	/// </summary>
	public event DelegateMessageIncomeInit EventIncomeInit;
	public event DelegateMessagePlayerData EventPlayerData;
	public event DelegateMessagePlayerDataUpdate EventPlayerDataUpdate;
	public event DelegateMessageClearLayer EventClearLayer;
	public event DelegateMessageStroke EventStroke;
	public event DelegateMessagePlaceFigure EventPlaceFigure;
	public event DelegateMessagePlaceText EventPlaceText;
	public event DelegateMessagePlaceIcon EventPlaceIcon;
	public event DelegateMessagePlaceWaypoint EventPlaceWaypoint;
	public event DelegateMessageStartWaypoint EventStartWaypoint;
	public event DelegateMessageFinishWaypoint EventFinishWaypoint;
	public event DelegateMessageEditObject EventEditObject;
	public event DelegateMessageRemoveObject EventRemoveObject;
	public event DelegateMessageHistoryChange EventHistoryChange;
	public event DelegateMessageColorChange EventColorChange;
	public event DelegateMessageColorChangeRequest EventColorChangeRequest;
	public event DelegateMessageGameStateRequest EventGameStateRequest;
	public event DelegateMessageGameStateRequestConfirm EventGameStateRequestConfirm;
	public event DelegateMessageGameState EventGameState;
	public event DelegateMessageChangeMap EventChangeMap;
	public event DelegateMessageUniqueID EventUniqueID;
	public event DelegateMessagePing EventPing;

	public static GamePlanMessagesClasses instance;

	/// <summary>
	/// While true, queueable messages go into queue until FinishEventQueue or
	/// FinishEventQueueWithError is called.
	/// </summary>
	private bool queueEvents = false;
	/// <summary>
	/// While true, messages of type 101 to 148 pass only from senders mapped to false in
	/// ignoredPlayers.
	/// </summary>
	private bool ignoreEvents = false;
	/// <summary>
	/// Request id that a new-map confirm must carry to clear its sender's ignore flag.
	/// </summary>
	private int ignoreID;
	private Queue<PhotonEvent> queue = new Queue<PhotonEvent>();
	/// <summary>
	/// While true, queueable messages go into held instead of queue, even during a queue phase.
	/// </summary>
	private bool holdEvents = false;
	private Queue<PhotonEvent> held = new Queue<PhotonEvent>();
	/// <summary>
	/// Senders whose queued events FinishEventQueue may replay, granted by matching
	/// game-state-request confirms in queue order.
	/// </summary>
	private Dictionary<int, bool> allowedPlayers = new Dictionary<int, bool>();
	/// <summary>
	/// Per-player ignore flags for the ignore phase. A sender with no entry is dropped while the
	/// phase lasts, but counts as not ignored in IsNothingIgnored.
	/// </summary>
	private Dictionary<int, bool> ignoredPlayers = new Dictionary<int, bool>();

	public GamePlanMessagesClasses() : base()
	{
		// Only the first instance becomes the shared one; constructing another does not replace
		// it.
		if (instance == null) {
			instance = this;
		}
	}

	/// <summary>
	/// Both lookups delegate to the PhotonMessageClasses singleton.
	/// </summary>
	public int GetMyID() {
		return PhotonMessageClasses.instance.GetMyID();
	}

	public string GetPlayerNameByID(int playerID) {
		return PhotonMessageClasses.instance.GetPlayerNameByID (playerID);
	}

	/// <summary>
	/// Marks every player now in the room except the local one as ignored and remembers requestID,
	/// so only new-map confirms with that id can clear them. Players who join later get no entry
	/// and stay dropped until the phase ends.
	/// </summary>
	public void BeginIgnoringMessages(int requestID) {
		ignoredPlayers.Clear ();
		foreach (int playerID in NetworkController.instance.Room.players.Keys)
			if (playerID != NetworkController.instance.MyPlayer.playerID)
				ignoredPlayers[playerID] = true;

		ignoreEvents = true;
		ignoreID = requestID;
	}

	/// <summary>
	/// Returns true when no player still in the room maps to true; missing entries and entries for
	/// players who have left do not count. Example: room {1, 2, 3}, local player 1, flags {2:
	/// false, 3: true} gives false, and once 3 is set to false it gives true.
	/// </summary>
	public bool IsNothingIgnored()
	{
		bool isNothingIgnored = true;
		foreach (int playerID in NetworkController.instance.Room.players.Keys)
		{
			bool value=false;
			if(ignoredPlayers.TryGetValue (playerID, out value))
			{
				isNothingIgnored &= !value;
			}
		}
		return isNothingIgnored;
	}

	/// <summary>
	/// Starts a fresh queue phase: earlier queued events and permissions are discarded, so every
	/// sender must confirm again before its events replay.
	/// </summary>
	public void BeginEventQueue() {
		queue.Clear ();
		allowedPlayers.Clear ();
		queueEvents = true;
	}

	/// <summary>
	/// Ends the queue phase by discarding the queued events and permissions without dispatching any
	/// of them.
	/// </summary>
	public void FinishEventQueueWithError() {
		queueEvents = false;
		queue.Clear ();
		allowedPlayers.Clear ();
	}

	/// <summary>
	/// The flag is cleared before replaying so that events passed on to StartEvent are dispatched
	/// rather than queued again. Events replay in arrival order, so a sender's events that arrived
	/// before its matching confirm are dropped.
	/// </summary>
	public void FinishEventQueue(int requestId) {
		queueEvents = false;
		
		while (queue.Count > 0) {
			PhotonEvent evnt = queue.Dequeue ();
			ProcessEvent (evnt, requestId);
		}
	}

	// Holds the messages that come from now on until ReleaseEvents.
	public void HoldEvents() {
		holdEvents = true;
	}

	// Handles the held messages in order, until one of them holds them again.
	public void ReleaseEvents() {
		// The flag is cleared first so that replayed events reach dispatch instead of going
		// straight back into held; anything still in held waits for the next release.
		holdEvents = false;
		while (held.Count > 0 && !holdEvents) {
			PhotonEvent evnt = held.Dequeue ();
			StartEvent (evnt.messageType, evnt.eventHash);
		}
	}

	/// <summary>
	/// Replays one queued event. A confirm carrying requestId grants its sender permission and is
	/// not itself dispatched; any other event is dispatched only if its sender already has
	/// permission. If MessageSimple cannot be built from the Hashtable, a popup shows the error and
	/// type name, and only that event is skipped.
	/// </summary>
	private void ProcessEvent(PhotonEvent evnt, int requestId) {
		MessageType messageType = (MessageType) evnt.messageType;
		
		if (messageType == MessageType.gameStateRequestConfirm) {
			MessageGameStateRequestConfirm message = new MessageGameStateRequestConfirm (evnt.eventHash);
			if (message.requestID == requestId)
				allowedPlayers [message.senderID] = true;

		} else {
			MessageSimple message = null;
			
			try {
				message = new MessageSimple (evnt.eventHash);
			} catch (Exception e) {
				Popup.Instance.DisplayMessage(string.Format(PopupText.GAME_QUEUE_ERROR, e.Message + "\n" + messageType.ToString()));
				return;
			}

			bool value = false;
			if (allowedPlayers.TryGetValue(message.senderID, out value) && value == true)
				StartEvent (evnt.messageType, evnt.eventHash);
			else
				Debug.Log ("dropping event");
		}
	}
	
	/// <summary>
	/// Types 102 to 148 inclusive can be queued or held; for example 102 and 148 qualify, while 101
	/// and 149 do not.
	/// </summary>
	private bool IsQueeueable(MessageType msg) {
		return ((int) msg >= 102) && ((int) msg < 149);
	}

	/// <summary>
	/// The filters run in a fixed order: queue or hold first, then the ignore phase, then dispatch
	/// by type in the switch.
	/// </summary>
	public void StartEvent(byte NewMessageType, Hashtable eventHash)
	{
		MessageType newMessageType = (MessageType) NewMessageType;

		// Debug logging skips REQUEST_ALIVE and ALIVE_RESPONCE.
		if (PhotonMessageClasses.instance.DebugAllMessagesToConsole == true)
			if (NewMessageType != MessageCodes.REQUEST_ALIVE && NewMessageType != MessageCodes.ALIVE_RESPONCE)
				Debug.Log("Recived message: "+ newMessageType.ToString());

		// A deferred message is stored raw without parsing, and held takes priority over queue
		// when both modes are on.
		if ((queueEvents == true || holdEvents == true) && this.IsQueeueable(newMessageType)) {
			PhotonEvent evnt;
			evnt = new PhotonEvent ();
			evnt.messageType = NewMessageType;
			evnt.eventHash = eventHash;
			
			(holdEvents ? held : queue).Enqueue (evnt);
			return;
		} else if (ignoreEvents == true && (int) newMessageType < 149 && (int) newMessageType >= 101) {
			// This is rechecked on each message in range, so the phase can also end when the
			// remaining ignored players leave the room; the current message is still filtered
			// below.
			ignoreEvents = !IsNothingIgnored();


			// A new-map confirm is consumed here and never dispatched. It clears its sender only
			// when its requestID equals the id given to BeginIgnoringMessages.
			if (newMessageType == MessageType.newMapConfirm) {
				MessageChangeMapConfirm message = null;
				try {

					message = new MessageChangeMapConfirm (eventHash);

				} catch (Exception e) {
					Popup.Instance.DisplayMessage(string.Format(PopupText.GAME_QUEUE_ERROR, e.Message));
					return;
				}

				if(message.requestID == ignoreID)
					ignoredPlayers[message.senderID] = false;
				ignoreEvents = !IsNothingIgnored();

				return;
			}

			// A sender mapped to true, or with no entry at all, is dropped; only senders mapped to
			// false fall through to dispatch.
			MessageSimple simpleMessage = new MessageSimple (eventHash);
			bool ignore = false;
			if (ignoredPlayers.TryGetValue (simpleMessage.senderID, out ignore)) {
				if (ignore)
					return;
			} else
				return;
		}

		// Types without a case fall to default and are silently ignored.
		switch (newMessageType)
		{

			case MessageType.sendInit:
			if ( EventIncomeInit == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventIncomeInit( new MessageSendInit( eventHash ) );
			}
			break;
			
			case MessageType.playerData:
			if ( EventPlayerData == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventPlayerData( new MessagePlayerData( eventHash ) );
			}
			break;
			
			case MessageType.playerDataUpdate:
			if ( EventPlayerDataUpdate == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventPlayerDataUpdate( new MessagePlayerDataUpdate( eventHash ) );
			}
			break;
			
			case MessageType.clearLayer:
			if ( EventClearLayer == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventClearLayer( new MessageClearLayer( eventHash ) );
			}
			break;
			
			case MessageType.stroke:  
			if ( EventStroke == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventStroke( new MessageStroke( eventHash ) );
			}
			break;
			
			case MessageType.figure:
			if ( EventPlaceFigure == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventPlaceFigure( new MessagePlaceFigure( eventHash ) );
			}
			break;
			
			case MessageType.text:
			if ( EventPlaceText == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventPlaceText( new MessagePlaceText( eventHash ) );
			}
			break;
			
			case MessageType.icon:
			if ( EventPlaceIcon == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventPlaceIcon( new MessagePlaceIcon( eventHash ) );
			}
			break;
			
			case MessageType.waypointStart:
			if ( EventStartWaypoint == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventStartWaypoint( new MessageStartWaypoint( eventHash ) );
			}
			break;
			
			case MessageType.waypoint:
			if ( EventPlaceWaypoint == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventPlaceWaypoint( new MessagePlaceWaypoint( eventHash ) );
			}
			break;
			
			case MessageType.waypointFinish:
			if ( EventFinishWaypoint == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventFinishWaypoint( new MessageFinishWaypoint( eventHash ) );
			}
			break;
			
			case MessageType.editObject:
			if ( EventEditObject == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventEditObject( new MessageEditObject( eventHash ) );
			}
			break;
			
			case MessageType.removeObject:
			if ( EventRemoveObject == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventRemoveObject( new MessageRemoveObject( eventHash ) );
			}
			break;
			
			case MessageType.historyChange:
			if ( EventHistoryChange == null )
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventHistoryChange( new MessageHistoryChange( eventHash ) );
			}
			break;
			
			case MessageType.colorChangedRequest:
				if (EventColorChangeRequest == null)
				{
					Debug.Log( "no function connected to event" + newMessageType.ToString() );
				}
				else
				{
					EventColorChangeRequest( new MessageColorChangeRequest( eventHash ) );
				}
				break;
			case MessageType.colorChanged:
				if (EventColorChange == null)
				{
					Debug.Log( "no function connected to event" + newMessageType.ToString() );
				}
				else
				{
					EventColorChange( new MessageColorChange( eventHash ) );
				}
				break;
			case MessageType.gameStateRequest:
			if (EventGameStateRequest == null)
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventGameStateRequest( new MessageGameStateRequest( eventHash ) );
			}
			break;
			case MessageType.gameStateRequestConfirm:
			if (EventGameStateRequestConfirm == null)
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventGameStateRequestConfirm( new MessageGameStateRequestConfirm( eventHash ) );
			}
			break;
			case MessageType.gameState:
			if (EventGameState == null)
			{
				Debug.Log( "no function connected to event" + newMessageType.ToString() );
			}
			else
			{
				EventGameState( new MessageGameState( eventHash ) );
			}
			break;
			case MessageType.newMap:
				if (EventChangeMap == null)
				{
					Debug.Log( "no function connected to event" + newMessageType.ToString() );
				}
				else
				{
					EventChangeMap( new MessageChangeMap( eventHash ) );
				}
				break;
			case MessageType.uniqueID:
				if (EventUniqueID == null)
				{
					Debug.Log( "no function connected to event" + newMessageType.ToString() );
				}
				else
				{
					EventUniqueID( new MessageUniqueID( eventHash ) );
				}
			break;
			case MessageType.ping:
				if ( EventPing == null )
				{
					Debug.Log( "no function connected to event" + newMessageType.ToString() );
				}
				else
				{
					// Ping hands no payload to its handlers, so its Hashtable is not parsed.
					EventPing();
				}
			break;
			
			default:
			break;
		}
	}
}
