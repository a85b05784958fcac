using System;
using System.Collections;

namespace Photon.Navegador
{
	
	public abstract class NavegadorMessage
	{
		public int OriginPlayerID;

		protected Hashtable MessageBody;
		protected MessageType messageType;

		public abstract void PackParametersToHashtable();
		
		public abstract void UnpackParametersToHashtable();
		
		protected NavegadorMessage()
		{
			
		}
		
		public void Send()
		{
			PhotonMessageClasses.instance.photonClinet.SendMessage((byte)messageType, MessageBody);
		}
	}

	public class MessageStart : NavegadorMessage
	{
		public bool startBool;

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
			MessageBody.Add((byte)154, startBool);

		}

		public override void UnpackParametersToHashtable()
		{
			startBool = (bool)MessageBody[(byte)154];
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

			MessageBody.Add((byte)164, numberOfPlayers);
			
		}
		
		public override void UnpackParametersToHashtable()
		{
			numberOfPlayers = (int)MessageBody[(byte)164];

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

			MessageBody.Add((byte)185, rMove);
			MessageBody.Add((byte)184, rOpen);
			
		}
		
		public override void UnpackParametersToHashtable()
		{
			rOpen = (bool)MessageBody[(byte)184];
			rMove = (int)MessageBody[(byte)185];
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
			
			MessageBody.Add((byte)188, navegadorUse);
		}
		
		public override void UnpackParametersToHashtable()
		{
			navegadorUse = (bool)MessageBody[(byte)188];
		}
	}

	public class MessageSendInit: NavegadorMessage
	{
		public int[] PlayersOrder;
		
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
			PlayersOrder = (int[])MessageBody[(byte)153];
		}
	}

	public class MessageResetOK: NavegadorMessage
	{
		public bool action;
		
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
			
			MessageBody.Add((byte)159, OriginPlayerID);
			MessageBody.Add((byte)160, action);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)159];
			action = (bool)MessageBody[(byte)160];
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
			MessageBody.Add((byte)159, OriginPlayerID);
			MessageBody.Add((byte)161, name);
			MessageBody.Add((byte)162, color);
			MessageBody.Add((byte)163, type);
			MessageBody.Add((byte)164, numberOfPlayers);

		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)159];
			name = (string)MessageBody[(byte)161];
			color = (string)MessageBody[(byte)162];
			type = (string)MessageBody[(byte)163];
			numberOfPlayers = (int)MessageBody[(byte)164];
		}
	}

	public class MessageColonyPrices: NavegadorMessage
	{ //wave tiles called so colony, new turn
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
			
			MessageBody.Add((byte)159, OriginPlayerID);
			MessageBody.Add((byte)165, prices);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)159];
			prices = (int[][])MessageBody[(byte)165];
		}
	}

	public class MessageRondelMove: NavegadorMessage
	{
		public bool open;
		public int move;
		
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
			
			MessageBody.Add((byte)159, OriginPlayerID);
			MessageBody.Add((byte)166, open);
			MessageBody.Add((byte)167, move);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)159];
			open = (bool)MessageBody[(byte)166];
			move = (int)MessageBody[(byte)167];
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
			
			MessageBody.Add((byte)159, OriginPlayerID);
			MessageBody.Add((byte)168, buildingName);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)159];
			buildingName = (string)MessageBody[(byte)168];
		}
	}

	public class MessageSailing: NavegadorMessage //when ship is moved using drag and drop destination - thats why pos is parameter
	{
		public int shipNr;
		public int destination;
		public float posX;
		public float posY;
		public float posZ;
		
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
			
			MessageBody.Add((byte)159, OriginPlayerID);
			MessageBody.Add((byte)169, shipNr);
			MessageBody.Add((byte)170, destination);
			MessageBody.Add((byte)171, posX);
			MessageBody.Add((byte)172, posY);
			MessageBody.Add((byte)187, posZ);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)159];
			shipNr = (int)MessageBody[(byte)169];
			destination = (int)MessageBody[(byte)170];
			posX = (float)MessageBody[(byte)171];
			posY = (float)MessageBody[(byte)172];
			posZ = (float)MessageBody[(byte)187];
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
			
			MessageBody.Add((byte)159, OriginPlayerID);
			MessageBody.Add((byte)173, addRemoveWorker);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)159];
			addRemoveWorker = (bool)MessageBody[(byte)173];
		}
	}

	public class MessageMarket: NavegadorMessage
	{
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
			
			MessageBody.Add((byte)159, OriginPlayerID);
			MessageBody.Add((byte)174, setSellProcess);
			MessageBody.Add((byte)175, addRemoveAmount);
			MessageBody.Add((byte)176, okResetMarket);
		}
		
		public override void UnpackParametersToHashtable()
		{
			OriginPlayerID = (int)MessageBody[(byte)159];
			setSellProcess = (string)MessageBody[(byte)174];
			addRemoveAmount = (string)MessageBody[(byte)175];
			okResetMarket = (bool)MessageBody[(byte)176];

		}
	}
}
