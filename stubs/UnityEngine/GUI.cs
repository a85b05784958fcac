// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout): the host says which button to click and what to type into which field, and reads what was drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
		public RectOffset padding = new RectOffset(), margin = new RectOffset();
		public TextAnchor alignment;
		public GUIStyle() { }
		/// <summary>
		/// This copy takes only fontSize, wordWrap and alignment, so the copy gets fresh padding
		/// and margin of zero; Unity's copy constructor copies every setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; wordWrap = other.wordWrap; alignment = other.alignment; }
	}
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class GUISkin
	{
		public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle(), textArea = new GUIStyle(), window = new GUIStyle();
	}
	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
	public sealed class GUILayoutOption { }
	public class Event
	{
	}

	public class GUI
	{
		public static GUISkin skin = new GUISkin();
		public delegate void WindowFunction(int id);

		// Set by the host before a frame: the labels of buttons to click, and the text to type into the field drawn after a label.
		public static HashSet<string> clicks = new HashSet<string>();
		public static Dictionary<string, string> typed = new Dictionary<string, string>();
		// What OnGUI drew in the last frame, one line each.
		public static List<string> drawn = new List<string>();
		static string lastLabel = "";

		internal static void Draw(string kind, string text)
		{
			drawn.Add(kind + ": " + text);
			if (kind != "field") lastLabel = text;
		}
		internal static bool Clicked(string text)
		{
			Draw("button", text);
			return clicks.Remove(text);
		}
		// mask: the character each typed character is shown as (0: shown as typed)
		internal static string Field(string text, char mask = '\0')
		{
			string value;
			if (typed.TryGetValue(lastLabel, out value)) { typed.Remove(lastLabel); text = value; }
			Draw("field", mask == '\0' ? text : new string(mask, text.Length));
			return text;
		}

		/// <summary>
		/// The rect comes back unchanged, so a window never moves; in Unity the returned rect holds
		/// the window's new position after a drag.
		/// </summary>
		public static Rect Window(int id, Rect r, WindowFunction func, string title)
		{
			if (!string.IsNullOrEmpty(title)) Draw("window", title);
			func(id);
			return r;
		}
		/// <summary>
		/// This does nothing; in Unity it lets the user drag the window.
		/// </summary>
		public static void DragWindow() { }
	}

	public class GUILayout
	{
		/// <summary>
		/// The options returned here are never read, so no width or height is applied to any
		/// control, unlike Unity's layout.
		/// </summary>
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption(); }

		public static bool Button(string text, params GUILayoutOption[] o) { return GUI.Clicked(text); }
		public static void Label(string text, params GUILayoutOption[] o) { GUI.Draw("label", text); }
		public static void Box(string text, params GUILayoutOption[] o) { GUI.Draw("box", text); }
		public static string TextField(string text, params GUILayoutOption[] o) { return GUI.Field(text); }
		public static string TextArea(string text, params GUILayoutOption[] o) { return GUI.Field(text); }
		public static string TextArea(string text, int maxLength, params GUILayoutOption[] o) { return Limit(GUI.Field(text), maxLength); }
		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] o) { return GUI.Field(password, maskChar); }
		static string Limit(string text, int maxLength) { return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text; }

		public static void BeginArea(Rect r) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] o) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] o) { }
		public static void EndVertical() { }
		/// <summary>
		/// The scroll position comes back as passed, since nothing scrolls; Unity returns the
		/// position after the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 p, params GUILayoutOption[] o) { return p; }
		public static void EndScrollView() { }
		public static void Space(float pixels) { }
	}
}
