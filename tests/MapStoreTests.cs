using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The map store's jobs through CategoryLoader, MapInstaller and the lists, against the map store stand-in.
public class MapStoreTests
{
	[Fact]
	public void WebRequestFindsServedFilesAndMissesOthers()
	{
		// Disposing the store stops its process and deletes the map folder it set up.
		using (MapStoreProcess store = new MapStoreProcess()) {
			Assert.True(WebRequest.FileExistsOnServer(store.URL + "/gameplan/maps/FRL-01.jpg"));
			Assert.False(WebRequest.FileExistsOnServer(store.URL + "/gameplan/maps/NONE-01.jpg"));
			string headers = WebRequest.MakeHeadRequest(store.URL + "/gameplan/maps/list.txt");
			Assert.Equal("200", WebRequest.ExtractResponseCode(headers));
			Assert.EndsWith("\r\n\r\n", headers);	// only the bytes read, not the whole buffer

			ManualResetEvent answered = new ManualResetEvent(false);
			bool exists = false;
			// The callback may come on another thread; the event lets the test block for up to 5
			// seconds, and exists is read only after it is set.
			WebRequest.BeginFileExistsOnServer(store.URL + "/gameplan/maps/DUN-02_thumb.png", result => { exists = result; answered.Set(); });
			Assert.True(answered.WaitOne(5000));
			Assert.True(exists);
		}
	}

	// Every asynchronous check answers: an invalid address or no network as missing, two checks of one address each.
	[Fact]
	public void WebRequestAnswersEveryExistenceCheck()
	{
		List<string> answers = new List<string>();
		// The final assertion expects this answer and the offline one first, both False.
		WebRequest.BeginFileExistsOnServer("no address", result => answers.Add("invalid " + result));
		Application.internetReachability = NetworkReachability.NotReachable;
		WebRequest.BeginFileExistsOnServer("http://127.0.0.1/x.jpg", result => answers.Add("offline " + result));
		// Reachability is put back so the checks below, and later tests, go out to the network.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		// a server that answers the first check once the second is asked
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		// Port 0 lets the system pick a free port, read back from LocalEndpoint to build the
		// address.
		server.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/x.jpg";
		// The first check runs on its own thread because the test must accept its connection and
		// answer it while the second check is made.
		Thread first = new Thread(() => WebRequest.BeginFileExistsOnServer(url, result => answers.Add("first " + result)));
		first.Start();
		using (TcpClient asked = server.AcceptTcpClient()) {
			Thread second = new Thread(() => WebRequest.BeginFileExistsOnServer(url, result => answers.Add("second " + result)));
			second.Start();
			// Join returns once the second thread's call returns, or after 5 seconds; the reply is
			// written only afterwards.
			second.Join(5000);
			byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\n\r\n");
			asked.GetStream().Write(ok, 0, ok.Length);
			first.Join(5000);
		}
		server.Stop();
		// The listener accepts one connection and writes one 200 reply, yet both checks must
		// answer True, first then second, so the second check of the same address is answered by
		// the first one's reply.
		Assert.Equal(new[] { "invalid False", "offline False", "first True", "second True" }, answers);
	}

	// A tap on a list's element, as it stands.
	static void Tap(CategoryList list, string element)
	{
		Touches.Tap(list.Elements.Find(e => e.Name == element));
	}

	// A category, then one of its games.
	static void Choose(CategoryList categories, MapList maps, string category, string game)
	{
		Tap(categories, category);
		// The game is tapped in the list the map list takes as its source.
		Tap(maps.source, game);
	}

	// A quick swipe to the left over a list element.
	static void Swipe(Component element)
	{
		// Down, both moves and up all happen before any frame runs; Frames(20) then lets the list
		// react to the whole gesture.
		Vector3 p = Touches.OnScreen(element);
		Touches.Down(p.x, p.y);
		Touches.Move(p.x - 10, p.y);
		Touches.Move(p.x - 150, p.y);
		Touches.Up(p.x - 150, p.y);
		Touches.Frames(20);
	}

	static string Names(CategoryList list)
	{
		// Joined with ", " to match expectations such as "Shooters, Strategy"; an empty list gives
		// "".
		return string.Join(", ", list.Elements.ConvertAll(e => e.Name));
	}

	static string Frame(ObserverCollider button)
	{
		// Returned as text so two buttons fit in one string: "2 hidden" means the pack button
		// shows frame 2 and the install button is not drawn.
		return button.renderer.enabled ? button.animation2D.CurrentFrame.ToString() : "hidden";
	}

