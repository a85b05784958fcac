using System;
using UnityEngine;

// A line's state as a game state carries it: whether it shows, is deleted, sectioned or finished, where it is, and its points.
[Serializable]
public class LineSerializable
{
	public bool isDrawn;
	public bool isDeleted;
	public bool isSectioned;
	public Vector3 position;
	public bool isFinished;
	public Vector2[] points;

	public LineSerializable()
	{
	}

	public LineSerializable(VectorLine line)
	{
		isDrawn = line.IsDrawn;
		isDeleted = line.IsDeleted;
		isSectioned = line.IsSectioned;
		position = line.Position;
		isFinished = line.IsFinished;
		points = (Vector2[])line.Points.Clone();
	}
}
