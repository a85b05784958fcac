// Stands in for the Photon client library's peer (ExitGames.Client.Photon): a TCP connection to the stand-in server whose news the listener gets in Service().
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
	public enum StatusCode
	{
		/// <summary>
		/// Only four status codes exist here, numbered from 0, unlike the Photon library, which
		/// defines many more with its own values (Connect is 1024).
		/// </summary>
		Connect,
		Disconnect,
		ExceptionOnConnect,
		DisconnectByServer
	}

	public enum DebugLevel
	{
		ERROR,
		WARNING,
		INFO
	}

	public enum PeerStateValue
	{
		Disconnected,
		Connecting,
		Connected
	}

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class OperationResponse
	{
		public byte OperationCode;
		public Dictionary<byte, object> Parameters;

		public object this[byte parameterCode]
		{
			get
			{
				object value;
				Parameters.TryGetValue(parameterCode, out value);
				return value;
			}
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters;

		public object this[byte parameterCode]
		{
			get
			{
				object value;
				Parameters.TryGetValue(parameterCode, out value);
				return value;
			}
		}
	}

	public class PhotonPeer
	{
		public IPhotonPeerListener Listener;
		public PeerStateValue PeerState { get; private set; }

		TcpClient tcp;
		// what the reader threads got, with the connection it came from (null: always delivered)
		readonly Queue<KeyValuePair<TcpClient, object>> queue = new Queue<KeyValuePair<TcpClient, object>>();

		public PhotonPeer(IPhotonPeerListener listener)
		{
			Listener = listener;
		}

		// serverAddress is "host:port"; the outcome comes as StatusCode.Connect or ExceptionOnConnect.
		public bool Connect(string serverAddress, string applicationName)
		{
			// applicationName is never read in this stub, unlike the library, which sends it to
			// the server to pick the application to join.
			int colon = serverAddress.LastIndexOf(':');
			int port;
			if (PeerState != PeerStateValue.Disconnected || colon < 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
			{
				return false;
			}
			string host = serverAddress.Substring(0, colon);
			TcpClient client = new TcpClient();
			tcp = client;
			PeerState = PeerStateValue.Connecting;
			new Thread(() => Run(client, host, port)) { IsBackground = true }.Start();
			return true;
		}

		public void Disconnect()
		{
			if (tcp != null)
			{
				Close();
				Enqueue(null, StatusCode.Disconnect);
			}
		}

		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			if (PeerState != PeerStateValue.Connected)
			{
				return false;
			}
			try
			{
				// The request goes out at once over TCP, and sendReliable is ignored, unlike the
				// library, which queues operations until Service or SendOutgoingCommands sends
				// them.
				Protocol.Send(tcp.GetStream(), Protocol.Request, customOpCode, customOpParameters ?? new Dictionary<byte, object>());
				return true;
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				tcp.Close(); // the reader thread reports the loss
				return false;
			}
		}

		public void Service()
		{
			KeyValuePair<TcpClient, object>[] items;
			lock (queue)
			{
				items = queue.ToArray();
				queue.Clear();
			}
			foreach (KeyValuePair<TcpClient, object> item in items)
			{
				if (item.Key != null && item.Key != tcp)
				{
					continue; // from a connection closed since
				}
				if (item.Value is string)
				{
					Listener.DebugReturn(DebugLevel.ERROR, (string)item.Value);
				}
				else if (item.Value is StatusCode)
				{
					StatusCode status = (StatusCode)item.Value;
					if (status == StatusCode.Connect)
					{
						PeerState = PeerStateValue.Connected;
					}
					else if (item.Key != null)
					{
						Close();
					}
					Listener.OnStatusChanged(status);
				}
				else
				{
					object[] m = (object[])item.Value;
					Dictionary<byte, object> parameters = (Dictionary<byte, object>)m[2];
					if ((byte)m[0] == Protocol.Response)
					{
						Listener.OnOperationResponse(new OperationResponse { OperationCode = (byte)m[1], Parameters = parameters });
					}
					else
					{
						Listener.OnEvent(new EventData { Code = (byte)m[1], Parameters = parameters });
					}
				}
			}
		}

		void Close()
		{
			tcp.Close();
			tcp = null;
			PeerState = PeerStateValue.Disconnected;
		}

		void Enqueue(TcpClient client, object item)
		{
			lock (queue)
			{
				queue.Enqueue(new KeyValuePair<TcpClient, object>(client, item));
			}
		}

		// reader thread: connects, then queues every frame until the connection ends
		void Run(TcpClient client, string host, int port)
		{
			try
			{
				client.Connect(host, port);
				client.NoDelay = true;
			}
			catch (Exception e)
			{
				Enqueue(client, "connecting to " + host + ":" + port + " failed: " + e.Message);
				Enqueue(client, StatusCode.ExceptionOnConnect);
				return;
			}
			Enqueue(client, StatusCode.Connect);
			try
			{
				BinaryReader reader = new BinaryReader(client.GetStream());
				while (true)
				{
					Enqueue(client, Protocol.Receive(reader));
				}
			}
			catch (Exception)
			{
				Enqueue(client, StatusCode.DisconnectByServer);
			}
		}
	}
}
