/*
 * Tests the room, slot and message rules offline. RoomOf3 resets the player loop and the message
 * set, builds a NetworkController that does not connect, feeds its client a join event directly
 * and wraps the client in a Room. The slot tests then change slot states and feed leave and join
 * events, calling room.Update so the slots and their hand-built GUI follow. The message test
 * builds each base message from a body of numbered keys and packs it back, reading private fields
 * by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Photon.BaseMessages;
using UnityEngine;
using Xunit;

// The rules the menu's jobs rest on, without a server: slots, the host, the base messages' keys.
public class MenuRulesTests
{
	// a room whose actors 3, 5 and 8 joined in that order, for a client that is not connected
	static Room RoomOf3(int maxPlayers, int maxSlots)
	{
		PlayerLoop.Reset();
		PhotonMessageClasses.instance = null;
		GameObject root = new GameObject("Scene");
		// The root stays inactive while MaxPlayers, MaxSlots and connectOnStart are set, and is
		// activated only after that.
		root.SetActive(false);
		ServerSetup setup = Net.Child(root, "Setup").AddComponent<ServerSetup>();
		setup.MaxPlayers = maxPlayers;
		setup.MaxSlots = maxSlots;
		NetworkController net = Net.Child(root, "Net").AddComponent<NetworkController>();
		net.connectOnStart = false;
		root.SetActive(true);
		// A join by actor 8 with the full list 3, 5, 8 and their names gives the client the room's
		// players without a server.
		net.photonClient.OnEvent(new EventData { Code = StandInCodes.EvJoin, Parameters = new Dictionary<byte, object> { { StandInCodes.ParamActorNr, 8 }, { StandInCodes.ParamActorList, new[] { 3, 5, 8 } }, { StandInCodes.ParamActorNames, new[] { "ann", "ben", "cid" } } } });
		net.Room = new Room(net.photonClient);
		return net.Room;
	}

	[Fact]
	public void SlotsOpenFromMaxPlayersThenFollowTheirStatesAndSeatPlayersInOpenSlots()
	{
		Room room = RoomOf3(6, 6);
		RoomParameters parameters = new RoomParameters();
		// With 6 slots and maxPlayers "4", slots 0 to 3 open and 4 and 5 close, so 4 are open.
		parameters.AddParameter(RoomsParameters.maxPlayers, "4");
		room.roomParameters = parameters;
		room.RoomParametersSetup();
		Assert.Equal(new[] { SlotState.open, SlotState.open, SlotState.open, SlotState.open, SlotState.closed, SlotState.closed }, room.slots.ConvertAll(s => s.slotState).ToArray());
		Assert.Equal(4, room.GetOpenSlotsAmount());
		// slot2State closes index 1 and slot6State makes index 5 AIEasy, leaving slots 0, 2 and 3
		// open: 3.
		parameters.AddParameter(RoomsParameters.slot2State, ((int)SlotState.closed).ToString());
		parameters.AddParameter(RoomsParameters.slot6State, ((int)SlotState.AIEasy).ToString());
		room.RoomParametersSetup();
		Assert.Equal(SlotState.closed, room.slots[1].slotState);
		Assert.Equal(SlotState.AIEasy, room.slots[5].slotState);
		Assert.Equal(3, room.GetOpenSlotsAmount());
		// players sit in the open slots in the order they joined
		Assert.Equal(3, room.slots[0].SlotPlayer.playerID);
		Assert.Null(room.slots[1].SlotPlayer);
		Assert.Equal(5, room.slots[2].SlotPlayer.playerID);
		Assert.Equal("cid", room.slots[3].SlotPlayer.playerDisplayName);
		Assert.Null(room.slots[5].SlotPlayer);
	}

	[Fact]
	public void TheFirstPlayerInTheRoomIsItsHost()
	{
		Room room = RoomOf3(6, 6);
		// Actor 3 joined first and is the only host.
		Assert.True(room.IsPlayerIDHost(3));
		Assert.False(room.IsPlayerIDHost(5));
		Assert.False(room.IsPlayerIDHost(1)); // not in the room
	}

	[Fact]
	public void SlotsShowWhoSitsThereAsPlayersComeAndGoAndKeepAChosenColour()
	{
		// Four slot GUIs but MaxSlots 3, so the fourth slot lies past the limit.
		Room room = RoomOf3(4, 3);
		GameObject panel = new GameObject("Room");
		PlayerSlotsControllerGUI controller = panel.AddComponent<PlayerSlotsControllerGUI>();
		controller.playersSlotsList = new List<PlayerSlotGUI>();
		for (int i = 0; i < 4; i++)
		{
			PlayerSlotGUI slot = Net.Child(panel, "Slot" + i).AddComponent<PlayerSlotGUI>();
			slot.slotID = i;
			slot.myPanel = panel.AddComponent<UIPanel>();
			slot.SlotStateText = Net.Child(slot.gameObject, "State").AddComponent<SpriteText>();
			slot.playerText1 = Net.Child(slot.gameObject, "Name").AddComponent<SpriteText>();
			slot.ready = Net.Child(slot.gameObject, "Ready");
			slot.notReady = Net.Child(slot.gameObject, "NotReady");
			slot.emptySlot = Net.Child(slot.gameObject, "Empty");
			slot.stateChooser = Net.Child(slot.gameObject, "Chooser");
			slot.PlayerSlot = Net.Child(slot.gameObject, "Player").transform;
			slot.EmptyPlayerSlot = Net.Child(slot.gameObject, "EmptyPlayer").transform;
			controller.playersSlotsList.Add(slot);
		}
		PlayerSlotsControllerGUI.instance = controller;
		// a slot past the limit is disabled, and only once
		room.slots[3].slotState = SlotState.open;
		Assert.Equal(SlotState.disabled, room.slots[3].slotState);
		Assert.False(controller.playersSlotsList[3].gameObject.activeInHierarchy);
		room.slots[0].slotState = SlotState.open;
		room.slots[1].slotState = SlotState.open;
		room.slots[2].slotState = SlotState.open;
		// The host's name carries the "HOST" mark; with no slot closed, cid sits in slot 2.
		Assert.Equal("ann HOST", controller.playersSlotsList[0].playerName);
		Assert.Equal("cid", controller.playersSlotsList[2].playerName);
		PhotonClient client = room.photonClient;
		// Actor 8 leaves, and after Update the slot it held shows no name.
		client.OnEvent(new EventData { Code = StandInCodes.EvLeave, Parameters = new Dictionary<byte, object> { { StandInCodes.ParamActorNr, 8 }, { StandInCodes.ParamActorList, new[] { 3, 5 } }, { StandInCodes.ParamActorNames, new[] { "ann", "ben" } } } });
		room.Update();
		Assert.Equal("", controller.playersSlotsList[2].playerName);
		// The new actor 9 takes the slot freed by actor 8.
		client.OnEvent(new EventData { Code = StandInCodes.EvJoin, Parameters = new Dictionary<byte, object> { { StandInCodes.ParamActorNr, 9 }, { StandInCodes.ParamActorList, new[] { 3, 5, 9 } }, { StandInCodes.ParamActorNames, new[] { "ann", "ben", "dan" } } } });
		room.Update();
		Assert.Equal("dan", controller.playersSlotsList[2].playerName);
		controller.playersSlotsList[0].SetPlayerColor(4);
		// players is read by actor number here: 3 is ann, the player in slot 0.
		Assert.Equal(4, room.players[3].parameters.GetIntParameter(PlayerParameter.color));
	}

	static Hashtable Body(BaseMessage message)
	{
		// The message's keys are packed into its private MessageBody first, which is then read by
		// reflection.
		message.PackParametersToHashtable();
		return (Hashtable)typeof(BaseMessage).GetField("MessageBody", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(message);
	}

	static void SameKeysAndValues(Hashtable expected, Hashtable actual)
	{
		// Equal counts plus an equal value for every expected key leave no room for extra keys; a
		// missing key reads as null and fails.
		Assert.Equal(expected.Count, actual.Count);
		foreach (DictionaryEntry e in expected)
		{
			Assert.Equal(e.Value, actual[e.Key]);
		}
	}

	static BaseMessageType TypeOf(BaseMessage message)
	{
		return (BaseMessageType)typeof(BaseMessage).GetField("messageType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(message);
	}

	[Fact]
	public void BaseMessagesPackTheKeysTheyUnpack()
	{
		// Called for the state it sets up, the fresh player loop and message set, not for its
		// room.
		RoomOf3(6, 6);
		Hashtable parameters = Net.H(RoomsParameters.maxPlayers, "5");
		Hashtable[] bodies =
		{
			Net.H(59, "hello"),
			Net.H(58, "bob"),
			Net.H(58, "bob", 53, 7),
			Net.H(62, false, 63, "dropped", 61, new Hashtable(), 58, "bob", 53, 7),
			Net.H(54, parameters, 53, 7),
			Net.H(54, parameters),
			Net.H(64, new[] { 7, 3 }),
		};
		BaseMessage[] messages =
		{
			new MessageChatMessage(bodies[0]),
			new MessageDCVote(bodies[1]),
			new MessageReconectRequest(bodies[2]),
			new MessageReconnectResponce(bodies[3]),
			new MessageSetPlayerParameters(bodies[4]),
			new MessageSetRoomParameters(bodies[5], true),
			new MessageGameFinished(bodies[6]),
		};
		// Each message built from a body must pack back exactly the keys and values it was given.
		for (int i = 0; i < messages.Length; i++)
		{
			SameKeysAndValues(bodies[i], Body(messages[i]));
		}
		// The unpacked fields hold key 63's text and key 53's number.
		Assert.Equal("dropped", ((MessageReconnectResponce)messages[3]).reconectingNotAllowedDesription);
		Assert.Equal(7, ((MessageSetPlayerParameters)messages[4]).serverPlayerIDToChange);
		// The login packs its two constructor arguments under keys 50 and 51.
		MessageLogin login = new MessageLogin("a@mail.example", "pw");
		SameKeysAndValues(Net.H(50, "a@mail.example", 51, "pw"), Body(login));
		// Built from a body, each message takes its own message type.
		Assert.Equal(BaseMessageType.registerResponce, TypeOf(new MessageRegisterResponce(Net.H(56, true, 57, ""))));
		Assert.Equal(BaseMessageType.requestPlayerParameters, TypeOf(new MessageRequestPlayerParameters(Net.H(54, parameters, 53, 0))));
	}
}
