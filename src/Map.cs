using System.Collections;
using UnityEngine;

// The map under the drawings: a quad showing the map's picture, 0.1 world units a pixel, centred on this object.
// The picture of a map is the file Util.DataPath + mapid + ".jpg"; a map without one shows a blank placeholder of screen size,
// and a picture that can't be read leaves the map loaded with status Error.
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class Map : MonoBehaviour
{
	public delegate void MapLoadedHandler(ActionStatus status);

	public event MapLoadedHandler MapLoaded;
	public event VoidDelegate MapDestroyed;

	private static Map instance;

	public static Map Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(Map)) as Map;
			}
			return instance;
		}
	}

	public Vector2 Size { get; private set; }
	public MapInfo Info { get; private set; }

	void Awake()
	{
		instance = this;
		Size = new Vector2(Config.SCREEN_WIDTH, Config.SCREEN_HEIGHT) * 0.1f;
	}

	internal static string PicturePath(MapInfo info)
	{
		return Util.DataPath + info.mapid + ".jpg";
	}

	public void LoadMap(MapInfo info)
	{
		// Stopping by name ends only a Load started by name, so only the latest LoadMap finishes.
		StopCoroutine("Load");
		StartCoroutine("Load", info);
	}

	IEnumerator Load(object param)
	{
		MapInfo info = (MapInfo)param;
		if (Info != null) {
			OnMapDestroyed();
		}
		// LoadImage resizes this to the picture's size.
		Texture2D picture = new Texture2D(2, 2);
		ActionStatus status = ActionStatus.Finished;
		WWW www = new WWW("file://" + PicturePath(info));
		yield return www;
		// A picture that cannot be fetched gives the blank placeholder with status Finished. Only
		// one that cannot be decoded gives Error.
		if (www.error != null) {
			picture = null;
		} else if (!picture.LoadImage(www.bytes)) {
			Debug.Log("Map " + info.mapid + ": picture not loaded");
			picture = null;
			status = ActionStatus.Error;
		}
		if (picture == null) {
			picture = new Texture2D((int)Config.SCREEN_WIDTH, (int)Config.SCREEN_HEIGHT);
		}
		picture.name = info.mapid;
		// The old texture is destroyed only after a map was loaded, so the material's first
		// texture is kept.
		if (Info != null) {
			Destroy(renderer.material.mainTexture);
		}
		renderer.material.mainTexture = picture;
		// For example, a 1024 by 768 picture gives 102.4 by 76.8 units.
		Size = new Vector2(picture.width, picture.height) * 0.1f;
		GetComponent<MeshFilter>().sharedMesh = Util.PrepareMesh(picture.width, picture.height);
		Info = info;
		// A map loaded with the blank placeholder is still saved as the last map.
		if (status == ActionStatus.Finished) {
			PlayerPrefs.SetString(PrefNames.lastMapID.ToString(), info.mapid);
		}
		Debug.Log("Map " + info.mapid + " loaded, " + Size);
		OnMapLoaded(status);
	}

	private void OnMapLoaded(ActionStatus status)
	{
		if (MapLoaded != null) {
			MapLoaded(status);
		}
	}

	private void OnMapDestroyed()
	{
		if (MapDestroyed != null) {
			MapDestroyed();
		}
	}
}
