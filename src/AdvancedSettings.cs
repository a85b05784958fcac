/*
 * Toggles an expandable panel on each touch-up. The first child starts squashed to near-zero
 * height with its renderers hidden. It grows to full scale when opened and collapses when closed.
 * Separately, the submenu's AutofitBubble is switched on once the submenu stops animating and
 * switched off when this object is disabled.
 */
using UnityEngine;
using System.Collections;

public class AdvancedSettings : MonoBehaviour {
	
	public Submenu submenu;
	
	private ObserverCollider collider;
	private bool isOn = false;
	private Transform container;
	private Vector3 scaleSmall = new Vector3(1, 0.001f, 1);
	private float speed = 4f;
	
	void Awake () {
		container = transform.GetChild(0);
		container.localScale = scaleSmall;
		collider = GetComponent<ObserverCollider>();
		collider.TouchUp += HandleColliderTouchUp;
		foreach (MeshRenderer mr in container.GetComponentsInChildren<MeshRenderer>()) {
			mr.enabled = false;
		}
	}
	
	void OnEnable () {
		StartCoroutine(WaitForAnimationFinish());
	}
	
	void OnDisable () {
		if (submenu != null) {
			submenu.AutofitBubble = false;
		}
	}
	
	void HandleColliderTouchUp (ObserverTouch touch) {
		if (!isOn) {
			Animate.Instance.ScaleTo(AnimationId.SettingsAdvancedOnScaleAnimation, container, Vector3.one, speed);
			// The string overload is used so the close branch can cancel it with StopCoroutine by
			// name. With speed 4 the renderers reappear after 0.25 s.
			StartCoroutine("WaitAndEnable", 1 / speed);
		}else{
			// Cancels a reveal that is still pending, so a quick open-then-close does not show
			// content on a collapsing panel.
			StopCoroutine("WaitAndEnable");
			Animate.Instance.Stop(AnimationId.SettingsAdvancedOnScaleAnimation);
			Animate.Instance.ScaleTo(AnimationId.SettingsAdvancedOnScaleAnimation, container, scaleSmall, speed);
			foreach (MeshRenderer mr in container.GetComponentsInChildren<MeshRenderer>()) {
				mr.enabled = false;
			}
		}
		
		isOn = !isOn;
		collider.animation2D.NextFrame();
	}
	
	IEnumerator WaitAndEnable (float time) {
		yield return new WaitForSeconds(time);
		foreach (MeshRenderer mr in container.GetComponentsInChildren<MeshRenderer>()) {
			mr.enabled = true;
		}
	}
	
	IEnumerator WaitForAnimationFinish () {
		if (submenu != null) {
			// Polls once per frame. The loop also ends when the submenu becomes disabled, and
			// AutofitBubble is then left as it was.
			while(!submenu.IsAnimatingFinished && submenu.Enabled){
				yield return 0;
			}
			if (submenu.Enabled) {
				submenu.AutofitBubble = true;
			}
		}
		yield return 0;
	}
}
