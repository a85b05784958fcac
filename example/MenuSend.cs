// The host's `send <MessageClass> <args>` input line for the menu scene: calls the message class's constructor (which sends it), and prints every game message event the running game's message set raises.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Photon.BaseMessages;
using UnityEngine;

public static class MenuSend
{
	/// <summary>
	/// The message-classes object the printer is subscribed to.
	/// </summary>
	static object printed; // the message-classes object the printer is subscribed to

	// after MenuScene.Register: the menu scene, once built (its NetworkController has made the game's message set), gets the printer
	public static void Register()
	{
		Host.Commands["send"] = Send;
		// The "menu" builder must already be registered; it is wrapped, not replaced.
		Action menu = Host.Scenes["menu"];
		Host.Scenes["menu"] = () => {
			menu();
			Attach();
		};
	}

	// The running game's message-classes object (AlhambraMessagesClasses.instance...), by the name PhotonMessageClasses gives its ApplicationType;
	// RushBros runs on the Airlines set.
	static object Game()
	{
		if (PhotonMessageClasses.instance == null) {
			return null;
		}
		ApplicationType type = PhotonMessageClasses.instance.applicationType;
		string app = (type == ApplicationType.RushBros ? ApplicationType.Airlines : type).ToString().ToLowerInvariant();
		foreach (Type t in typeof(PhotonMessageClasses).Assembly.GetTypes()) {
			string name = t.Name.ToLowerInvariant();
			// Both spellings of the class name are accepted.
			if (name == app + "messagesclasses" || name == app + "messageclasses") {
				// FlattenHierarchy also finds an "instance" field declared on a base class.
				FieldInfo instance = t.GetField("instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
				object game = instance == null ? null : instance.GetValue(null);
				if (game != null) {
					return game;
				}
			}
		}
		return null;
	}

	// Subscribes a printer to every event of the game's message set, once.
	public static void Attach()
	{
		object game = Game();
		// Each new message-classes object gets the printer once. Subscriptions on an earlier
		// object stay.
		if (game == null || game == printed) {
			return;
		}
		printed = game;
		MethodInfo print = typeof(MenuSend).GetMethod("Print", BindingFlags.NonPublic | BindingFlags.Static);
		foreach (EventInfo e in game.GetType().GetEvents()) {
			ParameterInfo[] p = e.EventHandlerType.GetMethod("Invoke").GetParameters();
			if (p.Length == 1) {
				// Print<T> is made for the event's parameter type, so the delegate matches the
				// handler's signature.
				e.AddEventHandler(game, Delegate.CreateDelegate(e.EventHandlerType, print.MakeGenericMethod(p[0].ParameterType)));
			}
		}
	}

	static void Print<T>(T message)
	{
		Console.WriteLine("event " + typeof(T).Name + Fields(message));
	}

	static string Fields(object message)
	{
		StringBuilder s = new StringBuilder();
		foreach (FieldInfo f in message.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			s.Append(" " + f.Name + "=" + Show(f.GetValue(message)));
		}
		return s.ToString();
	}

