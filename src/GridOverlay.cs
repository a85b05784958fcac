/*
 * Draws a labelled grid over the loaded map, with lines along both axes, letters along the columns
 * and numbers along the rows, all parented under a "Grid" child whose active flag is the grid's
 * visibility. CreateGrid rebuilds everything on each map load and sizes it to the map, swapping
 * width and height when the compass orientation is odd. RecalculatePosition is rerun on camera
 * size changes, menu orientation fits and visibility toggles. It realigns the grid to the map and
 * rescales lines and labels by the ratio of the main camera's orthographic size to the GUI
 * camera's. Per-axis lists (0 = x, 1 = y) are shared by creation, rescaling, recolouring and
 * destruction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridOverlay : MonoBehaviour
{

	/// <summary>
	/// Default cell counts per axis; CalculateCellCount keeps only the longer side's value and
	/// recomputes the shorter one.
	/// </summary>
	public int cellCountX = 10;
	public int cellCountY = 10;

	/// <summary>
	/// Base label size, multiplied in Start by Screen.dpi over Config.BASE_DPI into actualTextSize.
	/// </summary>
	public float defaultTextSize = 3;
	private float actualTextSize = 3;

	public int lineWidth = 1;

	/// <summary>
	/// Overwritten in CreateGrid from the drop-down with alpha 0.6, and read by CreateLine for the
	/// mesh vertex colours, so it must be set before lines are created.
	/// </summary>
	public Color color;
	/// <summary>
	/// Supplies the material and UVs copied onto every line mesh.
	/// </summary>
	public MeshFilter pixelElement;
	/// <summary>
	/// Template cloned for every label; its size and colour are set before cloning so the clones
	/// inherit them.
	/// </summary>
	public SpriteText textElement;

	public ColorDropDown dropDown;

	private ComboBox box;

	/// <summary>
	/// Added to a column index to get its label character, e.g. column 2 becomes 'A'+2 = 'C'.
	/// </summary>
	private int[] charOffset = new int[]{'A','0'};

	/// <summary>
	/// Line objects per axis; lines in one list are clones of a single original and so share one
	/// mesh.
	/// </summary>
	private List<GameObject>[] lineObjects = new List<GameObject>[2];
	/// <summary>
	/// Labels per axis, two per cell appended in cell order, so entries alternate between side 0
	/// and side 1 and each list holds twice the cell count.
	/// </summary>
	private List<SpriteText>[] letterObjects = new List<SpriteText>[2];

	/// <summary>
	/// Parent of every line and label; its active flag is the grid's shown/hidden state.
	/// </summary>
	private GameObject lineParent;

	void Start()
	{
		Map.Instance.MapLoaded += HandleMapInstanceMapLoaded;
		Map.Instance.MapDestroyed += HandleMapInstanceMapDestroyed;
		CameraControl.Instance.SizeChanged += HandleCameraControlInstanceSizeChanged;
		Menu.Instance.MenuFitToOrientation += HandleMenuFitToOrientation;

		for(int i=0;i<2;i++)		
		{
			lineObjects[i] = new List<GameObject>();
			letterObjects[i] = new List<SpriteText>();
		}
		
		dropDown.StateChanged += HandleDropDownStateChanged;
		
		box = ComboBoxManager.Instance.GetBoxByName(PrefNamesInt.gridOverlay);
		box.StateChanged += HandleStateChanged;
		
		// A stored preference of 1 means the grid starts visible; any other value starts it
		// hidden.
		int state = PlayerPrefs.GetInt(PrefNamesInt.gridOverlay.ToString());
		
		lineParent = new GameObject("Grid");
		lineParent.transform.parent = this.transform;
		lineParent.transform.position = Vector3.zero;
		lineParent.active = (state == 1);


		// Unity reports a dpi of 0 when it cannot determine it, in which case the default size is
		// kept.
		if(Screen.dpi != 0)
		{
			actualTextSize = defaultTextSize * (Screen.dpi/Config.BASE_DPI) ;
		}
		textElement.SetCharacterSize(actualTextSize);
	}
	
	
	protected void HandleCameraControlInstancePositionChanged(Vector3 position)
	{
		RecalculatePosition();
	}
	
	private void HandleStateChanged(int state)
	{
		// Toggles only when the requested state differs from the current one, so 0 hides, 1 shows
		// and other values do nothing.
		if((state == 0 && lineParent.active) || (state == 1 && !lineParent.active))
		{
			lineParent.SetActiveRecursively(!lineParent.active);
			// Needed when showing, because RescaleLines skips all work while the grid is hidden.
			RecalculatePosition();
		}
		
	}
	
	protected void HandleMenuFitToOrientation ()
	{
		RecalculatePosition();
	}
	
	protected void HandleCameraControlInstanceSizeChanged (float ortographicSize)
	{
		RecalculatePosition();
	}
	
	private void HandleMapInstanceMapLoaded(ActionStatus status)
	{
		// Help maps force the grid preference off, but the grid is still built so it can be turned
		// on later.
		if(Map.Instance.Info.IsHelp)
		{
			ComboBoxManager.Instance.GetBoxByName(PrefNamesInt.gridOverlay).SetState(0);
		}
		
		CreateGrid();
	}
	
	private void HandleMapInstanceMapDestroyed()
	{
		DestroyGrid();
	}
	
	private void DestroyGrid()
	{
		for(int axis=0;axis<2;axis++)
		{
			if(lineObjects[axis].Count > 0)
			{
				// All lines of an axis share the first line's mesh, so destroying it once frees
				// the mesh for the whole axis.
				Destroy(lineObjects[axis][0].GetComponent<MeshFilter>().sharedMesh);
			}
			for(int i=0;i<lineObjects[axis].Count;i++)
			{
				Destroy(lineObjects[axis][i]);
				
				if(i<letterObjects[axis].Count)
				{
					Destroy(letterObjects[axis][i].gameObject);
					Destroy(letterObjects[axis][i+letterObjects[axis].Count/2-1].gameObject);
					
				}
			}
			
			lineObjects[axis].Clear();
			letterObjects[axis].Clear();
		}
	}
	
	private void RescaleLines()
	{
		// Hidden grids are not rescaled; HandleStateChanged rescales when the grid is shown again.
		if(!lineParent.active)
			return;
		
		Camera mainCamera = Camera.main;
		Camera gui = GUICamera.Instance.camera;
		
		// Example: main camera size 20 and GUI camera size 10 give scale 2, doubling line
		// thickness and label size in world units.
		float scale = mainCamera.orthographicSize/gui.orthographicSize;
		
		for(int axis=0;axis<2;axis++)
		{
			for(int i=0;i<lineObjects[axis].Count;i++)
			{
				Vector3 lineScale = lineObjects[axis][i].transform.localScale;
				// Only the component along the line's own axis is scaled, i.e. its thickness,
				// leaving its length unchanged.
				lineScale[axis] = scale;
				lineObjects[axis][i].transform.localScale = lineScale;


				if(i<letterObjects[axis].Count)
				{
					letterObjects[axis][i].transform.localScale = Vector3.one*scale;	
					letterObjects[axis][i+letterObjects[axis].Count/2 - 1].transform.localScale = Vector3.one*scale;	
				}
			}
			
			foreach(GameObject line in lineObjects[axis])
			{
				Vector3 lineScale = line.transform.localScale;
				lineScale[axis] = scale;
				line.transform.localScale = lineScale;
			}
		}
	}
	
	/// <summary>
	/// The longer map side keeps its configured cell count and the shorter side gets a count that
	/// keeps cells close to square. For a 200 x 120 map and counts 10 x 10, x stays 10 and y
	/// becomes 6.
	/// </summary>
	private Vector2 CalculateCellCount()
	{		
		Vector2 size = Map.Instance.Size;
		if(((int)Compass.Instance.MapOrient % 2) == 1)
		{
			size = new Vector2(Map.Instance.Size.y, Map.Instance.Size.x);
		}
		
		Vector2 cellsCount = new Vector2(cellCountX,cellCountY);
		
		if(size.x>size.y)//ziomek on poziomie
		{
			cellsCount.y = CalculateSmallSize(size.y,size.x);
		}
		else//ziomek na pionie
		{
			cellsCount.x = CalculateSmallSize(size.x,size.y);
		}
		
        return cellsCount;
	}
	
	/// <summary>
	/// Splits the longer side into a fixed 10 cells and counts how many of those fit the shorter
	/// side, rounded. Example: 120 / (200 / 10) = 6; 125 / 20 = 6.25 rounds to 6.
	/// </summary>
	private int  CalculateSmallSize(float min, float max)
	{
		float cellSize = max/10;
		
		float div = min/cellSize;
		
		return Mathf.RoundToInt(div);
	}
	
	private void CreateGrid()
	{
		color = dropDown.currentColor;		
		color.a = 0.6f;

		textElement.Color = color;
		
		
		
		// Clears the previous map's lines, labels and shared meshes before rebuilding.
		DestroyGrid();
		
		
		//ustawianie pozycji
		
        transform.localScale = Vector3.one;
		
		Vector2 size = Map.Instance.Size ;
		if(((int)Compass.Instance.MapOrient % 2) == 1)
		{
			size = new Vector2(Map.Instance.Size.y, Map.Instance.Size.x);
		}
		
		
		transform.position = Map.Instance.transform.position;
		
		Vector2 cellsCount = CalculateCellCount();
		
		
		Vector2 cellSize = new Vector2(size.x/cellsCount.x, size.y/cellsCount.y);

		GameObject[] lineOriginals =  new GameObject[2];
		// Axis 0 originals are thin and tall (vertical lines placed along x), axis 1 wide and
		// short; the cast truncates before multiplying, so a side of 12.7 gives 120.
		lineOriginals[0] = CreateLine (lineWidth, (int) size.y * 10);
		lineOriginals[1] = CreateLine ((int) size.x * 10, lineWidth);
		
		
		Vector2 bottomLeftCorner = new Vector2(-size.x/2, -size.y/2);
		
		// Indexed [side][axis]: side 0 puts column labels on the bottom edge and row labels on the
		// left, side 1 uses the top and right edges, each starting half a cell in.
		Vector3[][] textOffst = new Vector3[2][];
	
		textOffst[0] = 	new Vector3[2]{ new Vector2(-size.x/2+cellSize.x/2,-size.y/2), new Vector2(-size.x/2, -size.y/2+cellSize.y/2)};
		textOffst[1] =  new Vector3[2]{ new Vector2(-size.x/2+cellSize.x/2,+size.y/2), new Vector2(+size.x/2, -size.y/2+cellSize.y/2)};
		
		for(int i=0;i<2;i++)
		{
			// Uses cellCount + 1 lines per axis so both outer edges get a line, while labels are
			// made only for the cellCount cells between them.
			for(int j=0;j<=cellsCount[i];j++)
			{
				GameObject newLine = Instantiate(lineOriginals[i]) as GameObject;
				
				newLine.transform.parent = lineParent.transform;
				newLine.name = i +"_"+j.ToString("D2");
				
				Vector3 pos = Vector3.zero;
				
				pos[i] = bottomLeftCorner[i]+cellSize[i]*j;
				
				lineObjects[i].Add(newLine);
				
				newLine.transform.localPosition = pos;

				if(j<cellsCount[i])
				{
					for(int k=0;k<2;k++)
					{
						SpriteText newText = Instantiate(textElement) as SpriteText;
						newText.transform.parent = lineParent.transform;
						
						Vector3 textPosition = textOffst[k][i];
						// Example: on a 200 x 120 map with 20-unit cells, the bottom label of
						// column 2 sits at x = -100 + 10 + 40 = -50.
						textPosition[i]+=cellSize[i]*j;
						
						newText.transform.localPosition = textPosition;
						
						if(i==0)
						{
							newText.Text = ((char)(j+ charOffset[i])).ToString();
						}
						else
						{
							newText.Text = (j+1).ToString();
						}						
						
						SetTextAnchor(i,k,newText);
						
						letterObjects[i].Add(newText);
					}
				}
			}
		}
		
		// Only the templates are removed; their clones keep the shared mesh.
		Destroy(lineOriginals[0]);
		Destroy(lineOriginals[1]);
		
		RecalculatePosition();
		
		// Propagates the parent's current visibility to every newly created line and label.
		lineParent.SetActiveRecursively(lineParent.active);

	}

	/// <summary>
	/// Column labels get a top or bottom screen edge and row labels a left or right edge. Side 0
	/// uses the Upper_Center, Middle_Left anchors and side 1 the Lower_Center, Middle_Right
	/// anchors, then a ScreenEdgeObject places each label.
	/// </summary>
	private void SetTextAnchor(int axis, int side, SpriteText text)
	{
        SpriteText.Anchor_Pos anchor = SpriteText.Anchor_Pos.Middle_Center;
		ScreenEdge edgeType = ScreenEdge.Top;
		
		if(axis == 0)//oś X
		{
			if(side == 0)
			{
				anchor = SpriteText.Anchor_Pos.Upper_Center;
			}
			else
			{
				anchor = SpriteText.Anchor_Pos.Lower_Center;
				edgeType = ScreenEdge.Bottom;
			}
		}
		else
		{
			
			if(side == 0)
			{
				anchor = SpriteText.Anchor_Pos.Middle_Left;
				edgeType = ScreenEdge.Left;
			}
			else
			{
				anchor = SpriteText.Anchor_Pos.Middle_Right;
				edgeType = ScreenEdge.Right;
			}
			
			
		}
		text.SetAnchor(anchor);
		ScreenEdgeObject screenEdgeObj = text.gameObject.AddComponent<ScreenEdgeObject>();
		
		
		screenEdgeObj.SetCorePosition();
		
		screenEdgeObj.edge = edgeType;
		
		screenEdgeObj.PlaceObject();
	}
	
	private void HandleDropDownStateChanged (Color color)
	{
		SetColor(color);
	}

	/// <summary>
	/// Builds one line template sized width by height with the pixel element's material and UVs,
	/// coloured by the current color field.
	/// </summary>
	private GameObject CreateLine(int width, int height)
	{
		GameObject line = new GameObject("line");
		line.transform.parent = lineParent.transform;
		
		MeshFilter meshFilter = line.AddComponent(typeof(MeshFilter)) as MeshFilter;
		MeshRenderer meshRenderer = line.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		
		Mesh lineMesh = Util.PrepareMesh(width, height);
		
		meshFilter.sharedMesh = lineMesh;
		
		line.renderer.sharedMaterial = pixelElement.renderer.sharedMaterial;
		Util.SetMeshColors(meshFilter.sharedMesh,color);
		meshFilter.sharedMesh.uv = pixelElement.sharedMesh.uv;

		return line;

	}

	protected Vector3 RecalculatePosition()
	{		
		Camera camera = GUICamera.Instance.camera;
		Camera mainCamera = Camera.main;
		
		Vector3 pos = camera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(Vector3.zero));
		
		// Places the grid one unit along -z from the map, ahead of it on that axis.
		transform.position = Map.Instance.transform.position - Vector3.forward;
		
		RescaleLines();
		
		// Returns the GUI-camera world point lying over the main camera's world origin.
		return pos;
	}
	
	protected void SetColor(Color color)
	{
		// Alpha is always forced to 0.6, whatever the drop-down supplies.
		color.a = 0.6f;
		


		if(lineObjects[0].Count > 0)
		{
			// Recolouring the first line of each axis recolours the whole axis, because the lines
			// share a mesh.
			Util.SetMeshColors(lineObjects[0][0].GetComponent<MeshFilter>().sharedMesh,color);
			Util.SetMeshColors(lineObjects[1][0].GetComponent<MeshFilter>().sharedMesh,color);
			
			for(int i=0;i<2;i++)
			{
				for(int j=0;j<letterObjects[i].Count;j++)
				{
					letterObjects[i][j].Color = color;
				}
			}
		}
	}
}
