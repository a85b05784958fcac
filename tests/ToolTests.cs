/*
 * Tests of the local drawing tools, driven by touches at screen coordinates through the Touches
 * helpers. Scene rebuilds the gameplan scene with its static state reset, waits for the map, and
 * by default opens the tools submenu so that touches edit. Some tests reuse others as setup:
 * TwoIcons, and the compass test running the icon test first. The date-check test swaps the time
 * servers and restores them in a finally block so later tests are unaffected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using static Touches;

// The drawing tools in the example's gameplan scene, through touches on the screen as GameController joins them.
// The tests begin behind the beta date check: it is taken out of the test's scene (the last test runs it as the app does).
public class ToolTests
{
	static ToolManager Tools { get { return GameController.Instance.LocalTools; } }

	// The scene with the map loaded; with open, the tools submenu is open (edit mode).
	internal static void Scene(bool open = true, bool dateCheck = false)
	{
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		// Store.Reset clears any product granted by an earlier test, so every scene starts as
		// Lite.
		Store.Reset();
		PhotonMessageClasses.instance = null;
		GamePlanMessagesClasses.instance = null;
		GameplanScene.Build();
		if (!dateCheck) {
			UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType(typeof(DateVerification)));
		}
		// Each round sleeps 5 ms and runs one frame. The loop stops once the map info appears or
		// after 400 rounds, and it does not fail by itself.
		for (int i = 0; i < 400 && Map.Instance.Info == null; i++) {
			Thread.Sleep(5);
			Frames(1);
		}
		if (open) {
			Tap(Find<ObserverCollider>(c => c.name == "Tools Button"));
			Frames(30);
		}
	}

	static ToolButton Button<T>() where T : ToolButton
	{
		return Find<T>(b => true);
	}

	/// <summary>
	/// Reads the first vertex colour of the shared mesh, the colour used to tint buttons and icons.
	/// </summary>
	static Color Tint(Component c)
	{
		return c.GetComponent<MeshFilter>().sharedMesh.colors[0];
	}

	[Fact]
	public void SelectingAToolTintsItsButtonAndResetsTheOther()
	{
		Scene();
		Assert.True(ToolSubmenu.Instance.IsEditing);
		Tap(Button<FreeHandButton>());
		Assert.True(Tools.Draw.Enabled);
		// The selected tool's button takes palette colour 0, and the button it replaces goes back
		// to white.
		Assert.Equal(GameplanScene.PaletteColors[0], Tint(Button<FreeHandButton>()));
		Tap(Button<WaypointToolButton>());
		Assert.False(Tools.Draw.Enabled);
		Assert.True(Tools.Waypoint.Enabled);
		Assert.Equal(Color.white, Tint(Button<FreeHandButton>()));
		Assert.Equal(GameplanScene.PaletteColors[0], Tint(Button<WaypointToolButton>()));
		// Tapping the selected tool again leaves no tool enabled.
		Tap(Button<WaypointToolButton>());
		Assert.False(Tools.IsToolEnabled);
	}

	[Fact]
	public void FreeHandLinesKeepTheirLastPoint()
	{
		Scene();
		Tap(Button<FreeHandButton>());
		Down(600, 300);
		Move(650, 320);
		Up(700, 350);
		Drag(600, 200, 700, 200);
		Frames(1);
		Assert.Equal(2, Tools.Draw.Lines.Count);
		Vector2[] points = Tools.Draw.Lines[0].Points;
		// Screen and world differ by 10 pixels per unit. The Up at (700,350) maps to (18.8,-3.4),
		// and the line keeps that last point even though the finger did not move after it.
		Assert.Equal(new Vector2(18.8f, -3.4f), points[points.Length - 1]);
		Assert.Equal(2, RenderLine.Instance.lineLengths.Count);
		// each line's points are joined in turn, the two lines not to each other
		int first = RenderLine.Instance.lineLengths[0], all = first + RenderLine.Instance.lineLengths[1];
		int[] segments = RenderLine.Instance.GetComponent<MeshFilter>().mesh.GetIndices(0);
		// A line of n points has n-1 segments of 2 indices each, so two lines need 2*(all-2)
		// indices. No segment ends at index first, which shows the second line is not joined to
		// the first.
		Assert.Equal(2 * (all - 2), segments.Length);
		for (int i = 0; i < segments.Length; i += 2) {
			Assert.Equal(segments[i] + 1, segments[i + 1]);
			Assert.NotEqual(first, segments[i + 1]);
		}
	}

	[Fact]
	public void PointsAddedTogetherAreDrawnAndKeptByTheNextPoint()
	{
		VectorLine line = new VectorLine();
		line.AddPoint(new Vector2(1, 1));
		line.AddPoints(new List<Vector2> { new Vector2(2, 2), new Vector2(3, 3) });
		line.AddPoint(new Vector2(4, 4));
		// Points added as a batch count toward the draw limit, so after four points it is 4.
		Assert.Equal(4, line.DrawLimit);
		Assert.Equal(new Vector2[] { new Vector2(1, 1), new Vector2(2, 2), new Vector2(3, 3), new Vector2(4, 4) }, line.Points);
	}

	[Fact]
	public void AToolChosenBeforeEditModeTakesEachTouchOnce()
	{
		Scene(false);
		// The tool is enabled before edit mode opens. Each drag then makes one line only, and
		// after the submenu closes a drag adds none.
		Tools.Draw.Enabled = true;
		ObserverCollider button = Find<ObserverCollider>(c => c.name == "Tools Button");
		Tap(button);
		Frames(30);
		Drag(600, 200, 700, 200);
		Assert.Single(Tools.Draw.Lines);
		Tap(button);
		Frames(30);
		Drag(600, 300, 700, 300);
		Assert.Single(Tools.Draw.Lines);
	}

	[Fact]
	public void WaypointPathFinishesAndUndoMovesTheFinishButtonBack()
	{
		Scene();
		Tap(Button<WaypointToolButton>());
		Tap(650, 650);
		Tap(750, 650);
		Tap(780, 550);
		WaypointLine line = Tools.Waypoint.Lines[0];
		Assert.Equal(3, line.DrawLimit);
		ObserverCollider finish = Tools.Waypoint.finishButton;
		Assert.True(finish.gameObject.activeInHierarchy);
		// The finish button sits on the last waypoint. Each undo moves it back one waypoint, and
		// it stays shown at the first.
		Assert.Equal(Tools.Waypoint.Elements[2].transform, finish.transform.parent);

		History history = Tools.GetComponent<History>();
		history.Undo();
		Assert.Equal(Tools.Waypoint.Elements[1].transform, finish.transform.parent);
		history.Undo();
		Assert.Equal(Tools.Waypoint.Elements[0].transform, finish.transform.parent);
		Assert.True(finish.gameObject.activeInHierarchy);
		history.Redo();
		history.Redo();

		// Finishing hides the button and turns the tool off. Turning it back on and tapping starts
		// a second line.
		Tap(finish);
		Assert.False(finish.gameObject.activeInHierarchy);
		Assert.True(line.IsFinished);
		Assert.False(Tools.IsToolEnabled);
		Tap(Button<WaypointToolButton>());
		Tap(650, 150);
		Assert.Equal(2, Tools.Waypoint.Lines.Count);
	}

	[Fact]
	public void IconListOpensOnHoldAndItsIconIsPlacedTwice()
	{
		Scene();
		IconToolMenuButton menu = Find<IconToolMenuButton>(b => true);
		Vector3 p = OnScreen(menu);
		// A hold of 10 frames on the menu button opens the icon slide list instead of selecting.
		Down(p.x, p.y);
		Frames(10);
		Up(p.x, p.y);
		Transform list = ToolSubmenu.Instance.GetSlideList("Icons");
		Assert.True(list.gameObject.activeInHierarchy);
		// Picking icon 38 closes the list and shows 38 on the menu button. Both icons placed
		// afterwards use it and turn with the compass.
		Tap(Find<IconToolButton>(b => b != menu && b.GetComponent<Animation2D>().CurrentEvent == 38));
		Assert.False(list.gameObject.activeInHierarchy);
		Assert.Equal(38, menu.GetComponent<Animation2D>().CurrentEvent);
		Tap(620, 120);
		Tap(700, 120);
		Assert.Equal(2, Tools.Icon.Elements.Count);
		foreach (EditObject icon in Tools.Icon.Elements) {
			Assert.Equal(38, icon.GetComponent<Animation2D>().CurrentEvent);
			Assert.True(icon.RotateWithCompass);
		}
	}

	[Fact]
	public void TextsComeFromTheKeyboardAndAnEmptyOnePlacesNothing()
	{
		Scene();
		Tap(Button<TextToolButton>());
		foreach (string typed in new string[] { "Hello", "", "Go" }) {
			Tap(620, 220);
			// While the keyboard is open, dragging is off. Of the three entries, the empty one
			// places nothing, so two texts remain.
			Assert.False(DragObserver.Instance.enabled);
			TouchScreenKeyboard.Type(typed);
			Frames(3);
			Assert.True(DragObserver.Instance.enabled);
		}
		Assert.Equal(2, Tools.Text.Elements.Count);
		Assert.Equal("Go", Tools.Text.Elements[1].GetComponentInChildren<SpriteText>().Text);
	}

	[Fact]
	public void FiguresTakeTheDraggedSizeAndATapTakesTheLastOne()
	{
		Scene();
		ToolButton square = Find<FigureToolButton>(b => b.figure == FigureTool.Shape.Square);
		Tap(square);
		Tap(620, 120);
		// A bare tap gives the default 5 by 5. A drag sets the size, and later taps reuse the last
		// dragged size.
		Assert.Equal(new Vector2(5, 5), Tools.Figure.Lines[0].Size);
		Tap(Find<FigureToolButton>(b => b.figure == FigureTool.Shape.Circle));
		Down(300, 650);
		Move(320, 660);
		Up(360, 690);
		Assert.IsType<CircleLine>(Tools.Figure.Lines[1]);
		Assert.Equal(new Vector2(4, 3), Tools.Figure.Lines[1].Size);
		Tap(700, 150);
		Assert.Equal(new Vector2(4, 3), Tools.Figure.Lines[2].Size);
		Assert.Equal(3, Tools.Figure.Elements.Count);

		// a figure placed by code takes its size and is placed once, the next touch placing the next one
		Tools.Figure.PlaceFigure(new Vector3(10, 10, 0), new Vector2(2, 6));
		Assert.Equal(new Vector2(2, 6), Tools.Figure.Lines[3].Size);
		Tap(700, 300);
		Assert.Equal(5, Tools.Figure.Elements.Count);
		Assert.Equal(5, Tools.Figure.Lines.Count);
	}

	// Two icons, placed with the icon tool.
	static void TwoIcons()
	{
		Scene();
		Tap(Find<IconToolMenuButton>(b => true));
		Frames(10);
		Tap(620, 120);
		Tap(700, 120);
	}

	[Fact]
	public void HeldObjectsMoveAndThoseDroppedOnTheDeleteAreaAreDeleted()
	{
		TwoIcons();
		EditObject first = Tools.Icon.Elements[0], second = Tools.Icon.Elements[1];
		// a finger moved away before the hold delay edits nothing
		Down(700, 120);
		Move(720, 150);
		Frames(10);
		Up(720, 150);
		// The hold ended before the delay, and the off-centre tap, both leave the icon at
		// (18.8,-26.4) with no edit actions.
		Assert.Equal(new Vector2(18.8f, -26.4f), (Vector2)second.transform.position);
		Assert.Empty(Tools.Icon.Edit.Actions);
		// nor does a short tap beside its centre
		Tap(703, 123);
		Assert.Equal(new Vector2(18.8f, -26.4f), (Vector2)second.transform.position);
		Assert.Empty(Tools.Icon.Edit.Actions);

		Down(620, 120);
		Frames(10);
		Assert.True(DeleteArea.Instance.renderer.enabled);
		Vector3 bin = OnScreen(DeleteArea.Instance);
		Move(bin.x, bin.y);
		Up(bin.x, bin.y);
		Assert.True(first.IsDeleted);
		Assert.False(DeleteArea.Instance.renderer.enabled);

		Down(700, 120);
		Frames(10);
		Move(680, 140);
		Up(650, 150);
		// Dragging from (700,120) to (650,150), which is (-50,+30) pixels, moves the icon by
		// (-5,+3) units. The count of 2 edit actions is the delete plus this move.
		Assert.Equal(new Vector2(13.8f, -23.4f), (Vector2)second.transform.position);
		Assert.Equal(2, Tools.Icon.Edit.Actions.Count);
	}

	[Fact]
	public void UndoAndRedoGoAcrossToolsAndANewActionDropsTheRedo()
	{
		Scene();
		HistoryButton undo = Find<HistoryButton>(b => b.direction == HistoryDirection.Undo);
		HistoryButton redo = Find<HistoryButton>(b => b.direction == HistoryDirection.Redo);
		Tap(Button<FreeHandButton>());
		Drag(600, 200, 700, 200);
		Tap(Find<IconToolMenuButton>(b => true));
		Frames(10);
		Tap(620, 120);
		// A scale of 1 marks an available history direction, and 0.7 an unavailable one.
		Assert.Equal(1f, undo.transform.localScale.x);
		Assert.Equal(0.7f, redo.transform.localScale.x);

		Tap(undo);
		// Undo goes back across tools: first the icon, then the line.
		Assert.False(Tools.Icon.Elements[0].gameObject.activeInHierarchy);
		Assert.True(Tools.Draw.Lines[0].IsDrawn);
		Tap(undo);
		Assert.False(Tools.Draw.Lines[0].IsDrawn);
		Assert.Equal(0.7f, undo.transform.localScale.x);
		Assert.Equal(1f, redo.transform.localScale.x);
		Tap(redo);
		Assert.True(Tools.Draw.Lines[0].IsDrawn);

		// an icon placed now drops the undone one
		Tap(700, 120);
		Assert.Single(Tools.Icon.Elements);
		// The new icon drops the undone one. History holds the line and the new icon, and redo
		// becomes unavailable.
		Assert.Equal(2, Tools.GetComponent<History>().ActionCount);
		Assert.Equal(0.7f, redo.transform.localScale.x);
	}

	[Fact]
	public void ClearingTheLayerAsksFirstAndUndoesEverything()
	{
		Scene();
		Tap(Button<FreeHandButton>());
		Drag(600, 200, 700, 200);
		Drag(600, 300, 700, 300);
		ClearLayerButton clear = Find<ClearLayerButton>(b => true);
		Tap(clear);
		Assert.StartsWith("Are you sure", Popup.Instance.text.Text);
		// Buttons[1] cancels the clear and leaves the lines in place. Buttons[0] clears the layer
		// and empties its history.
		Tap(Popup.Instance.buttons[1]);
		Assert.True(Tools.Draw.Lines[1].IsDrawn);
		Tap(clear);
		Tap(Popup.Instance.buttons[0]);
		Assert.Empty(Tools.Draw.Lines);
		Assert.Equal(0, Tools.GetComponent<History>().ActionCount);
		Frames(1);
		Assert.Empty(RenderLine.Instance.lineLengths);
		Assert.Equal(0.7f, Find<HistoryButton>(b => b.direction == HistoryDirection.Undo).transform.localScale.x);
	}

	[Fact]
	public void ANewColourRecoloursTheLinesAndTheSelectedButton()
	{
		Scene();
		Tap(Button<FreeHandButton>());
		Drag(600, 200, 700, 200);
		Tap(ColorPallete.Instance.tiles[1]);
		Color blue = GameplanScene.PaletteColors[1];
		Assert.Equal(blue, Tools.Draw.Lines[0].LineColor);
		Assert.Equal(blue, Tint(Button<FreeHandButton>()));
		// The chosen palette index is saved under the "color" pref. The render mesh shows the new
		// colour after one frame.
		Assert.Equal(1, PlayerPrefs.GetInt("color"));
		Frames(1);
		Assert.Equal(blue, RenderLine.Instance.GetComponent<MeshFilter>().mesh.colors[0]);
	}

	[Fact]
	public void AHiddenLayerShowsNothingUntilShownAgain()
	{
		TwoIcons();
		Tap(Button<FreeHandButton>());
		Drag(600, 200, 700, 200);
		Tools.Hide();
		Frames(1);
		Assert.Empty(RenderLine.Instance.lineLengths);
		Assert.False(Tools.Icon.Elements[1].gameObject.activeInHierarchy);
		// A tap while the layer is hidden adds no line.
		Tap(600, 300);
		Assert.Single(Tools.Draw.Lines);
		Tools.Show();
		Frames(1);
		Assert.Single(RenderLine.Instance.lineLengths);
		Assert.True(Tools.Icon.Elements[1].gameObject.activeInHierarchy);
	}

	[Fact]
	public void AClearTextureShowsItsFillColour()
	{
		PlayerLoop.Reset();
		TextureManager texture = new GameObject("Texture").AddComponent<TextureManager>();
		texture.textureWidth = texture.textureHeight = 4;
		texture.isClear = true;
		texture.material = new Material();
		texture.Init();
		// Every pixel of a cleared 4 by 4 texture takes the fill colour (0,1,0,1).
		Assert.All(((Texture2D)texture.material.mainTexture).pixels, c => Assert.Equal(new Color(0, 1, 0, 1), c));
	}

	[Fact]
	public void GridTurnsOnAndTakesTheChosenColour()
	{
		Scene(false);
		Transform grid = GameObject.Find("Grid Overlay").transform.Find("Grid");
		Assert.False(grid.gameObject.activeInHierarchy);
		Tap(Find<ObserverCollider>(c => c.name == "Settings Button"));
		Frames(30);
		Tap(Find<ComboBox>(b => b.prefName == PrefNamesInt.gridOverlay));
		Assert.True(grid.gameObject.activeInHierarchy);
		// With the grid on, it holds 20 meshes (11 + 9), and its first label reads "A".
		Assert.Equal(11 + 9, grid.GetComponentsInChildren<MeshFilter>().Length);
		Assert.Equal("A", grid.GetComponentInChildren<SpriteText>().Text);
		Tap(Find<ObserverCollider>(c => c.name == "Grid Colour"));
		Tap(Find<SpriteText>(t => t.Text == "Green"));
		Assert.Equal(new Color(0.75f, 0.78f, 0.2f, 0.6f), grid.GetComponentInChildren<SpriteText>().Color);
	}

	[Fact]
	public void TheCompassTurnsTheViewAndTheIconsThatFollowIt()
	{
		IconListOpensOnHoldAndItsIconIsPlacedTwice();
		Tap(Find<CompassButton>(b => b.orientation == Compass.MapOrientation.East));
		Assert.Equal(Compass.MapOrientation.East, Compass.Instance.MapOrient);
		Assert.Equal(90f, Camera.main.transform.eulerAngles.z, 1);
		// With the compass turned East, the camera turns to 90 degrees and the icons turn to 270
		// locally, so they keep their on-screen orientation.
		Assert.Equal(270f, Tools.Icon.Elements[0].transform.localEulerAngles.z, 1);
		// the map's longer side now stands upright: the view zooms out to fit it
		Assert.Equal(51.2f, Camera.main.orthographicSize, 1);
	}

	[Fact]
	public void VersionLiteObjectsAndTheStoreThatAnswersUnpaid()
	{
		Scene(false);
		Assert.Equal("GamePlan v1.0", Find<Version>(v => true).text.Text);
		Assert.Equal(1, PlayerPrefs.GetInt(PrefNamesInt.installSent.ToString()));
		Assert.True(LicenseCheck.Instance.IsLite);
		Assert.NotNull(GameObject.Find("Unlock"));
		Assert.Null(GameObject.Find("Full Only"));
		// Buying through the store reports PURCHUASE_PRODUCT_ERROR and stays Lite. Once the
		// product is granted, Restore unlocks the full version and swaps the Unlock and Full Only
		// objects.
		Tap(GameObject.Find("Unlock").GetComponent<LiteButton>());
		Tap(Popup.Instance.buttons[0]);
		Assert.Equal(PopupText.PURCHUASE_PRODUCT_ERROR, Popup.Instance.text.Text);
		Assert.True(LicenseCheck.Instance.IsLite);

		Store.Grant(LicenseCheck.PRODUCT);
		LicenseCheck.Instance.Restore();
		Assert.False(LicenseCheck.Instance.IsLite);
		Assert.Null(GameObject.Find("Unlock"));
		Assert.NotNull(GameObject.Find("Full Only"));
	}

	[Fact]
	public void TheDateCheckLocksInputOnceTheMapHasLoaded()
	{
		string[] servers = Util.TimeServers;
		try {
			// With the only time server on loopback and nothing yet listening on port 13, the
			// check fails: the help map stays loaded, the popup says it cannot verify the date,
			// and dragging is off.
			Util.TimeServers = new string[] { "127.0.0.1" };
			Scene(false, true);
			Assert.Equal(MapInfo.HELP_ID, Map.Instance.Info.mapid);
			Assert.StartsWith("Cannot verify date", Popup.Instance.text.Text);
			Assert.False(DragObserver.Instance.enabled);

			// a time server that answers today: the beta period has ended
			TcpListener daytime = new TcpListener(IPAddress.Loopback, 13);
			daytime.Start();
			Thread server = new Thread(() => {
				try {
					using (TcpClient client = daytime.AcceptTcpClient()) {
						StreamWriter w = new StreamWriter(client.GetStream());
						w.Write("\n60000 " + DateTime.UtcNow.ToString("yy-MM-dd HH:mm:ss") + " 00 0 0 0.0 UTC(NIST) *\n");
						w.Flush();
					}
				} catch (SocketException) {
				}
			});
			server.Start();
			Scene(false, true);
			// The listener stops after the scene is built, and the join waits at most 5 seconds
			// for the serving thread.
			daytime.Stop();
			server.Join(5000);
			Assert.StartsWith("Beta period ended", Popup.Instance.text.Text);
			Tap(Find<ObserverCollider>(c => c.name == "Tools Button"));
			Frames(30);
			// Once the beta has ended, the Tools button no longer enters edit mode.
			Assert.False(ToolSubmenu.Instance.IsEditing);
		} finally {
			// Restores the time servers even if an assertion fails.
			Util.TimeServers = servers;
		}
	}
}
