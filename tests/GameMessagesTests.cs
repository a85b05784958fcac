using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.BaseMessages;
using Photon.LoadBalancing;
using UnityEngine;
using Xunit;

// Each game's message set through the stand-in server: two clients in a room; A sends (PhotonMessageClasses.instance.photonClinet),
// the server relays to B, whose events go to the same PhotonMessageClasses dispatch as in a real second client.
public class GameMessagesTests : IDisposable
{
	StandInServer server;
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own server and pair of
	/// clients.
	/// </summary>
	ChatPhotonClient a = new ChatPhotonClient(), b = new ChatPhotonClient();
	/// <summary>
	/// Filled by Record in the order events are raised; Init empties it so AssertArrived can match
	/// entries by index.
	/// </summary>
	List<object> received = new List<object>();

	public GameMessagesTests()
	{
		server = new StandInServer();
		string address = "127.0.0.1:" + server.Port;
		// Start takes the first game set whose instance is not null, so sets left from an earlier
		// test must be cleared here or the wrong one could be found.
		PhotonMessageClasses.instance = null;
		AlhambraMessagesClasses.instance = null;
		AirlinesMessagesClasses.instance = null;
		NavegadorMessagesClasses.instance = null;
		RazziaMessagesClasses.instance = null;
		GamePlanMessagesClasses.instance = null;
		foreach (ChatPhotonClient c in new[] { a, b }) {
			c.keepAliveInterval = float.MaxValue; // the clock runs on from earlier tests: no keep-alive answer before the dispatch exists
			c.Connect(address, "test");
			// OpJoinRoom goes out only once the master connection is up, and each client is in the
			// room before the next one connects.
			Pump(() => c.State == ClientState.ConnectedToMaster);
			c.OpJoinRoom("room");
			Pump(() => c.State == ClientState.InRoom);
		}
		// A must see both actors before Init compares the players order against its actor list.
		Pump(() => a.ActorNumbersInRoom.Length == 2);
	}

	public void Dispose()
	{
		a.peer.Disconnect();
		b.peer.Disconnect();
		server.Dispose();
	}

