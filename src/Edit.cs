using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Edit.
/// 
/// This class should be attached to a <see cref="GameObjectEdit"/> that holds a <see cref="ToolBase"/>.
/// <see cref="Edit"/> takes a <see cref="Base"/> (a tool) and gives a touch interface. This way, if we need
/// to empty it out then re-create the list of elements we can do it through the <see cref="Base"/> and all
/// returned elements can be made editable in <see cref="Edit"/>.
/// </summary>
public class Edit : Base, IHistorable
{
	/// <summary>
	/// Delegate for <see cref="Edit.ActionRegistered"/>.
	/// </summary>
	public delegate void RegisteredActionHandler(Action action, ToolType toolType);

	/// <summary>
	/// Entries are kept in the order they were registered, and historyIndex points at the latest
	/// one.
	/// </summary>
	protected List<Action> actions = new List<Action>();
	/// <summary>
	/// -1 means no action has been registered yet. Each RegisterEdit adds one, so after three
	/// registrations the index is 2.
	/// </summary>
	protected int historyIndex = -1;

	public event ActionDoneEventHandler ActionDone;
	public event RegisteredActionHandler ActionRegistered;

	public ToolBase toolBase;
	public Type toolType;

	/// <summary>
	/// Gets or sets the list of actions.
	/// </summary>
	/// <value>
	/// The actions.
	/// </value>
	public List<Action> Actions
	{
		get
		{
			return actions;
		}

		set
		{
			actions = value;
		}
	}

	/// <summary>
	/// Gets or sets the index of the history.
	/// </summary>
	/// <value>
	/// The index of the history.
	/// </value>
	public int HistoryIndex
	{
		get
		{
			return historyIndex;
		}

		set
		{
			historyIndex = value;
		}
	}

	/// <summary>
	/// Registers the edit.
	/// </summary>
	/// <param name="action">Action.</param>
	public void RegisterEdit(Action action)
	{
		// Listeners run before the action is appended and the index is advanced, so during
		// ActionDone and ActionRegistered they still see the previous history.
		OnActionDone(this);
		// toolType is read here, so it has to be assigned before the first registration.
		OnActionRegistered(action, ToolManager.typeMap[toolType]);
		actions.Add(action);
		historyIndex++;
	}

	/// <summary>
	/// Remotes the register edit.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="previousPosition">Previous.</param>
	/// <param name="currentPosition">Current.</param>
	public void RemoteRegisterEdit(int id, Vector3 previousPosition, Vector3 currentPosition)
	{	
		IEditable editable = toolBase;

		// The id must index into the tool's current Elements. Any other value throws rather than
		// applying the edit to the wrong element.
		if ((id >= 0) && (id < editable.Elements.Count))
		{
			EditObject edit = editable.Elements[id].GetComponent<EditObject>();
			// The move is recorded in history before the element is moved to the remote position.
			RegisterEdit(id, previousPosition, currentPosition);
			edit.RemoteApplyPosition(previousPosition, currentPosition);
		}
		else
		{
			throw new Exception("EDIT SYNCING PROBLEM");
		}
	}

	/// <summary>
	/// Remotes the register edit.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void RemoteRegisterEdit(int id)
	{
		IEditable editable = toolBase;

		if ((id >= 0) && (id < editable.Elements.Count))
		{
			EditObject edit = editable.Elements[id].GetComponent<EditObject>();
			// The deletion is recorded before the element is marked deleted.
			RegisterEdit(id);
			edit.ChangeDeletedState(true);
		}
		else
		{
			throw new Exception("EDIT SYNCING PROBLEM");
		}	
	}

	/// <summary>
	/// Registers an <see cref="EditAction"/> based action.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="previousPosition">Previous.</param>
	/// <param name="currentPosition">Current.</param>
	public void RegisterEdit(int id, Vector3 previousPosition, Vector3 currentPosition)
	{
		RegisterEdit(new EditAction(id, previousPosition, currentPosition));
	}

	/// <summary>
	/// Registers the deletion based action.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public virtual void RegisterEdit(int id)
	{
		// A deletion is stored as a plain Action that carries only the element id. Moves use
		// EditAction, so the runtime type tells the two apart.
		RegisterEdit(new Action(id));
	}

	public virtual void GoBack()
	{
	}

	public virtual void GoForward()
	{
	}

	public virtual void ClearFurtherHistory()
	{
	}

	/// <summary>
	/// Invokes <see cref="Edit.ActionDone"/>.
	/// </summary>
	/// <param name="origin">Origin - What invoked the method, i.e., whose the sender and caller.</param>
	protected void OnActionDone(IHistorable origin)
	{
		// An event with no subscribers is null, hence the check.
		if (ActionDone != null)
		{
			ActionDone(origin);
		}
	}

	/// <summary>
	/// Invokes <see cref="Edit.ActionRegistered"/>.
	/// </summary>
	/// <param name="action">Action.</param>
	/// <param name="toolType">Tool type.</param>
	protected void OnActionRegistered(Action action, ToolType toolType)
	{
		if (ActionRegistered != null)
		{
			ActionRegistered(action, toolType);
		}
	}

	/// <summary>
	/// Progress direction of the undo/redo actions.
	/// </summary>
	public enum Direction
	{
		Forward,
		Backward
	}

	/// <summary>
	/// When an object is moved about then an edit action is created.
	/// </summary>
	[Serializable]
	public class EditAction : Action
	{
		public EditAction(int id, Vector3 before, Vector3 after) : base(id)
		{
			Before = before;
			After = after;
		}

		public Vector3 Before
		{
			get;
			private set;
		}

		public Vector3 After
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Generic action entered into the editor history.
	/// </summary>
	public class Action
	{
		public Action()
		{
		}

		public Action(int id)
		{
			ElementId = id;
		}

		public int ElementId
		{
			get;
			private set;
		}
	}
}
