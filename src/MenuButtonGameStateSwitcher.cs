/*
 * Shows or hides this object's renderer as the game starts and finishes: on start it takes
 * rendererStateOnConnected, on finish the opposite. Each switch first asks the Menu to close the
 * submenu tied to this collider, and taps append the object's name to Menu.debug.
 */
using UnityEngine;

public class MenuButtonGameStateSwitcher : MonoBehaviour 
{	
	public bool rendererStateOnConnected;
	private ObserverCollider collider;

	void Start () 
	{
		GameController.Instance.GameStarted += HandleEventInChatRoomOn;
		GameController.Instance.GameFinished += HandleEventInChatRoomOff;
		
		collider = GetComponent<ObserverCollider>();
		collider.TouchUp += HandleColliderTouchUp;
   	}

	void HandleColliderTouchUp(ObserverTouch touch)
	{
		Menu.debug += gameObject.name;
	}
	void HandleEventInChatRoomOn()
	{
		SwitchState(rendererStateOnConnected);
	}
	void HandleEventInChatRoomOff()
	{
		SwitchState(!rendererStateOnConnected);
	}
	void SwitchState(bool state)
	{
		Menu.Instance.CloseSubmenu(collider);
		renderer.enabled = state;
	}
}
