using UnityEngine;

/// <summary>
/// Keeps the menu's main camera for the scripts that bring the menu back over a game, and a helper for whole object trees.
/// </summary>
public class Helper : MonoBehaviour
{
    public static Helper instance;

    public Camera myMainCamera;

    void Awake()
    {
        instance = this;
    }

    public static void MyAwesomeSetActiveRecursively(GameObject Target, bool State)
    {
        Target.SetActiveRecursively(State);
    }
}
