using System.Collections;
using UnityEngine;

namespace Photon.Gameplan
{
	public enum MessageType
	{ 
		sendInit = 102,				//Init game, one player host world parameters, others exchange names (and maybe colors)
		playerData = 103,			//Request for playerlist with data
		playerDataUpdate = 104,		//Player data

		clearLayer = 110,			//Clear all gameplan

		stroke = 111,				//Free drawing messages
		figure = 112,				//Figure placing message
		text = 113,					//Text placing message
		icon = 114,					//Icon placing message
		waypointStart = 115,		//Waypoint drawing start
		waypoint = 116,				//Waypoint drawing continue
		waypointFinish = 117,		//Waypoint drawing finish
		editObject = 118,			//Update of exsiting objects
		removeObject = 119,			//Remove object message

		historyChange = 120,		//If player changes the history
		colorChangedRequest = 121,
		colorChanged = 122,
		gameStateRequest = 123,
		gameStateRequestConfirm = 124,
		gameState = 125,
		newMap = 126,
		newMapConfirm = 127,
		uniqueID = 128,

		//Navegador messages
		start = 150,				//Navegador beginning
		settingPlayers = 151,
		rondel = 152,				//When rondel is open/closed
		navegador = 153,
		resetOK = 155,
		playerInfo = 156,
		colonyPrices = 157,
		rondelMove = 158,			//When rondel is being clicked
		build = 160,
		sailing = 161,
		workers = 162,
		market = 163,
		pasoTurn = 164,
		ping = 209
	}

	public class MessageColorChangeRequest: GameplanMessage
	{
		public int colorID;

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
			MessageBody.Add((byte)152, senderID);
			MessageBody.Add((byte)166, colorID);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)152];
			colorID = (int)MessageBody[(byte)166];
		}
	}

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
			MessageBody.Add((byte)152, senderID);
			MessageBody.Add((byte)177, playerID);
			MessageBody.Add((byte)155, colorID);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)152];
			playerID = (int)MessageBody[(byte)177];
			colorID = (int)MessageBody[(byte)155];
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
			MessageBody.Add((byte)152, senderID);
			MessageBody.Add((byte)173, requestID);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)152];
			requestID = (int)MessageBody[(byte)173];
		}
	}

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
			MessageBody.Add((byte)152, senderID);
			MessageBody.Add((byte)173, requestID);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)152];
			requestID = (int)MessageBody[(byte)173];
		}
	}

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
			MessageBody.Add((byte)152, senderID);
			MessageBody.Add((byte)171, receiverID);
			MessageBody.Add((byte)170, gameState);
		}

		public override void UnpackParametersToHashtable()
		{
			senderID = (int)MessageBody[(byte)152];
			receiverID = (int)MessageBody[(byte)171];
			gameState = (string)MessageBody[(byte)170];
		}
	}
}
