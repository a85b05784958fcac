using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

// The map lists. Local lists come from the maps installed under Util.DataPath (its index file and the maps' pictures),
// shop lists from the map store's list, downloaded with the thumbnails when first asked for. A shop list leaves out
// the maps installed in their latest version. Both lists are lines of tab-separated fields:
// "category", name, colour (RRGGBB) and "map", category, game, id, name, credit, version.
public class CategoryLoader : MonoBehaviour
{
	public enum Lists
	{
		Categories,
		Games
	}

	public const string INDEX = "maps.txt";
	public const string SHOP_FOLDER = "shop/";

	// A map line of a list.
	public class Entry
	{
		public string category;
		public string game;
		public int version;
		public MapInfo info;
	}

	private static CategoryLoader instance;

	private List<Entry> shopMaps;
	private Dictionary<string, Color> shopColors;
	private Coroutine loading;
	private Action<string> loaded;

	public static CategoryLoader Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(CategoryLoader)) as CategoryLoader;
			}
			return instance;
		}
	}

	public static string IndexPath
	{
		get { return Util.DataPath + INDEX; }
	}

	void Awake()
	{
		instance = this;
		InstallShippedMaps();
	}

	// The maps that ship with the game (the help map) are copied into Util.DataPath once per installation.
	private void InstallShippedMaps()
	{
		// The index file is the marker: once it exists, nothing is copied again.
		if (File.Exists(IndexPath)) {
			return;
		}
		try {
			Directory.CreateDirectory(Util.DataPath);
			foreach (string file in Directory.GetFiles(Application.streamingAssetsPath)) {
				// An existing file of the same name is overwritten.
				File.Copy(file, Util.DataPath + Path.GetFileName(file), true);
			}
		} catch (Exception e) {
			Debug.LogError(PopupText.INIT_MAPS_FAILURE + ": " + e.Message);
		}
	}

	// The categories (Lists.Categories) or the games of the category NAME (Lists.Games). A shop list not yet downloaded
	// gives null and starts the download; onLoaded is called when it ends, with null or the error.
	public List<Category> GetCategoryList(string name, Lists type, bool isLocal, Action<string> onLoaded)
	{
		Dictionary<string, Color> colors;
		List<Entry> maps = isLocal ? ReadInstalled(out colors) : GetShop(out colors, onLoaded);
		if (maps == null) {
			return null;
		}
		List<Category> list = new List<Category>();
		foreach (Entry entry in maps) {
			string item = type == Lists.Categories ? entry.category : (entry.category == name ? entry.game : null);
			// Each name appears once, in the order it is first met. A category without a colour
			// line shows white.
			if (item != null && !list.Exists(c => c.name == item)) {
				Color color;
				list.Add(new Category(item, colors.TryGetValue(entry.category, out color) ? color : Color.white));
			}
		}
		return list;
	}

	// The maps of the game NAME.
	public List<MapInfo> GetMaps(string name, bool isLocal)
	{
		Dictionary<string, Color> colors;
		// Before the shop list is downloaded, this starts the download and gives an empty list.
		List<Entry> maps = isLocal ? ReadInstalled(out colors) : GetShop(out colors, null);
		List<MapInfo> list = new List<MapInfo>();
		if (maps != null) {
			foreach (Entry entry in maps) {
				if (entry.game == name) {
					list.Add(entry.info);
				}
			}
		}
		return list;
	}

	// Deletes an installed map: its pictures and its line. The help map stays.
	public void RemoveMap(MapInfo info)
	{
		if (info.IsHelp) {
			Popup.Instance.DisplayMessage(PopupText.DELETION_EXCEPTION);
			return;
		}
		Dictionary<string, Color> colors;
		List<Entry> maps = ReadInstalled(out colors);
		maps.RemoveAll(e => e.info.mapid == info.mapid);
		WriteInstalled(maps, colors);
		// File.Delete does not throw for a file that does not exist.
		File.Delete(Map.PicturePath(info));
		File.Delete(Util.DataPath + info.thumbnail);
	}

	// Forgets the downloaded shop data, so that the next shop list downloads it anew.
	public void ResetShop()
	{
		// This is cancelled first, so a running download cannot store its list after the reset.
		CancelLoading();
		shopMaps = null;
		shopColors = null;
		if (Directory.Exists(Util.DataPath + SHOP_FOLDER)) {
			Directory.Delete(Util.DataPath + SHOP_FOLDER, true);
		}
	}

	public void CancelLoading()
	{
		if (loading != null) {
			StopCoroutine(loading);
			loading = null;
		}
		// Callbacks still waiting are dropped without being called.
		loaded = null;
	}

	// Adds a map of the shop list, its pictures saved, to the installed maps (replacing an older version).
	public void AddInstalled(MapInfo info)
	{
		// Only works once the shop list is downloaded.
		Entry shop = shopMaps == null ? null : shopMaps.Find(e => e.info.mapid == info.mapid);
		if (shop == null) {
			throw new InvalidOperationException(info.mapid + " is not in the map store's list");
		}
		Dictionary<string, Color> colors;
		List<Entry> maps = ReadInstalled(out colors);
		maps.RemoveAll(e => e.info.mapid == info.mapid);
		maps.Add(shop);
		// shopColors is set together with shopMaps, so it is not null here.
		if (shopColors.ContainsKey(shop.category)) {
			colors[shop.category] = shopColors[shop.category];
		}
		WriteInstalled(maps, colors);
	}

	// Adds a map that did not come from the shop (a custom image) to the installed maps.
	public void AddInstalled(Entry entry, Color color)
	{
		Dictionary<string, Color> colors;
		List<Entry> maps = ReadInstalled(out colors);
		maps.Add(entry);
		colors[entry.category] = color;
		WriteInstalled(maps, colors);
	}

	public List<Entry> ReadInstalled(out Dictionary<string, Color> colors)
	{
		colors = new Dictionary<string, Color>();
		return File.Exists(IndexPath) ? Parse(File.ReadAllText(IndexPath), colors, "") : new List<Entry>();
	}

	private void WriteInstalled(List<Entry> maps, Dictionary<string, Color> colors)
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, Color> color in colors) {
			// Only categories that still have a map keep their colour line.
			if (maps.Exists(e => e.category == color.Key)) {
				Color c = color.Value;
				// RRGGBB. For example, Color(1, 0, 0.2) gives 255, 0, 51, which is "FF0033".
				lines.Add("category\t" + color.Key + "\t" + (Mathf.RoundToInt(c.r * 255) << 16 | Mathf.RoundToInt(c.g * 255) << 8 | Mathf.RoundToInt(c.b * 255)).ToString("X6"));
			}
		}
		foreach (Entry e in maps) {
			// The field order must match Parse. A tab in a name would shift the fields.
			lines.Add(string.Join("\t", new string[] { "map", e.category, e.game, e.info.mapid, e.info.mapname, e.info.credit, e.version.ToString() }));
		}
		File.WriteAllLines(IndexPath, lines.ToArray());
	}

	// Thumbnails are named after the map: ID_thumb.png in thumbFolder under Util.DataPath.
	public static List<Entry> Parse(string text, Dictionary<string, Color> colors, string thumbFolder)
	{
		List<Entry> maps = new List<Entry>();
		// Lines that are neither "category" nor "map" are skipped, empty ones too. A bad number or
		// a short line throws.
		foreach (string line in text.Split('\n')) {
			string[] fields = line.TrimEnd('\r').Split('\t');
			if (fields[0] == "category") {
				int rgb = int.Parse(fields[2], NumberStyles.HexNumber);
				colors[fields[1]] = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
			} else if (fields[0] == "map") {
				Entry e = new Entry();
				e.category = fields[1];
				e.game = fields[2];
				e.version = int.Parse(fields[6]);
				e.info = new MapInfo();
				e.info.mapid = fields[3];
				e.info.mapname = fields[4];
				e.info.credit = fields[5];
				e.info.thumbnail = thumbFolder + fields[3] + "_thumb.png";
				maps.Add(e);
			}
		}
		return maps;
	}

	// The shop maps not installed in their latest version (an older installed one is marked updated); null while downloading.
	private List<Entry> GetShop(out Dictionary<string, Color> colors, Action<string> onLoaded)
	{
		// Null while no shop list is downloaded.
		colors = shopColors;
		if (shopMaps == null) {
			if (onLoaded != null) {
				// Callbacks gather while one download runs; a second download is never started.
				loaded += onLoaded;
			}
			if (loading == null) {
				loading = StartCoroutine(DownloadShop());
			}
			return null;
		}
		Dictionary<string, Color> installedColors;
		List<Entry> installed = ReadInstalled(out installedColors);
		List<Entry> list = new List<Entry>();
		foreach (Entry entry in shopMaps) {
			Entry local = installed.Find(e => e.info.mapid == entry.info.mapid);
			// isUpdated is set on the shared shop entries. It is true for any installed version.
			entry.info.isUpdated = local != null;
			if (local == null || local.version < entry.version) {
				list.Add(entry);
			}
		}
		return list;
	}

	private IEnumerator DownloadShop()
	{
		// Cancelling stops this coroutine, so neither the list nor the callbacks follow.
		Popup.Instance.DisplayStateCancel(PopupText.FETCH_SHOP_DATA, CancelLoading);

		WWW www = new WWW(Util.MapStoreURL + "/gameplan/maps/list.txt");
		yield return www;

		string error = www.error;
		string message = PopupText.FETCH_SHOP_DATA_ERROR;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		List<Entry> maps = null;
		if (error == null) {
			try {
				maps = Parse(www.text, colors, SHOP_FOLDER);
			} catch (Exception e) {
				error = e.Message;
				message = PopupText.PROCESS_SHOP_DATA_ERROR;
			}
		}
		// Every thumbnail must load before the list is kept. One failure discards the list, but
		// the thumbnails already saved stay on disk.
		if (error == null) {
			Directory.CreateDirectory(Util.DataPath + SHOP_FOLDER);
			foreach (Entry entry in maps) {
				WWW thumb = new WWW(Util.MapStoreURL + "/gameplan/maps/" + entry.info.mapid + "_thumb.png");
				yield return thumb;
				if (thumb.error != null) {
					error = thumb.error;
					break;
				}
				File.WriteAllBytes(Util.DataPath + entry.info.thumbnail, thumb.bytes);
			}
		}

		// Cleared before the callbacks, so a callback can start a new download.
		loading = null;
		if (error == null) {
			shopMaps = maps;
			shopColors = colors;
			Popup.Instance.Hide();
		} else {
			Debug.Log(message + " " + error);
			Popup.Instance.DisplayMessage(message);
		}
		// Copied and cleared first, so a callback that asks again waits for the next download.
		Action<string> done = loaded;
		loaded = null;
		if (done != null) {
			done(error);
		}
	}
}
