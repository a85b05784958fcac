/*
 * Makes the InputBox's isEnabled check return the in-session popup text while the network state is
 * in a chat room, and null otherwise.
 */
using UnityEngine;

public class NameChangeBlock : MonoBehaviour
{
	private void Start()
	{
		GetComponent<InputBox>().isEnabled = IsEnabled;
	}

	private string IsEnabled()
	{
		if (NetworkController.instance.GetNetworkState() == ChatPhotonClient.ChatStateOption.InChatRoom)
		{
			return PopupText.IN_SESSION_NAME_CHANGE;
		}
		
		return null;
	}
}
