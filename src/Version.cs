// class for Displaying version number on the screen

using UnityEngine;
using System.Collections.Generic;
 
/// <summary>
/// Shows the game's version text and keeps it in the bottom-right corner of the GUI camera's view.
/// Start sets the text, measures the combined renderer bounds once, places it, and subscribes to
/// the menu's orientation event so each refit repositions it with those same bounds.
/// </summary>
public class Version : MonoBehaviour
{
    private Bounds bounds;
    public SpriteText text;
 
	// initialized the text sprite to contain the version number of the game plan
    void Start()
    {
        text.Text = "GamePlan v" + Config.BUNDLE_VERSION;
        // Zero-size bounds at the object's position, so placement uses no extent if no renderers
        // exist.
        bounds = new Bounds(transform.position, Vector3.zero);
        CalculateBounds();
        PlaceInCorner();
        Menu.Instance.MenuFitToOrientation += HandleOrientationManagerInstanceOrientationChanged; // if screen changes orientation call PlaceInCorner
    }
 
    void HandleOrientationManagerInstanceOrientationChanged()
    {
        PlaceInCorner();
    }
 
	// place the version number in the corner
    void PlaceInCorner()
    {
        Camera guiCamera = GUICamera.Instance.camera;
        float halfHeightOfCamera = guiCamera.orthographicSize;
        float aspectRatio = Config.SCREEN_WIDTH / Config.SCREEN_HEIGHT;
        float halfWidthOfCamera = halfHeightOfCamera * 2 * aspectRatio;
        Vector3 pos = guiCamera.transform.position;
        // The margin is 1.5% of the half-height, or 5% of the half-width when the half-height
        // exceeds it.
        float margin = halfHeightOfCamera * 0.015f;
        if (halfHeightOfCamera > halfWidthOfCamera / 2)
            margin = halfWidthOfCamera / 2 * 0.05f;
        pos.y -= halfHeightOfCamera - (bounds.size.y / 2 + margin);
        pos.x += halfWidthOfCamera / 2 - (bounds.size.x / 2 + margin);
        pos.z += 5;
        transform.position = pos;
    }
 
    void CalculateBounds() {  
        List<Bounds> eachBounds = new List<Bounds>();
        foreach(Renderer eachRenderer in GetComponentsInChildren<Renderer>()) {
            eachBounds.Add(eachRenderer.bounds);
        }

        if(eachBounds.Count > 0) {
            // The first renderer seeds the bounds, so the object's own origin is not encapsulated.
            bounds = new Bounds(eachBounds[0].center, eachBounds[0].size);
            for(int i = 1; i < eachBounds.Count; i++) {
                bounds.Encapsulate(eachBounds[i]);
            }
        }        
    }
}
