// Stands in for the game's Photon server application: lobbies, rooms, relaying and the base messages, in memory, on loopback TCP.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;

namespace PhotonServer
{
	class Peer
	{
		public TcpClient Tcp;
		public Room Room;
		public int ActorNr;
		public string Name = "";
		public Account Account;
	}

	class Room
	{
		public string Name;
		public bool Lobby;
		public int Id;
		public int NextActor = 1;
		public bool Ranked; // rankings of the current game counted
		public List<Peer> Actors = new List<Peer>();
		public Hashtable Props = new Hashtable();
		public Dictionary<int, Hashtable> PlayerParams = new Dictionary<int, Hashtable>();
		public HashSet<int> Ready = new HashSet<int>();
	}

	class Account
	{
		public int Id;
		public string Email, Password, Name;
		public List<string> Friends = new List<string>();
		public int[] Ranks = new int[6]; // global, then games of 2..6 players
	}

	// Usage: PhotonServer [--host 127.0.0.1] [--port 5055]; --port 0 takes a free port. Stops when stdin closes.
	static class Server
	{
		static readonly object gate = new object();
		static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>(), lobbies = new Dictionary<string, Room>();
		static readonly List<Account> accounts = new List<Account>();
		static readonly List<Hashtable> asyncGames = new List<Hashtable>(); // keys: Photon.BaseMessages.AsyncGameParameter; id = index + 1
		static readonly List<string[]> saves = new List<string[]>(); // name, data, timestamp; id = index + 1
		static readonly Random random = new Random();
		static int nextRoomId = 1;

