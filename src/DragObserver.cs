/*
 * Colliders join the client list in Awake, found in the scene, or later through RegisterClient; a
 * touch is kept by finger id from Begin until it ends. Its collider gets OnTouchDown, then
 * OnBeginMove on the first move, OnMoving on each move, and finally OnEndMove or OnTouchUp.
 */
using System.Collections.Generic;
using UnityEngine;

// Reads the touches each frame and hands each to the front-most touchable collider it went down on
// (GUI-layer colliders before the map's, then the nearest to its camera). A finger lifted where it went down is a tap;
// one that moved is a drag. While disabled nothing is handed on.
public class DragObserver : MonoBehaviour
{
	private static DragObserver instance;
	private List<ObserverCollider> clients = new List<ObserverCollider>();
	private Dictionary<int, ObserverTouch> touches = new Dictionary<int, ObserverTouch>();

	public static DragObserver Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(DragObserver)) as DragObserver;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		foreach (ObserverCollider collider in FindObjectsOfType(typeof(ObserverCollider))) {
			RegisterClient(collider);
		}
	}

	/// <summary>
	/// Touches in progress are forgotten, so their later phases are skipped until a finger goes
	/// down again.
	/// </summary>
	void OnDisable()
	{
		touches.Clear();
	}

	public void RegisterClient(ObserverCollider collider)
	{
		if (!clients.Contains(collider)) {
			clients.Add(collider);
		}
	}

	public void RemoveClient(ObserverCollider collider)
	{
		clients.Remove(collider);
	}

	void Update()
	{
		// Destroyed colliders compare equal to null and are pruned before any hit test.
		clients.RemoveAll(c => c == null);
		foreach (Touch touch in Input.touches) {
			if (!enabled) {
				return;
			}
			if (touch.phase == TouchPhase.Began) {
				Begin(touch);
				continue;
			}
			ObserverTouch observed;
			// No entry when the touch began on no collider.
			if (!touches.TryGetValue(touch.fingerId, out observed)) {
				continue;
			}
			ObserverCollider collider = observed.TouchCollider;
			bool ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			if (ended) {
				// Forgotten before the touchable check, so an ended touch never lingers even when
				// its collider became untouchable.
				touches.Remove(touch.fingerId);
			}
			if (!collider.IsTouchable) {
				continue;
			}
			if (touch.position != observed.ScreenPos) {
				observed.ScreenPos = touch.position;
				observed.LastPos = Util.TranslatePointerPosition(collider.ViewCamera, touch.position);
				if (!observed.IsMoving) {
					observed.IsMoving = true;
					collider.OnBeginMove(observed);
				}
				collider.OnMoving(observed);
			}
			// A touch that also moved in its last frame was marked moving above, so it ends as a
			// drag.
			if (ended) {
				if (observed.IsMoving) {
					collider.OnEndMove(observed);
				} else {
					collider.OnTouchUp(observed);
				}
			}
		}
	}

	void Begin(Touch touch)
	{
		ObserverCollider hit = null;
		bool hitGui = false;
		float hitDepth = 0;
		Vector3 hitPosition = Vector3.zero;
		foreach (ObserverCollider collider in clients.ToArray()) {
			if (!collider.IsTouchable) {
				continue;
			}
			Camera camera = collider.ViewCamera;
			Vector3 world = Util.TranslatePointerPosition(camera, touch.position);
			if (!collider.Contains(world)) {
				continue;
			}
			bool gui = collider.gameObject.layer == Config.GUI_LAYER;
			float depth = camera.WorldToScreenPoint(collider.transform.position + collider.ColliderPos).z;
			// A GUI hit beats a map hit; between equals the smaller screen depth wins, e.g. a map
			// hit at depth 5 then a GUI hit at 9 keeps the GUI one.
			if (hit == null || (gui && !hitGui) || (gui == hitGui && depth < hitDepth)) {
				hit = collider;
				hitGui = gui;
				hitDepth = depth;
				hitPosition = world;
			}
		}
		if (hit == null) {
			return;
		}
		ObserverTouch observed = new ObserverTouch(touch.fingerId);
		observed.TouchCollider = hit;
		observed.StartPos = hitPosition;
		observed.LastPos = hitPosition;
		observed.ScreenPos = touch.position;
		touches[touch.fingerId] = observed;
		hit.OnTouchDown(observed);
	}
}
