using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Waypoint tool.
/// </summary>
public class WaypointTool : ToolBase
{
    /// <summary>
    /// The waypoints.
    /// </summary>
    private List<EditObject> waypoints = new List<EditObject>();

    /// <summary>
    /// The waypoint model.
    /// </summary>
    public GameObject waypointModel;

    /// <summary>
    /// The finish button.
    /// </summary>
    public ObserverCollider finishButton;

    /// <summary>
    /// The current point.
    /// </summary>
    private GameObject currentPoint;

    /// <summary>
    /// The lines.
    /// </summary>
    private List<WaypointLine> lines = new List<WaypointLine>();

    /// <summary>
    /// The fisible directions.
    /// </summary>
    private Vector3[] directions = new Vector3[]
    {
        new Vector3(1.0f, 1.0f, 1.0f),
        new Vector3(-1.0f, 1.0f, 1.0f),
        new Vector3(1.0f, -1.0f, 1.0f),
        new Vector3(-1.0f, -1.0f, 1.0f),
    };

    /// <summary>
    /// The waypoint icon.
    /// </summary>
    private Animation2D waypointIcon;

    /// <summary>
    /// The line currently being placed.
    /// </summary>
    private WaypointLine currentLine;

    /// <summary>
    /// Occurs when waypoint begin placing.
    /// </summary>
    public event WaypointBeginPlacingEventHandler WaypointBeginPlacing;

    /// <summary>
    /// Occurs when the waypoint was placed.
    /// </summary>
    public event WaypointPlacedEventHandler WaypointPlaced;

    /// <summary>
    /// Occurs when line the was started.
    /// </summary>
    public event WaypointLineStatusEventHandler WaypointLineStarted;

    /// <summary>
    /// Occurs when the line was ended.
    /// </summary>
    public event WaypointLineStatusEventHandler WaypointLineEnded;

    /// <summary>
    /// Gets or sets the color.
    /// </summary>
    /// <value>The color.</value>
    public override Color Color
    {
        get
        {
            return base.Color;
        }

        set
        {
            base.Color = value;
            if (this.WaypointIcon != null)
            {
                this.WaypointIcon.SetColor(value);
            }
            else
            {
                Debug.Log("ICON NULL");
            }

            // Every line is recolored, finished ones too, not just the current one.
            foreach (WaypointLine line in this.lines)
            {
                line.LineColor = value;
            }
        }
    }

    /// <summary>
    /// Gets the elements.
    /// </summary>
    /// <value>The elements.</value>
    public override List<EditObject> Elements
    {
        get
        {
            return this.waypoints;
        }
    }

