/*
 * Tints the Animation2D on the same object red once, at start.
 */
using UnityEngine;

public class SetColor : MonoBehaviour 
{
    void Start()
    {
        GetComponent<Animation2D>().SetColor(Color.red);
    }
}
