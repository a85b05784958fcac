using System;
using UnityEngine;

// An edit action as a game state carries it: the element it moved or deleted, and for a move where from and where to.
[Serializable]
public class ActionSerializable
{
	public int elementId;
	public bool isMove;
	public Vector3 before;
	public Vector3 after;

	public ActionSerializable()
	{
	}

	public ActionSerializable(Edit.Action action)
	{
		elementId = action.ElementId;
		Edit.EditAction move = action as Edit.EditAction;
		if (move != null) {
			isMove = true;
			before = move.Before;
			after = move.After;
		}
	}
}
