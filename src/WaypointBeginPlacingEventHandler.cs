/// <summary>
/// Waypoint begin placing event handler.
/// </summary>
public delegate void WaypointBeginPlacingEventHandler();
