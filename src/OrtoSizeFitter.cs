/*
 * Each frame, stores the starting orthographic size divided by the current one in screenSize, so
 * starting at 5 and zoomed out to 10 gives 0.5.
 */
using UnityEngine;

public class OrtoSizeFitter : MonoBehaviour 
{
    public GameObject go;

    public float screenSize;
    private float startSize;

	void Start () 
    {
        startSize = camera.orthographicSize;
	}
	
	void Update () 
    {
        FitObjectToSize();
	}

    private void FitObjectToSize()
    {
        screenSize = startSize / camera.orthographicSize;
    }
}