	static string Show(object value)
	{
		if (value == null) {
			return "null";
		}
		if (value is string) {
			return "\"" + value + "\"";
		}
		if (value is Array) {
			return "[" + string.Join(",", ((Array)value).Cast<object>().Select(Show)) + "]";
		}
		// Invariant culture writes floats with a dot, in the same form TryParse reads them.
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	// send <MessageClass> <args>: the first constructor of that name, among the game set's event message classes, whose parameters the words parse into
	static void Send(List<string> w)
	{
		if (w.Count < 2) {
			Console.WriteLine("usage: send MESSAGECLASS ARGS...");
			return;
		}
		Attach();
		object game = Game();
		if (game == null) {
			Console.WriteLine("no game message set is running");
			return;
		}
		Type type = null;
		foreach (EventInfo e in game.GetType().GetEvents()) {
			ParameterInfo[] p = e.EventHandlerType.GetMethod("Invoke").GetParameters();
			if (p.Length == 1 && p[0].ParameterType.Name == w[1]) {
				// If several events take a class of that name, the last one found is used.
				type = p[0].ParameterType;
			}
		}
		if (type == null) {
			Console.WriteLine("no message class " + w[1] + " in the " + PhotonMessageClasses.instance.applicationType + " set");
			return;
		}
		List<string> args = w.GetRange(2, w.Count - 2);
		// Only a constructor whose parameter count equals the word count and whose every word
		// parses is called. The first such constructor wins.
		foreach (ConstructorInfo c in type.GetConstructors()) {
			ParameterInfo[] p = c.GetParameters();
			object[] values = new object[p.Length];
			bool fits = p.Length == args.Count;
			for (int i = 0; fits && i < p.Length; i++) {
				fits = TryParse(args[i], p[i].ParameterType, out values[i]);
			}
			if (fits) {
				object message = c.Invoke(values);
				Console.WriteLine("sent " + type.Name + Fields(message));
				return;
			}
		}
		// Constructors that take a Hashtable are left out of the usage, as no word parses into
		// one.
		Console.WriteLine("usage: send " + type.Name + " " + string.Join(" | ", type.GetConstructors().Where(c => c.GetParameters().All(p => p.ParameterType != typeof(Hashtable))).Select(c => string.Join(" ", c.GetParameters().Select(p => p.Name + ":" + p.ParameterType.Name)))));
	}

	// int, float, bool, byte, string, an enum's member name; arrays as a,b,c (int[][] as 1,2;3,4); Vector2 as x,y, Vector3 as x,y,z
	static bool TryParse(string word, Type type, out object value)
	{
		value = null;
		CultureInfo inv = CultureInfo.InvariantCulture;
		if (type.IsEnum) {
			// Only member names match here, case-sensitively; a numeric word is refused.
			bool named = Enum.IsDefined(type, word);
			value = named ? Enum.Parse(type, word) : null;
			return named;
		}
		if (type == typeof(Vector3)) {
			object[] xyz;
			if (!TryParseAll(word.Split(','), typeof(float), out xyz) || xyz.Length != 3) {
				return false;
			}
			value = new Vector3((float)xyz[0], (float)xyz[1], (float)xyz[2]);
			return true;
		}
		if (type == typeof(string)) {
			value = word;
			return true;
		}
		if (type == typeof(int)) {
			int i;
			bool ok = int.TryParse(word, NumberStyles.Integer, inv, out i);
			value = i;
			return ok;
		}
		if (type == typeof(float)) {
			float f;
			bool ok = float.TryParse(word, NumberStyles.Float, inv, out f);
			value = f;
			return ok;
		}
		if (type == typeof(byte)) {
			byte b;
			bool ok = byte.TryParse(word, NumberStyles.Integer, inv, out b);
			value = b;
			return ok;
		}
		if (type == typeof(bool)) {
			bool b;
			bool ok = bool.TryParse(word, out b);
			value = b;
			return ok;
		}
		if (type == typeof(Vector2)) {
			object[] xy;
			if (!TryParseAll(word.Split(','), typeof(float), out xy) || xy.Length != 2) {
				return false;
			}
			value = new Vector2((float)xy[0], (float)xy[1]);
			return true;
		}
		if (type.IsArray) {
			Type element = type.GetElementType();
			// An empty word gives an empty array. Arrays of arrays split on ';', then each part on
			// ','. For example, "1,2;3,4" gives int[][] { {1,2}, {3,4} }.
			string[] parts = word == "" ? new string[0] : word.Split(element.IsArray ? ';' : ',');
			object[] items;
			if (!TryParseAll(parts, element, out items)) {
				return false;
			}
			Array array = Array.CreateInstance(element, items.Length);
			for (int i = 0; i < items.Length; i++) {
				array.SetValue(items[i], i);
			}
			value = array;
			return true;
		}
		return false;
	}

	static bool TryParseAll(string[] words, Type type, out object[] values)
	{
		values = new object[words.Length];
		for (int i = 0; i < words.Length; i++) {
			if (!TryParse(words[i], type, out values[i])) {
				return false;
			}
		}
		return true;
	}
}
