using UnityEngine;

// The touch surface of the map that the tools listen to: it covers the main camera's view behind every control.
[RequireComponent(typeof(ObserverCollider))]
public class CanvasCollider : MonoBehaviour
{
	private static CanvasCollider instance;
	public ObserverCollider collider;

	public static CanvasCollider Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(CanvasCollider)) as CanvasCollider;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		collider = GetComponent<ObserverCollider>();
		FitToCamera();
	}

	void Update()
	{
		FitToCamera();
	}

	void FitToCamera()
	{
		Camera main = Camera.main;
		if (main == null) {
			return;
		}
		Vector3 position = main.transform.position;
		position.z = transform.position.z;
		transform.position = position;
		// a square of the view's longer side, so that it still covers the view when the camera turns by quarter turns
		float side = main.orthographicSize * 2 * Mathf.Max(main.aspect, 1f);
		collider.ColliderPos = Vector3.zero;
		collider.ColliderSize = new Vector3(side, side, 1);
	}
}
