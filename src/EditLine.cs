using UnityEngine;

/// <summary>
/// Edit line.
/// </summary>
public class EditLine : EditObject
{
	/// <summary>
	/// This is the line position when the drag began. Drag offsets and a drop on the delete area
	/// are both measured from it.
	/// </summary>
	private Vector3 startingPosition;

	public VectorLine Line
	{
		get;
		set;
	}

	/// <summary>
	/// Sets the editable mode.
	/// </summary>
	/// <value>
	/// If set to <c>true</c> is editable.
	/// </value>
	public override bool IsEditable
	{
		get
		{
			return base.IsEditable;
		}
		
		set
		{
			base.IsEditable = value;
			renderer.enabled = IsEditable && ToolSubmenu.Instance.IsEditing;

			// The handler is attached only while the anchor is editable and removed otherwise, so
			// edit mode toggles the renderer only for editable anchors.
			if (ToolSubmenu.Instance != null)
			{
				if (IsEditable)
				{
					ToolSubmenu.Instance.EditModeStateChanged += EditModeStateChangedHandler;
				} 
				else
				{
					ToolSubmenu.Instance.EditModeStateChanged -= EditModeStateChangedHandler;
				}
			}
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		renderer.enabled = IsEditable && ToolSubmenu.Instance.IsEditing;
		base.Start();
    }
    
	/// <summary>
	/// Called on destroy.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (ToolSubmenu.Instance != null)
		{
			// Both singletons are checked because either may already be gone when this anchor is
			// destroyed.
			ToolSubmenu.Instance.EditModeStateChanged -= EditModeStateChangedHandler;
		}

		if (RenderLine.Instance != null)
		{
			RenderLine.Instance.RemoveLine(Line);
		}

	}

	/// <summary>
	/// Edit mode state changed handler.
	/// </summary>
	/// <param name="state">State.</param>
	private void EditModeStateChangedHandler(bool state)
	{
		renderer.enabled = state;
	}
    
	/// <summary>
	/// Handles the position changes on edit start.
	/// </summary>
	/// <param name="touch">Touch.</param>
	protected override Vector3 EditBegin(ObserverTouch touch)
	{
		Vector3 pointerPos = base.EditBegin(touch);

		// A zero vector from the base means there is no valid pointer, and the line is left where
		// it is.
		if (pointerPos != Vector3.zero)
		{
			startingPosition = Line.Position;
			UpdateLinePosition(pointerPos);
		}

		return pointerPos;
	}

	/// <summary>
	/// Handles the changes on the position while the touch is valid.
	/// </summary>
	protected override Vector3 EditMoving()
	{
		Vector3 pointerPos = base.EditMoving();
		UpdateLinePosition(pointerPos);

		return pointerPos;
	}

	/// <summary>
	/// Updates the line position.
	/// </summary>
	/// <param name="pos">Position.</param>
	private void UpdateLinePosition(Vector3 pos)
	{
		if (pos != Vector3.zero)
		{
			// This is the offset of the dragged core from where the anchor began. Example: a start
			// anchor at (2, 2, 9) and a core now at (5, 6, 9) give (3, 4, 0), so the line moves 3
			// right and 4 up from startingPosition.
			Vector3 handleOffset = CalculateCorePosition(pos) - startAnchorPosition;
			// z is dropped so the line stays at its own depth.
			handleOffset.z = 0;
			Line.Position = startingPosition + handleOffset;
		}
	}

	/// <summary>
	/// Handles the position changes on edit end.
	/// </summary>
	/// <param name="applyChange">Whether the change is applied.</param>
	protected override Vector3 EditFinish(bool applyChange)
	{
		Vector3 pointerPos = base.EditFinish(applyChange);

		if (pointerPos != Vector3.zero 
		    && applyChange)
		{
			// When dropped on the delete area, the line returns to where the drag began instead of
			// following the pointer.
			if (DeleteArea.Instance.Area.Contains(pointerPos))
			{
				Line.Position = startingPosition;
			}
			else
			{
				UpdateLinePosition(pointerPos);
			}
		}
		
		return pointerPos;
	}

	/// <summary>
	/// Remotes the change.
	/// </summary>
	/// <param name='coreBefore'>
	/// Core before.
	/// </param>
	/// <param name='coreAfter'>
	/// Core after.
	/// </param>
	public override Vector3 RemoteApplyPosition(Vector3 coreBefore, Vector3 coreAfter)
	{
		// Only the delta is applied, so the line moves by exactly what the remote anchor moved,
		// wherever it currently sits.
		Line.Position += coreAfter - coreBefore;
		return base.RemoteApplyPosition(coreBefore, coreAfter);
	}
	
	/// <summary>
	/// Changes the central locus.
	/// </summary>
	/// <param name='newPosition'>
	/// New position.
	/// </param>
	public override Vector3 ChangeCorePosition(Vector3 newPosition)
	{
		Vector3 previousPosition = base.ChangeCorePosition(newPosition);
		// The line is shifted by the same delta as the core, so it keeps its offset from the
		// anchor.
		Line.Position += newPosition - previousPosition;

		return previousPosition;
	}

	/// <summary>
	/// Changes the deleted state.
	/// </summary>
	/// <param name="state">State.</param>
	public override void ChangeDeletedState(bool state)
	{
		base.ChangeDeletedState(state);
		Line.IsDeleted = state;
	}
}
