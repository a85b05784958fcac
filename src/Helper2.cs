using UnityEngine;

/// <summary>
/// Keeps the camera that shows the menu's async games window over a running game.
/// </summary>
public class Helper2 : MonoBehaviour
{
    public static Helper2 instance;

    public Camera myMainCamera;

    void Awake()
    {
        instance = this;
    }
}
