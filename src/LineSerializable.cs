using System;
using UnityEngine;

// A line's state as a game state carries it: whether it shows, is deleted or sectioned, and where it is.
[Serializable]
public class LineSerializable
{
	public bool isDrawn;
	public bool isDeleted;
	public bool isSectioned;
	public Vector3 position;

	public LineSerializable()
	{
	}

	public LineSerializable(VectorLine line)
	{
		isDrawn = line.IsDrawn;
		isDeleted = line.IsDeleted;
		isSectioned = line.IsSectioned;
		position = line.Position;
	}
}
