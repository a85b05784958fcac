// Stands in for the map store's web server (www.mapshare.example): the list of categories and maps, their blank placeholder pictures (ID.jpg, PNG data: the game reads either) and thumbnails (ID_thumb.png), and the custom map upload, over loopback HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using StandIns;

namespace MapStore
{
	// Usage: MapStore [--host 127.0.0.1] [--port 8080]; --port 0 takes a free port. Stops when stdin closes.
	static class Store
	{
		const int ThumbWidth = 64, ThumbHeight = 48;
		static string list;
		static readonly Dictionary<string, int[]> sizes = new Dictionary<string, int[]>();	// map id -> picture width, height
		static readonly Dictionary<string, byte[]> uploads = new Dictionary<string, byte[]>();	// custom maps by unique id

		static void Main(string[] args)
		{
			string host = "127.0.0.1";
			int port = 8080;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--host") host = args[i + 1];
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
			}
			Load(Path.Combine(AppContext.BaseDirectory, "maps.txt"));
			if (port == 0)
			{
				TcpListener free = new TcpListener(IPAddress.Parse(host), 0);
				free.Start();
				port = ((IPEndPoint)free.LocalEndpoint).Port;
				free.Stop();
			}
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://" + host + ":" + port + "/");
			listener.Start();
			Console.WriteLine("MapStore listening on http://" + host + ":" + port);
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext c;
					try { c = listener.GetContext(); }
					catch (Exception) { return; }
					ThreadPool.QueueUserWorkItem(_ => Serve(c));
				}
			}) { IsBackground = true }.Start();
			while (Console.In.ReadLine() != null)
			{
			}
			listener.Stop();
		}

		// The served list is the data file less its comments; the map lines give the pictures' sizes.
		static void Load(string file)
		{
			StringBuilder served = new StringBuilder();
			foreach (string line in File.ReadAllLines(file))
			{
				if (line.StartsWith("#") || line.Trim() == "") continue;
				served.Append(line).Append('\n');
				string[] f = line.Split('\t');
				if (f[0] == "map")
				{
					string[] size = f[7].Split('x');
					sizes[f[3]] = new int[] { int.Parse(size[0]), int.Parse(size[1]) };
				}
			}
			list = served.ToString();
		}

		static void Serve(HttpListenerContext c)
		{
			HttpListenerRequest q = c.Request;
			string path = q.Url.AbsolutePath;
			byte[] body = null;
			string type = "application/octet-stream";
			int[] size;
			if (q.HttpMethod == "POST" && path == "/gameplan/custommaps/")
			{
				body = Upload(q);
				type = "text/plain";
			}
			else if (path == "/gameplan/maps/list.txt")
			{
				body = Encoding.UTF8.GetBytes(list);
				type = "text/plain";
			}
			else if (path.StartsWith("/gameplan/maps/") && path.EndsWith("_thumb.png") && sizes.ContainsKey(Id(path, "_thumb.png")))
			{
				body = BlankPicture.Png(ThumbWidth, ThumbHeight);
				type = "image/png";
			}
			else if (path.StartsWith("/gameplan/maps/") && path.EndsWith(".jpg") && sizes.TryGetValue(Id(path, ".jpg"), out size))
			{
				body = BlankPicture.Png(size[0], size[1]);
				type = "image/png";
			}
			else if (path.StartsWith("/gameplan/custommaps/"))
			{
				lock (uploads)
				{
					uploads.TryGetValue(path.Substring("/gameplan/custommaps/".Length), out body);
				}
			}
			try
			{
				if (body == null)
				{
					c.Response.StatusCode = 404;
					body = Encoding.UTF8.GetBytes("not found\n");
				}
				c.Response.ContentType = type;
				c.Response.ContentLength64 = body.Length;
				if (q.HttpMethod != "HEAD") c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		static string Id(string path, string suffix)
		{
			return path.Substring("/gameplan/maps/".Length, path.Length - "/gameplan/maps/".Length - suffix.Length);
		}

		// Keeps the form's "custommap" under its "uniqueID" and answers the address it is served at; null (404) without them.
		static byte[] Upload(HttpListenerRequest q)
		{
			MemoryStream all = new MemoryStream();
			q.InputStream.CopyTo(all);
			Dictionary<string, byte[]> form = Multipart(all.ToArray(), q.ContentType ?? "");
			byte[] map, id;
			if (!form.TryGetValue("custommap", out map) || !form.TryGetValue("uniqueID", out id)) return null;
			string name = Uri.EscapeDataString(Encoding.UTF8.GetString(id));
			lock (uploads)
			{
				uploads[name] = map;
			}
			return Encoding.UTF8.GetBytes("http://" + q.UserHostName + "/gameplan/custommaps/" + name + "\n");
		}

		// The parts of a multipart/form-data body by field name.
		static Dictionary<string, byte[]> Multipart(byte[] body, string contentType)
		{
			Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
			int b = contentType.IndexOf("boundary=");
			if (b < 0) return parts;
			byte[] mark = Encoding.ASCII.GetBytes("--" + contentType.Substring(b + 9).Trim('"'));
			int start = IndexOf(body, mark, 0);
			while (start >= 0)
			{
				int headStart = start + mark.Length + 2;
				int next = IndexOf(body, mark, headStart);
				int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headStart);
				if (next < 0 || headEnd < 0 || headEnd > next) break;
				string head = Encoding.UTF8.GetString(body, headStart, headEnd - headStart);
				int n = head.IndexOf("name=");
				if (n >= 0)
				{
					string name = head.Substring(n + 5).Split(';', '\r', '\n')[0].Trim().Trim('"');
					byte[] data = new byte[next - 2 - (headEnd + 4)];
					Array.Copy(body, headEnd + 4, data, 0, data.Length);
					parts[name] = data;
				}
				start = next;
			}
			return parts;
		}

		static int IndexOf(byte[] data, byte[] what, int from)
		{
			for (int i = from; i <= data.Length - what.Length; i++)
			{
				int j = 0;
				while (j < what.Length && data[i + j] == what[j]) j++;
				if (j == what.Length) return i;
			}
			return -1;
		}
	}
}
