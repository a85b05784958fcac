using UnityEngine;

// Which side of the map is up on screen: it turns the main camera a quarter turn a step, and the needle with it.
public class Compass : MonoBehaviour
{
	public enum MapOrientation
	{
		North,
		East,
		South,
		West
	}

	public delegate void MapOrientationChangedHandler(MapOrientation orientation);

	public event MapOrientationChangedHandler MapOrientationChanged;

	public Transform needle;

	private static Compass instance;

	public static Compass Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(Compass)) as Compass;
			}
			return instance;
		}
	}

	public MapOrientation MapOrient { get; private set; }

	void Awake()
	{
		instance = this;
	}

	public void SetState(MapOrientation orientation)
	{
		MapOrient = orientation;
		Quaternion turn = Quaternion.Euler(0, 0, 90 * (int)orientation);
		Camera.main.transform.rotation = turn;
		if (needle != null) {
			needle.localRotation = Quaternion.Inverse(turn);
		}
		if (MapOrientationChanged != null) {
			MapOrientationChanged(orientation);
		}
	}
}
