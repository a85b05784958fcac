/*
 * Replaces DelayButton's pressed and released frames with colours: regularColor at start and after
 * the delay, tapColor during it.
 */
using UnityEngine;

public class DelayButtonOpacity : DelayButton
{
	public Color regularColor;
	public Color tapColor;

	protected override void Start ()
	{
		base.Start ();
		collider.animation2D.SetColor (regularColor);
	}
	
	protected override void ActionEnable ()
	{
		collider.animation2D.SetColor (tapColor);
	}
	protected override void ActionDisable ()
	{
		collider.animation2D.SetColor (regularColor);
	}
}