	// Opens a submenu and waits for its first list (the shop's after the download).
	static void Open(ObserverCollider button, CategoryList list)
	{
		// The shop's categories fill only after the download, so the wait is needed before any tap
		// on them.
		Touches.Tap(button);
		Net.Until(() => list.Elements.Count > 0);
	}

	[Fact]
	public void MapLockerBrowsesCategoriesGamesAndMaps()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			StoreScene scene = new StoreScene();
			Open(scene.shopButton, scene.categories);
			Assert.Equal("Shooters, Strategy", Names(scene.categories));
			Tap(scene.categories, "Shooters");
			Assert.Equal("Frontline, Skirmish", Names(scene.games));
			Tap(scene.games, "Frontline");
			Assert.Equal("Harbour, Old Town", Names(scene.maps));
			// Thumbnails load over the network after the list is filled, so the test waits until
			// every map element has a texture.
			Net.Until(() => scene.maps.Elements.TrueForAll(e => ((MapListElement)e).thumb.material.mainTexture != null));
			// Elements[1] is Old Town, in the order just asserted.
			Assert.Equal(64, ((MapListElement)scene.maps.Elements[1]).thumb.material.mainTexture.width);
			Tap(scene.categories, "Strategy");
			Assert.Equal("Dunes", Names(scene.games));
			Tap(scene.games, "Dunes");
			Assert.Equal("Oasis, Canyon", Names(scene.maps));
		}
	}

	// First tap selects an element, a second tap on it confirms; a choice refills the lists that depend on it and
	// clears theirs; the install buttons stay disabled (frame 2) or hidden while nothing is chosen.
	[Fact]
	public void ListsSelectConfirmAndRefillTheirDependents()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			StoreScene scene = new StoreScene();
			List<string> log = new List<string>();
			// A change to no element is logged as "changed none".
			scene.games.ElementChanged += e => log.Add("changed " + (e == null ? "none" : e.Name));
			scene.games.ElementSelected += e => log.Add("selected " + e.Name);
			Open(scene.shopButton, scene.categories);
			Assert.Equal("2 hidden", Frame(scene.pack) + " " + Frame(scene.install));

			Tap(scene.categories, "Shooters");
			Assert.Equal("2 hidden", Frame(scene.pack) + " " + Frame(scene.install));
			Tap(scene.games, "Frontline");
			// The first tap selects Frontline and the second confirms it; only then is it the
			// list's Selected element and the pack button enabled (frame 0).
			Tap(scene.games, "Frontline");
			Assert.Equal("Frontline", scene.games.Selected.GetComponent<ListElement>().Name);
			Assert.Equal("0 hidden", Frame(scene.pack) + " " + Frame(scene.install));
			// Choosing a map hides the pack button and shows the install button at frame 0.
			Tap(scene.maps, "Harbour");
			Assert.Equal("hidden 0", Frame(scene.pack) + " " + Frame(scene.install));

			log.Clear();
			Tap(scene.categories, "Strategy");
			// The log was cleared just before, so the category change raises only one
			// ElementChanged, with no element, and no ElementSelected.
			Assert.Equal("changed none", string.Join(", ", log));
			Assert.Equal("Dunes", Names(scene.games));
			Assert.Equal("", Names(scene.maps));
			Assert.True(scene.games.Selected == null);
			Assert.Equal("2 hidden", Frame(scene.pack) + " " + Frame(scene.install));
			// a disabled button does nothing
			Touches.Tap(scene.pack);
			// Installing takes maps off the shop's lists, as the install test shows, so Dunes
			// keeping its two shop maps shows the tap installed nothing.
			Assert.Equal(2, CategoryLoader.Instance.GetMaps("Dunes", false).Count);
		}
	}

	[Fact]
	public void InstallsAPackAndAMapThatThenShowInMyMapsHelpFirst()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			StoreScene scene = new StoreScene();
			int packs = 0;
			List<string> installed = new List<string>();
			MapInstaller.Instance.PackInstalled += () => packs++;
			// The error text is appended after a space; for a successful install it is null or
			// empty, which leaves "DUN-02 " with only the trailing space.
			MapInstaller.Instance.MapInstalled += (info, error) => installed.Add(info.mapid + " " + error);
			Open(scene.shopButton, scene.categories);
			Choose(scene.categories, scene.maps, "Shooters", "Frontline");
			Touches.Tap(scene.pack);
			Net.Until(() => packs == 1);
			Touches.Told(PopupText.INSTALL_MAP_PACK_SUCCESS);
			// The installed Frontline pack leaves the shop, so only Skirmish remains under
			// Shooters.
			Assert.Equal("Skirmish", Names(scene.games));
			Choose(scene.categories, scene.maps, "Strategy", "Dunes");
			Tap(scene.maps, "Canyon");
			Touches.Tap(scene.install);
			Net.Until(() => installed.Count == 1);
			Assert.Equal("DUN-02 ", installed[0]);
			Touches.Told(PopupText.INSTALL_MAP_SUCCESS);
			Assert.Equal("Oasis", Names(scene.maps));
			// The pack installed every Frontline map, so FRL-02's image is in the data folder too.
			Assert.True(File.Exists(Util.DataPath + "FRL-02.jpg"));

			// my maps: the help map first, then the installed ones
			Open(scene.localButton, scene.localCategories);
			// Help comes first, then the categories of the installed maps.
			Assert.Equal("Help, Shooters, Strategy", Names(scene.localCategories));
			Choose(scene.localCategories, scene.localMaps, "Shooters", "Frontline");
			Assert.Equal("Harbour, Old Town", Names(scene.localMaps));
		}
	}

	[Fact]
	public void ShopThatCannotBeReachedSaysSoAndListsNothing()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			// The store has nothing under this path, so both the map download and the shop data
			// fetch fail; it is set before the scene is built.
			Util.MapStoreURL = store.URL + "/missing";
			StoreScene scene = new StoreScene();
			// a map that failed to download is not installed
			MapInfo missing = new MapInfo();
			missing.mapid = "FRL-01";
			string failed = null;
			MapInstaller.Instance.MapInstalled += (info, error) => failed = error;
			// The install of FRL-01 must report an error through MapInstalled and leave no image
			// file behind.
			MapInstaller.Instance.InstallMap(missing);
			Net.Until(() => failed != null);
			Touches.Told(PopupText.INSTALL_MAP_FAILURE);
			Touches.Tap(scene.shopButton);
			// The shop reports the failed fetch in the popup and its categories stay empty.
			Net.Until(() => scene.popup.text.Text == PopupText.FETCH_SHOP_DATA_ERROR);
			Assert.Empty(scene.categories.Elements);
			Assert.False(File.Exists(Util.DataPath + "FRL-01.jpg"));
		}
	}

	[Fact]
	public void SwipeDeletesAnInstalledMapButNotTheHelpMap()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			StoreScene scene = new StoreScene();
			Open(scene.shopButton, scene.categories);
			Install("Dunes");
			Open(scene.localButton, scene.localCategories);
			Choose(scene.localCategories, scene.localMaps, "Strategy", "Dunes");
			int selected = 0;
			scene.localMaps.ElementSelected += e => selected++;
			// The swipe is on Oasis, the first local Dunes map; counting ElementSelected shows a
			// swipe does not select the element.
			Swipe(scene.localMaps.Elements[0]);
			Assert.Equal(0, selected);
			Touches.Tap(DeleteButton.Instance);
			Assert.Equal("Canyon", Names(scene.localMaps));
			Assert.False(File.Exists(Util.DataPath + "DUN-01.jpg"));
			// Only Canyon, DUN-02, is left among the installed Dunes maps.
			Assert.Equal(new string[] { "DUN-02" }, CategoryLoader.Instance.GetMaps("Dunes", true).ConvertAll(m => m.mapid));

			Choose(scene.localCategories, scene.localMaps, "Help", "Help");
			// The help map refuses deletion: the popup says so, its image stays and the Help
			// category keeps its one map.
			Swipe(scene.localMaps.Elements[0]);
			Touches.Tap(DeleteButton.Instance);
			Assert.Equal(PopupText.DELETION_EXCEPTION, scene.popup.text.Text);
			Assert.True(File.Exists(Util.DataPath + "HLP-01.jpg"));
			Assert.Single(CategoryLoader.Instance.GetMaps("Help", true));
		}
	}

	// In portrait the shop's lists slide (the categories out, the maps in); turned to landscape they stand side by side as before,
	// and back in portrait the categories show again.
	[Fact]
	public void ShopListsStandAsBeforeWhenTheScreenTurnsToLandscape()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			StoreScene scene = new StoreScene();
			// Positions are taken in the landscape size the tests run in, and the finally block
			// turns the screen back to it for later tests.
			Transform[] lists = { scene.categories.transform, scene.games.transform, scene.maps.transform };
			Vector3[] before = System.Array.ConvertAll(lists, t => t.localPosition);
			try {
				Turn(768, 1024);
				Open(scene.shopButton, scene.categories);
				Tap(scene.categories, "Shooters");
				Touches.Frames(20);
				// After a category tap in portrait, the categories list has shrunk to almost
				// nothing sideways, that is, slid out.
				Assert.True(lists[0].localScale.x < 0.01f);
				Turn(1024, 768);
				// In landscape every list returns to its first position at full scale.
				for (int i = 0; i < lists.Length; i++) {
					Assert.Equal(before[i], lists[i].localPosition);
					Assert.Equal(Vector3.one, lists[i].localScale);
				}
				Turn(768, 1024);
				Assert.Equal(before[0], lists[0].localPosition);
				Assert.Equal(Vector3.one, lists[0].localScale);
			} finally {
				Turn(1024, 768);
			}
		}
	}

	static void Turn(int width, int height)
	{
		// The new size only takes effect on the scene once frames run, hence the two frames.
		Screen.width = width;
		Screen.height = height;
		Touches.Frames(2);
	}

	static void Install(string game)
	{
		// The shop's maps of the game, which exist only after the shop data was loaded.
		List<MapInfo> maps = CategoryLoader.Instance.GetMaps(game, false);
		bool done = false;
		// The flag is set by the PackInstalled event, which the wait below watches.
		MapInstaller.Instance.PackInstalled += () => done = true;
		MapInstaller.Instance.InstallPack(maps);
		Net.Until(() => done);
		Touches.Told(PopupText.INSTALL_MAP_PACK_SUCCESS);
	}

	[Fact]
	public void LoadsTheChosenInstalledMap()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			StoreScene scene = new StoreScene();
			Open(scene.shopButton, scene.categories);
			Install("Frontline");
			Open(scene.localButton, scene.localCategories);
			// Frame 2 is the disabled load button before any map is chosen; tapping Old Town turns
			// it to frame 0.
			Assert.Equal(2, scene.load.animation2D.CurrentFrame);
			Choose(scene.localCategories, scene.localMaps, "Shooters", "Frontline");
			Tap(scene.localMaps, "Old Town");
			Assert.Equal(0, scene.load.animation2D.CurrentFrame);
			Touches.Tap(scene.load);
			Net.Until(() => Map.Instance.Info.mapid == "FRL-02");
			Assert.Equal("FRL-02", Map.Instance.Info.mapid);
			Assert.Equal(new Vector2(102.4f, 102.4f), Map.Instance.Size);
			// The my maps submenu, the list's parent, closes once a map is loaded.
			Assert.False(scene.localMaps.transform.parent.GetComponent<Submenu>().Enabled);
		}
	}

	[Fact]
	public void HelpMapHotspotsOpenTheirSubmenusOnlyOnTheHelpMap()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			StoreScene scene = new StoreScene();
			// The help map is installed without the shop, so it can be loaded before any download.
			MapInfo help = CategoryLoader.Instance.GetMaps("Help", true)[0];
			GameController.Instance.ChangeMap(help);
			Net.Until(() => Map.Instance.Info == help);
			Assert.True(scene.hotspot.enabled);
			Touches.Tap(scene.hotspot);
			Assert.True(scene.tools.Enabled);

			Open(scene.shopButton, scene.categories);
			Install("Skirmish");
			GameController.Instance.ChangeMap(CategoryLoader.Instance.GetMaps("Skirmish", true)[0]);
			Net.Until(() => Map.Instance.Info.mapid == "SKM-01");
			// On a map other than the help map the help hotspot is disabled.
			Assert.False(scene.hotspot.enabled);
		}
	}

	// The album's picture becomes the custom map CUS-01, loaded at once; my maps list it after the help map.
	[Fact]
	public void LoadsACustomImageAsTheMap()
	{
		using (MapStoreProcess store = new MapStoreProcess()) {
			StoreScene scene = new StoreScene();
			Open(scene.localButton, scene.localCategories);
			Touches.Tap(scene.custom);
			Net.Until(() => Map.Instance.Info.mapid == "CUS-01");
			Assert.Equal("CUS-01", Map.Instance.Info.mapid);
			Assert.Equal(new Vector2(80, 60), Map.Instance.Size);
			Assert.False(scene.popup.content.active);
			// Open taps the button once more and waits for the categories, which then list Custom
			// after Help.
			Touches.Tap(scene.localButton);
			Open(scene.localButton, scene.localCategories);
			Assert.Equal("Help, Custom", Names(scene.localCategories));
			Choose(scene.localCategories, scene.localMaps, "Custom", "Custom");
			Assert.Equal("Custom 01", Names(scene.localMaps));
		}
	}

	[Fact]
	public void ShareButtonsOpenTheShareAndMailAddresses()
	{
		StoreScene scene = new StoreScene();
		List<string> opened = new List<string>();
		System.Action<string> output = Debug.output;
		// Lines beginning "OpenURL " are captured without that prefix; the old output is restored
		// in finally so later tests log as before.
		Debug.output = line => { if (line.StartsWith("OpenURL ")) opened.Add(line.Substring(8)); };
		try {
			Touches.Tap(scene.shareButton);
			foreach (ObserverCollider button in scene.share) {
				Touches.Tap(button);
			}
		} finally {
			Debug.output = output;
		}
		// One address for each of the four buttons, in the order of the share array.
		Assert.Equal(4, opened.Count);
		Assert.StartsWith("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fwww.product-site.example", opened[0]);
		Assert.StartsWith("https://twitter.com/intent/tweet?text=", opened[1]);
		Assert.StartsWith("mailto:?subject=GamePlan&body=Planning%20our%20next%20game", opened[2]);
		Assert.Equal("http://www.product-site.example", opened[3]);
	}

	// UploadTest (in the example's gameplan scene): UPLOAD asks the game server for a unique id, posts the custom map under it
	// to the map store and opens the address the store answers, where the map then is.
	[Fact]
	public void UploadsACustomMapAndOpensItsAddress()
	{
		using (StandInServer server = new StandInServer())
		using (MapStoreProcess store = new MapStoreProcess()) {
			List<string> opened = new List<string>();
			System.Action<string> output = Debug.output;
			Debug.output = line => { if (line.StartsWith("OpenURL ")) opened.Add(line.Substring(8)); };
			try {
				// The player loop and the session singletons are reset so GameplanScene.Build
				// creates new ones from the host options set here.
				PlayerLoop.Reset();
				NetworkController.instance = null;
				PhotonMessageClasses.instance = null;
				GamePlanMessagesClasses.instance = null;
				Host.Options["server"] = "127.0.0.1:" + server.Port;
				Host.Options["store"] = store.URL;
				GameplanScene.Build();
				Touches.Frames(2);
				// The UPLOAD press is queued as a GUI click for the scene's next frames.
				GUI.clicks.Add("UPLOAD");
				Net.Until(() => opened.Count > 0);
			} finally {
				Debug.output = output;
				Host.Options.Clear();
			}
			Assert.StartsWith(store.URL + "/gameplan/custommaps/", opened[0]);
			// The opened address is fetched back with WWW; its bytes must equal the data
			// UploadTest posted.
			WWW map = new WWW(opened[0]);
			Assert.True(map.Wait(5000));
			Assert.Equal(((UploadTest)Object.FindObjectOfType(typeof(UploadTest))).data.bytes, map.bytes);
			// the session singletons go with the scene
			NetworkController.instance.photonClient.peer.Disconnect();
			PlayerLoop.Reset();
			NetworkController.instance = null;
			PhotonMessageClasses.instance = null;
			GamePlanMessagesClasses.instance = null;
		}
	}
}

