// The host: what Unity does for the scripts. It builds a scene, runs the frame loop, turns input lines into touches, clicks and typed text, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static partial class Host
{
	// Scene builders by name; each issue that brings a scene's classes in adds its builder.
	public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
	// What a component shows, for dump; scenes add describers for their own components.
	public static List<Func<Component, string>> Describers = new List<Func<Component, string>>();
	/// <summary>
	/// Filled from the argument pairs after the scene name, keyed by the flag without its dashes:
	/// "--prefs p.txt" gives Options["prefs"] = "p.txt".
	/// </summary>
	public static Dictionary<string, string> Options = new Dictionary<string, string>();

	public static int Main(string[] args)
	{
		// These run before the usage check, so the usage line lists the scene names Scenes holds
		// after them.
		MenuScene.Register();
		MenuSend.Register();
		if (args.Length == 0 || args[0].StartsWith("--")) {
			Console.Error.WriteLine("usage: example <scene> [--app NAME] [--server HOST:PORT] [--prefs FILE] [--input FILE]; scenes: " + string.Join(", ", Scenes.Keys));
			return 2;
		}
		// Steps two words at a time; a last flag with no value is skipped, since i + 1 must be in
		// range, and a repeated flag keeps its last value.
		for (int i = 1; i + 1 < args.Length; i += 2) {
			Options[args[i].TrimStart('-')] = args[i + 1];
		}
		string prefs;
		// Prefs are read before the scene's level is loaded.
		if (Options.TryGetValue("prefs", out prefs)) {
			PlayerPrefs.Load(prefs);
		}
		Application.levels.Add(args[0]);
		Application.levelLoader = Build;
		Application.LoadLevel(args[0]);
		string file;
		TextReader input = Options.TryGetValue("input", out file) ? new StreamReader(file) : Console.In;
		Frames(2);
		string line;
		while ((line = input.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are neither echoed nor run.
			if (line == "" || line.StartsWith("#")) {
				continue;
			}
			Console.WriteLine("> " + line);
			// A failing line, such as one missing a word or with a number that won't parse, prints
			// its error and the loop goes on with the next line.
			try {
				Run(Split(line));
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}

	public static void Build(string scene)
	{
		Action builder;
		if (Scenes.TryGetValue(scene, out builder)) {
			builder();
		} else {
			Console.WriteLine("(no scene named " + scene + " is built yet; running an empty scene)");
		}
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) {
			PlayerLoop.Frame();
		}
	}

	// Words split on spaces; "double quotes" keep spaces.
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = new StringBuilder();
		// any marks that a word has begun, even an empty one, so "" gives an empty word while runs
		// of spaces give none; a quote toggles mid-word too, so a"b c"d is the one word ab cd.
		bool quoted = false, any = false;
		foreach (char c in line) {
			if (c == '"') {
				quoted = !quoted;
				any = true;
			} else if (c == ' ' && !quoted) {
				if (any) {
					words.Add(word.ToString());
				}
				word.Clear();
				any = false;
			} else {
				word.Append(c);
				any = true;
			}
		}
		if (any) {
			words.Add(word.ToString());
		}
		return words;
	}

	// Commands that scenes add: name -> action on the line's words.
	public static Dictionary<string, Action<List<string>>> Commands = new Dictionary<string, Action<List<string>>>();

	static void Run(List<string> w)
	{
		// Words after the first joined by single spaces, so spaces inside quotes survive but runs
		// between words become one.
		string rest = w.Count > 1 ? string.Join(" ", w.GetRange(1, w.Count - 1)) : "";
		switch (w[0]) {
		case "frames":
			Frames(int.Parse(w[1]));
			break;
		case "wait":
			// Sleeps and steps one frame per 30 ms, ms / 30 + 1 times: wait 100 runs 4 frames,
			// wait 0 runs 1.
			for (int i = 0; i < int.Parse(w[1]) / 30 + 1; i++) {
				System.Threading.Thread.Sleep(30);
				PlayerLoop.Frame();
			}
			break;
		case "tap":
			// Down and up fall in separate frames on touch 0, so a script sees the press and the
			// release apart.
			Input.TouchDown(0, float.Parse(w[1]), float.Parse(w[2]));
			Frames(1);
			Input.TouchUp(0, float.Parse(w[1]), float.Parse(w[2]));
			Frames(1);
			break;
		case "down":
			Input.TouchDown(0, float.Parse(w[1]), float.Parse(w[2]));
			Frames(1);
			break;
		case "move":
			Input.TouchMove(0, float.Parse(w[1]), float.Parse(w[2]));
			Frames(1);
			break;
		case "up":
			Input.TouchUp(0, float.Parse(w[1]), float.Parse(w[2]));
			Frames(1);
			break;
		case "type":
			TouchScreenKeyboard.Type(rest);
			Frames(1);
			break;
		case "field":
			// The field named by the second word gets the rest of the line, or "" when nothing
			// follows it.
			GUI.typed[w[1]] = w.Count > 2 ? string.Join(" ", w.GetRange(2, w.Count - 2)) : "";
			Frames(1);
			break;
		case "click":
			GUI.clicks.Add(rest);
			Frames(1);
			break;
		case "press":
			GameObject go = GameObject.Find(rest);
			UIButton button = go == null ? null : go.GetComponent<UIButton>();
			if (button == null) {
				Console.WriteLine("no button named " + rest);
				break;
			}
			button.Press();
			Frames(1);
			break;
		case "dump":
			Dump();
			break;
		default:
			Action<List<string>> command;
			if (!Commands.TryGetValue(w[0], out command)) {
				throw new ArgumentException("unknown input line: " + w[0]);
			}
			// Scene commands get every word, the command name included.
			command(w);
			break;
		}
	}

	// Prints the active GameObjects with their position and what each shows, then what the IMGUI screens drew.
	public static void Dump()
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) {
			// Only roots start a walk; their children are printed under them.
			if (go.transform.parent == null) {
				Dump(go.transform, "");
			}
		}
		foreach (string drawn in GUI.drawn) {
			Console.WriteLine("gui " + drawn);
		}
	}

	static void Dump(Transform t, string indent)
	{
		// An inactive object hides its whole subtree from the dump.
		if (!t.gameObject.activeInHierarchy) {
			return;
		}
		StringBuilder line = new StringBuilder(indent + t.name + " " + t.position);
		foreach (Component c in t.GetComponents<Component>()) {
			SpriteText text = c as SpriteText;
			if (text != null) {
				line.Append(" text=\"" + text.Text + "\" colour=" + text.Color);
			}
			// Every component goes to every describer; each non-null answer is appended.
			foreach (Func<Component, string> describe in Describers) {
				string shown = describe(c);
				if (shown != null) {
					line.Append(" " + shown);
				}
			}
		}
		Console.WriteLine(line);
		foreach (Transform child in t) {
			Dump(child, indent + "  ");
		}
	}
}
