/*
 * Cycles an integer state through stateCount values on each tap, shows animation frame stateOffset
 * + state, saves the state in PlayerPrefs under prefName and raises StateChanged. Each box
 * registers with ComboBoxManager in Awake and removes itself in OnDestroy.
 */
using UnityEngine;
using System;

public class ComboBox : Button
{
	public delegate void TextChangedHandler(string text);
	public event System.Action<int> StateChanged;

	public PrefNamesInt prefName;
	public int defaultValue;
	public Bubble bubble;
	public int stateCount;
	public int stateOffset;

	private int state;
	protected override void Awake ()
	{
		base.Awake ();
		ComboBoxManager.Instance.RegisterClient (this);
	}

	protected override void Start ()
	{
		base.Start ();
		if(bubble != null) 
		{
			bubble.SetVisibility(true);	
			bubble.transform.localPosition = Vector3.zero;
			bubble.BorderedSize = collider.ColliderSize;
		}
		collider.animation2D.InitAnimationMesh ();	

		// Reads the saved state or defaultValue and writes it back, so the key exists after the
		// first start.
		state = PlayerPrefs.GetInt (prefName.ToString(), defaultValue);
		PlayerPrefs.SetInt(prefName.ToString(), state);
		collider.animation2D.SetFrame (stateOffset + state);
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		ComboBoxManager.Instance.RemoveClient (this);
	}

	protected override void ColliderTouchUpHandler (ObserverTouch touch)
	{		
		base.ColliderTouchUpHandler (touch);		

		// Wraps around, e.g. stateCount 3 turns state 2 into 0; saving and the event happen only
		// when an Animation2D is present.
		state = (state + 1) % stateCount;
		if (collider.animation2D != null)
		{
			collider.animation2D.SetFrame (stateOffset + state);
			PlayerPrefs.SetInt(prefName.ToString(), state);
			OnStateChanged (state);
		}
	}
	public void SetState(int boxState)
	{
		// Stored as given, with no wrap by stateCount.
		state = boxState;
		if (collider.animation2D != null)
		{
			collider.animation2D.SetFrame (stateOffset + state);
			PlayerPrefs.SetInt(prefName.ToString(), state);
			OnStateChanged (state);
		}
	}
	public void OnStateChanged(int state)
	{
		if (StateChanged != null)
		{
			StateChanged (state);
		}
	}
}
