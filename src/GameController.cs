using System.Collections.Generic;
using UnityEngine;

// Starts the Gameplan app: makes the local player's tools from the tools prefab, loads the last map (the help map at first),
// and keeps every player's ToolManager by player id. It registers the view with Stats at start and a play when a game starts.
// Its network part (connecting, hosting, joining, the remote players' tools) belongs to the sessions.
public class GameController : MonoBehaviour
{
	public delegate void ToolEventHandler(int playerID, ToolManager tool);
	public delegate void PlayerIDUpdatedHandler(int oldID, int newID);

	public event VoidDelegate GameStarted;
	public event VoidDelegate GameFinished;
	public event ToolEventHandler ToolCreated;
	public event ToolEventHandler ToolDestroyed;
	public event PlayerIDUpdatedHandler PlayerIDUpdated;

	// The tools of one player as a prefab: ToolManager, History, the tools, EditInitalizer and their models.
	public GameObject toolsPrefab;
	// The local player's id until a session gives another.
	public int localPlayerID;

	private static GameController instance;
	// Each player's lasting id (PrefNamesInt.playerID for the local one) and app version (AppVersion), by player id.
	private Dictionary<int, int> uniqueIds = new Dictionary<int, int>();
	private Dictionary<int, int> appVersions = new Dictionary<int, int>();

	public static GameController Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(GameController)) as GameController;
			}
			return instance;
		}
	}

	public ToolManager LocalTools { get; private set; }

	public Dictionary<int, ToolManager> Tools { get; private set; }

	void Awake()
	{
		instance = this;
		Tools = new Dictionary<int, ToolManager>();
	}

	void Start()
	{
		GameStarted += Stats.RegisterPlay;
		Stats.RegisterView();

		LocalTools = CreateTools(localPlayerID);
		LocalTools.IsLocal = true;
		LocalTools.ToolSettings = new Settings();
		LocalTools.ToolSettings.InitAsLocal();
		uniqueIds[localPlayerID] = PlayerPrefs.GetInt(PrefNamesInt.playerID.ToString());
		appVersions[localPlayerID] = (int)(LicenseCheck.Instance.IsLite ? AppVersion.Lite : AppVersion.Full);
		OnToolCreated(localPlayerID, LocalTools);

		string lastMap = PlayerPrefs.GetString(PrefNames.lastMapID.ToString());
		MapInfo map = new MapInfo();
		map.mapid = string.IsNullOrEmpty(lastMap) ? MapInfo.HELP_ID : lastMap;
		ChangeMap(map);
	}

	// A player's tools: a copy of the tools prefab, kept under the player's id.
	private ToolManager CreateTools(int playerID)
	{
		GameObject tools = Instantiate(toolsPrefab) as GameObject;
		tools.name = "Tools " + playerID;
		tools.SetActive(true);
		ToolManager manager = tools.GetComponent<ToolManager>();
		Tools[playerID] = manager;
		return manager;
	}

	public void ChangeMap(MapInfo info)
	{
		Map.Instance.LoadMap(info);
	}

	// Asks for the local player's colour by its palette index; alone, the colour is taken at once.
	public void SetPlayerColor(int colorIndex)
	{
		LocalTools.ToolSettings.ToolColor = ColorPallete.Instance.GetColor(colorIndex);
	}

	public List<PlayerMapData> GetPlayerMap()
	{
		List<PlayerMapData> map = new List<PlayerMapData>();
		foreach (KeyValuePair<int, int> item in uniqueIds) {
			PlayerMapData data = new PlayerMapData();
			data.playerId = item.Key;
			data.uniqueId = item.Value;
			map.Add(data);
		}
		return map;
	}

	public List<AppVersionData> GetAppVersion()
	{
		List<AppVersionData> versions = new List<AppVersionData>();
		foreach (KeyValuePair<int, int> item in appVersions) {
			AppVersionData data = new AppVersionData();
			data.appVersion = item.Value;
			data.uniqueId = uniqueIds[item.Key];
			versions.Add(data);
		}
		return versions;
	}

	public void OnToolCreated(int playerID, ToolManager tool)
	{
		if (ToolCreated != null) {
			ToolCreated(playerID, tool);
		}
	}
}
