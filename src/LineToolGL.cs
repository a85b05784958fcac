using System;
using System.Collections;
using System.Collections.Generic;
using Photon.Gameplan;
using UnityEngine;

/// <summary>
/// LineToolGL. 
/// </summary>
public class LineToolGL : ToolBase {
	/// <summary>
	/// There is one TouchSequence per stroke, consumed in order by GenerateLine. The head is the
	/// stroke currently being turned into a VectorLine.
	/// </summary>
	private Queue<TouchSequence> sequenceQueue = new Queue<TouchSequence>();
    /// <summary>
    /// Touches are appended here. This is the most recently prepared sequence, not necessarily the
    /// head of the queue.
    /// </summary>
    private TouchSequence currentSequence = new TouchSequence();

    public GameObject anchorModel;
    
    private VectorLine currentLine;
    private LineSerializable currentLineSerializable;

    private List<VectorLine> strokes = new List<VectorLine>();
    private List<EditObject> anchors = new List<EditObject>();

	/// <summary>
	/// Gets or sets a value indicating whether this instance is drawing.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is drawing; otherwise, <c>false</c>.
	/// </value>
	public bool IsDrawing { get; set; }

	/// <summary>
	/// Gets the lines.
	/// </summary>
	/// <value>
	/// The lines.
	/// </value>
    public List<VectorLine> Lines
    {
        get
        {
            return strokes;
        }
    }

	/// <summary>
	/// Gets or sets the color.
	/// </summary>
	/// <value>
	/// The color.
	/// </value>
	public override Color Color
    {
        get
        {
            return base.Color;
        }

        set
        {
            base.Color = value;

            // Update all lines.
            foreach (VectorLine line in strokes)
            {
                line.LineColor = value;
            }
        }
    }

	/// <summary>
	/// Gets the elements.
	/// </summary>
	/// <value>
	/// The elements.
	/// </value>
    public override List<EditObject> Elements
    {
        get
        {
            return anchors;
        }
    }

    private void ResetLine()
    {
		currentLine = new VectorLine();
		// New lines are always fully opaque, whatever the alpha of the tool color.
		currentLine.LineColor = new Color(Color.r, Color.g, Color.b, 1.0f);
		RenderLine.Instance.RegisterLine(currentLine);
    }

    private void ApplySettings()
    {
        if (currentLineSerializable != null)
        {
			currentLine.IsDrawn = currentLineSerializable.isDrawn;
			currentLine.IsDeleted = currentLineSerializable.isDeleted;
			currentLine.IsSectioned = currentLineSerializable.isSectioned;
			currentLine.Position = currentLineSerializable.position;
        }
    }

