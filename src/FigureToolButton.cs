/*
 * Tool button that selects the figure tool with its configured shape.
 */
using UnityEngine;

public class FigureToolButton : ToolButton {
	
	public FigureTool.Shape figure;
	
	protected override void Enable()
	{
		base.Enable();
		// Switches only when the figure tool is off or set to another shape, clearing the other
		// tools before enabling it.
		if(!GameController.Instance.LocalTools.Figure.Enabled || GameController.Instance.LocalTools.Figure.figure != figure)
		{
			GameController.Instance.LocalTools.DisableAll();
			GameController.Instance.LocalTools.Figure.Enabled = true;
			GameController.Instance.LocalTools.Figure.figure = figure;
		}
	}
}
