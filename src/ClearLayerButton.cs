/*
 * After the delay, asks for confirmation; a yes answer clears all local objects.
 */
using UnityEngine;

public class ClearLayerButton : DelayButtonOpacity 
{
	protected override void PostDelayAction()
	{
		base.PostDelayAction();
		Popup.Instance.DisplayQuestion(PopupText.CLEAR_WARNING, QuestionCallback);
	}
	
	private void QuestionCallback(bool answear, object param)
	{
		if(answear)
		{

			GameController.Instance.LocalTools.ClearAllObjects();
			
			// The panel may not exist, so the undo and redo button refresh is skipped then.
			if(HistoryPanel.Instance != null)
			{	
				HistoryPanel.Instance.UpdateButtons();
			}
		}
	}
}