	/// <summary>
	/// Starts this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		ObjectParent.name = "_LineParent";
		Init();
	}

	/// <summary>
	/// Updates this instance.
	/// </summary>
	private void Update()
	{
		GenerateLine();
	}

	/// <summary>
	/// Handles the drawing start.
	/// </summary>
	private void HandleDrawingStart()
	{
		PrepareNewLine();
		Vector3 pointerPos = Util.GetPointerPosition(Camera.main);
		RegisterTouch(pointerPos);
		OnStrokeBegin(pointerPos);
	}
	
	/// <summary>
	/// Handles the drawing movement.
	/// </summary>
	private void HandleDrawingMovement()
	{
		Vector3 pointerPos = Util.GetPointerPosition(Camera.main);
		RegisterTouch(pointerPos);
		OnStrokeProgress(pointerPos);
	}

	public void PrepareNewLine()
	{
		PrepareNewLine(null);
	}

	/// <summary>
	/// Prepares the new line.
	/// </summary>
	/// <param name='line'>
	/// Certain info for line positioning, etc. So we apply the settins some time after. (On drawing finish.)
	/// </param>
	public void PrepareNewLine(LineSerializable line)
	{
		// This is held until the line is finished, when ApplySettings copies it onto the line.
		currentLineSerializable = line;

		currentSequence = new TouchSequence();
		sequenceQueue.Enqueue(currentSequence);

		IsDrawing = true;
	}

	/// <summary>
	/// Prepares the line finish.
	/// </summary>
	public void PrepareLineFinish()
    {
    	IsDrawing = false;
        currentSequence.isFinished = true;
        ForceLineFinish();
    }

	/// <summary>
	/// Forces the line finish.
	/// </summary>
	private void ForceLineFinish()
    {
        // This marks each queued sequence finished and keeps generating until the queue is empty.
        // Every GenerateLine call on a finished head either consumes a point or dequeues it, so
        // the loop ends with all pending strokes completed synchronously.
        while (sequenceQueue.Count > 0)
        {
            sequenceQueue.Peek().isFinished = true;
            GenerateLine();
        }
    }

	/// <summary>
	/// Finishs the complete line.
	/// </summary>
	private void FinishCompleteLine()
	{
		// Order matters here. CreateAnchor reads the first point and uses historyIndex + 1 as the
		// anchor id, so it must run before RegisterInHistory advances historyIndex.
		OnActionDone(this);
		CreateAnchor();
        RegisterInHistory();
        
        Menu.debug = currentLine.Points.Length.ToString();

		// This is cleared so the next point added starts a fresh VectorLine through ResetLine.
		currentLine = null;
		currentLineSerializable = null;
	}

	private void RegisterInHistory()
	{
		strokes.Add(currentLine);
		// ApplySettings runs after this, so serialized state, including isDrawn, overrides the
		// visibility default.
		currentLine.IsDrawn = isVisible;
		ApplySettings();
		historyIndex++;
	}

	/// <summary>
	/// Handles the drawing finish.
	/// </summary>
	private void HandleDrawingFinish()
	{
		Vector3 pointerPos = Util.GetPointerPosition(Camera.main);
		RegisterTouch(pointerPos);
		// The stroke is completed before StrokeEnd is raised, so its handlers already find the new
		// line in Lines.
		PrepareLineFinish();
		OnStrokeEnd(pointerPos);
	}

	/// <summary>
	/// Creates the anchor.
	/// </summary>
	private void CreateAnchor()
	{
		GameObject anchor = Instantiate(anchorModel) as GameObject;
		anchor.transform.parent = ObjectParent.transform;
		// This is the first point of the finished stroke. The anchor is placed 1 unit past the
		// main camera's z.
		Vector3 position = currentLine.Points[0];
		position.z = Camera.main.transform.position.z + 1.0f;
		anchor.transform.position = position;
		anchor.SetActiveRecursively(isVisible);
		AddEditObject(anchor);
	}

	/// <summary>
	/// Adds the edit object.
	/// </summary>
	/// <param name='anchorObject'>
	/// Anchor object.
	/// </param>
	private void AddEditObject(GameObject anchorObject)
	{
		EditLine edit = anchorObject.AddComponent<EditLine>();
		edit.IsEditable = toolManager.IsLocal;
		// historyIndex + 1 is the slot this stroke takes once RegisterInHistory runs. It matches
		// the index into strokes and anchors when no entries remain past historyIndex.
		edit.ObjectId = historyIndex + 1;
		edit.Edit = GetEdit();
		edit.Line = currentLine;
		anchors.Add(edit);
		edit.Init();
	}

	/// <summary>
	/// Registers the touch.
	/// </summary>
	/// <param name='position'>
	/// Position.
	/// </param>
    public void RegisterTouch(Vector2 position)
    {
		currentSequence.Add(position);
    }

	/// <summary>
	/// Generates the line.
	/// </summary>
    void GenerateLine()
    {
        if (sequenceQueue.Count > 0)
        {
            TouchSequence sequence = sequenceQueue.Peek();
			InitPathGenerationVars();

            // While the head has more than one point, exactly one point moves to the line per
            // call. The last point is held back until the stroke is finished.
            if (sequence.Count > 1)
            {
                CreateLineSectionWithCurve(sequence);
            }
            else if (sequence.isFinished)
            {
                while (sequence.Count > 0)
                {
                    CreateLineSectionWithCurve(sequence);
                }
                
                sequenceQueue.Dequeue();
                FinishCompleteLine();
            }
            
        }
    }

    void InitPathGenerationVars()
    {
    }

	/// <summary>
	/// Creates the line section.
	/// </summary>
	/// <param name='sequence'>
	/// Sequence.
	/// </param>
	private void CreateLineSectionWithCurve(TouchSequence sequence)
	{
		// A line is created lazily on the first point of each stroke.
		if(currentLine == null)
        {
			ResetLine();
		}

		if (sequence != null && sequence.Count > 0)
		{
			currentLine.AddPoint(sequence.sequence[0]);
			sequence.RemoveAt(0);
		}
	}

	private float Round(float val)
    {
		return 5.0f;
    }

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		if (!isInitialized)
		{
			isInitialized = true;
			
			// The model's name marks that its animation mesh has been set up, so this runs once
			// per model even when several tools share it.
			if(!anchorModel.name.Equals("AnchorSet"))
			{
				anchorModel.name = "AnchorSet";
				anchorModel.GetComponent<Animation2D>().InitAnimationMesh();
				anchorModel.GetComponent<Animation2D>().SetFrame(0);
				anchorModel.GetComponent<Animation2D>().SetColor(ToolManager.anchorColor);
			}
		}
	}

	/// <summary>
	/// Raises the finger begin event.
	/// </summary>
	/// <param name='touch'>
	/// If set to <c>true</c> touch.
	/// </param>
	protected override void BeginMove(ObserverTouch touch)
	{
		HandleDrawingStart();
	}

	/// <summary>
	/// Raises the finger move event.
	/// </summary>
	/// <param name='touch'>
	/// If set to <c>true</c> touch.
	/// </param>
	protected override void Moving(ObserverTouch touch)
	{
		HandleDrawingMovement();
	}

	/// <summary>
	/// Raises the finger end event.
	/// </summary>
	/// <param name='touch'>
	/// If set to <c>true</c> touch.
	/// </param>
	protected override void EndMove(ObserverTouch touch)
	{
		HandleDrawingFinish();
	}

	/// <summary>
	/// Raises the stroke begin event.
	/// </summary>
	/// <param name="position">Position.</param>
	private void OnStrokeBegin(Vector2 position)
	{
		if (StrokeBegin != null)
		{
			StrokeBegin(position);
		}
	}

	/// <summary>
	/// Raises the stroke progress event.
	/// </summary>
	/// <param name="position">Position.</param>
	private void OnStrokeProgress(Vector2 position)
	{
		if (StrokeProgress != null)
		{
			StrokeProgress(position);
		}
	}

	/// <summary>
	/// Raises the stroke end event.
	/// </summary>
	/// <param name="position">Position.</param>
	private void OnStrokeEnd(Vector2 position)
	{
		if (StrokeEnd != null)
		{
			StrokeEnd(position);
		}
    }
    
    /// <summary>
    /// Clears the further history.
    /// </summary>
    public override void ClearFurtherHistory()
    {
        // This drops undone strokes past historyIndex together with their anchors. Example: with 5
        // strokes at historyIndex 2, indices 3 and 4 are removed by RemoveRange(3, 2). strokes and
        // anchors must have the same length.
        if (this.strokes != null && strokes.Count > 0)
        {            
            if (historyIndex < (strokes.Count - 1))
            {                
                for (int i = (historyIndex + 1); i < strokes.Count; i++)
                {
                    RenderLine.Instance.RemoveLine(strokes[i]);
                    Destroy(anchors[i].gameObject);
                }

                strokes.RemoveRange(historyIndex + 1, strokes.Count - (historyIndex + 1));
                anchors.RemoveRange(historyIndex + 1, anchors.Count - (historyIndex + 1));
            }
        }
    }
    
    /// <summary>
    /// Sets the state of the history.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="state">If set to <c>true</c> state.</param>
	protected override void SetHistoryState(int index, bool state)
    {
        // index must be valid in both strokes and anchors, which are kept in step.
        strokes[index].IsDrawn = state;
        anchors[index].gameObject.SetActiveRecursively(state);
    }

	/// <summary>
	/// Hide all instances of this tool.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		
		// Only entries up to historyIndex are touched, so undone strokes stay hidden while the
		// tool is shown.
		for (int i = 0; i <= historyIndex; i++)
		{
			strokes[i].IsDrawn = false;
			anchors[i].gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Show all instances of this tool.
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		for (int i = 0; i <= historyIndex; i++)
		{
			strokes[i].IsDrawn = true;
			anchors[i].gameObject.SetActiveRecursively(true);
		}
	}

    public enum DrawingState
    {
        BeginStroke,
        Stroking,
        EndStroke
    }

    public event VoidVector2Delegate StrokeBegin;
    public event VoidVector2Delegate StrokeProgress;
    public event VoidVector2Delegate StrokeEnd;

    /// <summary>
    /// Touch sequence.
    /// </summary>
	private class TouchSequence
    {
		public List<Vector2> sequence;
		public bool isFinished;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineToolGL+TouchSequence"/> class.
        /// </summary>
		public TouchSequence()
        {
			sequence = new List<Vector2>();
			isFinished = false;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int Count
        {
            get
            {
                return sequence.Count;
            }
        }

        /// <summary>
        /// Add the specified point.
        /// </summary>
        /// <param name="point">Point.</param>
        public void Add(Vector2 point)
        {
            sequence.Add(point);
        }

        /// <summary>
        /// Removes at the specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        public void RemoveAt(int index)
        {
            sequence.RemoveAt(index);
        }
    }
}
