// Stands in for the Photon LoadBalancing client's state enum (Photon.LoadBalancing.ClientState).
namespace Photon.LoadBalancing
{
	public enum ClientState
	{
		Uninitialized,
		ConnectingToMasterserver,
		ConnectedToMaster,
		JoiningLobby,
		JoinedLobby,
		Joining,
		InRoom,
		Leaving,
		Disconnecting,
		Disconnected
	}
}
