/*
 * Base toggle button for drawing tools. A touch up either turns it on, painting it with the
 * palette colour, resetting the other buttons through ToolButtonManager and calling the subclass's
 * Enable, or turns it off, painting it white and disabling all local tools. Either way it raises
 * the matching event and closes the tool submenu. While on, it follows palette colour changes.
 */
using UnityEngine;


public class ToolButton : Button
{	
	public event ToolButtonTappedHandler ToolButtonEnabled;
	public event ToolButtonTappedHandler ToolButtonDisabled;
	
	public Animation2D anim;
	
	protected bool isOn = false;
	
	protected override void Awake()
	{
		base.Awake();
		
		// Subscribing and registering happen in Awake, so both singletons must exist before any
		// tool button wakes.
		ColorPallete.Instance.ColorChanged += HandleColorPalleteInstanceColorChanged;
		ToolButtonManager.Instance.RegisterClient(this);

		
		if(anim == null)
		{
			anim = collider.animation2D;
		}
	}
	
	protected override void Start()
	{
		base.Start();
		anim.SetColor(Color.white);
	}
	
	protected override void ColliderTouchUpHandler(ObserverTouch touch)
	{
		base.ColliderTouchUpHandler(touch);
		
		if(!isOn && GameController.Instance.LocalTools != null)
		{
			ToolButtonManager.Instance.ResetOtherButtons(this);
			anim.SetColor(ColorPallete.Instance.selectedColor);
			isOn = true;
			
			Enable();
			OnToolButtonEnabled(touch);
		}
		else if(GameController.Instance.LocalTools != null)
		{	
			isOn = false;
			anim.SetColor(Color.white);
			ToolButtonManager.Instance.ResetOtherButtons(null);
			
	
			Disable();
			OnToolButtonDisabled(touch);
		}
		
		ToolSubmenu.Instance.Disable(null);
	}
	
	/// <summary>
	/// Sets the on state and colour without calling Enable or Disable or raising events.
	/// </summary>
	public void SetState(ObserverTouch touch, bool state)
	{
		if(state && GameController.Instance.LocalTools != null)
		{
			anim.SetColor(ColorPallete.Instance.selectedColor);
			isOn = true;
		}
		else if(GameController.Instance.LocalTools != null)
		{
			isOn = false;
			anim.SetColor(Color.white);
		}
	}
	
	protected virtual void Enable(){}
	
	protected virtual void Disable()
	{
		GameController.Instance.LocalTools.DisableAll();
	}
	
	protected virtual void HandleColorPalleteInstanceColorChanged(Color color)
	{
		if(isOn)
		{
			anim.SetColor(color);
		}
	}
	
	#region IResetable implementation
	public override void Reset ()
	{
		anim.SetColor(Color.white);
		isOn = false;
	}
	#endregion

	public void OnToolButtonEnabled(ObserverTouch touch)
	{
		if(ToolButtonEnabled != null)
		{
			ToolButtonEnabled(touch);		
		}
	}
	
	public void OnToolButtonDisabled(ObserverTouch touch)
	{
		if(ToolButtonDisabled != null)
		{
			ToolButtonDisabled(touch);
		}
	}
}
