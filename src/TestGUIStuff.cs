/*
 * Holds a shared static input string, a toggle, a texture slot and an empty message handler.
 */
using UnityEngine;

public class TestGUIStuff : MonoBehaviour 
{
	public static string inputTxt = string.Empty;

    private bool isOn = false;

	public Texture2D tex;

	void Start () 
    {
	
	}

	private void HandleGamePlanMessagesClassesinstanceEventUniqueID( Photon.Gameplan.MessageUniqueID Message )
	{
	}
}
