using UnityEngine;

// One finger as the colliders see it: the collider it went down on, where it started and where it is now (world positions of that collider's camera).
public class ObserverTouch
{
	public int FingerId { get; private set; }
	public ObserverCollider TouchCollider { get; set; }
	public Vector3 StartPos { get; set; }
	public Vector3 LastPos { get; set; }
	// Set by DragObserver: the screen position last seen and whether the finger has moved since it went down.
	public Vector2 ScreenPos { get; set; }
	public bool IsMoving { get; set; }

	public ObserverTouch(int fingerId)
	{
		FingerId = fingerId;
	}
}
