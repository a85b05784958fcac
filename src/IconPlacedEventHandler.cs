using UnityEngine;

/// <summary>
/// Icon Placed Event Handler.
/// </summary>
public delegate void IconPlacedEventHandler(int eventId, Vector3 position);