// The map store's parts of the example's gameplan scene, found by name (the date check taken out, as in ToolTests), with the help map loaded.
class StoreScene
{
	public CategoryList categories, games, localCategories;
	public MapList maps, localMaps;
	public ObserverCollider pack, install, load, custom, shopButton, localButton, shareButton, hotspot;
	public ObserverCollider[] share;
	public Submenu tools;
	public Popup popup;

	public StoreScene()
	{
		// The scene is built first; every part below is then found by its GameObject name.
		ToolTests.Scene(false);
		categories = Part<CategoryList>("Shop Categories");
		games = Part<CategoryList>("Shop Games");
		maps = Part<MapList>("Shop Maps");
		localCategories = Part<CategoryList>("My Categories");
		localMaps = Part<MapList>("My Map List");
		pack = Part<ObserverCollider>("Install Pack");
		install = Part<ObserverCollider>("Install Map");
		load = Part<ObserverCollider>("Load Map");
		custom = Part<ObserverCollider>("Custom Image");
		shopButton = Part<ObserverCollider>("Map Locker Button");
		localButton = Part<ObserverCollider>("My Maps Button");
		shareButton = Part<ObserverCollider>("Share Button");
		hotspot = Part<ObserverCollider>("Help Tools");
		// The buttons are kept in the order the share test expects their addresses.
		share = new ObserverCollider[] { Part<ObserverCollider>("Facebook"), Part<ObserverCollider>("Twitter"), Part<ObserverCollider>("Mail"), Part<ObserverCollider>("Website") };
		tools = Part<Submenu>("Tools");
		popup = Popup.Instance;
	}

	static T Part<T>(string name) where T : Component
	{
		// Finds the first component of type T whose GameObject has the given name.
		return Touches.Find<T>(c => c.gameObject.name == name);
	}
}
