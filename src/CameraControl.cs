using UnityEngine;

// Pans the main camera with a finger dragged over the map (when no tool is drawing) and zooms it with two fingers;
// fits it to the map when a map loads or the compass turns, and keeps its view on the map.
[RequireComponent(typeof(Camera))]
public class CameraControl : MonoBehaviour
{
	public delegate void SizeChangedHandler(float ortographicSize);

	public event SizeChangedHandler SizeChanged;
	public event VoidVectorDelegate PositionChanged;
	public event VoidDelegate CameraFitToMapSize;

	public float minSize = 5f;

	private static CameraControl instance;
	private float maxSize;
	private Vector3 grab;
	private bool panning;
	private float pinchDistance;

	public static CameraControl Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(CameraControl)) as CameraControl;
			}
			return instance;
		}
	}

	public bool LockMovement { get; set; }

	void Awake()
	{
		instance = this;
		maxSize = camera.orthographicSize;
	}

	void Start()
	{
		CanvasCollider.Instance.collider.BeginMove += HandleCanvasBeginMove;
		CanvasCollider.Instance.collider.Moving += HandleCanvasMoving;
		CanvasCollider.Instance.collider.EndMove += HandleCanvasEndMove;
		Map.Instance.MapLoaded += HandleMapLoaded;
		Compass.Instance.MapOrientationChanged += HandleMapOrientationChanged;
	}

	void OnDestroy()
	{
		if (CanvasCollider.Instance != null) {
			CanvasCollider.Instance.collider.BeginMove -= HandleCanvasBeginMove;
			CanvasCollider.Instance.collider.Moving -= HandleCanvasMoving;
			CanvasCollider.Instance.collider.EndMove -= HandleCanvasEndMove;
		}
	}

	// A drawing tool takes the finger while the tools are open and one of them is on.
	private bool ToolTakesTouch()
	{
		ToolManager tools = GameController.Instance == null ? null : GameController.Instance.LocalTools;
		return tools != null && tools.IsToolEnabled && ToolSubmenu.Instance != null && ToolSubmenu.Instance.IsEditing;
	}

	private void HandleCanvasBeginMove(ObserverTouch touch)
	{
		panning = !LockMovement && Input.touchCount < 2 && !ToolTakesTouch();
		grab = touch.StartPos;
	}

	private void HandleCanvasMoving(ObserverTouch touch)
	{
		if (panning && !LockMovement) {
			// move the camera so that the point grabbed is under the finger again
			Vector3 move = grab - touch.LastPos;
			move.z = 0;
			SetPosition(transform.position + move);
		}
	}

	private void HandleCanvasEndMove(ObserverTouch touch)
	{
		panning = false;
	}

	void Update()
	{
		if (Input.touchCount != 2 || LockMovement) {
			pinchDistance = 0;
			return;
		}
		float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		if (pinchDistance > 0 && distance > 0) {
			SetSize(camera.orthographicSize * pinchDistance / distance);
		}
		pinchDistance = distance;
	}

	private void HandleMapLoaded(ActionStatus status)
	{
		FitToMap();
	}

	private void HandleMapOrientationChanged(Compass.MapOrientation orientation)
	{
		FitToMap();
	}

	// The whole map in view: its sides swap on screen when the compass shows east or west.
	private void FitToMap()
	{
		Vector2 size = Map.Instance.Size;
		if ((int)Compass.Instance.MapOrient % 2 == 1) {
			size = new Vector2(size.y, size.x);
		}
		maxSize = Mathf.Max(size.y / 2, size.x / 2 / camera.aspect);
		camera.orthographicSize = maxSize;
		OnSizeChanged(maxSize);
		Vector3 position = Map.Instance.transform.position;
		position.z = transform.position.z;
		transform.position = position;
		OnPositionChanged(position);
		if (CameraFitToMapSize != null) {
			CameraFitToMapSize();
		}
	}

	private void SetSize(float size)
	{
		size = Mathf.Clamp(size, minSize, maxSize);
		if (size != camera.orthographicSize) {
			camera.orthographicSize = size;
			OnSizeChanged(size);
			SetPosition(transform.position);
		}
	}

	// Keeps the centre of the view over the map.
	private void SetPosition(Vector3 position)
	{
		Vector3 center = Map.Instance.transform.position;
		Vector2 half = Map.Instance.Size / 2;
		position.x = Mathf.Clamp(position.x, center.x - half.x, center.x + half.x);
		position.y = Mathf.Clamp(position.y, center.y - half.y, center.y + half.y);
		if (position != transform.position) {
			transform.position = position;
			OnPositionChanged(position);
		}
	}

	private void OnSizeChanged(float size)
	{
		if (SizeChanged != null) {
			SizeChanged(size);
		}
	}

	private void OnPositionChanged(Vector3 position)
	{
		if (PositionChanged != null) {
			PositionChanged(position);
		}
	}
}
