using UnityEngine;

/// <summary>
/// Waypoint placed event handler.
/// </summary>
public delegate void WaypointPlacedEventHandler(int lineId, Vector3 position);
