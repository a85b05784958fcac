// The map store's part of the gameplan scene, as its Unity scene file would hold it: the map locker (the store's categories,
// games and maps, install pack and install map), my maps (the installed ones: load, swipe-delete, load a custom image), the
// help map's hotspots, the share buttons and the custom map upload (UploadTest's UPLOAD button). Option --store URL: the map store's address (the setting Util.MapStoreURL, as MAP_STORE).
// Input line exists URL: asks the server with WebRequest whether it has the file.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class GameplanScene
{
	static partial void BuildStore()
	{
		string store;
		if (Host.Options.TryGetValue("store", out store)) {
			Util.MapStoreURL = store;
		}
		Host.Describers.Add(DescribeStore);
		// exists URL: whether the server has the file (WebRequest's HEAD request)
		Host.Commands["exists"] = words => Console.WriteLine("exists " + words[1] + ": " + WebRequest.FileExistsOnServer(words[1]));

		GameObject managers = Make("Map Store", null, Vector3.zero, 0);
		managers.AddComponent<CategoryLoader>();
		managers.AddComponent<MapInstaller>();
		managers.AddComponent<SocialManager>();

		// the list elements' prefabs (never active themselves)
		GameObject prefabs = new GameObject("Map Store Prefabs");
		prefabs.SetActive(false);
		ListElement element = Control("Element", prefabs.transform, Vector3.zero, 14, 4).gameObject.AddComponent<ListElement>();
		element.nameMesh = element.gameObject.AddComponent<SpriteText>();
		MapListElement mapElement = Control("Map Element", prefabs.transform, Vector3.zero, 20, 6).gameObject.AddComponent<MapListElement>();
		mapElement.nameMesh = mapElement.gameObject.AddComponent<SpriteText>();
		mapElement.creditsMesh = Make("Credits", mapElement.transform, new Vector3(0, -2, 0)).AddComponent<SpriteText>();
		mapElement.thumb = Quad("Thumb", mapElement.transform, new Vector3(16, 0, 0), 6, 4.5f).GetComponent<MeshRenderer>();
		mapElement.updateMark = Quad("Update Mark", mapElement.transform, Vector3.zero, 1, 1);

		// the map locker: the store's categories, their games and the games' maps, side by side
		Submenu shop = SidebarSubmenu("Map Locker", 6);
		shop.transform.localPosition = new Vector3(-30, -4, 30);
		// the maps list wakes first (Unity leaves the order open): opening the locker then ends with the install buttons disabled
		MapList maps = StoreList<MapList>("Shop Maps", shop, 36, mapElement, null, null, false);
		CategoryList games = StoreList<CategoryList>("Shop Games", shop, 16, element, null, null, false);
		games.listType = CategoryLoader.Lists.Games;
		CategoryList categories = StoreList<CategoryList>("Shop Categories", shop, 0, element, "main", null, false);
		categories.gameObject.AddComponent<CustomListSorter>();
		maps.source = games;
		games.source = categories;
		ObserverCollider pack = Control("Install Pack", shop.transform, new Vector3(30, -22, 0), 10, 4, 3);
		pack.gameObject.AddComponent<InstallPackButton>().list = maps;
		ObserverCollider map = Control("Install Map", shop.transform, new Vector3(42, -22, 0), 10, 4, 3);
		map.gameObject.AddComponent<InstallMapButton>().list = maps;
		ButtonManager buttons = shop.gameObject.AddComponent<ButtonManager>();
		buttons.categories = categories;
		buttons.games = games;
		buttons.maps = maps;
		buttons.packButton = pack.animation2D;
		buttons.mapButton = map.animation2D;
		// in portrait the lists slide: categories out, the maps in
		SlidePage2 slide = Control("Slide", shop.transform, new Vector3(24, 20, 0), 4, 4, 2).gameObject.AddComponent<SlidePage2>();
		slide.categoryList = categories;
		slide.submenu = shop;
		slide.segmentLeft = new Transform[] { categories.transform };
		slide.segmentMid = new Transform[] { games.transform };
		slide.segmentRight = new Transform[] { maps.transform, pack.transform, map.transform };

		// my maps: the installed ones, to load or swipe-delete, and a picture from the album as a custom map
		Submenu local = SidebarSubmenu("My Maps", -6);
		local.transform.localPosition = new Vector3(-30, -4, 30);
		CategoryList localCategories = StoreList<CategoryList>("My Categories", local, 0, element, "main", null, true);
		localCategories.gameObject.AddComponent<CustomListSorter>();
		CategoryList localGames = StoreList<CategoryList>("My Games", local, 16, element, null, localCategories, true);
		localGames.listType = CategoryLoader.Lists.Games;
		MapList localMaps = StoreList<MapList>("My Map List", local, 36, mapElement, null, localGames, true);
		localMaps.deletableElements = true;
		ObserverCollider load = Control("Load Map", local.transform, new Vector3(36, -22, 0), 10, 4, 3);
		load.gameObject.AddComponent<LoadMapButton>().mapList = localMaps;
		local.gameObject.AddComponent<ButtonManagerLocal>().maps = localMaps;
		local.GetComponent<ButtonManagerLocal>().loadButton = load.animation2D;
		Control("Custom Image", local.transform, new Vector3(0, -22, 0), 10, 4, 2).gameObject.AddComponent<LoadCustomImageButton>();

		// sharing and the product site
		Submenu share = SidebarSubmenu("Share", -18);
		Control("Facebook", share.transform, new Vector3(0, 6, 0), 8, 4, 2).gameObject.AddComponent<PostOnFacebookButton>();
		Control("Twitter", share.transform, new Vector3(0, 1, 0), 8, 4, 2).gameObject.AddComponent<TweetButton>();
		Control("Mail", share.transform, new Vector3(0, -4, 0), 8, 4, 2).gameObject.AddComponent<SendMailButton>();
		Control("Website", share.transform, new Vector3(0, -9, 0), 8, 4).gameObject.AddComponent<OpenURL>();

		// the debug script that uploads a custom map (a blank picture) to the map store under the server's unique id
		TextAsset picture = new TextAsset();
		picture.bytes = StandIns.BlankPicture.Png(640, 480);
		Make("Upload Test", null, Vector3.zero, 0).AddComponent<UploadTest>().data = picture;

		// the help map's hotspots (at map positions), each opening a submenu
		string[] menus = { "Tools", "Map Locker", "Settings" };
		for (int i = 0; i < menus.Length; i++) {
			ObserverCollider hotspot = Control("Help " + menus[i], null, new Vector3(-30 + i * 30, 20, 0), 8, 8);
			hotspot.gameObject.layer = Config.GUI_LAYER;
			hotspot.gameObject.AddComponent<OpenSubmenuButton>().menuName = menus[i];
		}
	}

	// A list of the map store in a submenu, at x, with its slider, mark and element prefab; a dependent list fills from its source's choice.
	static T StoreList<T>(string name, Submenu submenu, float x, ListElement element, string listName, CategoryList source, bool isLocal) where T : CategoryList
	{
		SlideList slide = List(name, submenu.transform, SlideList.Orientation.Vertical, new Vector3(element.GetComponent<ObserverCollider>().ColliderSize.x, 36, 1));
		slide.transform.localPosition = new Vector3(x, 0, 0);
		T list = slide.gameObject.AddComponent<T>();
		list.name = listName;
		list.source = source;
		list.element = element;
		list.isLocal = isLocal;
		list.mark = Quad("Mark", slide.transform, Vector3.zero, 1, 4);
		return list;
	}

	static string DescribeStore(Component c)
	{
		MapListElement map = c as MapListElement;
		if (map != null && map.info != null) {
			Texture thumb = map.thumb.material.mainTexture;
			return "map=" + map.info.mapid + " thumb=" + (thumb == null ? "none" : thumb.width + "x" + thumb.height) + (map.info.isUpdated ? " updated" : "");
		}
		CategoryList list = c as CategoryList;
		if (list != null) {
			return "list=" + (list.name ?? "") + " selected=" + (list.Selected == null ? "none" : list.Selected.GetComponent<ListElement>().Name);
		}
		return null;
	}
}
