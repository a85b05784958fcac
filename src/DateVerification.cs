using System;
using System.Collections;
using UnityEngine;

public class DateVerification : MonoBehaviour {

	public DateTime date = new DateTime(2012, 5, 1);

	/// <summary>
	/// The map check waits for MapLoaded, so Map.Instance must exist by the time Start runs.
	/// </summary>
	void Start()
	{
		// check the date once the map is loaded
		Map.Instance.MapLoaded += HandleMapInstanceMapLoaded;
	}

	void HandleMapInstanceMapLoaded(ActionStatus status)
	{
		// Unsubscribe first so that another MapLoaded event cannot start a second hourly loop.
		Map.Instance.MapLoaded -= HandleMapInstanceMapLoaded;
		// check the date periodically
		StartCoroutine(CheckPeriodically());
	}

	// displays a message not letting the user interact
	private IEnumerator DisplayMessage(string text)
	{
		// This never ends. The lock and the disabled dragging are applied again every frame for
		// the rest of the run.
		while(true)
		{
			// display a message and stop dragging so that the user can't interact with anything
			Popup.Instance.DisplayLock(text);
			DragObserver.Instance.enabled = false;
			yield return null;
		}
	}

	// check date every hour, the reason this is done is if the user leaves the app running beyond date
	private IEnumerator CheckPeriodically()
	{
		while(true)
		{
			ValidateApp();
			yield return new WaitForSeconds(3600); // wait for 1 hour
		}
	}

	// checks current date against date stored in the app
	private void ValidateApp()
	{	// this function makes a client server call
		DateTime now = Util.GetFastestNISTDate();
		// DateTime.MinValue means the lookup failed. It is never later than date, so the expiry
		// message below cannot start as well.
		if(now == DateTime.MinValue)
		{
			// if the time could not be verified notify the user
			StartCoroutine(DisplayMessage("Cannot verify date.Please check internet\nconnection and restart application"));
		}

		if(now > date)
		{	
			StartCoroutine(DisplayMessage("Beta period ended.\nPlease exit application."));
		}
	}
}