    /// <summary>
    /// Gets the lines.
    /// </summary>
    /// <value>The lines.</value>
    public List<WaypointLine> Lines
    {
        get
        {
            return this.lines;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="WaypointTool"/> is enabled.
    /// </summary>
    /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
    public override bool Enabled
    {
        get
        {
            return base.Enabled;
        }

        set
        {
            if (base.Enabled != value)
            {
                // An open line is finished before base.Enabled changes.
                if (!value && this.currentLine != null)
                {
                    this.FinishLine();
                }

                base.Enabled = value;
            }
        }
    }

    /// <summary>
    /// Gets or sets the waypoint icon.
    /// </summary>
    /// <value>The waypoint icon.</value>
    private Animation2D WaypointIcon
    {
        get
        {
            // hot fix
            if (this.waypointIcon == null && this.waypointModel)
            {
                // Fetched lazily from the model's children; stays null if none has an Animation2D.
                this.waypointIcon = this.waypointModel.GetComponentInChildren<Animation2D>();
            }

            return this.waypointIcon;
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.InitModel();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // The finish button acts only after its delay elapses, through PostDelay.
        this.finishButton.GetComponent<DelayButton>().PostDelay += new PostDelayActionHandler(this.HandleFinishButtonPostDelay);
        this.ObjectParent.name = "_WaypointParent";
        // Hidden until a waypoint is placed.
        this.finishButton.gameObject.SetActiveRecursively(false);
        ToolSubmenu.Instance.EditModeStateChanged += new ToolSubmenu.EditModeStateChangedHandler(this.HandleToolSubmenuInstanceEditModeStateChanged);
    }

    /// <summary>
    /// Init the model.
    /// </summary>
    private void InitModel()
    {
        if (!this.isInitialized)
        {
            this.WaypointIcon.InitAnimationMesh();
            this.WaypointIcon.SetFrame(0);
            this.WaypointIcon.SetColor(this.Color);
            this.isInitialized = true;
        }
    }

    /// <summary>
    /// Handles ToolSubmenuInstanceEditModeStateChanged event.
    /// </summary>
    /// <param name="state">State.</param>
    private void HandleToolSubmenuInstanceEditModeStateChanged(bool state)
    {
        // Any edit mode change, on or off, closes the open line.
        if (this.currentLine != null)
        {
            this.FinishLine();
        }
    }

    /// <summary>
    /// Handles FinishButtonPostDelay event.
    /// </summary>
    private void HandleFinishButtonPostDelay()
    {
        if (this.currentLine != null)
        {
            this.FinishLine();
        }

        // Finishing also disables all tools and resets the other tool buttons.
        this.toolManager.DisableAll();
        ToolButtonManager.Instance.ResetOtherButtons(null);
    }

    /// <summary>
    /// Ends the move.
    /// </summary>
    /// <param name="touch">Touch.</param>
    protected override void EndMove(ObserverTouch touch)
    {
        this.FinishPlacing();
    }

    /// <summary>
    /// Moving the specified touch.
    /// </summary>
    /// <param name="touch">Touch.</param>
    protected override void Moving(ObserverTouch touch)
    {
        if (this.currentPoint != null)
        {
            this.currentPoint.transform.position = Util.GetPointerPosition(GUICamera.Instance.camera);

            // The dragged point is always the line's last point, added by PlacePoint; it is stored
            // in core coordinates.
            this.currentLine.Points[this.currentLine.Points.Length - 1] = EditObject.CalculateCorePosition(this.currentPoint.transform.position);
        }
    }

    /// <summary>
    /// Begins the move.
    /// </summary>
    /// <param name="touch">Touch.</param>
    protected override void BeginMove(ObserverTouch touch)
    {
        // A point is created only once per drag.
        if (this.currentPoint == null)
        {
            this.CreatePoint();
        }
    }

    /// <summary>
    /// On mouse up.
    /// </summary>
    /// <param name="touch">Touch.</param>
    protected override void TouchUp(ObserverTouch touch)
    {
        // A tap without a drag creates and finishes a point in one step.
        if (this.currentPoint == null)
        {
            this.CreatePoint();
        }

        this.FinishPlacing();
    }

    /// <summary>
    /// Remotes create point.
    /// </summary>
    /// <param name="lineId">Line identifier.</param>
    /// <param name="position">Position.</param>
    public void RemoteCreatePoint(int lineId, Vector3 position)
    {
        this.RemoteCreatePoint(lineId, position, null);
    }

    /// <summary>
    /// Remotes create point.
    /// </summary>
    /// <param name="lineId">Line identifier.</param>
    /// <param name="position">Position.</param>
    public void RemoteCreatePoint(int lineId, Vector3 position, WaypointData waypointData)
    {
        // Applies only when no point is in progress and lineId is the current line's index; with
        // no current line IndexOf gives -1, so only lineId -1 matches.
        if (this.currentPoint == null && this.lines.IndexOf(this.currentLine) == lineId)
        {
            // Not added as an edit object here; FinishPlacing adds it, raises no events and leaves
            // the finish button alone.
            this.CreatePoint(false, position);
            this.FinishPlacing(position, false);
        }
    }

    /// <summary>
    /// Remotes create line.
    /// </summary>
    /// <param name="lineId">Line identifier.</param>
    public void RemoteCreateLine(int lineId)
    {
        // Lines must arrive in order: with 3 lines only lineId 3 is accepted; anything else
        // throws.
        if (this.lines.Count == lineId)
        {
            this.CreateLine(false);
        }
        else
        {
            throw new Exception("SYNC PROBLEM WAYPOINT");
        }
    }

    /// <summary>
    /// Remotes finish line.
    /// </summary>
    /// <param name="lineId">Line identifier.</param>
    public void RemoteFinishLine(int lineId)
    {
        // Only the newest line can be finished remotely; with 3 lines lineId must be 2.
        if (this.lines.Count - 1 == lineId)
        {
            this.FinishLine(false);
        }
        else
        {
            throw new Exception("SYNC PROBLEM WAYPOINT");
        }
    }

    /// <summary>
    /// Finishs the placing.
    /// </summary>
    private void FinishPlacing()
    {
        this.FinishPlacing(Util.GetPointerPosition(Camera.main), true);
    }

    /// <summary>
    /// Finishs the placing.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="fireEvent">If set to <c>true</c> fire event.</param>
    private void FinishPlacing(Vector3 pos, bool fireEvent)
    {
        if (this.currentPoint != null)
        {
            this.currentPoint.transform.position = pos;
            // AddEditObject sets the waypoint's Line, which the lines below read.
            this.AddEditObject(this.currentPoint);
            this.currentPoint.SetActiveRecursively(isVisible);
            this.currentPoint.GetComponent<EditWaypoint>().Line.IsDrawn = isVisible;

            // Only local placements raise WaypointPlaced and move the finish button.
            if (fireEvent)
            {
                this.OnWaypointPlaced(this.lines.IndexOf(this.currentLine), this.currentPoint.GetComponent<EditObject>().Position);
                // historyIndex now points at the waypoint just registered.
                this.PlaceFinishButton(this.historyIndex);
            }

            // A line is closed automatically once it reaches 99 points.
            if (this.currentLine.Points.Length >= 99)
            {
                this.FinishLine();
            }

            // Cleared last so the next touch starts a new point.
            this.currentPoint = null;
        }
    }

    /// <summary>
    /// Places the finish button.
    /// </summary>
    /// <param name="index">Index.</param>
    private void PlaceFinishButton(int index)
    {
        Debug.Log(index);
        // A negative index parks the button under the tool and hides it.
        if (index < 0)
        {
            this.finishButton.transform.parent = this.transform;
            this.finishButton.transform.localScale = Vector3.one;
            this.finishButton.gameObject.SetActiveRecursively(false);
            return;
        }

        if (this.finishButton != null)
        {
            // The first waypoint gets an upward offset; later ones are offset along the direction
            // from the previous waypoint.
            Vector3 scaleFactor = Vector3.up;
            if (index > 0)
            {
                scaleFactor = (this.waypoints[index].transform.position - this.waypoints[index - 1].transform.position).normalized;
            }

            scaleFactor.z = -10.0f;

            // Clears half the button, the whole icon and one more unit up; with extents (1,1),
            // icon size (2,2) and an upward direction, the offset y is 1+2+1 = 4.
            Vector3 move = Vector3.Scale(
                this.finishButton.renderer.bounds.extents + this.WaypointIcon.renderer.bounds.size + Vector3.up,
                scaleFactor);

            var wayPos = this.waypoints[index].transform.position + move;
            // Off the map, the three mirrored directions are tried in order, skipping
            // directions[0], which changes nothing; if none fits, the first offset is kept.
            if (!Util.ContainsOnMap(wayPos))
            {
                for (int i = 1; i < this.directions.Length; i++)
                {
                    var dirPos = this.waypoints[index].transform.position + Vector3.Scale(move, this.directions[i]);
                    if (Util.ContainsOnMap(dirPos))
                    {
                        move = Vector3.Scale(move, this.directions[i]);
                        break;
                    }
                }
            }

            // Parented to the waypoint so the button moves with it; scale reset to one.
            this.finishButton.transform.parent = this.waypoints[index].transform;
            this.finishButton.transform.localPosition = move;
            this.finishButton.transform.localScale = Vector3.one;

            var pos = this.finishButton.transform.position;
            // World z is pinned 10 units past the GUI camera along z, whatever the offset's z was.
            pos.z = GUICamera.Instance.transform.position.z + 10.0f;
            this.finishButton.transform.position = pos;

            this.finishButton.gameObject.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// Creates the point.
    /// </summary>
    private void CreatePoint()
    {
        this.CreatePoint(false);
    }

    /// <summary>
    /// Creates the point.
    /// </summary>
    /// <param name="addEditObject">If set to <c>true</c> add edit object.</param>
    private void CreatePoint(bool addEditObject)
    {
        this.CreatePoint(addEditObject, Util.GetPointerPosition(GUICamera.Instance.camera));
    }

    /// <summary>
    /// Creates the point.
    /// </summary>
    /// <param name="addEditObject">If set to <c>true</c> add edit object.</param>
    /// <param name="pos">Position.</param>
    private void CreatePoint(bool addEditObject, Vector3 pos)
    {
        // Vector3.zero means no valid pointer position; nothing is created and no events fire.
        if (pos != Vector3.zero)
        {
            this.OnWaypointBeginPlacing();
            // ActionDone fires before the line and point are created.
            this.OnActionDone(this);

            // The first point of a stroke opens a new line.
            if (this.currentLine == null)
            {
                this.CreateLine();
            }

            this.currentPoint = this.PlacePoint(pos);

            if (addEditObject)
            {
                this.AddEditObject(this.currentPoint);
            }
        }
    }

    /// <summary>
    /// Creates the line.
    /// </summary>
    private void CreateLine()
    {
        this.CreateLine(true);
    }

    /// <summary>
    /// Creates the line.
    /// </summary>
    /// <param name="fireEvent">If set to <c>true</c> fire event.</param>
    private void CreateLine(bool fireEvent)
    {
        this.currentLine = new WaypointLine();
        // Subscribed so deleting the open line finishes it; FinishLine unsubscribes.
        this.currentLine.Deleted += new WaypointLine.OnDeletedHandler(this.HandleWaypointLineDeleted);
        this.currentLine.IsSectioned = true;
        this.currentLine.LineColor = this.Color;
        // The line's index in lines is the id used in events and remote calls.
        this.lines.Add(this.currentLine);
        RenderLine.Instance.RegisterLine(this.currentLine);
        if (fireEvent)
        {
            this.OnWaypointLineStarted(this.lines.Count - 1);
        }
    }

    /// <summary>
    /// Handles the waypoint line deleted.
    /// </summary>
    private void HandleWaypointLineDeleted()
    {
        // Subscribed only while a line is current, so this is the line being deleted.
        if (this.currentLine != null)
        {
            this.FinishLine();
        }
    }

    /// <summary>
    /// finishs the current line.
    /// </summary>
    private void FinishLine()
    {
        this.FinishLine(true);
    }

    /// <summary>
    /// Finishs the line.
    /// </summary>
    /// <param name="fireEvent">If set to <c>true</c> fire event.</param>
    private void FinishLine(bool fireEvent)
    {
        // Moved back under the tool so it does not stay attached to a waypoint, and is not
        // destroyed with one.
        this.finishButton.gameObject.SetActiveRecursively(false);
        this.finishButton.transform.parent = this.transform;
        if (fireEvent)
        {
            // Read before currentLine is cleared below.
            this.OnWaypointLineEnded(this.lines.IndexOf(this.currentLine));
        }

        // Removal with a new delegate instance works because delegates compare equal by target and
        // method.
        this.currentLine.Deleted -= new WaypointLine.OnDeletedHandler(this.HandleWaypointLineDeleted);
        this.currentLine.IsFinished = true;
        this.currentLine = null;
    }

    /// <summary>
    /// Places the point.
    /// </summary>
    /// <param name="line">Line.</param>
    /// <param name="position">Position.</param>
    private GameObject PlacePoint(VectorLine line, Vector3 position)
    {
        return null;
    }

    /// <summary>
    /// Places the point.
    /// </summary>
    /// <param name="position">Position.</param>
    private GameObject PlacePoint(Vector3 position)
    {
        this.finishButton.gameObject.SetActiveRecursively(false);

        var newWaypoint = Instantiate(this.waypointModel, position, Quaternion.identity) as GameObject;
        var col = newWaypoint.GetComponent<ObserverCollider>();
        col.ColliderSize = this.WaypointIcon.renderer.bounds.size;
        // The line stores core coordinates from CalculateCorePosition, not the raw position.
        this.currentLine.AddPoint(EditObject.CalculateCorePosition(position));

        var spriteText = newWaypoint.GetComponentInChildren<SpriteText>();
        // The label is the 1-based number of this point in its line; the third point shows 3.
        spriteText.Text = this.currentLine.Points.Length.ToString();

        newWaypoint.transform.parent = this.ObjectParent.transform;
        newWaypoint.transform.position = position;
        return newWaypoint;
    }

    /// <summary>
    /// Adds the edit object.
    /// </summary>
    private void AddEditObject(GameObject newWaypoint)
    {
        var editWaypointObj = newWaypoint.AddComponent<EditWaypoint>();
        editWaypointObj.IsEditable = this.toolManager.IsLocal;
        editWaypointObj.ObjectId = this.historyIndex + 1;
        editWaypointObj.Edit = this.GetEdit();
        // Zero-based index of this point within its line, not the line's index in lines.
        editWaypointObj.LineId = this.currentLine.Points.Length - 1;
        editWaypointObj.Line = this.currentLine;
        editWaypointObj.Edit = this.GetEdit();
        // Registered with the line before Init and before history registration.
        this.currentLine.AddEditPoint(editWaypointObj);
        editWaypointObj.Init();
        this.RegisterInHistory(editWaypointObj);
    }

    /// <summary>
    /// Places the point.
    /// </summary>
    /// <param name="lineId">Line identifier.</param>
    /// <param name="position">Position.</param>
    public void PlacePoint(int lineId, Vector3 position)
    {
        // Ids outside the lines list are ignored.
        if (lineId < this.lines.Count && lineId >= 0)
        {
            this.PlacePoint(this.lines[lineId], position);
        }
    }

    /// <summary>
    /// Registers in history.
    /// </summary>
    /// <param name="editObject">Edit object.</param>
    private void RegisterInHistory(EditObject editObject)
    {
        // Visibility is not set here; FinishPlacing sets it after registration.
        this.waypoints.Add(editObject);
        this.historyIndex++;
    }

    #region "On menu operation management"

    /// <summary>
    /// Clears the further history.
    /// </summary>
    public override void ClearFurtherHistory()
    {
        // Undone waypoints are destroyed; a line with nothing drawn (DrawLimit below 1) is
        // unregistered and removed, and an open one is finished first.
        if (this.waypoints != null && this.waypoints.Count > 0 && this.historyIndex < this.waypoints.Count - 1)
        {
            for (int i = this.historyIndex + 1; i < this.waypoints.Count; i++)
            {
                EditWaypoint waypoint = (EditWaypoint)this.waypoints[i];
                // Finished before removal while currentLine still refers to it.
                if (waypoint.Line == this.currentLine && this.currentLine.DrawLimit < 1)
                {
                    this.FinishLine();
                }

                if (waypoint.Line != null && waypoint.Line.DrawLimit < 1)
                {
                    RenderLine.Instance.RemoveLine(waypoint.Line);
                    this.lines.Remove(waypoint.Line);
                    waypoint.Line = null;
                }

                Destroy(this.waypoints[i].gameObject);
            }

            this.waypoints.RemoveRange(this.historyIndex + 1, this.waypoints.Count - (this.historyIndex + 1));
        }
    }

    /// <summary>
    /// Sets the state of the history.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="state">State.</param>
    protected override void SetHistoryState(int index, bool state)
    {
        // Redo shows the point and draws one more segment; undo does the reverse. The finish
        // button follows the last visible point of the open line.
        var editComponent = this.waypoints[index].GetComponent<EditWaypoint>();
        if (state)
        {
            if (this.currentLine != null && editComponent.Line == this.currentLine)
            {
                this.PlaceFinishButton(index);
            }

            editComponent.gameObject.SetActiveRecursively(true);
            editComponent.Line.DrawLimit++;
        }
        else
        {
            // On undo the button moves to the previous entry if it is on the open line; index 0
            // has no previous entry.
            index--;
            if (index >= 0)
            {
                var prevEdit = this.waypoints[index].GetComponent<EditWaypoint>();
                if (this.currentLine != null && prevEdit.Line == this.currentLine)
                {
                    this.PlaceFinishButton(index);
                }
            }

            editComponent.gameObject.SetActiveRecursively(false);
            editComponent.Line.DrawLimit--;
        }
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i <= this.historyIndex; i++)
        {
            // The point's line is hidden along with it.
            this.waypoints[i].gameObject.SetActiveRecursively(false);
            ((EditWaypoint)this.waypoints[i]).Line.IsDrawn = false;
        }
    }

    /// <summary>
    /// Show this instance.
    /// </summary>
    public override void Show()
    {
        base.Show();
        for (int i = 0; i <= this.historyIndex; i++)
        {
            // The point's line is drawn again along with it.
            this.waypoints[i].gameObject.SetActiveRecursively(true);
            ((EditWaypoint)this.waypoints[i]).Line.IsDrawn = true;
        }
    }

    #endregion

    #region "Event invokers"

    /// <summary>
    /// Raises the waypoint begin placing event.
    /// </summary>
    private void OnWaypointBeginPlacing()
    {
        if (this.WaypointBeginPlacing != null)
        {
            this.WaypointBeginPlacing();
        }
    }

    /// <summary>
    /// Raises the waypoint placed event.
    /// </summary>
    /// <param name="lineId">Line identifier.</param>
    /// <param name="position">Position.</param>
    private void OnWaypointPlaced(int lineId, Vector3 position)
    {
        if (this.WaypointPlaced != null)
        {
            this.WaypointPlaced(lineId, position);
        }
    }

    /// <summary>
    /// Raises the waypoint line started event.
    /// </summary>
    /// <param name="lineId">Line identifier.</param>
    private void OnWaypointLineStarted(int lineId)
    {
        if (this.WaypointLineStarted != null)
        {
            this.WaypointLineStarted(lineId);
        }
    }

    /// <summary>
    /// Raises the waypoint line ended event.
    /// </summary>
    /// <param name="lineId">Line identifier.</param>
    private void OnWaypointLineEnded(int lineId)
    {
        if (this.WaypointLineEnded != null)
        {
            this.WaypointLineEnded(lineId);
        }
    }

    #endregion
}
