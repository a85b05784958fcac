/*
 * Binds a dragged marker to one vertex, LineId, of a WaypointLine and writes every move back into
 * Line.Points. During a drag the vertex gets the absolute core position. ChangeCorePosition and
 * RecalculatePosition store it relative to Line.Position instead. Deleting the marker also marks
 * the whole line deleted unless applyToLine is false.
 */
using UnityEngine;

public class EditWaypoint : EditObject {
    private Vector3 startingPosition;
	
	public int LineId {
		get; set;
	}
	
	public WaypointLine Line {
		get; set;
	}
	
	protected override void Awake() {
		base.Awake();     
	}
	
	protected override void OnDestroy() {
		if(Line != null) {
			// Unregisters from the line so it holds no reference to a destroyed marker.
			Line.RemoveEditPoint(this);
		}
		base.OnDestroy();
	}
	
	protected override Vector3 EditBegin(ObserverTouch touch) {
	    Vector3 pos = base.EditBegin(touch);
		Line.Points[LineId] = CalculateCorePosition(pos);
        return pos;
	}

	protected override Vector3 EditMoving() {
	    Vector3 pos = base.EditMoving();
	    Line.Points[LineId] = CalculateCorePosition(pos);
        return pos;
	}
	
	public override Vector3 ChangeCorePosition (Vector3 newPosition) {
	    Vector3 pos = base.ChangeCorePosition(newPosition);
	    Line.Points[LineId] = newPosition - Line.Position;
	    return pos;
	}
	
	protected override Vector3 RecalculatePosition() {
		// Runs from Init through the base class, so Line and LineId must be assigned before Init
		// or Start.
		Line.Points[LineId] = position - Line.Position;
		return base.RecalculatePosition();
	}

    public override void ChangeDeletedState(bool state) {
        ChangeDeletedState(state, true);
	}

    /// <summary>
    /// Passing false changes only the marker's layer and leaves the line's deleted state alone.
    /// </summary>
    public void ChangeDeletedState(bool state, bool applyToLine) {
        base.ChangeDeletedState(state);
        if(applyToLine) {
            Line.IsDeleted = state;
        }
	}
}
