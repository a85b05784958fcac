/*
 * Sizes a tool submenu's slide list to fit the screen. At Awake it records the list's designed
 * width and subscribes to menu orientation changes. Each fit restores that width, shrinks it if it
 * would overrun the space beside the sidebar and the bubble gizmo, and then resizes the submenu
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrepareToolList : MonoBehaviour 
{		
	public SlideList slideList;
	
	float bigSize;
	
	Submenu submenu;
	
	GizmoBubble bubble;
	
	
	void Awake()
	{	
		bigSize = slideList.ColliderSize.x;
		submenu = GetComponent<Submenu>();
		bubble = GameObject.FindWithTag("MainBubble").GetComponent<GizmoBubble>();
		Menu.Instance.MenuFitToOrientation += CalcListColliderSize;
	}
	
	void Start()
	{}
	
	private IEnumerator WaitForElementInit()
	{
		while(!slideList.ElementsInitialized)
		{
			yield return null;
		}
		
		CalcListColliderSize();
		Util.MoveToLayer(slideList.transform, Config.NO_RENDER_LAYER);
	}
	
	private void CalcListColliderSize()
	{
		if(!slideList.ElementsInitialized)
		{
			// Elements are not ready yet, so a coroutine waits for them, fits the list, then hides
			// it on the no-render layer.
			StartCoroutine("WaitForElementInit");
			return;
		}
		
		slideList.ResetSliderPosition();

		
		
		float screenFrustumRatio = Config.SCREEN_WIDTH / Config.SCREEN_HEIGHT;
		
		float guiViewHeight = GUICamera.Instance.camera.orthographicSize * 2;
	
		
		Vector3 listSize = slideList.ColliderSize;
		
		listSize.x = bigSize;
		slideList.ColliderSize = listSize;
		
		if(slideList.ColliderSize.x > guiViewHeight * screenFrustumRatio - Menu.Instance.SidebarWidth - bubble.gizmo.renderer.bounds.size.x - submenu.margin.x)
		{	
				
			
			listSize = slideList.ColliderSize;
			listSize.x = guiViewHeight * screenFrustumRatio - Menu.Instance.SidebarWidth - bubble.gizmo.renderer.bounds.size.x - (bubble.TileSize) * 2;
			slideList.ColliderSize = listSize;
			
				
		}
		
		
		Vector3 pos = transform.position;		
		transform.position = pos;
		
		submenu.ResizeWindowToContent();
	}
}
