/*
 * Tool button that, when turned on, disables other local tools and enables the waypoint tool
 * unless it is already on.
 */
using UnityEngine;

public class WaypointToolButton : ToolButton
{
	protected override void Enable()
	{
		base.Enable();
		if(!GameController.Instance.LocalTools.Waypoint.Enabled)
		{
			GameController.Instance.LocalTools.DisableAll();
			GameController.Instance.LocalTools.Waypoint.Enabled = true;
		}
	}
}
