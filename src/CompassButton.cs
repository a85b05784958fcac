/*
 * On tap, plays the button sound and then sets Compass to this button's orientation.
 */
using UnityEngine;

public class CompassButton : Button 
{
	public Compass.MapOrientation orientation;
	protected override void ColliderTouchUpHandler (ObserverTouch touch)
	{
		base.ColliderTouchUpHandler (touch);

		Compass.Instance.SetState(orientation);
	}
}
