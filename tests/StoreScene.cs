using System.Collections.Generic;
using UnityEngine;

// The map store's part of the gameplan scene, as the example builds it: a sidebar opening the shop and my maps submenus
// (categories, games and maps lists, their buttons), the popup, the map and the game controller that loads maps.
public class StoreScene
{
	public CategoryList categories, games, localCategories;
	public MapList maps, localMaps;
	public ObserverCollider pack, install, load, custom, shopButton, localButton, hotspot;
	public ObserverCollider[] share;
	public Submenu tools;
	public Popup popup;
	List<GameObject> roots = new List<GameObject>();

	public StoreScene()
	{
		PlayerLoop.Reset();
		PlayerPrefs.DeleteAll();
		GameObject gui = Make("gui camera", null, Vector3.zero);
		gui.AddComponent<Camera>().orthographicSize = 38.4f;
		gui.AddComponent<GUICamera>();
		GameObject main = Make("main camera", null, new Vector3(0, 0, -10));
		main.tag = "MainCamera";
		main.AddComponent<Camera>().orthographicSize = 38.4f;
		GameObject managers = Make("managers", null, Vector3.zero);
		managers.AddComponent<DragObserver>();
		managers.AddComponent<OrientationManager>();
		managers.AddComponent<Animate>();
		managers.AddComponent<CategoryLoader>();
		managers.AddComponent<MapInstaller>();
		managers.AddComponent<SocialManager>();
		// the game controller only loads maps here: its start (the tools) is not run
		managers.AddComponent<GameController>().enabled = false;
		Make("map", null, new Vector3(0, 0, 5)).AddComponent<Map>();
		Make("source", Make("audio", null, Vector3.zero).transform, Vector3.zero).AddComponent<AudioSource>();
		roots[roots.Count - 1].AddComponent<AudioManager>();

		GizmoBubble bubble = Make("main bubble", null, Vector3.zero).AddComponent<GizmoBubble>();
		bubble.gameObject.tag = "MainBubble";
		bubble.frame = new Transform[9];
		for (int i = 0; i < 9; i++) {
			bubble.frame[i] = Quad("tile", bubble.transform, 1, 1).transform;
		}
		bubble.gizmo = Quad("gizmo", bubble.transform, 1, 1);

		GameObject content = Make("content", Make("popup", null, new Vector3(0, 0, 5)).transform, Vector3.zero);
		popup = roots[roots.Count - 1].AddComponent<Popup>();
		popup.content = content;
		popup.text = content.AddComponent<SpriteText>();
		popup.buttons = new ObserverCollider[] { Control("ok", content.transform, new Vector3(0, -30, 0), 10, 4) };
		popup.buttons[0].gameObject.AddComponent<SpriteText>();

		GameObject prefabs = new GameObject("prefabs");
		prefabs.SetActive(false);
		ListElement element = Control("element", prefabs.transform, Vector3.zero, 14, 4).gameObject.AddComponent<ListElement>();
		element.nameMesh = element.gameObject.AddComponent<SpriteText>();
		MapListElement mapElement = Control("map element", prefabs.transform, Vector3.zero, 20, 6).gameObject.AddComponent<MapListElement>();
		mapElement.nameMesh = mapElement.gameObject.AddComponent<SpriteText>();
		mapElement.thumb = Quad("thumb", mapElement.transform, 6, 4.5f).GetComponent<MeshRenderer>();

		Control("delete", null, new Vector3(0, 0, 8), 6, 6).gameObject.AddComponent<DeleteButton>();

		Menu menu = Make("menu", null, new Vector3(-47.2f, 0, 20)).AddComponent<Menu>();
		shopButton = Control("shop button", menu.transform, new Vector3(0, 6, 0), 6, 6);
		localButton = Control("local button", menu.transform, new Vector3(0, -6, 0), 6, 6);
		menu.buttons = new ObserverCollider[] { shopButton, localButton, Control("tools button", menu.transform, new Vector3(0, 18, 0), 6, 6) };
		Submenu shop = Submenu("Map Locker");
		Submenu local = Submenu("My Maps");
		tools = Submenu("Tools");
		menu.submenus = new Submenu[] { shop, local, tools };
		Make("tool submenu", null, Vector3.zero).AddComponent<ToolSubmenu>().submenu = tools;
		roots[roots.Count - 1].GetComponent<ToolSubmenu>().lists = new Transform[0];
		// the help map's hotspot (at a map position) and the share buttons
		hotspot = Control("help tools", null, new Vector3(-30, 20, 0), 8, 8);
		hotspot.gameObject.AddComponent<OpenSubmenuButton>().menuName = "Tools";
		share = new ObserverCollider[] { Control("facebook", null, new Vector3(40, 30, 10), 8, 4, 2), Control("twitter", null, new Vector3(40, 25, 10), 8, 4, 2),
			Control("mail", null, new Vector3(40, 20, 10), 8, 4, 2), Control("website", null, new Vector3(40, 15, 10), 8, 4) };
		share[0].gameObject.AddComponent<PostOnFacebookButton>();
		share[1].gameObject.AddComponent<TweetButton>();
		share[2].gameObject.AddComponent<SendMailButton>();
		share[3].gameObject.AddComponent<OpenURL>();

		// the maps list wakes first, so that the install buttons end disabled when the locker opens (see the example)
		maps = List<MapList>(shop, 36, mapElement, null, null, false);
		games = List<CategoryList>(shop, 16, element, null, null, false);
		games.listType = CategoryLoader.Lists.Games;
		categories = List<CategoryList>(shop, 0, element, "main", null, false);
		categories.gameObject.AddComponent<CustomListSorter>();
		maps.source = games;
		games.source = categories;
		pack = Control("install pack", shop.transform, new Vector3(30, -22, 0), 10, 4, 3);
		pack.gameObject.AddComponent<InstallPackButton>().list = maps;
		install = Control("install map", shop.transform, new Vector3(42, -22, 0), 10, 4, 3);
		install.gameObject.AddComponent<InstallMapButton>().list = maps;
		ButtonManager buttons = shop.gameObject.AddComponent<ButtonManager>();
		buttons.categories = categories;
		buttons.games = games;
		buttons.maps = maps;
		buttons.packButton = pack.animation2D;
		buttons.mapButton = install.animation2D;

		localCategories = List<CategoryList>(local, 0, element, "main", null, true);
		localCategories.gameObject.AddComponent<CustomListSorter>();
		CategoryList localGames = List<CategoryList>(local, 16, element, null, localCategories, true);
		localGames.listType = CategoryLoader.Lists.Games;
		localMaps = List<MapList>(local, 36, mapElement, null, localGames, true);
		localMaps.deletableElements = true;
		load = Control("load map", local.transform, new Vector3(36, -22, 0), 10, 4, 3);
		load.gameObject.AddComponent<LoadMapButton>().mapList = localMaps;
		local.gameObject.AddComponent<ButtonManagerLocal>().maps = localMaps;
		local.GetComponent<ButtonManagerLocal>().loadButton = load.animation2D;
		custom = Control("custom image", local.transform, new Vector3(0, -22, 0), 10, 4, 2);
		custom.gameObject.AddComponent<LoadCustomImageButton>();

		foreach (GameObject root in roots) {
			root.SetActive(true);
		}
		PlayerLoop.Frame();
	}

	GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			roots.Add(go);
		}
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.layer = parent == null ? Config.GUI_LAYER : parent.gameObject.layer;
		return go;
	}

	GameObject Quad(string name, Transform parent, float width, float height)
	{
		GameObject go = Make(name, parent, Vector3.zero);
		go.AddComponent<MeshFilter>().sharedMesh = Util.PrepareMesh(width * 10, height * 10);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	ObserverCollider Control(string name, Transform parent, Vector3 localPosition, float width, float height, int frames = 1)
	{
		GameObject go = Make(name, parent, localPosition);
		go.AddComponent<Animation2D>().frames = new int[] { frames };
		go.GetComponent<MeshFilter>().sharedMesh = Util.PrepareMesh(width * 10, height * 10);
		ObserverCollider c = go.AddComponent<ObserverCollider>();
		c.ColliderSize = new Vector3(width, height, 1);
		return c;
	}

	Submenu Submenu(string name)
	{
		GameObject root = Make(name, null, new Vector3(-30, -4, 30));
		root.layer = Config.NO_RENDER_LAYER;
		return root.AddComponent<Submenu>();
	}

	T List<T>(Submenu submenu, float x, ListElement element, string name, CategoryList source, bool isLocal) where T : CategoryList
	{
		GameObject go = Make(name ?? "list", submenu.transform, new Vector3(x, 0, 0));
		Make("Slider", go.transform, Vector3.zero);
		SlideList slide = go.AddComponent<SlideList>();
		slide.orientation = SlideList.Orientation.Vertical;
		slide.direction = SlideList.Direction.Substractive;
		slide.colliderSize = new Vector3(element.GetComponent<ObserverCollider>().ColliderSize.x, 36, 1);
		T list = go.AddComponent<T>();
		list.name = name;
		list.source = source;
		list.element = element;
		list.isLocal = isLocal;
		list.mark = Quad("mark", go.transform, 1, 4);
		return list;
	}

	// A tap on a collider, then frames for the lists to settle.
	public static void Tap(ObserverCollider c)
	{
		Touches.Tap(c);
		Frames(10);
	}

	// A quick swipe to the left over a list element.
	public static void Swipe(ObserverCollider c)
	{
		Vector3 p = Touches.OnScreen(c);
		Input.TouchDown(0, p.x, p.y);
		PlayerLoop.Frame();
		Input.TouchMove(0, p.x - 10, p.y);
		PlayerLoop.Frame();
		Input.TouchMove(0, p.x - 150, p.y);
		PlayerLoop.Frame();
		Input.TouchUp(0, p.x - 150, p.y);
		Frames(20);
	}

	public static void Tap(CategoryList list, string element)
	{
		Tap(list.Elements.Find(e => e.Name == element).GetComponent<ObserverCollider>());
	}

	// A category, then one of its games.
	public static void Choose(CategoryList categories, MapList maps, string category, string game)
	{
		Tap(categories, category);
		Tap(maps.source, game);
	}

	// Frames until the condition holds, with real time for the store's answers; false after 5 seconds.
	public static bool WaitFor(System.Func<bool> condition)
	{
		for (int i = 0; i < 250 && !condition(); i++) {
			System.Threading.Thread.Sleep(20);
			PlayerLoop.Frame();
		}
		return condition();
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) {
			PlayerLoop.Frame();
		}
	}

	public static string Names(CategoryList list)
	{
		return string.Join(", ", list.Elements.ConvertAll(e => e.Name));
	}
}
