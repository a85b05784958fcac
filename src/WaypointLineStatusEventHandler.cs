/// <summary>
/// Waypoint line status event handler.
/// </summary>
public delegate void WaypointLineStatusEventHandler(int lineId);