	void Pump(Func<bool> done)
	{
		// Polls every 5 ms and services both clients each round; after 10 seconds the assertion
		// fails the test with "timed out".
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done()) {
			Assert.True(DateTime.Now < end, "timed out");
			System.Threading.Thread.Sleep(5);
			a.Service();
			b.Service();
		}
	}

	// the game's message set for app, with every event of it recording what it raises
	object Start(ApplicationType app)
	{
		new PhotonMessageClasses(app, a);
		// Reflection takes the ApplicationClass subclasses with an instance field and keeps the
		// first whose value is set, which after the constructor's reset is the set made just
		// above.
		object game = typeof(PhotonMessageClasses).Assembly.GetTypes().Where(t => t.GetField("instance") != null && t.IsSubclassOf(typeof(ApplicationClass)))
			.Select(t => t.GetField("instance").GetValue(null)).First(g => g != null);
		MethodInfo record = typeof(GameMessagesTests).GetMethod("Record", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (EventInfo e in game.GetType().GetEvents()) {
			// The event's delegate takes the message as its first parameter; closing Record over
			// that type gives a method CreateDelegate binds to the event type exactly.
			Type message = e.EventHandlerType.GetMethod("Invoke").GetParameters()[0].ParameterType;
			e.AddEventHandler(game, Delegate.CreateDelegate(e.EventHandlerType, this, record.MakeGenericMethod(message)));
		}
		return game;
	}

	void Record<T>(T message)
	{
		received.Add(message);
	}

	// both clients ready: each gets the init with the room's players in some order
	void Init()
	{
		new MessagePlayerReady();
		// Pointing photonClinet at B makes the second ready message come from B; pointing it back
		// leaves A as sender for the messages checked later.
		PhotonMessageClasses.instance.photonClinet = b;
		new MessagePlayerReady();
		PhotonMessageClasses.instance.photonClinet = a;
		Pump(() => received.Count == 2);
		// Both records must be MessageSendInit; received is cleared at the end so later counts see
		// only the game's messages.
		Assert.All(received, m => Assert.Equal("MessageSendInit", m.GetType().Name));
		int[] order = (int[])Field(received[0], "PlayersOrder");
		// Sorted, since any order is allowed; the second init must then carry the very order of
		// the first.
		Assert.Equal(a.ActorNumbersInRoom.OrderBy(n => n), order.OrderBy(n => n));
		Assert.Equal(order, Field(received[1], "PlayersOrder"));
		received.Clear();
	}

	static object Field(object message, string name)
	{
		return message.GetType().GetField(name).GetValue(message);
	}

	// what B raised: one event a message, of the same class, with the same field values (its message code too)
	void AssertArrived(params object[] sent)
	{
		// Waiting for at least as many entries, then requiring exactly as many, makes a surplus
		// event fail instead of going unnoticed.
		Pump(() => received.Count >= sent.Length);
		Assert.Equal(sent.Length, received.Count);
		for (int i = 0; i < sent.Length; i++) {
			Assert.Equal(sent[i].GetType(), received[i].GetType());
			// Public and private instance fields are compared, MessageBody excepted; arrays
			// compare element by element under Assert.Equal.
			foreach (FieldInfo f in sent[i].GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.Name != "MessageBody")) {
				Assert.Equal(f.GetValue(sent[i]), f.GetValue(received[i]));
			}
		}
	}

	[Theory]
	[InlineData(ApplicationType.Airlines)]
	[InlineData(ApplicationType.RushBros)]
	public void AirlinesMessagesArriveWithTheirFields(ApplicationType app)
	{
		// Both application types build an AirlinesMessagesClasses set, and both are checked with
		// the RushBros messages.
		Assert.IsAssignableFrom<AirlinesMessagesClasses>(Start(app));
		Init();
		AssertArrived(
			new Photon.RushBros.MessageSetupPhase(1, new[] { 1, 2 }, new[] { 3 }),
			new Photon.RushBros.MessageBuyPlane(1, 4, 17),
			new Photon.RushBros.MessageTakeCard(1, 2),
			new Photon.RushBros.MessageActivateCard(1, 3),
			new Photon.RushBros.MessageChangeToAirArbaccus(1, 5),
			new Photon.RushBros.MessageTakeMoney(1),
			new Photon.RushBros.MessageEndTurn(1),
			new Photon.RushBros.MessageBonus(1, 6));
	}

	[Fact]
	public void AlhambraMessagesArriveWithTheirFields()
	{
		Start(ApplicationType.Alhambra);
		Init();
		AssertArrived(
			new Photon.Alhambra.MessageBuy(1, 12, true, new[] { 3, 4 }),
			new Photon.Alhambra.MessageClipboardIn(1, 12),
			new Photon.Alhambra.MessageClipboardOut(1, 12, new Vector2(2, -1)),
			new Photon.Alhambra.MessageClipboardSwitch(1, 12, 13),
			new Photon.Alhambra.MessageTakeMoney(1, new[] { 5 }),
			new Photon.Alhambra.MessageMoveBought(1, 14, new Vector2(-3, 1)),
			new Photon.Alhambra.MessageEndTurn(1));
	}

	[Fact]
	public void NavegadorMessagesArriveWithTheirFields()
	{
		Start(ApplicationType.Navegador);
		Init();
		AssertArrived(
			new Photon.Navegador.MessageStart(1, true),
			new Photon.Navegador.MessageSettingPlayers(1, 3),
			new Photon.Navegador.MessageRondel(1, true, 4),
			new Photon.Navegador.MessageNavegador(1, true),
			new Photon.Navegador.MessageResetOK(1, true),
			new Photon.Navegador.MessagePlayerInfo(1, "ann", "red", "human", 3),
			new Photon.Navegador.MessageColonyPrices(1, new[] { new[] { 1, 2 }, new[] { 3 } }),
			new Photon.Navegador.MessageRondelMove(1, false, 2),
			new Photon.Navegador.MessageBuild(1, "church"),
			new Photon.Navegador.MessageSailing(1, 2, 7, 1.5f, -2f, 0.25f),
			new Photon.Navegador.MessageWorkers(1, true),
			new Photon.Navegador.MessageMarket(1, "sell", "+1", false),
			new Photon.Navegador.MessageColony(1, 5),
			new Photon.Navegador.MessagePrivilage(1, "2"),
			new Photon.Navegador.MessageShips(1, true, false),
			new Photon.Navegador.MessageTakeShip(1, 3, 8),
			new Photon.Navegador.MessageKingPrivilage(1, 4));
	}

	[Fact]
	public void RazziaMessagesArriveWithTheirFields()
	{
		Start(ApplicationType.Razzia);
		Init();
		AssertArrived(
			new Photon.Razzia.MessageCallCardFromStack(1, 2),
			new Photon.Razzia.MessageCallCheckToAuction(1, 9),
			new Photon.Razzia.MessageCallPass(1),
			new Photon.Razzia.MessageCallThiefExchangeForTablesCard(1, 3),
			new Photon.Razzia.MessageCallAuction(1, new[] { 1, 2 }));
		// AssertArrived compares sent with received only, so these check by name that the 3 and
		// the { 1, 2 } land in the fields meant for them.
		Assert.Equal(3, Field(received[3], "color"));
		Assert.Equal(new[] { 1, 2 }, Field(received[4], "colorArray"));
	}
}
