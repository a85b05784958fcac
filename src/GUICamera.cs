using UnityEngine;

// The camera that draws the GUI layer; the controls on that layer are touched through it.
[RequireComponent(typeof(Camera))]
public class GUICamera : MonoBehaviour
{
	private static GUICamera instance;

	public static GUICamera Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(GUICamera)) as GUICamera;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		camera.cullingMask = 1 << Config.GUI_LAYER;
	}
}
