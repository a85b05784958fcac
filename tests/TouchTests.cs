/*
 * Drives the GUI widgets with simulated one-finger input and checks what they report or save. Each
 * test builds the scene with Cameras and creates parentless objects that stay inactive while their
 * fields are set. Activate then wakes them and runs a frame, and touches are fed through the
 * static Touches helpers and PlayerLoop.Frame. Listen and the widgets' own handlers write into the
 * shared log. Take reads and empties that log, so each assertion sees only the events since the
 * one before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Touches;

// Touches, taps and drags through DragObserver, and the widgets that listen to them.
public class TouchTests
{
	/// <summary>
	/// Events in the order they fire, from Listen and from each test's widget handlers; Take reads
	/// and clears it.
	/// </summary>
	List<string> log = new List<string>();
	/// <summary>
	/// Parentless objects made since the last Activate; their children are not listed, since
	/// activating a root wakes them too.
	/// </summary>
	List<GameObject> roots = new List<GameObject>();

	// The GUI camera shows 10 screen pixels a world unit, the screen's centre (512, 384) at the origin.
	static AudioSource Cameras()
	{
		// Starts from a reset player loop and empty prefs, so no earlier test's state carries
		// over.
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		GameObject gui = new GameObject("gui camera");
		// orthographicSize is half the view height: 38.4 units over the 384 half-screen pixels
		// gives 10 pixels a unit.
		gui.AddComponent<Camera>().orthographicSize = 38.4f;
		gui.AddComponent<GUICamera>();
		GameObject main = new GameObject("main camera");
		main.tag = "MainCamera";
		main.AddComponent<Camera>().orthographicSize = 38.4f;
		main.transform.position = new Vector3(0, 0, -10);
		new GameObject("drag observer").AddComponent<DragObserver>();
		GameObject audio = new GameObject("audio");
		GameObject source = new GameObject("source");
		source.transform.parent = audio.transform;
		// The source hangs under the AudioManager's object and is returned so a test can read the
		// clip last played.
		AudioSource played = source.AddComponent<AudioSource>();
		audio.AddComponent<AudioManager>();
		return played;
	}

	// As in a scene file: roots start inactive, so that fields are set before Awake; Activate wakes them.
	GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			roots.Add(go);
		}
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		// A child takes its parent's layer at creation, so a root moved to another layer passes it
		// only to children made afterwards.
		go.layer = parent == null ? Config.GUI_LAYER : parent.gameObject.layer;
		return go;
	}

	ObserverCollider Control(string name, Transform parent, Vector3 localPosition, float width, float height, int frames = 1)
	{
		GameObject go = Make(name, parent, localPosition);
		// One animation with the given frame count: DelayButton uses two frames, ComboBox one per
		// state.
		go.AddComponent<Animation2D>().frames = new int[] { frames };
		// The mesh is sized in pixels at 10 a unit, so it matches the collider size given in
		// units.
		go.GetComponent<MeshFilter>().sharedMesh = Util.PrepareMesh(width * 10, height * 10);
		ObserverCollider c = go.AddComponent<ObserverCollider>();
		c.ColliderSize = new Vector3(width, height, 0);
		return c;
	}

	GameObject Quad(string name, Transform parent)
	{
		GameObject go = Make(name, parent, Vector3.zero);
		// 10 by 10 pixels, one unit square.
		go.AddComponent<MeshFilter>().sharedMesh = Util.PrepareMesh(10, 10);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	T MakeBubble<T>(string name, Transform parent) where T : Bubble
	{
		T bubble = Make(name, parent, Vector3.zero).AddComponent<T>();
		bubble.frame = new Transform[9];
		for (int i = 0; i < 9; i++) {
			bubble.frame[i] = Quad("tile", bubble.transform).transform;
		}
		return bubble;
	}

	// The bubble that submenus share, and a closed submenu.
	Submenu MakeSubmenu(string name)
	{
		GizmoBubble main = MakeBubble<GizmoBubble>("main bubble", null);
		main.gameObject.tag = "MainBubble";
		main.gizmo = Quad("gizmo", main.transform);
		// A closed submenu stands at z 30 on NO_RENDER_LAYER, which the first test shows keeps its
		// colliders from taking touches.
		GameObject root = Make(name, null, new Vector3(0, 0, 30));
		root.layer = Config.NO_RENDER_LAYER;
		return root.AddComponent<Submenu>();
	}

	void Activate()
	{
		foreach (GameObject root in roots) {
			root.SetActive(true);
		}
		// Clearing lets a later Activate in the same test wake only the roots made since, as the
		// ComboBox test does.
		roots.Clear();
		PlayerLoop.Frame();
	}

	ObserverCollider Collider(string name, Vector3 position, float size)
	{
		// A square of side size in units: size 20 covers 200 by 200 pixels around its centre.
		ObserverCollider c = Control(name, null, position, size, size);
		Listen(c);
		return c;
	}

	void Listen(ObserverCollider c)
	{
		c.TouchDown += t => log.Add(c.name + " down");
		c.TouchUp += t => log.Add(c.name + " up");
		c.BeginMove += t => log.Add(c.name + " begin");
		// LastPos.x is logged in world units to one decimal: a finger at pixel 530 is 18 pixels
		// right of centre, so it logs 1.8.
		c.Moving += t => log.Add(c.name + " moving " + t.LastPos.x.ToString("0.0"));
		c.EndMove += t => log.Add(c.name + " end");
	}

	string Take()
	{
		string s = string.Join(", ", log);
		log.Clear();
		return s;
	}

	[Fact]
	public void TapsAndDragsGoToTheFrontMostTouchableCollider()
	{
		Cameras();
		ObserverCollider back = Collider("back", new Vector3(0, 0, 20), 20);
		// front is nearer the camera (z 10 against 20) and half the size, so it takes the centre
		// while back takes the band 5 to 10 units out.
		ObserverCollider front = Collider("front", new Vector3(0, 0, 10), 10);
		Activate();
		GameObject canvas = new GameObject("canvas");
		canvas.AddComponent<CanvasCollider>();
		// The canvas collider gets the same logging, to catch touches that hit no control.
		Listen(CanvasCollider.Instance.collider);

		Tap(512, 384);
		Assert.Equal("front down, front up", Take());
		// 70 pixels is 7 units: outside front's half width of 5, inside back's 10.
		Tap(582, 384);
		Assert.Equal("back down, back up", Take());
		// 388 pixels is 38.8 units, which misses both, so the canvas takes it.
		Tap(900, 384);
		Assert.Equal("canvas down, canvas up", Take());

		Input.TouchDown(0, 512, 384);
		PlayerLoop.Frame();
		Input.TouchMove(0, 530, 384);
		PlayerLoop.Frame();
		Input.TouchMove(0, 530, 384);
		PlayerLoop.Frame();
		Input.TouchUp(0, 700, 384);
		PlayerLoop.Frame();
		// A drag logs begin, moving and end but no up. The second move to the same pixel adds
		// nothing. The release 188 pixels right adds a last move at 18.8 before end.
		Assert.Equal("front down, front begin, front moving 1.8, front moving 18.8, front end", Take());

		// A disabled collider and one on NO_RENDER_LAYER both let the tap through to back.
		front.enabled = false;
		Tap(512, 384);
		front.enabled = true;
		Util.MoveToLayer(front.transform, Config.NO_RENDER_LAYER);
		Tap(512, 384);
		Assert.Equal("back down, back up, back down, back up", Take());

		// With the observer off, no collider hears anything.
		DragObserver.Instance.enabled = false;
		Tap(512, 384);
		Assert.Equal("", Take());
	}

	[Fact]
	public void DelayButtonPlaysItsSoundShowsFrameOneThenZeroAndRunsItsAction()
	{
		AudioSource source = Cameras();
		ObserverCollider collider = Control("button", null, Vector3.zero, 6, 6, 2);
		DelayButton button = collider.gameObject.AddComponent<DelayButton>();
		button.PostDelay += () => log.Add("action");
		Activate();

		Tap(512, 384);
		// The press sound and frame 1 come at once; the action and the return to frame 0 come
		// within the next ten frames.
		Assert.Equal("Audio/buttonpress", source.clip.name);
		Assert.Equal(1, collider.animation2D.CurrentFrame);
		Frames(10);
		Assert.Equal(0, collider.animation2D.CurrentFrame);
		Assert.Equal("action", Take());

		// a quick drag counts as a tap, a slow one does not
		Input.TouchDown(0, 512, 384);
		PlayerLoop.Frame();
		// Moved 8 pixels and released on the next frame: still a tap.
		Input.TouchMove(0, 520, 384);
		PlayerLoop.Frame();
		Input.TouchUp(0, 520, 384);
		Frames(10);
		Assert.Equal("action", Take());
		Input.TouchDown(0, 512, 384);
		PlayerLoop.Frame();
		Input.TouchMove(0, 520, 384);
		// Held ten frames after moving, the same drag runs no action.
		Frames(10);
		Input.TouchUp(0, 520, 384);
		Frames(10);
		Assert.Equal("", Take());
	}

	[Fact]
	public void ComboBoxStartsFromItsPrefCyclesItsStateAndSavesIt()
	{
		Cameras();
		// A pref set before Activate is read on waking, so state 2 shows as frame 2.
		PlayerPrefs.SetInt(PrefNamesInt.gridOverlay.ToString(), 2);
		ObserverCollider collider = Control("grid", null, Vector3.zero, 6, 3, 3);
		ComboBox box = collider.gameObject.AddComponent<ComboBox>();
		box.prefName = PrefNamesInt.gridOverlay;
		box.stateCount = 3;
		box.StateChanged += state => log.Add("state " + state);
		Activate();
		// Waking also registers the box with ComboBoxManager under its pref name.
		Assert.Same(box, ComboBoxManager.Instance.GetBoxByName(PrefNamesInt.gridOverlay));
		Assert.Equal(2, collider.animation2D.CurrentFrame);

		// A tap steps the state by one and wraps, since 2 + 1 is 3 and becomes 0 of 3 states, and
		// saves it at once.
		Tap(512, 384);
		Assert.Equal(0, collider.animation2D.CurrentFrame);
		Assert.Equal(0, PlayerPrefs.GetInt("gridOverlay"));
		Tap(512, 384);
		// The second tap gave state 1; SetState also raises StateChanged and saves.
		box.SetState(2);
		Assert.Equal(2, PlayerPrefs.GetInt("gridOverlay"));
		Assert.Equal("state 0, state 1, state 2", Take());

		// a box whose frames start at an offset shows its saved state there, and keeps it for the next start
		PlayerPrefs.SetInt("showInLobby", 1);
		ObserverCollider lobby = Control("lobby", null, new Vector3(0, 20, 0), 6, 3, 3);
		ComboBox offsetBox = lobby.gameObject.AddComponent<ComboBox>();
		offsetBox.prefName = PrefNamesInt.showInLobby;
		offsetBox.stateCount = 2;
		offsetBox.stateOffset = 1;
		Activate();
		// Saved state 1 plus offset 1 shows frame 2, while the pref keeps the state 1, not the
		// frame.
		Assert.Equal(2, lobby.animation2D.CurrentFrame);
		Assert.Equal(1, PlayerPrefs.GetInt("showInLobby"));
	}

	[Fact]
	public void BubblesScaleToTheirTargetSize()
	{
		Cameras();
		Bubble bubble = MakeBubble<Bubble>("bubble", null);
		GizmoBubble gizmoBubble = MakeBubble<GizmoBubble>("gizmo bubble", null);
		gizmoBubble.gizmo = Quad("gizmo", gizmoBubble.transform);
		Activate();
		Vector2 target = new Vector2(20, 10);
		bubble.ScaleTo(target, 8);
		gizmoBubble.ScaleTo(target, 8);
		// Sixty frames are enough for both kinds to stop within 0.6 units of the target.
		Frames(60);
		foreach (Bubble b in new Bubble[] { bubble, gizmoBubble }) {
			Assert.False(b.IsAnimating);
			Assert.True((b.BorderedSize - target).magnitude < 0.6f, b.name + " stopped at " + b.BorderedSize);
		}
	}

	[Fact]
	public void InputBoxTakesTypedTextItsValidatorAllowsAndSavesIt()
	{
		Cameras();
		ObserverCollider collider = Control("name", null, Vector3.zero, 10, 3);
		Make("text", collider.transform, Vector3.zero).AddComponent<SpriteText>();
		// The NickValidator on the same object filters what is typed; the SpriteText child shows
		// it.
		collider.gameObject.AddComponent<NickValidator>();
		InputBox box = collider.gameObject.AddComponent<InputBox>();
		box.prefName = PrefNames.username;
		box.TextChanged += text => log.Add("text " + text);
		Activate();

		// The tap opens the keyboard and turns the DragObserver off until typing ends, so no
		// control takes touches meanwhile.
		Tap(512, 384);
		Assert.False(DragObserver.Instance.enabled);
		// The validator drops the non-ASCII letter, leaving alx, which is shown, saved under the
		// pref name and reported once.
		TouchScreenKeyboard.Type("al\u00e9x");
		Frames(2);
		Assert.Equal("alx", box.Text);
		Assert.Equal("alx", PlayerPrefs.GetString("username"));
		Assert.True(DragObserver.Instance.enabled);
		Assert.Equal("text alx", Take());
	}

	[Fact]
	public void DropDownOpensAndReportsOneSelectionPerTap()
	{
		Cameras();
		Submenu submenu = MakeSubmenu("settings");
		// Set before the children are made, so the dropdown and its options inherit a layer that
		// takes touches.
		submenu.gameObject.layer = Config.GUI_LAYER;
		ObserverCollider collider = Control("colour", submenu.transform, Vector3.zero, 8, 3);
		DropDown dropDown = collider.gameObject.AddComponent<DropDown>();
		dropDown.bubble = MakeBubble<Bubble>("bubble", collider.transform);
		dropDown.submenu = submenu;
		dropDown.extraOpenColliders = new ObserverCollider[0];
		dropDown.direction = DropDown.Direction.Substractive;
		dropDown.parent = Make("options", collider.transform, new Vector3(0, 0.4f, -0.1f)).transform;
		foreach (string option in new string[] { "White", "Green", "Black" }) {
			Control(option, dropDown.parent, Vector3.zero, 8, 3).gameObject.AddComponent<SpriteText>().Text = option;
		}
		dropDown.SelectionChanged += selected => log.Add("selected " + selected);
		Activate();
		// While closed, only the selected option's text is active.
		Assert.Single(dropDown.parent.GetComponentsInChildren<SpriteText>());

		// open: the options stand below the box, 4 units apart (40 pixels) from 4 under it
		Tap(512, 384);
		Assert.Equal(3, dropDown.parent.GetComponentsInChildren<SpriteText>().Length);
		// 384 - 44 = 340 pixels, world y -4.4: where the first option stands.
		Tap(512, 384 - 10 * (4 + 0.4f));
		Assert.Equal("selected 0", Take());
		Assert.Single(dropDown.parent.GetComponentsInChildren<SpriteText>());

		Tap(512, 384);
		// The third option stands 12 under: 384 - 124 = 260 pixels.
		Tap(512, 384 - 10 * (12 + 0.4f));
		Assert.Equal("selected 2", Take());
		Assert.Equal("Black", dropDown.parent.GetComponentInChildren<SpriteText>().Text);
		// Opening and closing without a choice reports nothing.
		Tap(512, 384);
		Tap(512, 384);
		Assert.Equal("", Take());
	}

	[Fact]
	public void SliderSavesWhereItsKnobStandsOnItsTrack()
	{
		Cameras();
		GameObject panel = Make("panel", null, Vector3.zero);
		// The bar spans x -10 to 10, one unit behind the knob, so the knob takes touches where
		// they overlap.
		ObserverCollider bar = Control("bar", panel.transform, new Vector3(0, 0, 1), 20, 2);
		Slider slider = Control("knob", panel.transform, Vector3.zero, 2, 3).gameObject.AddComponent<Slider>();
		slider.prefName = PrefNamesFloat.editDelay;
		slider.defaultValue = 0.5f;
		slider.barCollider = bar;
		slider.moveOffset = 10;
		Activate();

		// 50 pixels left is x -5, a quarter of the way along the bar: (-5 + 10) / 20 = 0.25.
		Tap(512 - 50, 384);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("editDelay"), 3);
		// The drag starts where the tap was and runs to x 38.8, past the bar's end; the value
		// stops at 1 and the knob at x 10.
		Input.TouchDown(0, 462, 384);
		PlayerLoop.Frame();
		Input.TouchMove(0, 900, 384);
		Frames(2);
		Input.TouchUp(0, 900, 384);
		PlayerLoop.Frame();
		Assert.Equal(1f, PlayerPrefs.GetFloat("editDelay"), 3);
		Assert.Equal(10f, slider.transform.position.x, 3);
	}

	[Fact]
	public void SlideListScrollsWithADragAndSettlesAtItsEnds()
	{
		Cameras();
		GameObject go = Make("list", null, Vector3.zero);
		SlideList list = go.AddComponent<SlideList>();
		list.orientation = SlideList.Orientation.Vertical;
		list.direction = SlideList.Direction.Substractive;
		list.colliderSize = new Vector3(16, 30, 1);
		Transform slider = Make("Slider", go.transform, Vector3.zero).transform;
		for (int i = 0; i < 6; i++) {
			Control("item", slider, Vector3.zero, 14, 6);
		}
		Activate();
		// six items of 6 with 1 between: 43 long, 30 seen, so it scrolls 14 at most
		Transform first = slider.GetChild(0), last = slider.GetChild(5);
		// The list is 30 tall, so its top is at 15. The first item's top edge is one under that at
		// 14, with its centre at 11. Items then stand 7 apart, so the sixth is at 11 - 35 = -24.
		Assert.Equal(11f, first.position.y, 3);

		// A 250-pixel move, 25 units, is more than the list can scroll, so it settles with the
		// last item raised by 14.
		Swipe(484, 734);
		Assert.Equal(-24f + 14f, last.position.y, 1);
		// Dragging down past the start brings the first item back to 11.
		Swipe(284, 0);
		Assert.Equal(11f, first.position.y, 1);
	}

	// A drag from the screen's centre through y1 to y2, then the list left to settle.
	static void Swipe(float y1, float y2)
	{
		Input.TouchDown(0, 512, 384);
		PlayerLoop.Frame();
		Input.TouchMove(0, 512, y1);
		PlayerLoop.Frame();
		Input.TouchMove(0, 512, y2);
		// Held five frames before release, then 60 frames for the list to settle.
		Frames(5);
		Input.TouchUp(0, 512, y2);
		Frames(60);
	}

	[Fact]
	public void MenuButtonsOpenAndCloseTheirSubmenusOneAtATime()
	{
		Cameras();
		new GameObject("orientation").AddComponent<OrientationManager>();
		Submenu settings = MakeSubmenu("settings");
		Control("grid", settings.transform, Vector3.zero, 6, 3);
		GameObject maps = Make("maps", null, new Vector3(0, 0, 30));
		Control("map", maps.transform, Vector3.zero, 6, 3);
		// The sidebar at x -47.2 is at screen x 512 - 472 = 40; its buttons 30 and 20 up are at
		// screen y 684 and 584.
		GameObject sidebar = Make("menu", null, new Vector3(-47.2f, 0, 20));
		Menu menu = sidebar.AddComponent<Menu>();
		menu.buttons = new ObserverCollider[] { Control("settings button", sidebar.transform, new Vector3(0, 30, 0), 6, 6), Control("maps button", sidebar.transform, new Vector3(0, 20, 0), 6, 6) };
		menu.submenus = new Submenu[] { settings, maps.AddComponent<Submenu>() };
		menu.MenuFitToOrientation += () => log.Add("fit");
		Activate();
		// Over Activate's frame and this one, the menu fits to orientation exactly once.
		PlayerLoop.Frame();
		Assert.Equal("fit", Take());

		Tap(40, 684);
		Frames(20);
		Assert.True(settings.Enabled);
		// Opening moves the submenu's children onto GUI_LAYER, so they can take touches.
		Assert.Equal(Config.GUI_LAYER, settings.transform.GetChild(0).gameObject.layer);
		// next to the sidebar: left edge 8 units + the gizmo and the margin, at the button's height
		Assert.Equal(menu.buttons[0], settings.ButtonCollider);
		Assert.True(settings.transform.position.x > -43.2f);

		// The other button closes settings, putting its children back on NO_RENDER_LAYER, and
		// opens maps.
		Tap(40, 584);
		Frames(20);
		Assert.False(settings.Enabled);
		Assert.True(menu.submenus[1].Enabled);
		Assert.Equal(Config.NO_RENDER_LAYER, settings.transform.GetChild(0).gameObject.layer);

		// OpenSubmenu finds the submenu by its object's name.
		menu.CloseSubmenu();
		menu.OpenSubmenu("settings");
		Frames(20);
		Assert.True(settings.Enabled);
		Assert.False(menu.submenus[1].Enabled);
		// Tapping the open submenu's own button closes it.
		Tap(40, 684);
		Frames(2);
		Assert.False(settings.Enabled);
	}

	[Fact]
	public void PopupQuestionAnswersYesAndNoAndHides()
	{
		Cameras();
		GameObject root = Make("popup", null, new Vector3(0, 0, 5));
		Popup popup = root.AddComponent<Popup>();
		popup.content = Make("content", root.transform, Vector3.zero);
		// 103 by 77 units is slightly more than the 102.4 by 76.8 unit screen, so while shown it
		// stops taps reaching anything behind.
		Control("background", popup.content.transform, new Vector3(0, 0, 2), 103, 77);
		popup.text = popup.content.AddComponent<SpriteText>();
		popup.buttons = new ObserverCollider[2];
		for (int i = 0; i < 2; i++) {
			// Both buttons start at the same place, 8 units down (pixel y 304); the test expects a
			// question to set them 6 units either side.
			popup.buttons[i] = Control("button", popup.content.transform, new Vector3(0, -8, 0), 10, 4);
			popup.buttons[i].gameObject.AddComponent<SpriteText>();
		}
		ObserverCollider behind = Collider("behind", new Vector3(0, 0, 20), 100);
		Activate();
		Assert.False(popup.content.active);

		Popup.Instance.DisplayQuestion("Clear?", (answer, param) => log.Add("answer " + answer));
		Assert.Equal("Clear?", popup.text.Text);
		Assert.Equal("No", popup.buttons[1].GetComponent<SpriteText>().Text);
		// x -6 hits the first button, which answers True and hides the popup.
		Tap(512 - 60, 304);
		Assert.False(popup.content.active);
		Popup.Instance.DisplayQuestion("Clear?", (answer, param) => log.Add("answer " + answer));
		// A tap on the popup's background answers nothing and doesn't reach behind.
		Tap(100, 100);
		Tap(512 + 60, 304);
		Assert.Equal("answer True, answer False", Take());
		Tap(100, 100);
		// With the popup hidden, the same tap reaches behind.
		Assert.Equal("behind down, behind up", Take());
	}
}