		static void Main(string[] args)
		{
			string host = "127.0.0.1";
			int port = 5055;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--host") host = args[i + 1];
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
			}
			TcpListener listener = new TcpListener(IPAddress.Parse(host), port);
			listener.Start();
			Console.WriteLine("PhotonServer listening on " + listener.LocalEndpoint);
			new Thread(() =>
			{
				while (true)
				{
					TcpClient c = listener.AcceptTcpClient();
					new Thread(() => Serve(c)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
			while (Console.In.ReadLine() != null)
			{
			}
			listener.Stop();
		}

		static void Serve(TcpClient tcp)
		{
			Peer p = new Peer { Tcp = tcp };
			try
			{
				tcp.NoDelay = true;
				BinaryReader reader = new BinaryReader(tcp.GetStream());
				while (true)
				{
					object[] m = Protocol.Receive(reader);
					lock (gate)
					{
						Handle(p, (byte)m[1], (Dictionary<byte, object>)m[2]);
					}
				}
			}
			catch (Exception e)
			{
				if (!(e is IOException || e is ObjectDisposedException))
				{
					Console.WriteLine(e);
				}
			}
			lock (gate)
			{
				Leave(p);
			}
			tcp.Close();
		}

		static void Handle(Peer p, byte code, Dictionary<byte, object> q)
		{
			switch (code)
			{
				case StandInCodes.OpJoinLobby:
				case StandInCodes.OpJoinOrCreateRoom:
					object props;
					q.TryGetValue(StandInCodes.ParamRoomProperties, out props);
					Join(p, code, (string)q[StandInCodes.ParamRoomName], props as Hashtable);
					return;
				case StandInCodes.OpLeaveRoom:
					Leave(p);
					Send(p, Protocol.Response, code, new Dictionary<byte, object>(), (short)0, "");
					return;
				case StandInCodes.OpSetActorName:
					p.Name = (string)q[StandInCodes.ParamActorName];
					Send(p, Protocol.Response, code, new Dictionary<byte, object>(), (short)0, "");
					if (p.Room != null)
					{
						Broadcast(p.Room, null, StandInCodes.EvActorName, Actors(p.Room, p.ActorNr));
					}
					return;
			}
			object body;
			q.TryGetValue(StandInCodes.ParamData, out body);
			if (Message(p, code, body as Hashtable) && p.Room != null)
			{
				Broadcast(p.Room, p, code, new Dictionary<byte, object> { { StandInCodes.ParamData, body }, { StandInCodes.ParamActorNr, p.ActorNr } });
			}
		}

		static void Join(Peer p, byte op, string name, Hashtable props)
		{
			Leave(p);
			bool lobby = op == StandInCodes.OpJoinLobby;
			Dictionary<string, Room> all = lobby ? lobbies : rooms;
			Room r;
			if (!all.TryGetValue(name, out r))
			{
				all[name] = r = new Room { Name = name, Lobby = lobby, Id = nextRoomId++, Props = props ?? new Hashtable() };
			}
			p.Room = r;
			p.ActorNr = r.NextActor++;
			r.Actors.Add(p);
			Dictionary<byte, object> answer = Actors(r, p.ActorNr);
			answer[StandInCodes.ParamRoomName] = name;
			if (!lobby)
			{
				answer[StandInCodes.ParamRoomProperties] = Info(r);
			}
			Send(p, Protocol.Response, op, answer, (short)0, "");
			Broadcast(r, null, StandInCodes.EvJoin, Actors(r, p.ActorNr));
			if (lobby)
			{
				Send(p, Protocol.Event, StandInCodes.EvRoomList, new Dictionary<byte, object> { { StandInCodes.ParamRoomList, RoomList() } });
			}
			else
			{
				PlayerParams(r);
				LobbyUpdate();
			}
		}

		static void Leave(Peer p)
		{
			Room r = p.Room;
			if (r == null)
			{
				return;
			}
			p.Room = null;
			r.Actors.Remove(p);
			r.PlayerParams.Remove(p.ActorNr);
			r.Ready.Remove(p.ActorNr);
			if (r.Actors.Count == 0)
			{
				(r.Lobby ? lobbies : rooms).Remove(r.Name);
			}
			else
			{
				Broadcast(r, null, StandInCodes.EvLeave, Actors(r, p.ActorNr));
				PlayerParams(r);
				CheckReady(r);
			}
			if (!r.Lobby)
			{
				LobbyUpdate();
			}
		}

		// the room's players changed: every player's parameters go to the room again (setPlayerParameters, from the server)
		static void PlayerParams(Room r)
		{
			foreach (KeyValuePair<int, Hashtable> e in r.PlayerParams)
			{
				Broadcast(r, null, 67, new Dictionary<byte, object> { { StandInCodes.ParamData, H(54, e.Value, 53, e.Key) }, { StandInCodes.ParamActorNr, 0 } });
			}
		}

		static Dictionary<byte, object> Actors(Room r, int actorNr)
		{
			return new Dictionary<byte, object>
			{
				{ StandInCodes.ParamActorNr, actorNr },
				{ StandInCodes.ParamActorList, r.Actors.Select(a => a.ActorNr).ToArray() },
				{ StandInCodes.ParamActorNames, r.Actors.Select(a => a.Name).ToArray() }
			};
		}

		// the room's properties plus RoomsParameters.playerAmount (0) and roomID (1), as the game reads them: strings
		static Hashtable Info(Room r)
		{
			Hashtable h = (Hashtable)r.Props.Clone();
			h[(byte)0] = r.Actors.Count.ToString();
			h[(byte)1] = r.Id.ToString();
			return h;
		}

		static Hashtable RoomList()
		{
			Hashtable list = new Hashtable();
			foreach (Room r in rooms.Values)
			{
				list[r.Name] = Info(r);
			}
			return list;
		}

		static void LobbyUpdate()
		{
			Dictionary<byte, object> e = new Dictionary<byte, object> { { StandInCodes.ParamRoomList, RoomList() } };
			foreach (Room lobby in lobbies.Values)
			{
				Broadcast(lobby, null, StandInCodes.EvRoomList, e);
			}
		}

		static void Send(Peer p, params object[] frame)
		{
			try
			{
				Protocol.Send(p.Tcp.GetStream(), frame);
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				p.Tcp.Close(); // its reader thread then lets it leave
			}
		}

		static void Broadcast(Room r, Peer except, byte code, Dictionary<byte, object> parameters)
		{
			foreach (Peer a in r.Actors.ToArray())
			{
				if (a != except)
				{
					Send(a, Protocol.Event, code, parameters);
				}
			}
		}

		// an answer from the server: an event with the message code, the body and sender 0
		static void Answer(Peer p, byte code, Hashtable body)
		{
			Send(p, Protocol.Event, code, new Dictionary<byte, object> { { StandInCodes.ParamData, body }, { StandInCodes.ParamActorNr, 0 } });
		}

		static Hashtable H(params object[] keysAndValues)
		{
			Hashtable h = new Hashtable();
			for (int i = 0; i < keysAndValues.Length; i += 2)
			{
				h[Convert.ToByte(keysAndValues[i])] = keysAndValues[i + 1];
			}
			return h;
		}

		static Account ByName(object name)
		{
			return accounts.Find(a => a.Name == (string)name);
		}

		static Hashtable AsyncGame(object id)
		{
			int i = (int)id;
			return i >= 1 && i <= asyncGames.Count ? asyncGames[i - 1] : null;
		}

		// the keys of the game's player names: playersNames1 (8) on, one per player
		static IEnumerable<int> Seats(Hashtable game)
		{
			return Enumerable.Range(8, Math.Min(6, (int)game[(byte)30]));
		}

		static bool Plays(Hashtable game, string name)
		{
			for (int i = 8; i <= 13; i++)
			{
				if (name == (string)game[(byte)i]) return true;
			}
			return false;
		}

		// puts value in the first free of n keys from first on, dropping the oldest when all are taken
		static void Push(Hashtable h, int first, int n, object value)
		{
			int i = 0;
			while (i < n && h.ContainsKey((byte)(first + i)))
			{
				i++;
			}
			if (i == n)
			{
				for (i = 1; i < n; i++)
				{
					h[(byte)(first + i - 1)] = h[(byte)(first + i)];
				}
				i = n - 1;
			}
			h[(byte)(first + i)] = value;
		}

		static void CheckReady(Room r)
		{
			if (r.Ready.Count == 0 || !r.Actors.TrueForAll(a => r.Ready.Contains(a.ActorNr)))
			{
				return;
			}
			r.Ready.Clear();
			r.Ranked = false;
			int seed = random.Next();
			int[] order = r.Actors.Select(a => a.ActorNr).OrderBy(a => random.Next()).ToArray();
			// players' order under 153 (ParametrType.playersOrder of every game); the seed under 154 (ParametrType.seed of Airlines, Gameplan, Razzia, RushBros) and 156 (Alhambra's)
			Broadcast(r, null, 99, new Dictionary<byte, object> { { StandInCodes.ParamData, H(153, order, 154, seed, 156, seed) }, { StandInCodes.ParamActorNr, 0 } });
		}

		// handles a base message; true when it is to be relayed to the room's other actors
		static bool Message(Peer p, byte code, Hashtable m)
		{
			Room r = p.Room;
			switch (code)
			{
				case 1: // MessageCodes.REQUEST_ALIVE (1 and 90 are the codes GamePlanMessagesClasses keeps out of its log)
					Answer(p, 90, new Hashtable());
					return false;
				case 90: // MessageCodes.ALIVE_RESPONCE
					return false;
				case 50: // login -> loginResponce {52: 1 or 0, 58: display name}
				{
					Account a = accounts.Find(x => x.Email == (string)m[(byte)50]);
					bool ok = a != null && a.Password == (string)m[(byte)51];
					if (ok)
					{
						p.Account = a;
					}
					Answer(p, 51, H(52, ok ? 1 : 0, 58, ok ? a.Name : ""));
					return false;
				}
				case 58: // register -> registerResponce {56: success, 57: error text}
				{
					string email = (string)m[(byte)50];
					bool free = accounts.Find(x => x.Email == email) == null;
					if (free)
					{
						accounts.Add(new Account { Id = accounts.Count + 1, Email = email, Password = (string)m[(byte)51], Name = (string)m[(byte)55] });
					}
					Answer(p, 59, H(56, free, 57, free ? "" : "this e-mail is already registered"));
					return false;
				}
				case 60: // logout
					p.Account = null;
					return false;
				case 52: // playerReady: when every actor is, sendInit to all
					if (r != null && !r.Lobby)
					{
						r.Ready.Add(p.ActorNr);
						CheckReady(r);
					}
					return false;
				case 55: // setRoomParameters {54: Hashtable}: merged into the room's properties, relayed with all of them
					if (r == null)
					{
						return false;
					}
					foreach (DictionaryEntry e in (Hashtable)m[(byte)54])
					{
						r.Props[e.Key] = e.Value;
					}
					r.Props.Remove((byte)0);
					r.Props.Remove((byte)1);
					Broadcast(r, p, 55, new Dictionary<byte, object> { { StandInCodes.ParamData, H(54, Info(r)) }, { StandInCodes.ParamActorNr, p.ActorNr } });
					if (!r.Lobby)
					{
						LobbyUpdate();
					}
					return false;
				case 56: // requestRoomParameters -> setRoomParameters; only once some are set (the game reads maxPlayers from them)
					if (r != null && r.Props.Count > 0)
					{
						Answer(p, 55, H(54, Info(r)));
					}
					return false;
				case 67: // setPlayerParameters {54: Hashtable, 53: actor number}: merged per actor, relayed with all of them
				{
					if (r == null)
					{
						return false;
					}
					int id = (int)m[(byte)53];
					Hashtable s;
					if (!r.PlayerParams.TryGetValue(id, out s))
					{
						r.PlayerParams[id] = s = new Hashtable();
					}
					foreach (DictionaryEntry e in (Hashtable)m[(byte)54])
					{
						s[e.Key] = e.Value;
					}
					Broadcast(r, p, 67, new Dictionary<byte, object> { { StandInCodes.ParamData, H(54, s, 53, id) }, { StandInCodes.ParamActorNr, p.ActorNr } });
					return false;
				}
				case 68: // requestPlayerParameters {53: actor number, 0 = everyone} -> a setPlayerParameters for each one with parameters
					if (r != null)
					{
						int want = (int)m[(byte)53];
						foreach (KeyValuePair<int, Hashtable> e in r.PlayerParams)
						{
							if (want == 0 || want == e.Key)
							{
								Answer(p, 67, H(54, e.Value, 53, e.Key));
							}
						}
					}
					return false;
				case 66: // gameFinished {64: actor numbers, winner first}: of n players the i-th (from 0) scores n-1-i, once a game; relayed
					if (r != null && !r.Ranked)
					{
						r.Ranked = true;
						int[] ids = (int[])m[(byte)64];
						for (int i = 0; i < ids.Length; i++)
						{
							Peer a = r.Actors.Find(x => x.ActorNr == ids[i]);
							if (a != null && a.Account != null)
							{
								a.Account.Ranks[0] += ids.Length - 1 - i;
								if (ids.Length >= 2 && ids.Length <= 6)
								{
									a.Account.Ranks[ids.Length - 1] += ids.Length - 1 - i;
								}
							}
						}
					}
					return true;
				case 76: // getPlayerData {69: account id} or {55: display name} -> getPlayerData with PlayerParameterType keys
				{
					Account a = m.ContainsKey((byte)69) ? accounts.Find(x => x.Id == (int)m[(byte)69]) : ByName(m[(byte)55]);
					Hashtable h = H(0, a == null ? -1 : a.Id, 1, 0, 2, a == null ? (string)m[(byte)55] ?? "" : a.Name, 3, a == null ? new string[0] : a.Friends.ToArray());
					for (int i = 0; i < 6; i++)
					{
						h[(byte)(5 + i)] = a == null ? 0 : a.Ranks[i];
					}
					Answer(p, 76, h);
					return false;
				}
				case 77: // addFriend {58: my name, 55: friend's name}; no answer
				{
					Account a = ByName(m[(byte)58]), f = ByName(m[(byte)55]);
					if (a != null && f != null && a != f && !a.Friends.Contains(f.Name))
					{
						a.Friends.Add(f.Name);
					}
					return false;
				}
				case 69: // startAsyncGame {0: name, 14: host, 30: players amount, 8..13: player names}; no answer
				{
					Hashtable g = H(0, m[(byte)0], 1, asyncGames.Count + 1, 14, m[(byte)14], 15, 0, 30, m[(byte)30]);
					for (int i = 8; i <= 13; i++)
					{
						if (m.ContainsKey((byte)i)) g[(byte)i] = m[(byte)i];
					}
					g[(byte)31] = Seats(g).All(i => g.ContainsKey((byte)i));
					asyncGames.Add(g);
					return false;
				}
				case 70: // getMyAsyncGamesList {8: player name, 32: all games} -> 71 {27: {(byte)i: game}}
				{
					Hashtable list = new Hashtable();
					foreach (Hashtable g in asyncGames)
					{
						if ((bool)m[(byte)32] || Plays(g, (string)m[(byte)8])) list[(byte)list.Count] = g;
					}
					Answer(p, 71, H(27, list));
					return false;
				}
				case 72: // makeAsyncMove {1: id, 28: move, 29: state}: keeps the last 5 moves and 6 states, passes the turn on; no answer
				{
					Hashtable g = AsyncGame(m[(byte)1]);
					if (g != null)
					{
						Push(g, 16, 5, m[(byte)28]);
						Push(g, 21, 6, m[(byte)29]);
						g[(byte)15] = ((int)g[(byte)15] + 1) % Math.Max(1, (int)g[(byte)30]);
					}
					return false;
				}
				case 73: // joinAsyncGame {1: id, 8: player name}: takes the first free seat; started once all are taken; no answer
				{
					Hashtable g = AsyncGame(m[(byte)1]);
					string who = (string)m[(byte)8];
					if (g != null && !Plays(g, who))
					{
						int seat = Seats(g).FirstOrDefault(i => !g.ContainsKey((byte)i));
						if (seat != 0)
						{
							g[(byte)seat] = who;
						}
						g[(byte)31] = Seats(g).All(i => g.ContainsKey((byte)i));
					}
					return false;
				}
				case 78: // getAsyncGameData {1: id} -> 78 {27: {(byte)0: game}}, or {} for an unknown id
				{
					Hashtable g = AsyncGame(m[(byte)1]);
					Answer(p, 78, g == null ? new Hashtable() : H(27, H(0, g)));
					return false;
				}
				case 79: // setFirstAsyncGameState {1: id, 21: state}
				{
					Hashtable g = AsyncGame(m[(byte)1]);
					if (g != null)
					{
						g[(byte)21] = m[(byte)21];
					}
					return false;
				}
				case 74: // saveGameDebug {66: name, 67: data, 68: timestamp}; no answer
					saves.Add(new string[] { (string)m[(byte)66], (string)m[(byte)67], (string)m[(byte)68] });
					return false;
				case 75: // saveGamesDebugGetList -> 75 {69: ids, 66: names, 67: data, 68: timestamps}
					Answer(p, 75, H(69, Enumerable.Range(1, saves.Count).ToArray(), 66, saves.Select(s => s[0]).ToArray(), 67, saves.Select(s => s[1]).ToArray(), 68, saves.Select(s => s[2]).ToArray()));
					return false;
				case 149: // Gameplan's uniqueID request -> 149 {0: new unique id string}
					Answer(p, 149, H(0, Guid.NewGuid().ToString("N")));
					return false;
			}
			return true;
		}
	}
}
