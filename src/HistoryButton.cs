/*
 * Undo or redo button, chosen by direction, that drives the History component on the local tools
 * object. It listens for new actions, history moves and the tools submenu opening, and each time
 * resizes itself: full size when a step in its direction is available, 0.7 scale when not. The
 * history reference is looked up lazily because the local tools may not exist yet at Start.
 */
using UnityEngine;

public class HistoryButton : Button 
{
	public HistoryDirection direction;
	
	
	History history;
	
	protected override void Start()
	{
		base.Start();
		
		InitHistory();
		
		transform.localScale = Vector3.one * 0.7f;
		UpdateButtonStyle();
	
		HistoryPanel.Instance.toolsSubmenu.StateChange += HandleHistoryPanelInstancetoolsSubmenuStateChange;
		
		HistoryPanel.Instance.RegisterButton(this);
	}

	private void HandleHistoryPanelInstancetoolsSubmenuStateChange(bool state)
	{
		if(state)
		{
			UpdateButtonStyle();
		}
	}
	
	private void InitHistory()
	{
		if(GameController.Instance.LocalTools != null && history == null)
		{
			history = GameController.Instance.LocalTools.gameObject.GetComponent<History>();
			history.ActionAdded += HandleActionAdded;
			history.HistoryChanged += HandleHistoryChanged;
		}
	}
	
	private void HandleActionAdded()
	{
		UpdateButtonStyle();
	}
	
	private void HandleHistoryChanged (HistoryDirection direction)
	{
		UpdateButtonStyle();
	}
	protected override void ColliderTouchUpHandler(ObserverTouch touch)
	{
		base.ColliderTouchUpHandler(touch);
				
		InitHistory();
		if(history != null)
		{
			if(direction == HistoryDirection.Undo)
			{
				history.Undo();
			}
			else
			{
				history.Redo();
			}
			
			UpdateButtonStyle();
		}
	}
	
	public void UpdateButtonStyle()
	{
		InitHistory();
		if(history != null)
		{	
			if(direction == HistoryDirection.Redo)
			{
				// Redo is unavailable when the index sits on the last action, e.g. with 3 actions
				// and index 2.
				if(history.HistoryIndex == history.ActionCount -1)
				{
					transform.localScale = Vector3.one * 0.7f;
				}
				else
				{
					transform.localScale = Vector3.one;
				}
				
			}
			else
			{	
				if(history.HistoryIndex < 0)
				{
					transform.localScale = Vector3.one * 0.7f;
				}
				else
				{
					transform.localScale = Vector3.one;
				}	
			}
		}
	}
}
