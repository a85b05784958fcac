/*
 * Drives the pack and map install buttons from the selection events of three chained lists
 * (categories, games, maps) and from install results. Start sets the initial button state and
 * subscribes every handler. Each handler then moves the buttons into one of three states: pack
 * button visible at frame 0, map button visible at frame 0, or pack button visible at frame 2.
 * After an install, the affected list is refreshed, and when that list ends up empty the refresh
 * moves up the chain to the parent list.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour {
	public CategoryList categories;
	public CategoryList games;
	public CategoryList maps;

	public Animation2D packButton;

	public Animation2D mapButton;

	void Start()
	{
		// The pack button starts at frame 2 and the map button hidden, until a game is marked.
		packButton.SetFrame(2);

		mapButton.renderer.enabled = false;

		categories.ElementChanged += HandleCategoriesElementChanged;
		categories.ElementSelected += HandleCategoriesElementSelected;
		games.ElementChanged += HandleGamesElementChanged;
		games.ElementSelected += HandleGamesElementSelected;
		maps.ElementChanged += HandleMapsElementChanged;
		maps.ElementSelected += HandleMapsElementSelected;

		MapInstaller.Instance.PackInstalled += HandlePackInstalled;
		MapInstaller.Instance.MapInstalled += HandleMapInstalled;
	}

	void HandlePackInstalled ()
	{
		games.UpdateList ();
		// When an installed pack leaves no games in the list, the categories list is refreshed as
		// well.
		if (games.Elements.Count == 0)
			categories.UpdateList ();
	}

	void HandleMapInstalled (MapInfo info, string error)
	{
		maps.UpdateList ();
		// If the installed map was the last one, this falls through to the pack handling, which
		// refreshes games and, if those are empty too, categories.
		if (maps.Elements.Count == 0)
			HandlePackInstalled ();
	}

	void HandleMapsElementSelected (ListElement element)
	{
	}

	void HandleGamesElementSelected (ListElement element)
	{
		EnablePack ();
	}

	void HandleCategoriesElementSelected (ListElement element)
	{
		DisablePack ();
	}

	void HandleCategoriesElementChanged (ListElement element)
	{
		DisablePack ();
	}
	
	/// <summary>
	/// Clearing the map selection goes back to the pack button at frame 0, not to frame 2.
	/// </summary>
	void HandleMapsElementChanged(ListElement element)
	{
		if (element != null) {
			EnableMap ();
		} else {
			EnablePack ();
		}
	}

	void HandleGamesElementChanged(ListElement element)
	{
		if (element != null) {
			EnablePack ();
		} else {
			DisablePack ();
		}
	}

	void EnablePack ()
	{
		packButton.renderer.enabled = true;

		mapButton.renderer.enabled = false;

		packButton.SetFrame (0);
	}

	void EnableMap()
	{
		packButton.renderer.enabled = false;

		mapButton.renderer.enabled = true;
		
		mapButton.SetFrame (0);
	}

	void DisablePack ()
	{
		// EnablePack shows the pack button and hides the map button, and the frame is then changed
		// to 2, so the pack button stays visible in the frame that the install buttons ignore.
		EnablePack ();
		packButton.SetFrame (2);
	}
}
