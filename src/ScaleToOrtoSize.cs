using UnityEngine;

public class ScaleToOrtoSize : MonoBehaviour {

	public Axis axis;
	public Axis screenAxis;
	
	void Start() {
		Menu.Instance.MenuFitToOrientation += UpdateScale;
	}
	
	/// <summary>
	/// Runs on every menu orientation fit. The bound size is divided by the current local scale, so
	/// repeated calls measure the unscaled size and do not compound.
	/// </summary>
	void UpdateScale() {
		Vector3 scale 		= transform.localScale;
		
		float baseSize 		= 1.0f;
		
		//if we scale the width we have to use sceenWidth, if we scale the height we have to use screenHeight
		float screenSize = screenAxis == Axis.x ? (Config.SCREEN_WIDTH)  : (Config.SCREEN_HEIGHT);
		
		//convert to wideScreenformat (fullHD, wide?), width is the factor, in normal format height is 1
		float wideScreenConvert = screenAxis == Axis.x ? (Config.SCREEN_WIDTH / Config.SCREEN_HEIGHT) : 1.0f;
		
		//width or height of orthocamera
		float camAxisSize 	= GUICamera.Instance.camera.orthographicSize * 2.0f * wideScreenConvert;
		
		//absolute width or height of renderer bound related to screen (Screen depending)
		float renderSize	= (screenSize * (renderer.bounds.size[(int)screenAxis] / transform.localScale[(int)axis])) / (camAxisSize);
			
		
		//if baseSize is bigger than render-camera and screen size apply scale
		if(renderSize <= baseSize) {
			// Stretch the axis to reach the base size: a renderSize of 0.5 gives a scale of 2.
			scale[(int)axis]	= baseSize / renderSize;
		}
		else {
			// Already at least the base size: keep the natural size rather than shrink.
			scale[(int)axis]	= 1.0f;
		}
		
		transform.localScale = scale;
	}
}
