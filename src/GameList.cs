using System.Collections.Generic;
using UnityEngine;

// The sessions the lobby offers: one GameElement per game that PhotonServerService finds, sorted by the current filter
// (room, host, map or game name); a game that times out leaves the list. It is rendered only while enabled
// (the refresh button enables it once the lobby is joined).
public class GameList : ScalingList
{
	public enum Filter
	{
		Room,
		Host,
		Map,
		Game
	}

	public delegate void FilterChangedHandler(Filter filter);
	public event FilterChangedHandler FilterChanged;

	public GameElement listElement;
	public Renderer headline;

	private static GameList instance;
	private Filter currentFilter;
	private bool isEnabled;
	private Dictionary<string, IGame> games = new Dictionary<string, IGame>();
	private Dictionary<Filter, IComparer<GameElement>> comparers = new Dictionary<Filter, IComparer<GameElement>>();

	public static GameList Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(GameList)) as GameList;
			}
			return instance;
		}
	}

	public bool IsEnabled
	{
		get { return isEnabled; }
		set
		{
			isEnabled = value;
			Util.MoveToLayer(transform, value ? Config.GUI_LAYER : Config.NO_RENDER_LAYER);
		}
	}

	public Filter CurrentFilter
	{
		get { return currentFilter; }
		set
		{
			currentFilter = value;
			Rebuild();
			if (FilterChanged != null) {
				FilterChanged(value);
			}
		}
	}

	protected override void AwakeAction()
	{
		base.AwakeAction();
		instance = this;
		comparers[Filter.Room] = new RoomNameComparer();
		comparers[Filter.Host] = new HostNameComparer();
		comparers[Filter.Map] = new MapNameComparer();
		comparers[Filter.Game] = new GameNameComparer();

		if (headline != null) {
			additionBounds = headline.bounds;
			additionTransform = headline.transform;
		} else {
			additionBounds = new Bounds(transform.position, Vector3.zero);
		}
		IsEnabled = false;
	}

	protected override void Start()
	{
		base.Start();
		PhotonServerService.Instance.ServerFound += HandleServerFound;
		PhotonServerService.Instance.ServerTimeout += HandleServerTimeout;
	}

	private void HandleServerFound(IGame game)
	{
		games[game.Name] = game;
		Rebuild();
	}

	private void HandleServerTimeout(IGame game)
	{
		games.Remove(game.Name);
		Rebuild();
	}

	// Lays the list out anew: an element per game, in the order of the current filter.
	private void Rebuild()
	{
		slideList.Clear();
		List<GameElement> elements = new List<GameElement>();
		foreach (IGame game in games.Values) {
			GameElement element = Instantiate(listElement) as GameElement;
			element.gameObject.SetActiveRecursively(true);
			element.Game = game;
			elements.Add(element);
		}
		elements.Sort(comparers[currentFilter]);
		foreach (GameElement element in elements) {
			slideList.Add(element.gameObject);
		}
		TryResizeList();
	}
}
