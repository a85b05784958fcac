using UnityEngine;

/// <summary>
/// Text placed event handler.
/// </summary>
public delegate void TextPlacedEventHandler(string text, Vector3 position);
