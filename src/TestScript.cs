/*
 * Draws debug buttons that return to the menu scene, open and close the in-game async games
 * window, and request a unique ID through the gameplan messages.
 */
using UnityEngine;
using Photon.BaseMessages;
using Photon.Gameplan;

public class TestScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnGUI()
    {
        if (GUILayout.Button("go to menu"))
        {
            // The camera and its listener are switched on before the menu state changes and the
            // PhotonMenu scene loads.
            Helper.instance.myMainCamera.gameObject.active = true;
            Helper.instance.myMainCamera.gameObject.GetComponent<AudioListener>().enabled = true;
            ((MenuGUI)MenuGUI.instance).ShowNormalMenu();
            Application.LoadLevel("PhotonMenu");
        }

        if (GUILayout.Button("show chooser"))
        {
            ((MenuGUI)MenuGUI.instance).ShowAsyncWindowInGame();
        }
        if (GUILayout.Button("close chooser"))
        {
            ((MenuGUI)MenuGUI.instance).CloseAsyncWindowInGame();
        }
        if (GUILayout.Button("gameplan Test"))
        {
            // Removing before adding keeps a single subscription however often the button is
            // pressed; delegates with the same target and method compare equal, so removing a
            // newly made delegate works.
            GamePlanMessagesClasses.instance.EventUniqueID -= new DelegateMessageUniqueID(instance_EventAddGameplanUniqueID);
            GamePlanMessagesClasses.instance.EventUniqueID += new DelegateMessageUniqueID(instance_EventAddGameplanUniqueID);
            new MessageUniqueID();

        }
    }

    void OnDestroy()
    {
        GamePlanMessagesClasses.instance.EventUniqueID -= new DelegateMessageUniqueID(instance_EventAddGameplanUniqueID);
    }

    void instance_EventAddGameplanUniqueID(MessageUniqueID Message)
    {
        Debug.Log(Message.uniqueID);
    }
}
