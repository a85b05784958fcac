/*
 * Tool button that, when turned on, disables the other local tools and enables free drawing unless
 * drawing is already on.
 */
using UnityEngine;

public class FreeHandButton : ToolButton
{
	protected override void Enable()
	{
		base.Enable();
		if(!GameController.Instance.LocalTools.Draw.Enabled)
		{
			GameController.Instance.LocalTools.DisableAll();
			GameController.Instance.LocalTools.Draw.Enabled = true;
		}
	}
}
