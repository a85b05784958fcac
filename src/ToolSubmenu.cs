using UnityEngine;

// The tools submenu: while it is open the user edits (the tools draw, his objects can be moved and their anchors show).
// It also opens an icon list beside the button that asked for it, and closes the lists.
public class ToolSubmenu : MonoBehaviour
{
	public delegate void EditModeStateChangedHandler(bool state);

	public event EditModeStateChangedHandler EditModeStateChanged;

	public Submenu submenu;
	// The icon lists, found by name; each holds a "Slider" with the icons.
	public Transform[] lists;
	public float listSpacing = 1f;

	private static ToolSubmenu instance;

	public static ToolSubmenu Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(ToolSubmenu)) as ToolSubmenu;
			}
			return instance;
		}
	}

	public bool IsEditing { get; private set; }

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		submenu.StateChange += SetEditing;
		Disable(null);
	}

	private void SetEditing(bool state)
	{
		if (IsEditing != state) {
			IsEditing = state;
			if (!state) {
				Disable(null);
			}
			if (EditModeStateChanged != null) {
				EditModeStateChanged(state);
			}
		}
	}

	public Transform GetSlideList(string name)
	{
		foreach (Transform list in lists) {
			if (list.name == name) {
				return list;
			}
		}
		return null;
	}

	// Opens the named list to the right of the button, level with it. height (the tools list's height) is not used:
	// each list keeps the size the scene gives it.
	public void Enable(string name, Transform button, float height)
	{
		Disable(null);
		Transform list = GetSlideList(name);
		if (list == null) {
			return;
		}
		SlideList slide = list.GetComponent<SlideList>();
		float width = slide == null ? 0 : slide.ColliderSize.x;
		Vector3 position = button.position;
		position.x += button.lossyScale.x * (button.GetComponent<ObserverCollider>().ColliderSize.x / 2) + listSpacing + width / 2;
		position.z -= 1;
		list.position = position;
		list.gameObject.SetActiveRecursively(true);
		Util.MoveToLayer(list, Config.GUI_LAYER);
	}

	// Closes the named list, or every list for no name.
	public void Disable(string name)
	{
		foreach (Transform list in lists) {
			if (name == null || list.name == name) {
				list.gameObject.SetActiveRecursively(false);
			}
		}
	}
}
