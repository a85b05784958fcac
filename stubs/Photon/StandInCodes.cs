// Stands in for the Photon library's operation, event and parameter codes as the game's server application (stubs/PhotonServer) defines them.
namespace ExitGames.Client.Photon
{
	// Every op code not reserved here is a game message: OpCustom(code, {Data: Hashtable body or null}) reaches the other
	// actors of the sender's room (lobby or game room) as an event with Code = code and {Data: body, ActorNr: sender}.
	// The server's answers to base messages (login, register, lists...) come the same way, with ActorNr 0.
	// Each op below gets an OperationResponse with the same code, ReturnCode 0 and the parameters noted.
	public static class StandInCodes
	{
		public const byte OpJoinLobby = 240;        // {RoomName} -> {RoomName, ActorNr, ActorList, ActorNames}, then an EvRoomList; leaves any room
		public const byte OpJoinOrCreateRoom = 241; // {RoomName, RoomProperties (Hashtable, used when the room is created)} -> {RoomName, ActorNr, ActorList, ActorNames, RoomProperties}; leaves any room or lobby
		public const byte OpLeaveRoom = 242;        // {} -> {}
		public const byte OpSetActorName = 243;     // {ActorName} -> {}; kept for the connection, shown in every room it joins

		public const byte EvJoin = 255;      // {ActorNr (who joined), ActorList, ActorNames}, to everyone in the room, the joiner too
		public const byte EvLeave = 254;     // {ActorNr (who left), ActorList, ActorNames}, to those who stay
		public const byte EvActorName = 253; // {ActorNr (who was renamed), ActorList, ActorNames}, to everyone in the room
		public const byte EvRoomList = 252;  // {RoomList}, to lobby members on joining and on every room created, changed or removed

		public const byte ParamRoomName = 255;       // string
		public const byte ParamActorNr = 254;        // int, 1, 2, 3... per room
		public const byte ParamActorList = 253;      // int[] actor numbers in the room
		public const byte ParamActorNames = 252;     // string[] names, in ActorList's order
		public const byte ParamRoomProperties = 251; // Hashtable; the server adds (byte)0 = player count and (byte)1 = unique room id, both strings
		public const byte ParamRoomList = 250;       // Hashtable room name -> room properties
		public const byte ParamData = 245;           // Hashtable message body
		public const byte ParamActorName = (byte)'n'; // string
	}
}
