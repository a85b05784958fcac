/*
 * InstallMap and InstallPack each run a coroutine that waits for Download once per map. Download
 * reports its outcome only through the shared error field, which the caller reads right after the
 * yield. Each install ends with a popup message and raises MapInstalled or PackInstalled. The
 * album handler works without downloading: it copies the picked file locally, registers the entry
 * and asks GameController to switch to that map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Installs maps: copies a map's picture (ID.jpg, as Map reads it) and thumbnail (ID_thumb.png) from the map store into Util.DataPath and
// adds it to the installed maps. A picture picked from the photo album is installed as a custom map and loaded.
public class MapInstaller : MonoBehaviour
{
	public delegate void PackInstalledHandler();
	public delegate void MapInstalledHandler(MapInfo info, string error);

	public event PackInstalledHandler PackInstalled;
	public event MapInstalledHandler MapInstalled;

	public const string CUSTOM_CATEGORY = "Custom";

	private static MapInstaller instance;

	/// <summary>
	/// Set by Download: null at its start and after success, otherwise the web error or the message
	/// of the exception thrown while saving.
	/// </summary>
	private string error;

	public static MapInstaller Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(MapInstaller)) as MapInstaller;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		EtceteraAndroidManager.albumChooserSucceededEvent += HandleAlbumChooserSucceeded;
	}

	/// <summary>
	/// The album event is static, so the handler is removed here to keep it from running on a
	/// destroyed installer.
	/// </summary>
	void OnDestroy()
	{
		EtceteraAndroidManager.albumChooserSucceededEvent -= HandleAlbumChooserSucceeded;
	}

	void OnMapInstalled(MapInfo info, string error)
	{
		if (MapInstalled != null)
			MapInstalled(info, error);
	}

	void OnPackInstalled()
	{
		if (PackInstalled != null)
			PackInstalled();
	}

	public void InstallMap(MapInfo info)
	{
		StartCoroutine(InstallMapRoutine(info));
	}

	public void InstallPack(List<MapInfo> maps)
	{
		// The list is copied, so changes the caller makes to its own list during the install don't
		// reach the loop.
		StartCoroutine(InstallPackRoutine(new List<MapInfo>(maps)));
	}

	private IEnumerator InstallMapRoutine(MapInfo info)
	{
		Popup.Instance.DisplayState(string.Format(PopupText.INSTALL_MAP_START, info.mapname));

		// Passing "{0}" as the last argument leaves a {0} placeholder in the formatted text, which
		// Download fills with the percentage; the null saveText skips the saving state.
		yield return StartCoroutine(Download(info, string.Format(PopupText.INSTALL_MAP_DOWNLOAD, info.mapname, "{0}"), null));

		if (error != null) {
			Debug.Log(PopupText.INSTALL_MAP_FAILURE + " " + info.mapid + ": " + error);
		}
		Popup.Instance.DisplayMessage(error == null ? PopupText.INSTALL_MAP_SUCCESS : PopupText.INSTALL_MAP_FAILURE);
		OnMapInstalled(info, error);
	}

	private IEnumerator InstallPackRoutine(List<MapInfo> maps)
	{
		// Counts the maps whose download or save failed; the loop goes on with the next map after
		// a failure.
		int failed = 0;
		for (int i = 0; i < maps.Count; i++) {
			MapInfo info = maps[i];
			Popup.Instance.DisplayState(string.Format(PopupText.INSTALL_MAP_PACK_START, i + 1, maps.Count, info.mapname));

			yield return StartCoroutine(Download(info,
				string.Format(PopupText.INSTALL_MAP_PACK_DOWNLOAD, i + 1, maps.Count, info.mapname, "{0}"),
				string.Format(PopupText.INSTALL_MAP_PACK_SAVE, i + 1, maps.Count, info.mapname)));

			if (error != null) {
				Debug.Log(PopupText.INSTALL_MAP_FAILURE + " " + info.mapid + ": " + error);
				failed++;
			}
		}
		// With 5 maps and 2 failures, the failure text gets 3 installed and 2 failed.
		Popup.Instance.DisplayMessage(failed == 0 ? PopupText.INSTALL_MAP_PACK_SUCCESS : string.Format(PopupText.INSTALL_MAP_PACK_FAILURE, maps.Count - failed, failed));
		OnPackInstalled();
	}

	// Downloads the map's files, showing the progress (progressText with {0} for the percentage), then saves them; error is null when it worked.
	private IEnumerator Download(MapInfo info, string progressText, string saveText)
	{
		error = null;
		// Both files are downloaded before either is written, so a failed second download leaves
		// no file of this map saved.
		string[] files = new string[] { info.mapid + ".jpg", info.mapid + "_thumb.png" };
		byte[][] data = new byte[files.Length][];
		// The loop stops after the first file that returns an error.
		for (int i = 0; i < files.Length && error == null; i++) {
			WWW www = new WWW(Util.MapStoreURL + "/gameplan/maps/" + files[i]);
			while (!www.isDone) {
				// Progress spans all files: with 2 files and the second at 40%, it shows (1 + 0.4)
				// * 100 / 2 = 70.
				Popup.Instance.DisplayState(string.Format(progressText, (int)((i + www.progress) * 100f / files.Length)));
				yield return null;
			}
			error = www.error;
			data[i] = www.bytes;
		}
		if (error != null) {
			yield break;
		}
		if (saveText != null) {
			Popup.Instance.DisplayState(saveText);
		}
		try {
			for (int i = 0; i < files.Length; i++) {
				// Util.DataPath is joined to the file name without a separator, so it must end
				// with one.
				File.WriteAllBytes(Util.DataPath + files[i], data[i]);
			}
			// The map counts as installed only after both files are written; an exception in
			// either step becomes the error.
			CategoryLoader.Instance.AddInstalled(info);
		} catch (Exception e) {
			error = e.Message;
		}
	}

	// The picked picture becomes the next custom map (its own thumbnail too) and is loaded.
	private void HandleAlbumChooserSucceeded(string imagePath)
	{
		Popup.Instance.DisplayState(PopupText.CUSTOM_IMAGE_SAVE);

		// The last custom id used is kept in player prefs; with none saved, numbering starts from
		// CUS-00.
		string last = PlayerPrefs.GetString(PrefNames.lastCustomID.ToString(), "CUS-00");
		CategoryLoader.Entry entry = new CategoryLoader.Entry();
		entry.category = CUSTOM_CATEGORY;
		entry.game = CUSTOM_CATEGORY;
		entry.info = new MapInfo();
		// Adds one to the number after the four-character prefix: CUS-07 becomes CUS-08, and
		// CUS-99 becomes CUS-100, since the "00" format pads to at least two digits.
		entry.info.mapid = "CUS-" + (int.Parse(last.Substring(4)) + 1).ToString("00");
		entry.info.mapname = "Custom " + entry.info.mapid.Substring(4);
		entry.info.credit = PlayerPrefs.GetString("username");
		entry.info.thumbnail = entry.info.mapid + "_thumb.png";
		try {
			// The same picture serves as map picture and thumbnail; overwriting replaces any files
			// left under this id.
			File.Copy(imagePath, Map.PicturePath(entry.info), true);
			File.Copy(imagePath, Util.DataPath + entry.info.thumbnail, true);
			CategoryLoader.Instance.AddInstalled(entry, Color.white);
		} catch (Exception e) {
			Debug.Log(PopupText.CUSTOM_MAP_LOAD_ERROR + ": " + e.Message);
			Popup.Instance.DisplayMessage(PopupText.CUSTOM_MAP_LOAD_ERROR);
			return;
		}
		// The new id is saved only after the copies and the registration succeed, so after a
		// failure the next pick tries the same number again.
		PlayerPrefs.SetString(PrefNames.lastCustomID.ToString(), entry.info.mapid);
		Popup.Instance.Hide();

		GameController.Instance.ChangeMap(entry.info);
	}
}
