using UnityEngine;

// The delete button that a swipe shows at the right end of a list element; a tap on it deletes the element (the IDeletable on it) and hides the button.
[RequireComponent(typeof(ObserverCollider))]
public class DeleteButton : MonoBehaviour
{
	private static DeleteButton instance;

	private ObserverCollider collider;
	private ObserverCollider target;
	private float speed = 8f;

	public static DeleteButton Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(DeleteButton)) as DeleteButton;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		collider = GetComponent<ObserverCollider>();
		collider.TouchUp += HandleColliderTouchUp;
		Hide();
	}

	void Update()
	{
		// the element was deleted, hidden or scrolled out of the list
		if (collider.enabled && (target == null || !target.IsTouchable)) {
			Hide();
		}
	}

	public void ShowButton(ObserverCollider element)
	{
		target = element;
		Vector3 position = element.transform.position + element.ColliderPos;
		position.x += (element.ColliderSize.x - collider.ColliderSize.x) / 2;
		position.z -= 1;
		transform.position = position;
		SetVisible(true);
		transform.localScale = new Vector3(0.01f, 1, 1);
		Animate.Instance.ScaleTo(AnimationId.DeleteButton, transform, Vector3.one, speed);
	}

	void HandleColliderTouchUp(ObserverTouch touch)
	{
		IDeletable deletable = target == null ? null : target.GetComponent<IDeletable>();
		Hide();
		if (deletable != null) {
			deletable.Delete();
		}
	}

	void Hide()
	{
		target = null;
		SetVisible(false);
	}

	void SetVisible(bool state)
	{
		collider.enabled = state;
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) {
			r.enabled = state;
		}
	}
}
