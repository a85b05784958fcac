/*
 * Icon tool buttons. IconToolButton selects the icon tool, placing its animation's current event,
 * and follows palette colours. IconToolMenuButton puts one on each element of its named submenu
 * list and sorts its own touches: a press held past 0.2 s with under 2 of x movement, or a second
 * touch up within 0.2 s, opens the submenu; a single tap toggles the remembered element.
 */
using UnityEngine;
using System.Collections;

public class IconToolButton : ToolButton {

	protected ObserverCollider instantiateCopy;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(ToolButtonManager.Instance != null)
		{
			ToolButtonManager.Instance.RemoveClient(this);
		}
		// Detaches the palette subscription made in ToolButton.Awake, so the palette stops calling
		// a destroyed button.
		DisconnectAllHandlers();
	}
	
	protected void DisconnectAllHandlers()
	{
		if(ColorPallete.Instance != null)
		{
			ColorPallete.Instance.ColorChanged -= HandleColorPalleteInstanceColorChanged;
		}
	}
	
	
	protected override void HandleColorPalleteInstanceColorChanged (Color color)
	{
		if(isOn)
		{
			anim.SetColor(color);
		}
		
		if(instantiateCopy != null)
		{
			instantiateCopy.animation2D.SetColor(color);
		}
	}
	
	protected override void Enable()
	{
		base.Enable();
		// The object is set on every enable, even when the icon tool is already on, so picking
		// another icon takes effect at once.
		GameController.Instance.LocalTools.Icon.SetObject(anim.CurrentEvent);
		if(!GameController.Instance.LocalTools.Icon.Enabled)
		{
			GameController.Instance.LocalTools.DisableAll();
			GameController.Instance.LocalTools.Icon.Enabled = true;
		}
	}
}

public class IconToolMenuButton : IconToolButton
{
	public string name;
	ObserverCollider currentTool;
	private float tapTimeLocal;
	public Color color;
	/// <summary>
	/// Start time of the press being timed for a hold; -1 means none.
	/// </summary>
	float time = -1;
	float waitForOpenTime = 0.2f;
	
	/// <summary>
	/// Time of the last touch up; -1 means no first tap is waiting for a double tap.
	/// </summary>
	float lastTouchDownTime = -1;
	float doubleTapDelay = 0.2f;
	
	protected override void Awake()
	{
		base.Awake();
		collider.TouchDown += HandleColliderTouchDown;
		InitAnimation();
		InitList();
	}
	
	private void InitAnimation()
	{
		anim.InitAnimationMesh();
		anim.SetFrame(0);
	}
	
	/// <summary>
	/// Attaches an IconToolButton to every collider in the named list's slider and keeps the one
	/// whose event matches this button's as the current tool. The slider is activated only for the
	/// search, then hidden again.
	/// </summary>
	private void InitList()
	{
		Transform list = ToolSubmenu.Instance.GetSlideList(name);
	
		
		Transform slider = null;
		if(list != null)
		{
			slider = list.FindChild("Slider");
		}
		
		if(slider == null)
		{
			return;
		}
		
		slider.gameObject.SetActiveRecursively(true);
		foreach(ObserverCollider c in slider.GetComponentsInChildren<ObserverCollider>())
		{
			IconToolButton button = c.gameObject.AddComponent<IconToolButton>();
			button.ToolButtonEnabled += HandleElementTouchUp;
			button.ToolButtonDisabled += HandleElementDisabled;
			if(c.animation2D.CurrentEvent == anim.CurrentEvent)
			{
				currentTool = c;
			}
		}
		slider.gameObject.SetActiveRecursively(false);
	}
	
	
	private void HandleElementTouchUp(ObserverTouch touch)
	{
		if(GameController.Instance.LocalTools != null)
		{
			anim.SetFrame(touch.TouchCollider.animation2D.CurrentEvent, touch.TouchCollider.animation2D.CurrentFrame);
			color = ColorPallete.Instance.selectedColor;
			anim.SetColor(ColorPallete.Instance.selectedColor);
			isOn = true;
			
			if(currentTool != touch.TouchCollider)
			{
				currentTool = touch.TouchCollider;
			}
		}
		
		ToolSubmenu.Instance.Disable(name);
	}
	
	private void HandleElementDisabled(ObserverTouch touch)
	{
		if(GameController.Instance.LocalTools != null)
		{
			color = Color.white;
			
			anim.SetColor(color);
			isOn = false;
		}
		
		ToolSubmenu.Instance.Disable(name);
	}
	
	
	void HandleColliderTouchDown (ObserverTouch touch)
	{
		StopCoroutine("MeasureTime");
		StartCoroutine("MeasureTime", touch);
	}
	
	IEnumerator MeasureTime(object param)
	{	
		ObserverTouch touch = (ObserverTouch)param;
		time = Time.time;
		
		while(time > 0 && Time.time - time <= waitForOpenTime)
		{
			yield return null;
		}
	
		// A hold counts only if no tap reset the timer and x moved less than 2, which tells a hold
		// from a slide.
		if(time > 0 && Mathf.Abs(touch.LastPos.x - touch.StartPos.x) < 2)
		{
			StopCoroutine("WaitForTap");
			lastTouchDownTime = -1;
			HandleHold(touch);
		}
			
		time = -1;		
	}
	
	IEnumerator WaitForTap(object param)
	{
		ObserverTouch touch = (ObserverTouch)param;
	
		float last = lastTouchDownTime;	
		// Waits out the double-tap window, e.g. a touch up at 5.00 s gives a tap at 5.20 s.
		while(Time.time - last < doubleTapDelay)
		{
			yield return null;
		}
		
		StopCoroutine("MeasureTime");
		time = -1;
		HandleTap(touch);		
	}
	
	
	protected override void ColliderTouchUpHandler(ObserverTouch touch)
	{
		StopCoroutine("WaitForTap");
		// A second touch up within 0.2 s of the first is a double tap and opens the submenu like a
		// hold.
		if(lastTouchDownTime != -1 && (Time.time - lastTouchDownTime) < 0.2f)
		{
			HandleHold(touch);
			lastTouchDownTime = -1;
		}
		else
		{
			lastTouchDownTime = Time.time;
			if(Time.time - time < waitForOpenTime)
			{
				StopCoroutine("MeasureTime");
				
				StartCoroutine("WaitForTap", touch);
			}
		}
	}
	private void HandleTap(ObserverTouch touch)
	{
		base.ColliderTouchUpHandler(touch);
		if(GameController.Instance.LocalTools != null)
		{
			ObserverTouch t = new ObserverTouch(0);
			t.TouchCollider = currentTool;
			// The base handler toggled this button; the remembered element then takes the same on
			// or off state.
			currentTool.GetComponent<ToolButton>().SetState(touch, isOn);
		}
			
		ToolSubmenu.Instance.Disable(name);
	}
	
	
	private void HandleHold(ObserverTouch touch)
	{
		// The submenu opens only when the button is at full scale, above 0.9.
		if(transform.localScale.x > 0.9f)
		{
			ToolSubmenu.Instance.Enable(this.name, transform, touch.TouchCollider.transform.parent.parent.GetComponent<SlideList>().MeshObject.renderer.bounds.size.y);
		}
	}
}
