/*
 * Defines the Navegador message set on a shared abstract base: each message owns a type and a
 * Hashtable body keyed by ParametrType codes, and Send passes both to the client held by the
 * PhotonMessageClasses singleton. Sending constructors copy their arguments into fields and set
 * messageType, in later classes also OriginPlayerID, and only then pack and send. Receiving
 * constructors store the incoming Hashtable and unpack it with casts that need the exact stored
 * types. The first four sending classes carry no sender id in their body; the later ones put
 * OriginPlayerID under the playerId key.
 */
using System;
using System.Collections;

namespace Photon.Navegador
{
	
	/// <summary>
	/// Subclasses define the key layout in Pack and Unpack; the base only holds the body and sends
	/// it.
	/// </summary>
	public abstract class NavegadorMessage
	{
		/// <summary>
		/// Stays 0 in messages whose class neither sets nor unpacks it.
		/// </summary>
		public int OriginPlayerID;

		protected Hashtable MessageBody;
		protected MessageType messageType;

		public abstract void PackParametersToHashtable();
		
		public abstract void UnpackParametersToHashtable();
		
		protected NavegadorMessage()
		{
			
		}
		
		/// <summary>
		/// Sends whatever MessageBody holds at the moment, so PackParametersToHashtable must have
		/// run first.
		/// </summary>
		public void Send()
		{
			PhotonMessageClasses.instance.photonClinet.SendMessage((byte)messageType, MessageBody);
		}
	}

	public class MessageStart : NavegadorMessage
	{
		public bool startBool;

		/// <summary>
		/// Only startBool goes into the body, so receivers get no sender id from this message.
		/// </summary>
		public MessageStart(int playerId, bool StartBool)
		{
			startBool = StartBool; //start y/n?

			messageType = MessageType.start;
			PackParametersToHashtable();
			Send();
		}

		public MessageStart(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.start;
			UnpackParametersToHashtable();
		}

		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			MessageBody.Add((byte)ParametrType.startBool, startBool);

		}

