// The drawing app's part of the gameplan scene, as its Unity scene file would hold it: the game controller with the tools prefab,
// the map, the lines, the grid, the tools submenu (tool buttons, icon list, undo/redo, clear, palette), the compass, the delete area,
// the version label, the Lite objects and the beta date check.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static partial class GameplanScene
{
	/// <summary>
	/// Colours in order red, blue, green, yellow. BuildTools sizes the palette's tile array from
	/// this length and makes one tile per colour, so adding a colour adds a tile with no other
	/// change.
	/// </summary>
	public static readonly Color[] PaletteColors = { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) };
	/// <summary>
	/// Animation frame ids for the icon list. Each id gets one icon control, the list is 6 wide per
	/// id (4 ids give 24), and the icons button starts on the first id's frame.
	/// </summary>
	public static readonly int[] IconIds = { 0, 1, 2, 38 };

	/// <summary>
	/// The objects named "Gameplan" and "Network" made here are looked up by those names in the
	/// session part, which sets the controller's messageList and the network's server address, so
	/// renaming either breaks that lookup.
	/// </summary>
	static partial void BuildTools()
	{
		Host.Describers.Add(DescribeTools);

		// the scene's managers; the main camera pans and zooms
		GameObject app = Make("Gameplan", null, Vector3.zero, 0);
		GameController controller = app.AddComponent<GameController>();
		// BuildToolsPrefab returns an inactive object, so the tool components on it and its models
		// do not wake while they only serve as the controller's toolsPrefab.
		controller.toolsPrefab = BuildToolsPrefab();
		app.AddComponent<ToolButtonManager>();
		app.AddComponent<LicenseCheck>();
		app.AddComponent<DateVerification>();
		HistoryPanel history = app.AddComponent<HistoryPanel>();
		ToolSubmenu tools = app.AddComponent<ToolSubmenu>();
		MainCamera.gameObject.AddComponent<CameraControl>();
		// the network side, offline until a session connects
		NetworkController network = Make("Network", null, Vector3.zero, 0).AddComponent<NetworkController>();
		network.applicationType = Photon.BaseMessages.ApplicationType.Gameplan;
		network.connectOnStart = false;

		Make("Map", null, new Vector3(0, 0, 5), 0).AddComponent<Map>();
		Make("Lines", null, new Vector3(0, 0, 4), 0).AddComponent<RenderLine>();
		BuildGrid();

		// the icon list opens beside the icons button; it is in the scene (active) before the button looks for it
		GameObject lists = Make("Icon Lists", null, new Vector3(0, 0, 15), Config.GUI_LAYER);
		// Horizontal, so List gives it the Additive direction; with the 4 ids its collider is 24
		// by 6.
		Transform icons = List("Icons", lists.transform, SlideList.Orientation.Horizontal, new Vector3(IconIds.Length * 6, 6, 1)).transform;
		foreach (int id in IconIds) {
			// The icons go under the "Slider" child that List makes, so this Find depends on that
			// name; SetFrame(id, 0) shows frame id on each icon.
			Control("Icon " + id, icons.Find("Slider"), Vector3.zero, 5, 5).animation2D.SetFrame(id, 0);
		}
		// The icon list is the only list the tool submenu gets.
		tools.lists = new Transform[] { icons };

		// the tools submenu: while it is open the user edits
		Submenu submenu = SidebarSubmenu("Tools", 18);
		// The tool submenu and the history panel hold the same submenu object.
		tools.submenu = submenu;
		history.toolsSubmenu = submenu;
		Transform t = submenu.transform;
		SlideList toolList = List("Tool List", t, SlideList.Orientation.Vertical, new Vector3(6, 36, 1));
		Transform slider = toolList.transform.Find("Slider");
		ToolButton<FreeHandButton>("Free Hand", slider);
		ToolButton<WaypointToolButton>("Waypoint", slider);
		ToolButton<TextToolButton>("Text", slider);
		// Both figure buttons use FigureToolButton and differ only by the shape set on them.
		ToolButton<FigureToolButton>("Circle", slider).figure = FigureTool.Shape.Circle;
		ToolButton<FigureToolButton>("Square", slider).figure = FigureTool.Shape.Square;
		IconToolMenuButton iconButton = ToolButton<IconToolMenuButton>("Icons", slider);
		iconButton.name = "Icons";
		// The icons button shows the first icon id's frame, the same frame as the first icon in
		// the icon list.
		iconButton.GetComponent<Animation2D>().SetFrame(IconIds[0], 0);
		t.gameObject.AddComponent<PrepareToolList>().slideList = toolList;

		Control("Undo", t, new Vector3(8, 12, 0), 5, 5).gameObject.AddComponent<HistoryButton>().direction = HistoryDirection.Undo;
		Control("Redo", t, new Vector3(14, 12, 0), 5, 5).gameObject.AddComponent<HistoryButton>().direction = HistoryDirection.Redo;
		ClearLayerButton clear = Control("Clear Layer", t, new Vector3(11, 5, 0), 10, 4, 2).gameObject.AddComponent<ClearLayerButton>();
		clear.regularColor = Color.white;
		clear.tapColor = Color.gray;
		GameObject palette = Make("Palette", t, new Vector3(8, -4, 0));
		ColorPallete colors = palette.AddComponent<ColorPallete>();
		colors.colors = PaletteColors;
		colors.tiles = new ObserverCollider[PaletteColors.Length];
		for (int i = 0; i < PaletteColors.Length; i++) {
			// Two tiles a row: column x is (i % 2) * 6 and row y is -(i / 2) * 6, so i = 3 sits at
			// (6, -6); a fifth colour would start a third row at (0, -12).
			colors.tiles[i] = Control("Colour " + i, palette.transform, new Vector3((i % 2) * 6, -(i / 2) * 6, 0), 5, 5, 2);
		}

		// the compass: a button a side, and the needle
		GameObject compassRoot = Make("Compass", null, new Vector3(44, 30, 10), Config.GUI_LAYER);
		Compass compass = compassRoot.AddComponent<Compass>();
		compass.needle = Quad("Needle", compassRoot.transform, Vector3.zero, 1, 4).transform;
		string[] sides = { "N", "E", "S", "W" };
		Vector3[] places = { new Vector3(0, 5, 0), new Vector3(5, 0, 0), new Vector3(0, -5, 0), new Vector3(-5, 0, 0) };
		for (int i = 0; i < 4; i++) {
			// The button for sides[i] gets MapOrientation value i, so sides and places must keep
			// the order of that enum's values.
			Control("Compass " + sides[i], compassRoot.transform, places[i], 4, 4).gameObject.AddComponent<CompassButton>().orientation = (Compass.MapOrientation)i;
		}

		GameObject bin = Make("Delete Area", null, new Vector3(0, -30, 10), Config.GUI_LAYER);
		Animation2D binSprite = bin.AddComponent<Animation2D>();
		// The sprite size and the DeleteArea size below are both 10 by 8; change them together.
		binSprite.size = new Vector2(10, 8);
		binSprite.frames = new int[] { 2 };
		bin.AddComponent<DeleteArea>().size = new Vector2(10, 8);

		GameObject version = Make("Version", null, new Vector3(0, 0, 10), Config.GUI_LAYER);
		// Version writes into the SpriteText on its own object.
		version.AddComponent<Version>().text = version.AddComponent<SpriteText>();

		// what only the Lite version shows (the unlock button), and what only the full version shows
		GameObject lite = Make("Lite Only", null, new Vector3(44, 14, 10), Config.GUI_LAYER);
		// The Lite-only group uses LiteObjectStateChanger with liteState true; the full-only group
		// below uses LiteSingleObjectStateChanger with liteState false.
		lite.AddComponent<LiteObjectStateChanger>().liteState = true;
		Control("Unlock", lite.transform, Vector3.zero, 8, 4, 2).gameObject.AddComponent<LiteButton>();
		GameObject full = Make("Full Only", null, new Vector3(44, 8, 10), Config.GUI_LAYER);
		full.AddComponent<LiteSingleObjectStateChanger>().liteState = false;
		full.AddComponent<SpriteText>().Text = "GamePlan";
	}

	/// <summary>
	/// Every tool button is a 5 by 5 control at the slider's origin; T picks the button's
	/// behaviour.
	/// </summary>
	static T ToolButton<T>(string name, Transform slider) where T : ToolButton
	{
		return Control(name, slider, Vector3.zero, 5, 5).gameObject.AddComponent<T>();
	}

	// A sliding list with its "Slider" for the elements.
	static SlideList List(string name, Transform parent, SlideList.Orientation orientation, Vector3 size)
	{
		GameObject go = Make(name, parent, Vector3.zero);
		Make("Slider", go.transform, Vector3.zero);
		SlideList list = go.AddComponent<SlideList>();
		list.orientation = orientation;
		// Vertical lists slide Substractive and horizontal ones Additive; no caller picks the
		// direction itself.
		list.direction = orientation == SlideList.Orientation.Vertical ? SlideList.Direction.Substractive : SlideList.Direction.Additive;
		list.colliderSize = size;
		return list;
	}

	// The tools of one player, as a prefab (never active itself): the models the tools copy sit on the layer nothing renders.
	static GameObject BuildToolsPrefab()
	{
		GameObject prefab = new GameObject("Tools Prefab");
		prefab.SetActive(false);
		prefab.AddComponent<ToolManager>();
		prefab.AddComponent<History>();
		prefab.AddComponent<MessageValidator>();

		ObserverCollider anchor = Control("Anchor", prefab.transform, Vector3.zero, 2, 2);
		// The anchor model is on the layer nothing renders, and the line tool and the figure tool
		// share it.
		anchor.gameObject.layer = Config.NO_RENDER_LAYER;
		prefab.AddComponent<LineToolGL>().anchorModel = anchor.gameObject;
		prefab.AddComponent<FigureTool>().anchorModel = anchor.gameObject;

		WaypointTool waypoint = prefab.AddComponent<WaypointTool>();
		GameObject point = Make("Waypoint", prefab.transform, Vector3.zero, Config.NO_RENDER_LAYER);
		point.AddComponent<ObserverCollider>();
		Control("Icon", point.transform, Vector3.zero, 3, 3);
		Make("Number", point.transform, Vector3.zero).AddComponent<SpriteText>();
		waypoint.waypointModel = point;
		waypoint.finishButton = Control("Finish", prefab.transform, Vector3.zero, 6, 3, 2);
		// Unlike the other models in the prefab, the finish button goes on the GUI layer.
		waypoint.finishButton.gameObject.layer = Config.GUI_LAYER;
		waypoint.finishButton.gameObject.AddComponent<DelayButton>();

		IconTool icon = prefab.AddComponent<IconTool>();
		icon.iconModel = Control("Icon Model", prefab.transform, Vector3.zero, 4, 4).animation2D;
		icon.iconModel.gameObject.layer = Config.NO_RENDER_LAYER;

		TextTool text = prefab.AddComponent<TextTool>();
		text.textObj = Quad("Text Model", prefab.transform, Vector3.zero, 1, 1).AddComponent<SpriteText>();
		text.textObj.gameObject.layer = Config.NO_RENDER_LAYER;
		text.bubble = MakeBubble<GizmoBubble>("Text Bubble", prefab.transform);
		text.bubble.gizmo = Quad("Gizmo", text.bubble.transform, Vector3.zero, 1, 1);
		// The bubble, with the gizmo just made under it, is moved to the no-render layer after the
		// gizmo exists.
		Util.MoveToLayer(text.bubble.transform, Config.NO_RENDER_LAYER);

		prefab.AddComponent<EditInitalizer>();
		return prefab;
	}

	// The grid over the map, its labels at the screen's edges, coloured by the settings' grid colour.
	static void BuildGrid()
	{
		GameObject root = Make("Grid Overlay", null, new Vector3(0, 0, 4), 0);
		GridOverlay grid = root.AddComponent<GridOverlay>();
		grid.pixelElement = Quad("Pixel", root.transform, Vector3.zero, 0.1f, 0.1f).GetComponent<MeshFilter>();
		grid.pixelElement.gameObject.layer = Config.NO_RENDER_LAYER;
		grid.textElement = Make("Label", root.transform, Vector3.zero).AddComponent<SpriteText>();
		// When several submenus hold "Grid Colours" the last one found wins; with none, dropDown
		// stays unset. Only submenus already in SidebarMenu.submenus at this point are searched.
		foreach (Submenu submenu in SidebarMenu.submenus) {
			Transform colours = submenu.transform.Find("Grid Colours");
			if (colours != null) {
				grid.dropDown = colours.GetComponent<ColorDropDown>();
			}
		}
	}

	static string DescribeTools(Component c)
	{
		RenderLine lines = c as RenderLine;
		if (lines != null) {
			// The line mesh holds every line's points back to back; lineLengths gives each line's
			// point count, and v walks the vertices in that order.
			StringBuilder s = new StringBuilder("lines=" + lines.lineLengths.Count);
			Mesh mesh = lines.GetComponent<MeshFilter>().mesh;
			int v = 0;
			foreach (int length in lines.lineLengths) {
				// A line's colour is read from its first vertex: with lengths {3, 2}, line one
				// uses colors[0] and vertices 0 to 2, line two uses colors[3] and vertices 3 to 4.
				s.Append("\n    line colour=" + mesh.colors[v] + " points=");
				for (int i = 0; i < length; i++, v++) {
					// The cast to Vector2 drops each vertex's z.
					s.Append((Vector2)mesh.vertices[v]);
				}
			}
			return s.ToString();
		}
		Map map = c as Map;
		if (map != null) {
			return map.Info == null ? "no map" : "map=" + map.Info.mapid + " size=" + map.Size;
		}
		Compass compass = c as Compass;
		if (compass != null) {
			return "orientation=" + compass.MapOrient;
		}
		CameraControl view = c as CameraControl;
		if (view != null) {
			// The view size is shown with at most one decimal and the z rotation in whole degrees.
			return "view size=" + view.camera.orthographicSize.ToString("0.#") + " turned=" + view.transform.eulerAngles.z.ToString("0");
		}
		ToolSubmenu tools = c as ToolSubmenu;
		if (tools != null) {
			return tools.IsEditing ? "editing" : "not editing";
		}
		LicenseCheck license = c as LicenseCheck;
		if (license != null) {
			return license.IsLite ? "lite" : "full";
		}
		if (c is HistoryButton || c is EditObject) {
			string scale = "scale=" + c.transform.localScale.x.ToString("0.##");
			// Both types report the x scale with up to two decimals; only an EditObject can add "
			// (deleted)".
			return c is EditObject && ((EditObject)c).IsDeleted ? scale + " (deleted)" : scale;
		}
		// Null for any component type not handled above.
		return null;
	}
}
