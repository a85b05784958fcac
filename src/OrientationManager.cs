using UnityEngine;

// Follows the screen's shape: Vertical while it is taller than wide, else Horizontal. Tells when the screen changes, the first frame included.
public class OrientationManager : MonoBehaviour
{
	private static OrientationManager instance;
	public event VoidDelegate OrientationChanged;

	private int width;
	private int height;

	public static OrientationManager Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(OrientationManager)) as OrientationManager;
			}
			return instance;
		}
	}

	public Orientation CurrentOrientation { get; private set; }

	void Awake()
	{
		instance = this;
		CurrentOrientation = Screen.height > Screen.width ? Orientation.Vertical : Orientation.Horizontal;
	}

	void Update()
	{
		if (Screen.width == width && Screen.height == height) {
			return;
		}
		width = Screen.width;
		height = Screen.height;
		CurrentOrientation = height > width ? Orientation.Vertical : Orientation.Horizontal;
		if (OrientationChanged != null) {
			OrientationChanged();
		}
	}
}
