/*
 * Button that opens the submenu named by menuName on release. When isHD is set, Awake and Start
 * skip everything, including the base setup and event subscriptions. Otherwise it re-places itself
 * from its starting local position on orientation fits and map loads, and its collider is enabled
 * only on one specific map id while not editing.
 */
using System;
using UnityEngine;

public class OpenSubmenuButton : Button
{
	public string menuName;
	public bool isHD = false;
	
	private Vector3 basePosition;
	private float baseOrto = 38.4F;
	
	protected override void Awake ()
	{
		if(!isHD)
		{
			base.Awake ();
			basePosition = transform.localPosition;
		}
	}
	
	
	protected override void Start ()
	{
		if(!isHD)
		{			
			base.Start ();
			
			Menu.Instance.MenuFitToOrientation += HandleOrientationManagerInstanceOrientationChanged;
			Map.Instance.MapLoaded += HandleMapInstanceMapLoaded;
			ToolSubmenu.Instance.EditModeStateChanged += HandleToolSubmenuInstanceEditModeStateChanged;
			
			UpdateTransform();
		}
	}

	private void HandleToolSubmenuInstanceEditModeStateChanged (bool state)
	{
		UpdateColliderState();
	}

	private void HandleOrientationManagerInstanceOrientationChanged ()
	{
		UpdateTransform();
	}
	
	private void HandleMapInstanceMapLoaded (ActionStatus status)
	{
		UpdateColliderState();
		UpdateTransform();
	}
	
	private void UpdateColliderState()
	{
		// Enabled only when map info exists, its id matches this literal, and edit mode is off.
		collider.enabled = Map.Instance.Info != null && Map.Instance.Info.mapid == "HLP-01" && !ToolSubmenu.Instance.IsEditing;
	}

	private void UpdateTransform ()
	{
		transform.localPosition =  EditObject.CalculatePositionBasedOnCore(basePosition);

		Vector3 newPos = transform.position;
		// Fixed depth 49.5 units beyond the GUI camera.
		newPos.z = GUICamera.Instance.transform.position.z +49.5f;

		transform.position = newPos;
		
		float scale = 1;
		// Example: GUI camera size 19.2 over the base 38.4 gives scale 0.5.
		scale = GUICamera.Instance.camera.orthographicSize / baseOrto;
		
		transform.localScale = Vector3.one*scale;
	}

	protected override void ColliderTouchUpHandler (ObserverTouch touch)
	{

		// With an empty menuName even the base touch handling is skipped.
		if(!String.IsNullOrEmpty(menuName))
		{
			base.ColliderTouchUpHandler (touch);

			Menu.Instance.OpenSubmenu(menuName);
		}
	}
}
