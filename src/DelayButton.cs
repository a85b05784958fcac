/*
 * On tap, shows the pressed frame 1, waits waitTime seconds in a coroutine, restores frame 0, then
 * runs PostDelayAction and raises PostDelay. A tap during the wait only plays the sound.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(ObserverCollider))]
public class DelayButton : Button
{
	public event PostDelayActionHandler PostDelay;
	
	protected bool isWaiting;
	protected float waitTime = 0.2f;
	
	protected override void ColliderTouchUpHandler (ObserverTouch touch)
	{
		base.ColliderTouchUpHandler (touch);
		if (!isWaiting) 
		{
			ActionEnable();
			StartCoroutine ("WaitAndSwitch");
		}
	}
	protected IEnumerator WaitAndSwitch ()
	{
		isWaiting = true;
		float elapsed = 0;
		while (elapsed < waitTime)
		{
			// Scaled deltaTime is summed, so a time scale of zero holds the wait.
			elapsed += Time.deltaTime;			
			yield return null;
		}
		ActionDisable ();
		isWaiting = false;
		PostDelayAction ();		
		OnPostDelay ();
	}
	
	protected virtual void PostDelayAction()
	{}
	private void OnPostDelay()
	{
		if(PostDelay != null)
		{
			PostDelay();
		}
	}
	protected virtual void ActionEnable () 
	{
		collider.animation2D.SetFrame (1);
	}
	protected virtual void ActionDisable ()
	{
		collider.animation2D.SetFrame (0);
	}	
}
