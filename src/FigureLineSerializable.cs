using System;
using UnityEngine;

// A figure as a game state carries it: a line with its shape and size.
[Serializable]
public class FigureLineSerializable : LineSerializable
{
	public FigureTool.Shape shape;
	public Vector2 size;

	public FigureLineSerializable()
	{
	}

	public FigureLineSerializable(FigureLine line) : base(line)
	{
		shape = line is CircleLine ? FigureTool.Shape.Circle : FigureTool.Shape.Square;
		size = line.Size;
	}
}
