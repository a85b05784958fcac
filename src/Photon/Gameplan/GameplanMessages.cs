/*
 * Defines game-plan messages that travel as a Hashtable keyed by byte parameter codes. Each class
 * has two constructors. One takes field values, packs them into MessageBody and sends at once, so
 * building such an object is itself the send. The other takes a received Hashtable and unpacks it
 * into the fields, which is how StartEvent and ProcessEvent turn incoming events into typed
 * objects. Pack and unpack of a class must agree on keys and value types.
 */
using System.Collections;
using UnityEngine;

namespace Photon.Gameplan
{

	public class MessageColorChangeRequest: GameplanMessage
	{
		public int colorID;

		/// <summary>
		/// Fields are assigned before PackParametersToHashtable because packing reads them, and
		/// messageType is set before Send so the body goes out under the right type.
		/// </summary>
		public MessageColorChangeRequest( int playerId, int colorID)
		{
			senderID = playerId;
			this.colorID = colorID;

			messageType = MessageType.colorChangedRequest;
			PackParametersToHashtable();
			Send();
		}

		public MessageColorChangeRequest(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.colorChangedRequest;
			UnpackParametersToHashtable();
		}

		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			MessageBody.Add((byte)ParametrType.playerId, senderID);
			// The color id is stored under a raw byte key rather than a ParametrType member;
			// UnpackParametersToHashtable reads the same key, so the two must change together.
			MessageBody.Add((byte)166, colorID);
		}

		public override void UnpackParametersToHashtable()
		{
			// Unboxing casts need the exact stored type: a missing key, or a value boxed as
			// another numeric type, throws out of the constructor.
			senderID = (int)MessageBody[(byte)ParametrType.playerId];
			colorID = (int)MessageBody[(byte)166];
		}
	}

	/// <summary>
	/// Keeps the sender apart from the player whose color is set, each under its own key.
	/// </summary>
	public class MessageColorChange : GameplanMessage
	{
		public int colorID;
		public int playerID; 

		public MessageColorChange( int senderId, int playerId, int colorID)
		{
			senderID = senderId;
			playerID = playerId;
			this.colorID = colorID;

			messageType = MessageType.colorChanged;
			PackParametersToHashtable();
			Send();
		}

		public MessageColorChange(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.colorChanged;
			UnpackParametersToHashtable();
		}

		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			MessageBody.Add((byte)ParametrType.playerId, senderID);
			MessageBody.Add((byte)ParametrType.targetPlayerId, playerID);
			MessageBody.Add((byte)ParametrType.color, colorID);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)ParametrType.playerId];
			playerID = (int)MessageBody[(byte)ParametrType.targetPlayerId];
			colorID = (int)MessageBody[(byte)ParametrType.color];
		}
	}

	public class MessageGameStateRequest: GameplanMessage
	{
		public int requestID;

		public MessageGameStateRequest( int playerId, int requestID)
		{
			senderID = playerId;
			this.requestID = requestID;

			messageType = MessageType.gameStateRequest;
			PackParametersToHashtable();
			Send();
		}

		public MessageGameStateRequest(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.gameStateRequest;
			UnpackParametersToHashtable();
		}

		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			MessageBody.Add((byte)ParametrType.playerId, senderID);
			MessageBody.Add((byte)ParametrType.requestID, requestID);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)ParametrType.playerId];
			requestID = (int)MessageBody[(byte)ParametrType.requestID];
		}
	}

	/// <summary>
	/// ProcessEvent compares this requestID with the id passed to FinishEventQueue to decide whose
	/// queued events replay.
	/// </summary>
	public class MessageGameStateRequestConfirm: GameplanMessage
	{
		public int requestID;

		public MessageGameStateRequestConfirm( int playerId, int requestID)
		{
			senderID = playerId;
			this.requestID = requestID;

			messageType = MessageType.gameStateRequestConfirm;
			PackParametersToHashtable();
			Send();
		}

		public MessageGameStateRequestConfirm(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.gameStateRequestConfirm;
			UnpackParametersToHashtable();
		}

		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			MessageBody.Add((byte)ParametrType.playerId, senderID);
			MessageBody.Add((byte)ParametrType.requestID, requestID);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)ParametrType.playerId];
			requestID = (int)MessageBody[(byte)ParametrType.requestID];
		}
	}

	/// <summary>
	/// Carries the whole game state as one string together with a receiverID, while the sender id
	/// uses the shared playerId key.
	/// </summary>
	public class MessageGameState: GameplanMessage
	{
		public string gameState;
		public int receiverID;

		public MessageGameState( int playerId, int receiverID, string gameState)
		{
			senderID = playerId;
			this.receiverID = receiverID;
			this.gameState = gameState;

			messageType = MessageType.gameState;
			PackParametersToHashtable();
			Send();
		}

		public MessageGameState(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.gameState;
			UnpackParametersToHashtable();
		}

		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			MessageBody.Add((byte)ParametrType.playerId, senderID);
			MessageBody.Add((byte)ParametrType.receiverID, receiverID);
			MessageBody.Add((byte)ParametrType.gameState, gameState);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)ParametrType.playerId];
			receiverID = (int)MessageBody[(byte)ParametrType.receiverID];
			// A missing gameState key yields null here instead of throwing, because a reference
			// cast of null succeeds.
			gameState = (string)MessageBody[(byte)ParametrType.gameState];
		}
	}
}
