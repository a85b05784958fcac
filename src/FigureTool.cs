/*
 * Places circle or square outlines. A drag creates a figure at the pointer and sizes it by the
 * pointer's distance from the start, while a tap creates one with the last used size. When placing
 * finishes, the anchor object gets an EditLine, moves to the first of its anchors that lies inside
 * the map, and joins the figures list. The figures and lines lists must stay index-aligned:
 * historyIndex marks the last active entry, and entries above it are undone ones that Hide, Show
 * and ClearFurtherHistory treat separately.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class FigureTool : ToolBase {	
	public enum Shape { Circle, Square }
	public Shape figure;
	
	public GameObject anchorModel;
	
	private GameObject currentPoint;
	
	private List<EditObject> figures = new List<EditObject>();
	/// <summary>
	/// Same order and indices as figures. RegisterInHistory pairs them by count.
	/// </summary>
	private List<FigureLine> lines = new List<FigureLine>();
	
	private FigureLine currentLine;
	
	/// <summary>
	/// Half extents used by the first tap-placed figure, which gives a 10 by 10 figure.
	/// </summary>
	private Vector2 defaultSize = Vector2.one * 5;
	private Vector2 lastSize;
	private Vector3 startPosition;
	
	private Rect rect;
	
	public event FigureBeginPlacingEventHandler FigureBeginPlacing;
	public event FigurePlacedEventHandler FigurePlaced;
	
	public override Color Color {
		get { return base.Color; }
		set {
            base.Color = value;
		    // Recolors every line, including hidden and undone ones.
		    foreach(VectorLine line in lines) {
		        line.LineColor = value;
		    }
		}
	}	
	
	public override bool Enabled {
		get { return base.Enabled; }
		set { 
			base.Enabled = value; 
			// Disabling the tool mid-drag completes the figure in progress rather than leaving it
			// half placed.
			if(!value && currentPoint != null) {
				FinishPlacing();	
			}
		}
	}
	
	public List<FigureLine> Lines {
		get { return lines; }
	}
	
	public override List<EditObject> Elements {
		get { return figures; }
	}

    protected override void Start() {
        base.Start();
        ObjectParent.name = "_FigureParent";
        Init();
    }

    public override void Init() {
        if(!isInitialized) {
            isInitialized = true;
    		lastSize = defaultSize;
    	    // The name acts as a marker, so the animation setup runs once per model even when
    	    // several tools share it.
    	    if(!anchorModel.name.Equals("AnchorSet")) {
    	        anchorModel.name = "AnchorSet";
    	        anchorModel.GetComponent<Animation2D>().InitAnimationMesh();
    	    	anchorModel.GetComponent<Animation2D>().SetFrame(0);
    	    	anchorModel.GetComponent<Animation2D>().SetColor(ToolManager.anchorColor);
    	    }
        }
    }
	
	protected override void EndMove(ObserverTouch touch) {
		FinishPlacing();
	}	
	
	protected override void Moving(ObserverTouch touch) {
		if(currentPoint != null) {
			Vector3 pos = Util.GetPointerPosition(Camera.main);
			// Size is a half extent, so the start point becomes the center. Dragging 4 right and 3
			// up gives Size (4,3), a figure 8 by 6 around the start.
			currentLine.Size = new Vector2(Mathf.Abs(startPosition.x - pos.x), Mathf.Abs(startPosition.y - pos.y));
		}
	}	
	
	protected override void BeginMove(ObserverTouch touch) { 
		if(currentPoint == null) {
			// The figure starts at size zero and grows in Moving.
			CreateFigure();
			startPosition = Util.GetPointerPosition(Camera.main);
		}
	}	
	
	protected override void TouchUp(ObserverTouch touch) {		
		// A tap without a drag creates a figure with the last used size. After a drag, EndMove has
		// already cleared currentPoint, so nothing is created here.
		if(currentPoint == null) {
			CreateFigure(false, true);
			startPosition = Util.GetPointerPosition(Camera.main);
		}
		FinishPlacing();
	}
	
	public void RemotePlaceFigure(Shape shape, Vector3 position, Vector2 size) {
		figure = shape;
		// The world point becomes a screen point, which is then translated for the GUI camera to
		// create the anchor and for the main camera to finish.
		position = Camera.main.WorldToScreenPoint(position);
		CreateFigure(false, false, Util.TranslatePointerPosition(GUICamera.Instance.camera, position));
		currentLine.Size = size;
		// fireEvent is false, so remote placements are not reported through FigurePlaced.
		FinishPlacing(Util.TranslatePointerPosition(Camera.main, position), false);
	}
	
	private void FinishPlacing() {
		FinishPlacing(Util.GetPointerPosition(Camera.main));
	}
	
	private void FinishPlacing(Vector3 position, bool fireEvent = true) {
		if(currentPoint != null) {
	        AddEditObject(currentPoint);
			// Remembered so the next tap reuses this size.
			lastSize = currentLine.Size;
			currentPoint.SetActiveRecursively(isVisible);
			if(fireEvent) {
			    OnFigurePlaced(figure, startPosition, currentLine.Size);
            }
			// Cleared so the next touch starts a new figure.
			currentPoint = null;
			currentLine = null;
		}	
	}
	
	private void CreateFigure() {
		CreateFigure(false);
	}
	
	private void CreateFigure(bool addEditObject) {
		CreateFigure(addEditObject, false, Util.GetPointerPosition(GUICamera.Instance.camera));
	}
	
	private void CreateFigure(bool addEditObject, bool useLastSize) {
		CreateFigure(addEditObject, useLastSize, Util.GetPointerPosition(GUICamera.Instance.camera));		
	}
	
	private void CreateFigure(bool addEditObject, bool useLastSize, Vector3 pos) {
		// A zero pointer position counts as no pointer, and nothing is created.
		if(pos != Vector3.zero) {
			OnFigureBeginPlacing();
			OnActionDone(this);
			currentLine = PlaceLine(pos, useLastSize);
			currentPoint = PlaceAnchor(pos);
			// When set, the figure is completed at once with no drag. PlaceFigure uses this path.
			if(addEditObject) {
	            AddEditObject(currentPoint);
	            currentPoint = null;
	            currentLine = null;
	        }
		}
	}
	
	public GameObject PlaceAnchor(Vector3 position) {
		GameObject figureAnchor = null;
		
		if(anchorModel != null) {
			figureAnchor = Instantiate(anchorModel, position, Quaternion.identity) as GameObject;
			// Kept inactive until AddEditObject positions it. It is named after the history index
			// it will take.
			figureAnchor.SetActiveRecursively(false);
			figureAnchor.name = "fig"+(historyIndex+1);
			figureAnchor.transform.parent = ObjectParent.transform;
			figureAnchor.transform.position = position;
	    }
		
		return figureAnchor;
	}
	
	public FigureLine PlaceLine(Vector3 pos) {
		return PlaceLine(pos, false);
	}

	public FigureLine PlaceLine(Vector3 pos, bool useLastSize) {
		FigureLine figure = CreateFigureLine();
		
	    // Set to zero first so the line's points are built even when no last size is used.
	    figure.Size = Vector2.zero;
	    if(useLastSize) {
	        figure.Size = lastSize;
	    }
		figure.Position = EditObject.CalculateCorePosition(pos);
		figure.LineColor = Color;
		figure.IsSectioned = true;
        figure.IsClosed = true; 
        lines.Add(figure);
        RenderLine.Instance.RegisterLine(figure);
		
		return figure;
	}
	
	private FigureLine CreateFigureLine() {
	    if(figure == Shape.Circle) {
	        return new CircleLine();
	    } else if(figure == Shape.Square) {
	        return new SquareLine();
	    }
	    // Any other shape yields null, which PlaceLine dereferences at once.
	    return null;
	}

	private void AddEditObject(GameObject newAnchor) {
		EditLine editLine = newAnchor.AddComponent<EditLine>();
		// Only a local tool manager's figures accept touch edits.
		editLine.IsEditable = toolManager.IsLocal;
		// historyIndex + 1 equals the index this object takes in figures once RegisterInHistory
		// runs.
		editLine.ObjectId = historyIndex+1;
		editLine.Edit = GetEdit();
		editLine.Line = currentLine;
		editLine.Edit = GetEdit();
		newAnchor.transform.position = GetAnchorPosition((FigureLine)editLine.Line);	
		newAnchor.SetActiveRecursively(true);
		// Called now, before Start, so the edit object captures its core position from the anchor
		// spot just set.
		editLine.Init();
        
        RegisterInHistory(editLine);
	}
	
	private void OnDrawGizmos() {
		Util.DrawRect(rect, Color.red);
	}
	
	private Vector3 GetAnchorPosition(FigureLine line) {
	    Vector2 mapPosition = Map.Instance.transform.position;
		Vector2 mapSize = Map.Instance.Size;
		
		// Rectangle centered on the map's transform. It is also drawn as a gizmo.
		rect = new Rect(mapPosition.x - mapSize.x/2, mapPosition.y - mapSize.y/2, mapSize.x, mapSize.y);
		
		// Anchors are tried in enum order from Top clockwise. A figure at the map's top edge fails
		// Top and TopRight and lands on Right. If none fits, the result is zero.
		for(int i = 0; i < System.Enum.GetNames(typeof(FigureLine.AnchorPosition)).Length; i++) {
			Vector3 pos = line.GetAnchorPosition((FigureLine.AnchorPosition)i);
			if(rect.Contains(pos)) {
				return pos;
			}
		}
		return Vector3.zero;
	}
	
	
	public void PlaceFigure(Vector3 position, Vector2 size) {
		lastSize = size;
		CreateFigure(true, true, position);
	}	

    private void RegisterInHistory(EditObject editObject) { 
        figures.Add(editObject); 
        // The new line is drawn only while the tool is visible.
        lines[figures.Count-1].IsDrawn = isVisible;
        historyIndex++;
    }
    
    public override void ClearFurtherHistory() {
        // For example, 5 figures with historyIndex 2 destroy entries 3 and 4, then RemoveRange(3,
        // 2) drops them from both lists.
        if(figures != null && figures.Count > 0 && historyIndex < figures.Count - 1) { // clear futher history
        
            // destroy all GameObjects
            for(int i = historyIndex + 1; i < figures.Count; i++) {
                Object.Destroy(figures[i].gameObject);
                RenderLine.Instance.RemoveLine(lines[i]);
            }
            
            // erase entrys from array
            figures.RemoveRange(historyIndex+1, figures.Count - (historyIndex+1));
            lines.RemoveRange(historyIndex+1, lines.Count - (historyIndex+1));
        }
    }
        
    /// <summary>
    /// Toggles one entry for undo or redo, object and line together.
    /// </summary>
    protected override void SetHistoryState(int index, bool state) { 
        figures[index].gameObject.SetActiveRecursively(state);
        lines[index].IsDrawn = state;
    }
    
    public override void Hide() {
        base.Hide();
        // Only entries up to historyIndex are affected, so undone figures stay hidden after Show.
        for(int i = 0; i <= historyIndex; i++) {
		    figures[i].gameObject.SetActiveRecursively(false);
		    lines[i].IsDrawn = false;
	    }
    }
    
    public override void Show() {
        base.Show();
        for(int i = 0; i <= historyIndex; i++) {
		    figures[i].gameObject.SetActiveRecursively(true);
		    lines[i].IsDrawn = true;
	    }
    }
    
    private void OnFigureBeginPlacing() {
        if(FigureBeginPlacing != null) {
            FigureBeginPlacing();
        }
    }

    private void OnFigurePlaced(Shape shape, Vector3 position, Vector2 size) {
        if(FigurePlaced != null) {
            FigurePlaced(shape, position, size);
        }
    }
}
