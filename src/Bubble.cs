/*
 * Draws a resizable nine-slice frame: frame holds nine tiles (corners, edges, centre) that
 * SetFramePositions lays out around an inner area of Size, stretching the edge and centre tiles by
 * Size divided by tileSize. BorderedSize is the same box with one tile added on each side. ScaleTo
 * runs the LerpSize coroutine, which eases BorderedSize toward a target, and any Size set from
 * outside that coroutine cancels it.
 */
using UnityEngine;
using System.Collections;

public class Bubble : MonoBehaviour 
{
	public Transform[] frame;
	/// <summary>
	/// Inner size between the border tiles, in local units.
	/// </summary>
	protected Vector2 size;
	/// <summary>
	/// Stretch factors for edge and centre tiles: size divided by tileSize on each axis.
	/// </summary>
	protected Vector2 scale;
	/// <summary>
	/// Size at the last layout; GizmoBubble compares against it to decide when to lay out again.
	/// </summary>
	protected Vector2 lastSize;

	protected bool isAnimating;

	protected float tileSize = 1f;

	public virtual Vector2 Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;			
            UpdateSize();
			// LerpSize clears isAnimating around its own writes, so only writes from outside reach
			// this cancel.
			if (isAnimating) 
			{
				StopCoroutine("LerpSize");
				isAnimating = false;
			}
		}
	}

	/// <summary>
	/// Adds one tileSize per side, e.g. tileSize 1 and Size (3,2) give (5,4); the setter subtracts
	/// the same and clamps at zero, so (1,1) gives Size (0,0).
	/// </summary>
	public Vector2 BorderedSize
	{
		get
		{
			Vector3 size = Size;
			size.y += 2 * tileSize;
			size.x += 2 * tileSize;
			if (size.x < 0)
			{
				size.x = 0;
			}
			if (size.y < 0)
			{
				size.y = 0;
			}
			return size;
		}
		set
		{
			value.y -= 2 * tileSize;
			value.x -= 2 * tileSize;
			if (value.x < 0)
			{
				value.x = 0;
			}
			if (value.y < 0)
			{
				value.y = 0;
			}			
			Size = value;
		}
	}
	
	public bool IsVisible { get; protected set; }

	public float TileSize 
	{
		get
		{
			return tileSize;
		}
	}

	public bool IsAnimating
	{
		get
		{
			return isAnimating;
		}
	}

	protected void Awake()
	{			
		// The width of the first frame tile serves as the tile size for both axes.
		tileSize = frame[0].gameObject.renderer.bounds.size.x;
		SetVisibility(false);		
	}
	protected void Start()
	{
		SetFramePositions();
	}
	protected void UpdateSize()
	{
		RecalcScale();
		SetFramePositions();
		lastSize = Size;
	}
	public virtual void ScaleTo(Vector2 size, float speed)
	{
		if (isAnimating)
		{
			StopCoroutine("LerpSize");
		}
		// Started by name so StopCoroutine("LerpSize") can stop it; the target and speed travel in
		// an object array.
		StartCoroutine("LerpSize", new object[]{ size, speed});
	}
	protected virtual IEnumerator LerpSize(object parameter)
	{	
		object[] parameters = parameter as object[];
		Vector2 to = (Vector2)parameters[0];
		float speed = (float)parameters[1];

		isAnimating = true;
		// Each frame closes deltaTime*speed of the remaining gap, e.g. speed 10 at 60 fps closes
		// about a sixth; it stops once the squared distance falls to 0.3 and does not snap to the
		// target.
		while((BorderedSize - to).sqrMagnitude > 0.3f)
		{
			// a step of its own doesn't stop the animation as a size set from outside does
			isAnimating = false;
			BorderedSize =  Vector2.Lerp(BorderedSize, to, Time.deltaTime * speed);
			isAnimating = true;
			yield return null;
		}
		isAnimating = false;
	}
	public void SetVisibility(bool state)
	{
		IsVisible = state;
		// Toggles every renderer under this object, not just the frame tiles.
		foreach (Renderer render in transform.GetComponentsInChildren<Renderer>()) 
		{
			render.enabled = state;
		}
	}
	public virtual void Reset()
	{
		if (isAnimating)
		{
			StopCoroutine("LerpSize");
		}
		Size = Vector2.zero;
		RecalcScale();
		SetFramePositions();
		lastSize = Size;
	}
	public virtual void InitAnimationMesh()
	{
		foreach (Transform t in frame) 
		{
			Animation2D animation = t.GetComponent<Animation2D>();
			if (animation != null)
			{
				animation.InitAnimationMesh();
				animation.SetFrame(0);
			}
		}
	}
	public virtual void SetColor(Color color)
	{
		foreach (Transform t in frame) 
		{
			Animation2D animation = t.GetComponent<Animation2D>();
			if (animation != null)
			{
				animation.SetColor(color);
			}
		}
	}
	protected float Width()
	{
		// Distance from the centre to the side tile column: half the inner width plus half a tile,
		// e.g. Size.x 4 and tileSize 1 give 2.5.
		return tileSize / 2 + Size.x / 2;
	}
	protected float Height()
	{
		return tileSize / 2 + Size.y / 2;
	}
	protected void RecalcScale()
	{
		scale.x = Size.x / tileSize;
		scale.y = Size.y / tileSize;
	}
	protected virtual void SetFramePositions()
	{
		// frame must hold nine tiles in this order: top row 0 to 2, middle row 3 to 5, bottom row
		// 6 to 8, left to right.
		frame[0].localPosition = new Vector3(-Width(), Height(), 0);

		frame[1].localPosition = new Vector3(0, Height(), 0);
		frame[1].localScale = new Vector3(scale.x, 1, 1);

		frame[2].localPosition = new Vector3(Width(), Height(), 0);

		frame[3].localPosition = new Vector3(-Width(), 0, 0);
		frame[3].localScale = new Vector3(1, scale.y, 1);
		
		frame[4].localPosition = new Vector3(0, 0, 0);
		frame[4].localScale = new Vector3(scale.x, scale.y, 0);

		frame[5].localPosition = new Vector3(Width(), 0, 0);
		frame[5].localScale = new Vector3(1, scale.y, 1);

		frame[6].localPosition = new Vector3(-Width(), -Height(), 0);

		frame[7].localPosition = new Vector3(0, -Height(), 0);
		frame[7].localScale = new Vector3(scale.x, 1, 1);

		frame[8].localPosition = new Vector3(Width(), -Height(), 0);
	}
}