		public override void UnpackParametersToHashtable()
		{
			// A missing startBool key throws when unboxed to bool, so every start message must
			// carry it.
			startBool = (bool)MessageBody[(byte)ParametrType.startBool];
		}
	}

	public class MessageSettingPlayers : NavegadorMessage
	{
		public int numberOfPlayers;

		public MessageSettingPlayers(int playerId, int NumberOfPlayers)
		{
			numberOfPlayers = NumberOfPlayers;
			
			messageType = MessageType.settingPlayers;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageSettingPlayers(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.settingPlayers;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();

			MessageBody.Add((byte)ParametrType.numberOfPlayers, numberOfPlayers);
			
		}
		
		public override void UnpackParametersToHashtable()
		{
			// numberOfPlayers shares its key with MessagePlayerInfo, which packs the same kind of
			// value next to the player details.
			numberOfPlayers = (int)MessageBody[(byte)ParametrType.numberOfPlayers];

		}
	}

	public class MessageRondel: NavegadorMessage
	{
		public bool rOpen;
		public int rMove;
		
		public MessageRondel(int playerId, bool ROpen, int RMove)
		{
			rOpen = ROpen;
			rMove = RMove;
			
			messageType = MessageType.rondel;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageRondel(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.rondel;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();

			MessageBody.Add((byte)ParametrType.rMove, rMove);
			MessageBody.Add((byte)ParametrType.rOpen, rOpen);
			
		}
		
		public override void UnpackParametersToHashtable()
		{
			// rOpen must arrive boxed as bool and rMove as int, or these casts throw.
			rOpen = (bool)MessageBody[(byte)ParametrType.rOpen];
			rMove = (int)MessageBody[(byte)ParametrType.rMove];
		}
	}

	public class MessageNavegador: NavegadorMessage
	{
		public bool navegadorUse;
		
		public MessageNavegador(int playerId, bool NavegadorUse)
		{
			navegadorUse = NavegadorUse;
			
			messageType = MessageType.navegador;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageNavegador(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.navegador;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			
			MessageBody.Add((byte)ParametrType.navegadorUse, navegadorUse);
		}
		
		public override void UnpackParametersToHashtable()
		{
			navegadorUse = (bool)MessageBody[(byte)ParametrType.navegadorUse];
		}
	}

	public class MessageSendInit: NavegadorMessage
	{
		public int[] PlayersOrder;
		
		/// <summary>
		/// Receive-only: it has no sending constructor, and its pack step writes nothing.
		/// </summary>
		public MessageSendInit(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.sendInit;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
		}
		
		public override void UnpackParametersToHashtable()
		{
			// The players order must be stored as an int array; another array type fails the cast,
			// and a missing key gives null.
			PlayersOrder = (int[])MessageBody[(byte)ParametrType.playersOrder];
		}
	}

	public class MessageResetOK: NavegadorMessage
	{
		public bool action;
		
		/// <summary>
		/// From here on each sending constructor also sets OriginPlayerID before packing, since the
		/// body carries it under the playerId key.
		/// </summary>
		public MessageResetOK(int playerId, bool Action)
		{
			action = Action;
			
			messageType = MessageType.resetOK;
			OriginPlayerID = playerId;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageResetOK(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.resetOK;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			
			MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);
			MessageBody.Add((byte)ParametrType.action, action);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
			action = (bool)MessageBody[(byte)ParametrType.action];
		}
	}

	public class MessagePlayerInfo: NavegadorMessage
	{
		public string name;
		public string color;
		public string type;
		public int numberOfPlayers;
		
		public MessagePlayerInfo(int playerId, string Name, string Color, string Type, int NumberOfPlayers )
		{
			name = Name;
			color = Color;
			type = Type;
			numberOfPlayers=NumberOfPlayers;

			messageType = MessageType.playerInfo;
			OriginPlayerID = playerId;
			PackParametersToHashtable();
			Send();
		}
		
		public MessagePlayerInfo(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.playerInfo;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);
			MessageBody.Add((byte)ParametrType.name, name);
			// Color and type travel as strings here, unlike the integer color ids in the game-plan
			// messages.
			MessageBody.Add((byte)ParametrType.color, color);
			MessageBody.Add((byte)ParametrType.type, type);
			MessageBody.Add((byte)ParametrType.numberOfPlayers, numberOfPlayers);

		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
			name = (string)MessageBody[(byte)ParametrType.name];
			color = (string)MessageBody[(byte)ParametrType.color];
			type = (string)MessageBody[(byte)ParametrType.type];
			numberOfPlayers = (int)MessageBody[(byte)ParametrType.numberOfPlayers];
		}
	}

	public class MessageColonyPrices: NavegadorMessage
	{ //wave tiles called so colony, new turn
		/// <summary>
		/// Stored as a jagged int array and cast back to int[][] on receipt, so the sender must
		/// supply exactly that type.
		/// </summary>
		public int[][] prices;
		
		public MessageColonyPrices(int playerId, int[][] Prices)
		{
			prices = Prices;
			
			messageType = MessageType.colonyPrices;
			OriginPlayerID = playerId;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageColonyPrices(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.colonyPrices;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			
			MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);
			MessageBody.Add((byte)ParametrType.prices, prices);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
			prices = (int[][])MessageBody[(byte)ParametrType.prices];
		}
	}

	public class MessageRondelMove: NavegadorMessage
	{
		public bool open;
		public int move;
		
		/// <summary>
		/// Same kind of payload as MessageRondel, but under the open and move keys and with the
		/// sender id included.
		/// </summary>
		public MessageRondelMove(int playerId, bool Open, int Move)
		{
			open = Open;
			move = Move;
			
			messageType = MessageType.rondelMove;
			OriginPlayerID = playerId;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageRondelMove(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.rondelMove;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			
			MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);
			MessageBody.Add((byte)ParametrType.open, open);
			MessageBody.Add((byte)ParametrType.move, move);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
			open = (bool)MessageBody[(byte)ParametrType.open];
			move = (int)MessageBody[(byte)ParametrType.move];
		}
	}

	public class MessageBuild: NavegadorMessage
	{
		public string buildingName;
		
		public MessageBuild(int playerId, string BuildingName)
		{
			buildingName = BuildingName;

			messageType = MessageType.build;
			OriginPlayerID = playerId;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageBuild(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.build;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			
			MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);
			MessageBody.Add((byte)ParametrType.buildingName, buildingName);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
			buildingName = (string)MessageBody[(byte)ParametrType.buildingName];
		}
	}

	public class MessageSailing: NavegadorMessage //when ship is moved using drag and drop destination - thats why pos is parameter
	{
		public int shipNr;
		public int destination;
		/// <summary>
		/// Position parts are floats; a body holding them as another numeric type, such as double,
		/// fails the unboxing casts.
		/// </summary>
		public float posX;
		public float posY;
		public float posZ;
		
		/// <summary>
		/// All five values are copied into fields before packing, since PackParametersToHashtable
		/// reads the fields, not the arguments.
		/// </summary>
		public MessageSailing(int playerId, int ShipNr, int Destination, float PosX, float PosY, float PosZ)
		{
			shipNr = ShipNr;
			destination = Destination;
			posX = PosX;
			posY = PosY;
			posZ = PosZ;
			
			messageType = MessageType.sailing;
			OriginPlayerID = playerId;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageSailing(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.sailing;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			
			MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);
			MessageBody.Add((byte)ParametrType.shipNr, shipNr);
			MessageBody.Add((byte)ParametrType.destination, destination);
			MessageBody.Add((byte)ParametrType.posX, posX);
			MessageBody.Add((byte)ParametrType.posY, posY);
			MessageBody.Add((byte)ParametrType.posZ, posZ);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
			shipNr = (int)MessageBody[(byte)ParametrType.shipNr];
			destination = (int)MessageBody[(byte)ParametrType.destination];
			posX = (float)MessageBody[(byte)ParametrType.posX];
			posY = (float)MessageBody[(byte)ParametrType.posY];
			posZ = (float)MessageBody[(byte)ParametrType.posZ];
		}
	}

	public class MessageWorkers: NavegadorMessage // the row of colony clicked and +- button
	{
		public bool addRemoveWorker;
		
		public MessageWorkers(int playerId, bool AddRemoveWorker)
		{
			addRemoveWorker = AddRemoveWorker;
			
			messageType = MessageType.workers;
			OriginPlayerID = playerId;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageWorkers(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.workers;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			
			MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);
			// This single flag is the only payload besides the sender id.
			MessageBody.Add((byte)ParametrType.addRemoveWorker, addRemoveWorker);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
			addRemoveWorker = (bool)MessageBody[(byte)ParametrType.addRemoveWorker];
		}
	}

	public class MessageMarket: NavegadorMessage
	{
		/// <summary>
		/// Two strings and one flag travel together. Either string may arrive as null, because
		/// reference casts accept a null value, while a missing okResetMarket key throws.
		/// </summary>
		public string setSellProcess;
		public string addRemoveAmount;
		public bool okResetMarket;
		
		public MessageMarket(int playerId, string SetSellProcess, string AddRemoveAmount, bool OkResetMarket)
		{
			setSellProcess = SetSellProcess;
			addRemoveAmount = AddRemoveAmount;
			okResetMarket = OkResetMarket;
			
			messageType = MessageType.market;
			OriginPlayerID = playerId;
			PackParametersToHashtable();
			Send();
		}
		
		public MessageMarket(Hashtable MessageHashtable)
		{
			MessageBody = MessageHashtable;
			messageType = MessageType.market;
			UnpackParametersToHashtable();
		}
		
		public override void PackParametersToHashtable()
		{
			MessageBody = new Hashtable();
			
			MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);
			MessageBody.Add((byte)ParametrType.setSellProcess, setSellProcess);
			MessageBody.Add((byte)ParametrType.addRemoveAmount, addRemoveAmount);
			MessageBody.Add((byte)ParametrType.okResetMarket, okResetMarket);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
			setSellProcess = (string)MessageBody[(byte)ParametrType.setSellProcess];
			addRemoveAmount = (string)MessageBody[(byte)ParametrType.addRemoveAmount];
			okResetMarket = (bool)MessageBody[(byte)ParametrType.okResetMarket];

		}
	}
}
