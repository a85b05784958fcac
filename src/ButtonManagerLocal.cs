/*
 * Switches one load button between frame 0 and frame 2 depending on whether the maps list has a
 * marked element; both change and selection events go to the same handler.
 */
using UnityEngine;

public class ButtonManagerLocal : MonoBehaviour {
	public CategoryList maps;

	public Animation2D loadButton;

	void Start()
	{
		loadButton.SetFrame(2);
		
		maps.ElementChanged += HandleMapsElementChanged;
		maps.ElementSelected += HandleMapsElementChanged;
	}
	
	void HandleMapsElementChanged(ListElement element)
	{
		if (element != null) {
			EnableMap ();
		} else {
			DisableMap ();
		}
	}

	void EnableMap()
	{
		loadButton.SetFrame (0);
	}

	void DisableMap ()
	{
		loadButton.SetFrame (2);
	}
}
