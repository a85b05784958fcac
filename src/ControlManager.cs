/*
 * Keeps the registered clients of type T, ignores duplicate registrations and does nothing when an
 * absent client is removed.
 */
using System;
using System.Collections.Generic;

public class ControlManager<T>
{
	protected List<T> controls = new List<T>();
	
	public virtual void RegisterClient(T control)
	{
		if (!controls.Contains(control))
		{
			controls.Add(control);		
		}
		
	}
	public virtual void RemoveClient(T control)
	{
		controls.Remove(control);
	}
	
}
