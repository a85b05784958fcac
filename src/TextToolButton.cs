/*
 * Tool button that, when turned on, disables other local tools and enables the text tool unless it
 * is already on.
 */
using UnityEngine;

public class TextToolButton : ToolButton
{
	protected override void Enable()
	{
		base.Enable();
		if(!GameController.Instance.LocalTools.Text.Enabled)
		{
			GameController.Instance.LocalTools.DisableAll();
			GameController.Instance.LocalTools.Text.Enabled = true;
		}
	}
}
