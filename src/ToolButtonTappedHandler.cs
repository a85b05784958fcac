using UnityEngine;

/// <summary>
/// Tool button tapped handler.
/// </summary>
public delegate void ToolButtonTappedHandler(ObserverTouch touch);
