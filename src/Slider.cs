/*
 * Drags a knob along x between center - moveOffset and center + moveOffset and stores its place in
 * PlayerPrefs under prefName as a fraction from 0 to 1. Start restores the knob from the stored
 * value; dragging the knob, or touching or dragging on the bar, moves it to the pointer.
 */
using UnityEngine;

public class Slider : MonoBehaviour {

	public PrefNamesFloat prefName;
	public float defaultValue = 0.0f;
	
	public ObserverCollider barCollider;
	private ObserverCollider collider;
	
	public float moveOffset;
	
	private Vector3 center;
	private Vector3 position;
	
	void Start() {
		collider = GetComponent<ObserverCollider>();
		collider.Moving += HandleColliderMoving;
		
		InitBarCollider();
		
		// The scene position is the midpoint. A stored value of 0.25 with moveOffset 2 and center
		// 0 puts the knob at 0.25 * 4 - 2 = -1.
		center = transform.localPosition;
		
		transform.localPosition = new Vector3(PlayerPrefs.GetFloat(prefName.ToString(), defaultValue) * (moveOffset * 2.0f) + (center.x - moveOffset), transform.localPosition.y, transform.localPosition.z);
	}
	
	private void InitBarCollider() {
		if(barCollider != null) {
			// The bounds start at the bar's own position with no size, so the pivot is included,
			// then grow over every child mesh.
			Bounds bounds = new Bounds(barCollider.transform.position, Vector3.zero);
			foreach(MeshRenderer meshRenderer in barCollider.GetComponentsInChildren<MeshRenderer>()) {
				bounds.Encapsulate(meshRenderer.bounds);
			}
			
			barCollider.ColliderPos = barCollider.transform.position - bounds.center;
			barCollider.ColliderSize = bounds.size;
			
			barCollider.TouchUp += HandleBarCollider;
			barCollider.Moving 	+= HandleBarCollider;
			barCollider.EndMove += HandleBarCollider;
		}
	}

	private void HandleBarCollider (ObserverTouch touch) {
		UpdateSliderPosition();
	}
	
	void HandleColliderMoving (ObserverTouch touch) {
		UpdateSliderPosition();
	}
	
	public void UpdateSliderPosition() {
		Vector3 mousePos = Util.GetWorldPosition(GUICamera.Instance.camera);
	
		position = transform.localPosition;
		position.x = transform.parent.InverseTransformPoint(mousePos).x;
		position.x = Mathf.Clamp(position.x, center.x - moveOffset, center.x + moveOffset);
		transform.localPosition = position;
		
		// This is the inverse of Start's mapping: with center 0 and moveOffset 2, x -1 stores (-1
		// + 2) / 4 = 0.25.
		PlayerPrefs.SetFloat(prefName.ToString(), ((transform.localPosition.x - (center.x - moveOffset)) / (moveOffset * 2.0f)));
	}
}
