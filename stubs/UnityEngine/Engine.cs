// Stand-in for UnityEngine's runtime services: Camera, Screen, Time, Input, TouchScreenKeyboard, PlayerPrefs, Resources, Application, Debug.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// New cameras start orthographic in this stub, unlike Unity, where a new camera starts in
		/// perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public int cullingMask = -1;

		// The enabled, active camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.all)
				{
					Camera c = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
		// A screen point (pixels, z = distance in front of the camera) to the world.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * h * aspect, (p.y / Screen.height * 2f - 1f) * h, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * aspect) + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain writable fields with fixed starting values, unlike Unity, whose Screen
		/// properties are read-only and report the real display.
		/// </summary>
		public static int width = 1024, height = 768;
		public static float dpi = 132f;
	}

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup;
		public static int frameCount;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId, tapCount;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// Touches and mouse as the host feeds them for the current frame.
	public static partial class Input
	{
		public static List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition;
		public static bool[] mouseButton = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		public static bool GetMouseButton(int b) { return mouseButton[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	// The on-screen keyboard; the host types into the open one.
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard current;
		public string text;
		public bool done;
		public bool active;
		public static bool visible { get { return current != null && current.active; } }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Open(text, type, true, false, false, false, ""); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string placeholder)
		{
			// The keyboard type and the later options are all ignored here, unlike Unity, which
			// applies them to the keyboard it shows.
			current = new TouchScreenKeyboard();
			current.text = text ?? "";
			current.active = true;
			return current;
		}
		bool closing;
		// What the host does: type a text, which the scripts see for a frame, and close the keyboard with "done" at the frame's end.
		public static void Type(string typed)
		{
			if (current == null || !current.active) { Debug.Log("(no keyboard is open)"); return; }
			current.text = typed;
			current.closing = true;
		}
		internal static void EndOfFrame()
		{
			if (current == null || !current.closing) return;
			current.closing = false;
			current.done = true;
			current.active = false;
		}
	}

	// Kept in memory, and in the file named by the host when it names one.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static string file;
		public static void Load(string path)
		{
			file = path;
			prefs.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string v = p[2].Replace("\\n", "\n");
				prefs[p[1]] = p[0] == "i" ? (object)int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
			}
		}
		public static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in prefs)
			{
				string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				lines.Add(kind + "\t" + p.Key + "\t" + Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture).Replace("\n", "\\n"));
			}
			File.WriteAllLines(file, lines);
		}
		static T Get<T>(string key, T fallback) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : fallback; }
		/// <summary>
		/// Each change is written to the file at once, unlike Unity, which writes prefs on Save or
		/// when the application quits.
		/// </summary>
		static void Set(string key, object value) { prefs[key] = value; Save(); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int fallback) { return Get(key, fallback); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float fallback) { return Get(key, fallback); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string fallback) { return Get(key, fallback); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
	}

	// The game's art and sound can't be had: every load gives a blank placeholder of the asked type.
	public static class Resources
	{
		public static Object Load(string path)
		{
			// Untyped loads: sounds live under Audio/, everything else is a picture.
			return Load(path, path.StartsWith("Audio") ? typeof(AudioClip) : typeof(Texture2D));
		}
		public static Object Load(string path, Type type)
		{
			// Any path yields a new object, unlike Unity, which returns null when no asset is at
			// the path.
			Object o = typeof(Component).IsAssignableFrom(type) ? new GameObject(path).AddComponent(type) : (Object)Activator.CreateInstance(type);
			o.name = path;
			return o;
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isEditor = false;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "gameplan-data");
		// The files that ship with the game: StreamingAssets beside the program.
		public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static int loadedLevel;
		public static string loadedLevelName = "";
		// The host builds the named scene.
		public static Action<string> levelLoader;
		public static List<string> levels = new List<string>();
		public static void LoadLevel(string name)
		{
			int i = levels.IndexOf(name);
			// A name not in levels still loads, with the index one past the last, unlike Unity,
			// which refuses a scene missing from the build settings.
			LoadLevel(i >= 0 ? i : levels.Count, name);
		}
		static void LoadLevel(int index, string name)
		{
			Debug.Log("LoadLevel " + name);
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (!go.transform.root.gameObject.keepOnLoad) go.DestroyNow();
			}
			loadedLevel = index;
			loadedLevelName = name;
			if (levelLoader != null) levelLoader(name);
		}
		/// <summary>
		/// This only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Debug
	{
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) { output(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception e) { Log("Exception: " + e); }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to, Color color) { }
	}
}
