/*
 * Installs the map marked in the linked MapList after the button delay, ignoring touches while the
 * button shows frame 2.
 */
using UnityEngine;

public class InstallMapButton : DelayButton
{
	public MapList list;
	
	protected override void ColliderTouchUpHandler (ObserverTouch touch)
	{
		if (collider.animation2D.CurrentFrame != 2)
		  base.ColliderTouchUpHandler (touch);
	}

	protected override void PostDelayAction ()
	{	
		MapInstaller.Instance.InstallMap (list.Selected.GetComponent<MapListElement>().info);
	}
}
