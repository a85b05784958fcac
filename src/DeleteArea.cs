using UnityEngine;

// The bin an edited object is dropped on to delete it: shown while an object is moved, lit while one is over it.
// Its area is a rectangle of the given size around it, in the GUI camera's world.
[RequireComponent(typeof(Animation2D))]
public class DeleteArea : MonoBehaviour
{
	public Vector2 size = new Vector2(8, 8);

	private static DeleteArea instance;
	private Animation2D anim;

	public static DeleteArea Instance
	{
		get
		{
			if (instance == null) {
				instance = FindObjectOfType(typeof(DeleteArea)) as DeleteArea;
			}
			return instance;
		}
	}

	public Rect Area
	{
		get
		{
			Vector3 p = transform.position;
			return new Rect(p.x - size.x / 2, p.y - size.y / 2, size.x, size.y);
		}
	}

	void Awake()
	{
		instance = this;
		anim = GetComponent<Animation2D>();
		anim.InitAnimationMesh();
		SetVisible(false);
	}

	public void SetVisible(bool state)
	{
		renderer.enabled = state;
		if (!state) {
			DisableHighlight();
		}
	}

	public void Higlight()
	{
		anim.SetFrame(1);
	}

	public void DisableHighlight()
	{
		anim.SetFrame(0);
	}
}
