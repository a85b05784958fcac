using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Waypoint line.
/// </summary>
public class WaypointLine : VectorLine
{
    /// <summary>
    /// Delegate for ondeleted event.
    /// </summary>
    public delegate void OnDeletedHandler();

    /// <summary>
    /// the points objects.
    /// </summary>
    private List<EditWaypoint> pointsObjects;

    /// <summary>
    /// Initializes a new instance of the <see cref="WaypointLine"/> class.
    /// </summary>
    public WaypointLine()
    {
        this.pointsObjects = new List<EditWaypoint>();
    }

    /// <summary>
    /// Called on deleted.
    /// </summary>
    public event OnDeletedHandler Deleted;

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="WaypointLine"/> is deleted.
    /// </summary>
    /// <value><c>true</c> if is deleted; otherwise, <c>false</c>.</value>
    public override bool IsDeleted
    {
        get
        {
            return base.IsDeleted;
        }

        set
        {
            base.IsDeleted = value;
            // Every edit point follows the line's deleted state.
            foreach (EditWaypoint point in this.pointsObjects)
            {
                point.ChangeDeletedState(value, false);
            }

            // Only deletion raises Deleted; restoring does not.
            if (value)
            {
                this.OnDeleted();
            }
        }
    }

    /// <summary>
    /// Adds the point.
    /// </summary>
    /// <param name="point">Point.</param>
    /// <param name="pointEdit">Point edit.</param>
    public void AddPoint(Vector2 point, EditWaypoint pointEdit)
    {
        // The line point and its edit point are added together so both lists grow in step.
        this.AddPoint(point);
        this.AddEditPoint(pointEdit);
    }

    /// <summary>
    /// Adds the edit point.
    /// </summary>
    /// <param name="pointEdit">Point edit.</param>
    public void AddEditPoint(EditWaypoint pointEdit)
    {
        this.pointsObjects.Add(pointEdit);
    }

    /// <summary>
    /// Removes the edit point.
    /// </summary>
    /// <param name="pointEdit">Point edit.</param>
    public void RemoveEditPoint(EditWaypoint pointEdit)
    {
        if (pointEdit != null)
        {
            this.pointsObjects.Remove(pointEdit);
            // Removing the last edit point unregisters the line from the renderer, if one exists.
            if (this.pointsObjects.Count == 0 && RenderLine.Instance != null)
            {
                RenderLine.Instance.RemoveLine(this);
            }
        }
    }

    /// <summary>
    /// Cuts the points to the draw limit.
    /// </summary>
    protected override void CutToLimit()
    {
        base.CutToLimit();

        if (this.pointsObjects.Count > 0)
        {
            // Edit points at or past drawLimit are removed from drag handling, destroyed, then
            // dropped from the list; a limit of 3 with 5 points removes points 3 and 4.
            for (int i = this.drawLimit; i < this.pointsObjects.Count; i++)
            {
                DragObserver.Instance.RemoveClient(this.pointsObjects[i].Collider);
                Object.Destroy(this.pointsObjects[i].gameObject);
            }

            this.pointsObjects.RemoveRange(this.drawLimit, this.pointsObjects.Count - this.drawLimit);
        }
    }

    /// <summary>
    /// Raises the deleted event.
    /// </summary>
    private void OnDeleted()
    {
        if (this.Deleted != null)
        {
            this.Deleted();
        }
    }
}
