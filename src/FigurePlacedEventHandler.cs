using UnityEngine;

/// <summary>
/// Figure placed event handler.
/// </summary>
public delegate void FigurePlacedEventHandler(FigureTool.Shape shape, Vector3 position, Vector2 size);
