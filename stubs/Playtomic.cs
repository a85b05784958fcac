// Stand-in for the Playtomic analytics service (not rebuilt): it prints what it would send.
using UnityEngine;

public static class Playtomic
{
	static int game;

	public static void Initialize(int gameid, string guid, string apikey)
	{
		game = gameid;
		Debug.Log("Playtomic: initialise game " + gameid);
	}

	public static class Log
	{
		static void Send(string what)
		{
			Debug.Log("Playtomic: game " + game + " " + what);
		}

		public static void View() { Send("view"); }
		public static void Play() { Send("play"); }
		public static void CustomMetric(string name) { Send("metric " + name); }
		public static void ForceSend() { Send("send now"); }
	}
}
