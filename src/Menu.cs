using UnityEngine;

// The sidebar at the left edge of the screen. Its buttons open and close the submenus paired with them (buttons[i] with submenus[i]);
// one submenu is open at a time. When the screen changes it moves back to the edge and tells its listeners (MenuFitToOrientation).
public class Menu : MonoBehaviour
{
	private static Menu instance;
	// A line of debug text that scripts set.
	public static string debug = string.Empty;

	public event VoidDelegate MenuFitToOrientation;

	public ObserverCollider[] buttons;
	public Submenu[] submenus;
	public float sidebarWidth = 8f;

	public static Menu Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(Menu)) as Menu;
			}
			return instance;
		}
	}

	public float SidebarWidth
	{
		get { return sidebarWidth; }
	}

	void Awake()
	{
		instance = this;
		foreach (ObserverCollider button in buttons) {
			button.TouchUp += HandleButtonTouchUp;
		}
	}

	void Start()
	{
		OrientationManager.Instance.OrientationChanged += FitToOrientation;
	}

	// The sidebar's width in screen pixels.
	public float GetSidebarScreenSize()
	{
		Camera camera = GUICamera.Instance.camera;
		return sidebarWidth / (camera.orthographicSize * 2) * Screen.height;
	}

	public void OpenSubmenu(string name)
	{
		for (int i = 0; i < submenus.Length; i++) {
			if (submenus[i].name == name) {
				Open(i);
				return;
			}
		}
	}

	public void CloseSubmenu()
	{
		foreach (Submenu submenu in submenus) {
			if (submenu.Enabled) {
				submenu.SetState(false, true);
			}
		}
	}

	public void CloseSubmenu(ObserverCollider button)
	{
		int i = System.Array.IndexOf(buttons, button);
		if (i >= 0 && submenus[i].Enabled) {
			submenus[i].SetState(false, true);
		}
	}

	void HandleButtonTouchUp(ObserverTouch touch)
	{
		int i = System.Array.IndexOf(buttons, touch.TouchCollider);
		if (submenus[i].Enabled) {
			submenus[i].SetState(false, true);
		} else {
			Open(i);
		}
	}

	void Open(int index)
	{
		for (int i = 0; i < submenus.Length; i++) {
			if (i != index && submenus[i].Enabled) {
				submenus[i].SetState(false, false);
			}
		}
		submenus[index].ButtonCollider = buttons[index];
		submenus[index].SetState(true, false);
	}

	void FitToOrientation()
	{
		Camera camera = GUICamera.Instance.camera;
		Vector3 position = transform.position;
		position.x = camera.transform.position.x - camera.orthographicSize * camera.aspect + sidebarWidth / 2;
		transform.position = position;
		foreach (Submenu submenu in submenus) {
			submenu.ResizeWindowToContent(true);
		}
		if (MenuFitToOrientation != null) {
			MenuFitToOrientation();
		}
	}
}
