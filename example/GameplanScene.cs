// The gameplan scene as its Unity scene file would hold it: the cameras, touch dispatch, the sidebar menu with the settings submenu,
// a sliding list, the popup and the delete button. The drawing tools, the map store and the sessions add theirs in BuildTools, BuildStore and BuildSession.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class GameplanScene
{
	// The GUI camera shows 10 screen pixels a world unit, the screen's centre (512, 384) at its origin; GUI controls stand at z 5..50 in front of it.
	public const float GUI_ORTHO_SIZE = 38.4f;

	/// <summary>
	/// Both are set by Build, so they hold the latest built scene's cameras.
	/// </summary>
	public static Camera MainCamera, GuiCamera;
	public static Menu SidebarMenu;
	// Roots made during Build start inactive (so that every field is set before Awake, as in a scene file) and are activated in order at its end.
	static List<GameObject> roots = new List<GameObject>();

	static partial void BuildTools();
	static partial void BuildStore();
	static partial void BuildSession();

	/// <summary>
	/// The runtime calls Register when this module loads, so the "gameplan" scene is registered
	/// before any scene is built.
	/// </summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Register()
	{
		Host.Scenes["gameplan"] = Build;
		Host.Describers.Add(Describe);
		Host.Commands["pref"] = ShowPref;
	}

	public static void Build()
	{
		// A second Build would otherwise activate the previous build's roots again.
		roots.Clear();
		GameObject main = Make("Main Camera", null, new Vector3(0, 0, -10), 0);
		main.tag = "MainCamera";
		MainCamera = main.AddComponent<Camera>();
		MainCamera.orthographicSize = GUI_ORTHO_SIZE;
		// GUI, no-render and deleted objects are left to the GUI camera or not drawn at all. The
		// main camera sees only the world.
		MainCamera.cullingMask = ~(1 << Config.GUI_LAYER | 1 << Config.NO_RENDER_LAYER | 1 << Config.DELETED_LAYER);
		GameObject gui = Make("GUI Camera", null, Vector3.zero, Config.GUI_LAYER);
		GuiCamera = gui.AddComponent<Camera>();
		GuiCamera.orthographicSize = GUI_ORTHO_SIZE;
		// The main camera keeps the default depth of 0, so the GUI camera draws after it and the
		// GUI lies over the world.
		GuiCamera.depth = 1;
		gui.AddComponent<GUICamera>();

		GameObject managers = Make("Managers", null, Vector3.zero, 0);
		managers.AddComponent<DragObserver>();
		managers.AddComponent<OrientationManager>();
		managers.AddComponent<Animate>();
		GameObject audio = Make("Audio", null, Vector3.zero, 0);
		audio.AddComponent<AudioManager>();
		Make("Source 0", audio.transform, Vector3.zero).AddComponent<AudioSource>();
		Make("Source 1", audio.transform, Vector3.zero).AddComponent<AudioSource>();
		Make("Canvas", null, new Vector3(0, 0, 1), 0).AddComponent<CanvasCollider>();

		GizmoBubble bubble = MakeBubble<GizmoBubble>("Main Bubble", null);
		bubble.gameObject.tag = "MainBubble";
		bubble.gameObject.layer = Config.GUI_LAYER;
		bubble.transform.localPosition = new Vector3(0, 0, 40);
		bubble.gizmo = Quad("Gizmo", bubble.transform, Vector3.zero, 1, 1);
		bubble.gizmoOrientation = Orientation.Vertical;
		bubble.gizmoDirection = GizmoBubble.Direction.Up;

		// The screen's left edge is at x -51.2 (512 pixels at 10 a unit). Adding 4, half the
		// sidebar width of 8, puts the sidebar flush with that edge.
		GameObject menu = Make("Menu", null, new Vector3(-51.2f + 4, 0, 20), Config.GUI_LAYER);
		SidebarMenu = menu.AddComponent<Menu>();
		SidebarMenu.sidebarWidth = 8;
		// SidebarSubmenu appends to both arrays, so they must be set before it runs. Index i of
		// buttons opens index i of submenus.
		SidebarMenu.buttons = new ObserverCollider[0];
		SidebarMenu.submenus = new Submenu[0];
		// the sidebar's background takes the touches that miss its buttons
		Control("Sidebar", menu.transform, new Vector3(0, 0, 2), 8, GUI_ORTHO_SIZE * 2);

		BuildSettings(SidebarSubmenu("Settings", 30));
		BuildList();
		BuildPopup();
		Control("Delete Button", Make("Delete", null, new Vector3(0, 0, 8), Config.GUI_LAYER).transform, Vector3.zero, 6, 6).gameObject.AddComponent<DeleteButton>();
		Make("Popup Test", null, Vector3.zero, 0).AddComponent<PopupTest>();

		// Partial methods without an implementation are removed by the compiler, so a scene
		// without these parts still builds.
		BuildTools();
		BuildStore();
		BuildSession();
		// Roots are activated in creation order, so the cameras and managers wake before the
		// controls that use them.
		foreach (GameObject root in roots) {
			root.SetActive(true);
		}
	}

	// A sidebar button at height y (a delay button) and the submenu it opens, closed; the submenu's content goes under it.
	public static Submenu SidebarSubmenu(string name, float y)
	{
		ObserverCollider button = Control(name + " Button", SidebarMenu.transform, new Vector3(0, y, 0), 6, 6, 2);
		button.gameObject.AddComponent<DelayButton>().PostDelay += () => Debug.Log(name + " button: action");
		// The root is on the no-render layer, which the main camera culls. Everything Make puts
		// under it takes that layer when it is made.
		GameObject root = Make(name, null, new Vector3(-28, y - 14, 30), Config.NO_RENDER_LAYER);
		Submenu submenu = root.AddComponent<Submenu>();
		submenu.margin = new Vector3(1, 1, 0);
		SidebarMenu.buttons = Append(SidebarMenu.buttons, button);
		SidebarMenu.submenus = Append(SidebarMenu.submenus, submenu);
		return submenu;
	}

	// The settings: grid on/off, grid colour, players, edit delay, and advanced settings that unfold a "show in lobby" box.
	static void BuildSettings(Submenu settings)
	{
		Transform t = settings.transform;
		ComboBox grid = Control("Grid", t, new Vector3(0, 14, 0), 6, 3, 2).gameObject.AddComponent<ComboBox>();
		grid.prefName = PrefNamesInt.gridOverlay;
		grid.stateCount = 2;
		grid.StateChanged += state => Debug.Log("Grid: state " + state);

		DropDown colour = MakeDropDown("Grid Colour", settings, new Vector3(0, 7, 0));
		// This sits at the same spot as the drop-down box it fills.
		ColorDropDown colours = Make("Grid Colours", t, new Vector3(0, 7, 0)).AddComponent<ColorDropDown>();
		colours.prefName = PrefNamesInt.gridColor;
		colours.dropDown = colour;
		for (int i = 0; i < 3; i++) {
			Option("Colour " + i, colours.transform, "");
		}
		colours.StateChanged += c => Debug.Log("Grid Colour: " + c);

		DropDown players = MakeDropDown("Players", settings, new Vector3(0, 0, 0));
		NumberDropDown numbers = Make("Player Numbers", t, Vector3.zero).AddComponent<NumberDropDown>();
		numbers.prefName = PrefNamesInt.playermax;
		numbers.dropDown = players;
		numbers.options = new int[] { 2, 4, 6, 8 };
		numbers.model = Option("Model", numbers.transform, "");

		// The bar is at z 0.5, behind the knob at z 0, so the knob is nearer the GUI camera.
		ObserverCollider bar = Control("Edit Delay Bar", t, new Vector3(0, -7, 0.5f), 20, 2);
		Slider knob = Control("Edit Delay", t, new Vector3(0, -7, 0), 2, 3).gameObject.AddComponent<Slider>();
		knob.prefName = PrefNamesFloat.editDelay;
		knob.barCollider = bar;
		// 9 is half the bar's width (10) less half the knob's (1).
		knob.moveOffset = 9;

		ObserverCollider advanced = Control("Advanced", t, new Vector3(0, -14, 0), 10, 3, 2);
		Transform container = Make("Advanced Content", advanced.transform, new Vector3(0, -4.5f, 0)).transform;
		ComboBox lobby = Control("Show In Lobby", container, Vector3.zero, 6, 3, 2).gameObject.AddComponent<ComboBox>();
		lobby.prefName = PrefNamesInt.showInLobby;
		lobby.stateCount = 2;
		lobby.defaultValue = 1;
		lobby.StateChanged += state => Debug.Log("Show In Lobby: state " + state);
		advanced.gameObject.AddComponent<AdvancedSettings>().submenu = settings;
	}

	// A drop-down box that opens downwards in a submenu, with its own bubble; its options are added by the script beside it.
	static DropDown MakeDropDown(string name, Submenu submenu, Vector3 position)
	{
		ObserverCollider box = Control(name, submenu.transform, position, 8, 3);
		DropDown dropDown = box.gameObject.AddComponent<DropDown>();
		dropDown.bubble = MakeBubble<Bubble>(name + " Bubble", box.transform);
		dropDown.submenu = submenu;
		dropDown.extraOpenColliders = new ObserverCollider[0];
		dropDown.direction = DropDown.Direction.Substractive;
		dropDown.space = 0.5f;
		dropDown.SelectionChanged += selected => Debug.Log(name + ": selected " + selected);
		return dropDown;
	}

	static SpriteText Option(string name, Transform parent, string text)
	{
		SpriteText option = Control(name, parent, Vector3.zero, 8, 3).gameObject.AddComponent<SpriteText>();
		option.Text = text;
		return option;
	}

	// A list at the right edge, as high as the screen lets it (ScalingList), of twelve elements that scroll with a drag.
	static void BuildList()
	{
		GameObject list = Make("List", null, new Vector3(40, 0, 20), Config.GUI_LAYER);
		ScalingList scaling = list.AddComponent<ScalingList>();
		scaling.additionPosition = ScalingList.AdditionPosition.Above;
		// GetComponent only finds a SlideList and adds none here, so the SlideList must come with
		// ScalingList.
		SlideList slide = list.GetComponent<SlideList>();
		slide.orientation = SlideList.Orientation.Vertical;
		slide.direction = SlideList.Direction.Substractive;
		// Twelve items 6 high make 72 units, more than this 60-unit-high touch area.
		slide.colliderSize = new Vector3(16, 60, 1);
		Transform slider = Make("Slider", list.transform, Vector3.zero).transform;
		for (int i = 0; i < 12; i++) {
			ObserverCollider element = Control("Item " + (i + 1), slider, Vector3.zero, 14, 6);
			ListElement listElement = element.gameObject.AddComponent<ListElement>();
			listElement.nameMesh = element.gameObject.AddComponent<SpriteText>();
			listElement.Name = "Item " + (i + 1);
		}
	}

	// The popup: a background over the whole screen that takes every touch, its text and three buttons.
	static void BuildPopup()
	{
		GameObject root = Make("Popup", null, new Vector3(0, 0, 5), Config.GUI_LAYER);
		Popup popup = root.AddComponent<Popup>();
		popup.content = Make("Content", root.transform, Vector3.zero);
		// 76.8 units high and 102.4 wide, which is 1024 by 768 pixels: the whole screen.
		Control("Background", popup.content.transform, new Vector3(0, 0, 2), GUI_ORTHO_SIZE * 2 * 4 / 3, GUI_ORTHO_SIZE * 2);
		popup.text = Make("Text", popup.content.transform, new Vector3(0, 5, 0)).AddComponent<SpriteText>();
		popup.buttons = new ObserverCollider[3];
		for (int i = 0; i < 3; i++) {
			// All three buttons start at the same spot.
			popup.buttons[i] = Control("Popup Button " + i, popup.content.transform, new Vector3(0, -8, 0), 10, 4);
			popup.buttons[i].gameObject.AddComponent<SpriteText>();
		}
	}

	// A GameObject in the scene: under its parent (on the parent's layer), or a root that starts inactive.
	public static GameObject Make(string name, Transform parent, Vector3 localPosition, int layer = -1)
	{
		GameObject go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			roots.Add(go);
		} else {
			go.transform.parent = parent;
		}
		// The layer is the explicit one if given, else the parent's when the object is made, else
		// 0. A later change to the parent's layer does not reach its children.
		go.layer = layer >= 0 ? layer : parent == null ? 0 : parent.gameObject.layer;
		go.transform.localPosition = localPosition;
		return go;
	}

	// A plain quad of the given size.
	public static GameObject Quad(string name, Transform parent, Vector3 localPosition, float width, float height)
	{
		GameObject go = Make(name, parent, localPosition);
		// PrepareMesh takes pixels: 10 a world unit, so a 1 by 1 quad is a 10 by 10 mesh.
		go.AddComponent<MeshFilter>().sharedMesh = Util.PrepareMesh(width * 10, height * 10);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// A control: a sprite quad (with the given frame counts, one per event) and a touch area of its size.
	public static ObserverCollider Control(string name, Transform parent, Vector3 localPosition, float width, float height, params int[] frames)
	{
		GameObject go = Make(name, parent, localPosition);
		Animation2D sprite = go.AddComponent<Animation2D>();
		sprite.size = new Vector2(width, height);
		// A control given no frame counts gets one event of one frame.
		sprite.frames = frames.Length > 0 ? frames : new int[] { 1 };
		// This only finds the MeshFilter, so it must come with Animation2D.
		go.GetComponent<MeshFilter>().sharedMesh = Util.PrepareMesh(width * 10, height * 10);
		ObserverCollider collider = go.AddComponent<ObserverCollider>();
		collider.ColliderSize = new Vector3(width, height, 1);
		return collider;
	}

	// A bubble frame of nine unit tiles.
	public static T MakeBubble<T>(string name, Transform parent) where T : Bubble
	{
		GameObject go = Make(name, parent, Vector3.zero);
		T bubble = go.AddComponent<T>();
		bubble.frame = new Transform[9];
		for (int i = 0; i < 9; i++) {
			bubble.frame[i] = Quad("Tile " + i, go.transform, Vector3.zero, 1, 1).transform;
		}
		return bubble;
	}

	/// <summary>
	/// Returns a new array one longer and leaves the given one unchanged.
	/// </summary>
	static T[] Append<T>(T[] array, T item)
	{
		T[] longer = new T[array.Length + 1];
		array.CopyTo(longer, 0);
		longer[array.Length] = item;
		return longer;
	}

	/// <summary>
	/// Gives the first matching description, in this order, or null when there is nothing to add.
	/// </summary>
	static string Describe(Component c)
	{
		Animation2D sprite = c as Animation2D;
		MeshFilter filter = sprite == null ? null : sprite.GetComponent<MeshFilter>();
		if (filter != null && filter.sharedMesh != null && filter.sharedMesh.colors.Length > 0) {
			Color colour = filter.sharedMesh.colors[0];
			// White is the usual colour, so it is left out.
			return "frame=" + sprite.CurrentEvent + ":" + sprite.CurrentFrame + (colour == Color.white ? "" : " colour=" + colour);
		}
		AudioSource source = c as AudioSource;
		if (source != null && source.isPlaying) {
			return "sound=" + source.clip.name;
		}
		Submenu submenu = c as Submenu;
		if (submenu != null) {
			return submenu.Enabled ? "open" : "closed";
		}
		Renderer renderer = c as Renderer;
		if (renderer != null && !renderer.enabled) {
			return "(hidden)";
		}
		if (c is Transform && c.gameObject.layer == Config.NO_RENDER_LAYER) {
			return "(not rendered)";
		}
		return null;
	}

	// pref NAME: prints a saved setting.
	static void ShowPref(List<string> words)
	{
		if (words.Count < 2) {
			Console.WriteLine("usage: pref NAME");
			return;
		}
		string name = words[1];
		if (!PlayerPrefs.HasKey(name)) {
			Console.WriteLine("pref " + name + ": not set");
			return;
		}
		// A PlayerPrefs key holds one type, and asking for another type gives the default. A
		// number therefore gives null here, and an int gives NaN below, leaving GetInt as the last
		// case.
		string text = PlayerPrefs.GetString(name, null);
		float number = PlayerPrefs.GetFloat(name, float.NaN);
		Console.WriteLine("pref " + name + " = " + (text != null ? "\"" + text + "\"" : !float.IsNaN(number) ? number.ToString("0.###") : PlayerPrefs.GetInt(name).ToString()));
	}
}
