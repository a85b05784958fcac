/*
 * Draws a row of two 100-pixel-tall debug buttons while visible is set. The first asks the game
 * controller to handle a tool creation with 0 and null, and the second runs Clear.
 */
using UnityEngine;

public class EventSimulator : MonoBehaviour
{
    private delegate void DoStuff();

    public bool visible;

    private void OnGUI()
    {
        if (!visible)
            return;

        GUILayout.BeginHorizontal();
        {
            Button("Player list add", Populate);
            Button("Player list clear", Clear);
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Runs the given action in the same frame in which the button reports a click.
    /// </summary>
    private void Button(string name, DoStuff doStuff)
    {
        if (GUILayout.Button(name, GUILayout.Height(100)))
        {
            doStuff();
        }
    }

    private void Populate()
    {
        GameController.Instance.OnToolCreated(0, null);
    }

    private void Clear()
    {
    }

}
