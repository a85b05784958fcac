/*
 * Keeps a text label on one screen edge, in line with a fixed world point, sliding it to the
 * screen border but never past the map's on-screen bounds. The label and its anchor also turn with
 * the map orientation. Handlers share three pieces of state: borders from screen size and sidebar
 * width, mapCorners from map bounds and orientation, and corePosition captured by SetCorePosition.
 * Menu, camera and compass events each rebuild what they affect and then call PlaceObject.
 */
using UnityEngine;

public class ScreenEdgeObject : MonoBehaviour {
	
	public ScreenEdge edge;
	private float pixelEdgeOffset = 5;
	private float[] borders;
	private float[] mapCorners;
	private Vector3 corePosition;
	
	/// <summary>
	/// The index (edge + orientation) % 4 is cast to a ScreenEdge, which selects the anchor for the
	/// side the label ends up on.
	/// </summary>
	private	System.Collections.Generic.Dictionary<ScreenEdge, SpriteText.Anchor_Pos> edgeAnchorMap = new System.Collections.Generic.Dictionary<ScreenEdge, SpriteText.Anchor_Pos>() {
		{ScreenEdge.Top, SpriteText.Anchor_Pos.Upper_Center},
		{ScreenEdge.Right, SpriteText.Anchor_Pos.Middle_Right},
		{ScreenEdge.Bottom, SpriteText.Anchor_Pos.Lower_Center},
		{ScreenEdge.Left, SpriteText.Anchor_Pos.Middle_Left}
	};
	
	/// <summary>
	/// Holds one z-axis angle per orientation step, indexed by MapOrient.
	/// </summary>
	private float[] rotations = {0, 90, 180, 270};
	
	private SpriteText text;
	
	void Awake () {
		text = GetComponent<SpriteText>();
		Menu.Instance.MenuFitToOrientation += HandleMenuFitToOrientation;
		MenuSetUp();
		CameraControl.Instance.SizeChanged += HandleCameraControlInstanceSizeChanged;
		CameraControl.Instance.PositionChanged += HandleCameraControlInstancePositionChanged;
		CameraControl.Instance.CameraFitToMapSize += HandleCompassInstanceMapOrientationChanged;
	}
	
	// needed to disable behaviour during preloads, as CorePosition would be aquired from default transform position
	void OnEnable () {
		if (corePosition != Vector3.zero) {
			PlaceObject();
		}
	}
	
	void OnDestroy () {
		// The singletons may already be gone when this object is destroyed, so each is checked
		// before unsubscribing.
		if (Menu.Instance != null) {
			Menu.Instance.MenuFitToOrientation -= HandleMenuFitToOrientation;
		}
		if (CameraControl.Instance != null) {
			CameraControl.Instance.SizeChanged -= HandleCameraControlInstanceSizeChanged;
			CameraControl.Instance.PositionChanged -= HandleCameraControlInstancePositionChanged;
			CameraControl.Instance.CameraFitToMapSize -= HandleCompassInstanceMapOrientationChanged;;
		}
	}
	
	public void SetCorePosition () {
		corePosition = transform.position;
		SetUpMapCorners();
	}
	
	void HandleCompassInstanceMapOrientationChanged () {
		SetUpMapCorners();
		PlaceObject();
	}	
	
	void HandleMenuFitToOrientation () {
		MenuSetUp();
		PlaceObject();
	}
	
	void MenuSetUp () {
		// The order is top, right, bottom, left, matching the edge-plus-orientation index used in
		// PlaceObject. Each border is pulled in by 5 pixels, and the left one also clears the
		// sidebar width.
		borders = new float[]{Config.SCREEN_HEIGHT - pixelEdgeOffset, Config.SCREEN_WIDTH - pixelEdgeOffset, pixelEdgeOffset, Menu.Instance.GetSidebarScreenSize() + pixelEdgeOffset};
		SetUpMapCorners();
	}
	
	void SetUpMapCorners () {
		int index = (int)Compass.Instance.MapOrient;
		// Even orientations use the x and y axes as they are, while odd ones swap them. This way
		// the map's width and height follow each 90-degree turn.
		mapCorners = CreateMapCorners(index % 2, (index + 1) % 2);
	}
	
	float[] CreateMapCorners (int xAxis, int yAxis) {
		Vector2 size = Map.Instance.Size;
		int mulH = 1;
		int mulW = 1;
		
		if ((int)Compass.Instance.MapOrient > 1) {
			mulH = -1;
		}
		
		if (Compass.Instance.MapOrient == Compass.MapOrientation.South || Compass.Instance.MapOrient == Compass.MapOrientation.East) {
			mulW = -1;
		}
		
		// Worked example: a map centred at the origin with size (10, 6), at orientation 0 with
		// both multipliers 1, gives {3, 5, -3, -5}. Each pair is the y of one side followed by the
		// x of the next.
		return new float[] {
			Map.Instance.transform.position[yAxis] + mulH * size[yAxis] / 2,
			Map.Instance.transform.position[xAxis] + mulW * size[xAxis] / 2,
			Map.Instance.transform.position[yAxis] - mulH * size[yAxis] / 2,
			Map.Instance.transform.position[xAxis] - mulW * size[xAxis] / 2,			
		};
	}
	
	void HandleCameraControlInstancePositionChanged (Vector3 position) {
		PlaceObject();
	}	
	
	void HandleCameraControlInstanceSizeChanged (float ortographicSize) {
		PlaceObject();
	}
	
	public void PlaceObject () {
		// Placement is skipped while the object is inactive; OnEnable repeats it once a core
		// position exists.
		if (!gameObject.active) {
			return;
		}
		
		transform.localRotation = Quaternion.Euler(Vector3.forward * rotations[(int)Compass.Instance.MapOrient]);
		
		RotateAnchor();
		
		Vector2 result = Camera.main.WorldToScreenPoint(corePosition);
		
		// These are two opposite map corners in screen space, each pulled 5 pixels toward the map.
		// The clamp below uses the first as its upper bound and the second as its lower bound.
		Vector2[] cornersScreen = new Vector2[] {
			(Vector2)Camera.main.WorldToScreenPoint(new Vector2(mapCorners[1], mapCorners[0])) - Vector2.one * pixelEdgeOffset,
			(Vector2)Camera.main.WorldToScreenPoint(new Vector2(mapCorners[3], mapCorners[2])) + Vector2.one * pixelEdgeOffset,
		};
	
		int ordinalInt = (int)edge;
		int orientationInt = (int)Compass.Instance.MapOrient;
		
		// Only one screen coordinate moves: it becomes the edge's border value, clamped to the
		// map's span on that axis, while the other coordinate keeps the core point's position. For
		// example, with index 0 and a 768-pixel screen the target y is 763. If the map's top shows
		// at y 600, y becomes 595, so the label stays over the map.
		result[(ordinalInt + 1 + (int)Compass.Instance.MapOrient % 2) % 2] = Mathf.Clamp(borders[(ordinalInt + orientationInt) % 4], cornersScreen[1][(ordinalInt + orientationInt + 1) % 2], cornersScreen[0][(ordinalInt + orientationInt + 1) % 2]);
		
		Vector3 worldPoint = Camera.main.ScreenToWorldPoint(result);
		// Restores the core point's depth so the label keeps its original z.
		worldPoint.z = corePosition.z;
		
		transform.position = worldPoint;
	}
	
	void RotateAnchor () {
		int ordinalInt = (int)edge;
		int orientationInt = (int)Compass.Instance.MapOrient;
		text.SetAnchor(edgeAnchorMap[(ScreenEdge)((ordinalInt + orientationInt) % 4)]);
	}
}
