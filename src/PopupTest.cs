/*
 * While isShown is set, draws four tall buttons after a 200-pixel gap. Each button calls one Popup
 * display method with fixed text: a message, a state, a question whose bool answer Callback logs,
 * or a cancellable state that CallbackCancel logs.
 */
using UnityEngine;

public class PopupTest : MonoBehaviour 
{
    public bool isShown = true;

	void Start () 
    {
	}

    void OnGUI()
    {
        if (!isShown)
            return;

        GUILayout.BeginHorizontal();
        GUILayout.Space(200);
        if (GUILayout.Button("SHOW MSG", GUILayout.Height(100)))
        {
            Popup.Instance.DisplayMessage("Some randome message");
        }
        if (GUILayout.Button("SHOW STATE", GUILayout.Height(100)))
        {
            Popup.Instance.DisplayState("Some randome state");
        }
        if (GUILayout.Button("SHOW Question", GUILayout.Height(100)))
        {
			Popup.Instance.DisplayQuestion("Are you dumb", Callback );
        }

        // This button shares its label with the one above, but it opens the cancellable state
        // instead of a question.
        if (GUILayout.Button("SHOW Question", GUILayout.Height(100)))
        {
            Popup.Instance.DisplayStateCancel("Are you dumb", CallbackCancel);
        }



        GUILayout.EndHorizontal();
    }

    private void NameSet(bool result)
    {

    }

	/// <summary>
	/// The handler passed to DisplayQuestion, which logs the answer and ignores param.
	/// </summary>
	private void Callback( bool ans, object param )
	{
		Debug.Log( "ANSWEAR IS " + ans );
	}

    private void CallbackCancel()
    {
        Debug.Log("CANCEL");
    }
}
