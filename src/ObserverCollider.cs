using UnityEngine;

// A touch area: a rectangle of ColliderSize (scaled with the object) centred at transform.position + ColliderPos.
// DragObserver hands it the touches that go down on it: TouchDown, then TouchUp for a tap, or BeginMove, Moving..., EndMove for a drag.
public class ObserverCollider : MonoBehaviour
{
	public delegate void TouchEventHandler(ObserverTouch touch);

	public event TouchEventHandler TouchDown;
	public event TouchEventHandler TouchUp;
	public event TouchEventHandler BeginMove;
	public event TouchEventHandler Moving;
	public event TouchEventHandler EndMove;

	public Vector3 colliderSize = Vector3.one;
	public Vector3 colliderPos;

	private Animation2D anim;

	public Vector3 ColliderSize
	{
		get { return colliderSize; }
		set { colliderSize = value; }
	}
	public Vector3 ColliderPos
	{
		get { return colliderPos; }
		set { colliderPos = value; }
	}
	public Animation2D animation2D
	{
		get
		{
			if (anim == null) {
				anim = GetComponent<Animation2D>();
			}
			return anim;
		}
	}

	// The camera that shows this collider's layer: the GUI camera for the GUI layer, none for the layers nothing renders, else the main camera.
	public Camera ViewCamera
	{
		get
		{
			int layer = gameObject.layer;
			if (layer == Config.GUI_LAYER) {
				return GUICamera.Instance == null ? null : GUICamera.Instance.camera;
			}
			if (layer == Config.NO_RENDER_LAYER || layer == Config.DELETED_LAYER) {
				return null;
			}
			return Camera.main;
		}
	}

	public bool IsTouchable
	{
		get { return this != null && enabled && gameObject.activeInHierarchy && ViewCamera != null; }
	}

	void OnEnable()
	{
		if (DragObserver.Instance != null) {
			DragObserver.Instance.RegisterClient(this);
		}
	}

	void OnDestroy()
	{
		if (DragObserver.Instance != null) {
			DragObserver.Instance.RemoveClient(this);
		}
	}

	public bool Contains(Vector3 worldPosition)
	{
		Vector3 center = transform.position + colliderPos;
		Vector3 scale = transform.lossyScale;
		return Mathf.Abs(worldPosition.x - center.x) <= Mathf.Abs(colliderSize.x * scale.x) / 2
			&& Mathf.Abs(worldPosition.y - center.y) <= Mathf.Abs(colliderSize.y * scale.y) / 2;
	}

	public void OnTouchDown(ObserverTouch touch)
	{
		if (TouchDown != null) {
			TouchDown(touch);
		}
	}
	public void OnTouchUp(ObserverTouch touch)
	{
		if (TouchUp != null) {
			TouchUp(touch);
		}
	}
	public void OnBeginMove(ObserverTouch touch)
	{
		if (BeginMove != null) {
			BeginMove(touch);
		}
	}
	public void OnMoving(ObserverTouch touch)
	{
		if (Moving != null) {
			Moving(touch);
		}
	}
	public void OnEndMove(ObserverTouch touch)
	{
		if (EndMove != null) {
			EndMove(touch);
		}
	}
}
