/*
 * Extends Bubble with a gizmo object set just outside one side of the frame: gizmoOrientation
 * picks the axis and gizmoDirection the side. Along the other axis the gizmo slides to
 * GizmoHeight, clamped between the corner tiles. Changes to Size or GizmoHeight move the gizmo at
 * once, and Update lays the frame out again whenever either differs from the last layout. ScaleTo
 * animates size and height together.
 */
using UnityEngine;
using System.Collections;

public class GizmoBubble : Bubble 
{
    public enum Direction 
    {
        /// <summary>
        /// Used as a sign for the gizmo offset, and Down also turns the gizmo by 180 degrees.
        /// </summary>
        Up = -1,
        Down = 1
    }

	public GameObject gizmo;	
    public Orientation gizmoOrientation;
	public Direction gizmoDirection = Direction.Up;

	private bool isSet;

	private float gizmoHeight;
	private float lastHeight;

	public Orientation GizmoOrientation
	{
		get
		{
			return gizmoOrientation;
		}
		set
		{
			gizmoOrientation = value;
			SetGizmoRotation();
		}
	}
	public Direction GizmoDirection
	{
		get
		{
			return gizmoDirection;
		}
		set
		{
			gizmoDirection = value;
			SetGizmoRotation();
		}
	}
	public float GizmoHeight
	{
		get
		{
			return gizmoHeight;
		}
		set
		{
			// UpdateGizmo clamps the stored height to the frame, so a read right after this set
			// can return a different value.
			gizmoHeight = value;
			isSet = true;
			UpdateGizmo();
		}
	}
	public override Vector2 Size 
	{
		get 
		{
			return base.Size;
		}
		set 
		{
			base.Size = value;	
			UpdateGizmo();
		}
	}
	private void Awake()
	{			
		base.Awake();		
	}

	private void Start() 
	{
		SetGizmoRotation();	
		base.Start();
		if (!isSet)
		{
			SetGizmoPosition();
		}
	}

	private void Update()
	{
		// Redoes the layout whenever size or height moved since the last layout.
		if (!Size.Equals(lastSize) || !GizmoHeight.Equals(lastHeight))
		{
			SetFramePositions();
			lastSize = Size;
			lastHeight = GizmoHeight;
		}
	}

	private void SetGizmoRotation()
	{
		Vector3 rotation = Vector3.zero;
		int orientationValue = (int)gizmoOrientation;
		// Orientation value times 90 degrees, plus 180 for Down; value 1 with Down gives 270.
		rotation.z = orientationValue * 90;
		if((int)gizmoDirection > 0)
		{
			rotation.z += 180;
		}
		gizmo.transform.localRotation = Quaternion.Euler(rotation);
	}

	private void UpdateGizmo()
	{
		SetGizmoPosition();
		lastSize = Size;
	}
	public void ScaleTo(Vector2 size, float speed, float gizmoHeight)
	{
		if (isAnimating)
		{
			StopCoroutine("LerpSize");
		}
		StartCoroutine("LerpSize", new object[]{ size, speed, gizmoHeight});
	}
	public override void ScaleTo (Vector2 size, float speed)
	{
		ScaleTo(size, speed, GizmoHeight);
	}
	protected override IEnumerator LerpSize(object parameter)
	{	
		object[] parameters = parameter as object[];
		Vector2 to = (Vector2)parameters[0];
		float speed = (float)parameters[1];
		float gizmoHeight = (float)parameters[2];

		isAnimating = true;
		bool clamped = false;
		// Runs until both size and height are close; once the height has clamped, only the size
		// has to settle.
		while((BorderedSize - to).sqrMagnitude > 0.3f || (!clamped && Mathf.Abs(gizmoHeight - GizmoHeight) > 0.2f))
		{		
			// a step of its own doesn't stop the animation as a size set from outside does
			isAnimating = false;
			BorderedSize =  Vector2.Lerp(BorderedSize, to, Time.deltaTime * speed);			
			float height = Mathf.Lerp(GizmoHeight, gizmoHeight, Time.deltaTime * speed);
			GizmoHeight = height;
			// a height beyond the frame's reach stays at its edge
			clamped = GizmoHeight != height;
			isAnimating = true;
			yield return null;
		}
		isAnimating = false;		
	}
	public override void Reset()
	{
		base.Reset();
		lastHeight = GizmoHeight;
	}
	public override void InitAnimationMesh()
	{
		base.InitAnimationMesh();
		Animation2D animation = gizmo.GetComponent<Animation2D>();
		if (animation != null)
		{
			animation.InitAnimationMesh();
			animation.SetFrame(0);
		}
	}
	public override void SetColor(Color color)
	{
		base.SetColor(color);
		Animation2D animation = gizmo.GetComponent<Animation2D>();
		if (animation != null)
		{
			animation.SetColor(color);
		}
	}
	protected override void SetFramePositions()
	{
		base.SetFramePositions();
		
		SetGizmoPosition();
	}

	private void SetGizmoPosition()
	{
		Vector3 gizmoPosition = Vector3.zero;
		// Places the gizmo on the axis given by gizmoOrientation's integer value, past the border
		// tile by half its own extent, on the side chosen by gizmoDirection.
		gizmoPosition[(int)gizmoOrientation] = (int)gizmoDirection * (ConnectedDimension() + (tileSize / 2) + gizmo.renderer.bounds.size[(int)gizmoOrientation] / 2);
		gizmo.transform.localPosition = gizmoPosition;
		
		Vector3 gizmoWP = gizmo.transform.position;
		
		float gizmoDir = 1;
		if (gizmoOrientation == Orientation.Horizontal)
		{
			gizmoDir *= -1;
		}
		// Bounds on the other axis come from the world positions of the bottom-right and top-left
		// corners, pulled inward by half a tile plus half the gizmo; the sign flips for
		// Horizontal.
		float min = frame[8].position[GizmoOrientationIndex()] + gizmoDir * ((tileSize / 2) + gizmo.renderer.bounds.size[GizmoOrientationIndex()] / 2);
		float max = frame[0].position[GizmoOrientationIndex()] - gizmoDir * ((tileSize / 2) + gizmo.renderer.bounds.size[GizmoOrientationIndex()] / 2);
		if(min > max)
		{	
			// Swaps without a temporary so Clamp gets ascending bounds: min 3, max 1 gives max 4,
			// min 1, max 3.
			max += min;
			min = max - min;			
			max -= min;
		}
		// Written to the field because setting the property would call UpdateGizmo, and so this
		// method, again.
		gizmoHeight = Mathf.Clamp(GizmoHeight, min, max);
		gizmoWP[GizmoOrientationIndex()] = gizmoHeight;

		Vector3 minLine = gizmoWP;
		Vector3 maxLine = gizmoWP; 
		Vector3 spawnLine = gizmoWP;
		
		minLine[GizmoOrientationIndex()] = min;
		maxLine[GizmoOrientationIndex()] = max;
		spawnLine[GizmoOrientationIndex()] = GizmoHeight;
		
		// Debug lines showing the allowed range and the current height, drawn in the editor's
		// Scene view.
		Debug.DrawLine(minLine, maxLine, Color.yellow);
		Debug.DrawLine(spawnLine, minLine, Color.red);

		gizmo.transform.position = gizmoWP;
		lastHeight = GizmoHeight;
	}
	private float ConnectedDimension()
	{
		if (gizmoOrientation == Orientation.Vertical)
		{
			return Width();
		}
		return Height();
	}
	private int GizmoOrientationIndex()
	{
		// Index of the other axis: 0 maps to 1 and 1 to 0.
		return ((int)gizmoOrientation + 1) % 2;
	}	
}
