/*
 * Installs every map currently held by the linked MapList, ignoring touches while the button shows
 * frame 2.
 */
using UnityEngine;

public class InstallPackButton : DelayButton
{
	public MapList list;

	protected override void ColliderTouchUpHandler (ObserverTouch touch)
	{
		if (collider.animation2D.CurrentFrame != 2)
			base.ColliderTouchUpHandler (touch);
	}
	
	protected override void PostDelayAction ()
	{	
		MapInstaller.Instance.InstallPack(list.Maps);
	}
}
