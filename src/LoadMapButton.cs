/*
 * Loads the map marked in the linked MapList. Touches are ignored while nothing is marked, and
 * after the delay the submenu closes and the game switches to that map.
 */
using UnityEngine;

public class LoadMapButton : DelayButton
{
	public MapList mapList;

	protected override void Start ()
	{
		base.Start();
	}

	protected override void ColliderTouchUpHandler (ObserverTouch touch)
	{
		if (mapList.Selected != null)
			base.ColliderTouchUpHandler (touch);
	}

	protected override void PostDelayAction ()
	{
		// The selection is checked again because it can change while the delay runs.
		if (mapList.Selected != null) {
			base.PostDelayAction ();

			MapInfo info = mapList.Selected.GetComponent<MapListElement> ().info;

			Menu.Instance.CloseSubmenu ();

			GameController.Instance.ChangeMap(info);
		}
	}
}
