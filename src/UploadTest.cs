/*
 * Uploads the bundled map asset once the server supplies a unique ID. Pressing UPLOAD either
 * connects first and requests the ID after entering the lobby, or requests it straight away. The
 * ID event then starts a coroutine that posts the bytes with the ID, shows progress, and finally
 * displays the response or error.
 */
using UnityEngine;
using System.Collections;
using Photon.LoadBalancing;

public class UploadTest : MonoBehaviour
{
	public TextAsset data;

	// Use this for initialization
	void Start ()
	{
		GamePlanMessagesClasses.instance.EventUniqueID += HandleGamePlanMessagesClassesinstanceEventUniqueID;
	}

	void OnGUI()
	{
		if(GUILayout.Button("UPLOAD"))
		{
			if(NetworkController.instance.photonClient.State == ClientState.Uninitialized)
			{
				GameController.Instance.ConnectToPhoton();
				NetworkController.instance.EventInLobbyRoomOn += LobbyOn;
			}
			else
			{
				new Photon.Gameplan.MessageUniqueID();
			}
		}
	}
	
	void LobbyOn()
	{
		// Unsubscribes itself so each connection sends the ID request only once.
		NetworkController.instance.EventInLobbyRoomOn -= LobbyOn;
		
		new Photon.Gameplan.MessageUniqueID();
	}

	void HandleGamePlanMessagesClassesinstanceEventUniqueID (Photon.Gameplan.MessageUniqueID Message)
	{
		StartCoroutine(UploadFile(Message.uniqueID));
	}
	
	IEnumerator UploadFile(string uniqueID) {
		WWWForm form = new WWWForm();
		form.AddBinaryData("custommap", data.bytes);
		form.AddField("uniqueID", uniqueID);
		
		WWW www = new WWW(Util.MapStoreURL + "/gameplan/custommaps/", form);
		
		while (!www.isDone)
		{
			// uploadProgress is shown as a truncated percentage, e.g. 0.374 shows "Progress = 37".
			Popup.Instance.DisplayStateCancel("Progress = "+((int)(www.uploadProgress*100.0f)).ToString(), null);
			yield return null;
		}
		
		if(www.error == null)
		{
			Popup.Instance.DisplayMessage(www.text);
			// The response body, trimmed of whitespace, is opened as a URL.
			Application.OpenURL(www.text.Trim());
		}
		else
		{
			Popup.Instance.DisplayMessage(www.error);
		}

		yield return null;
	}
}
