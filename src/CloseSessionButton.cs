/*
 * Asks the player to confirm closing the session after the button's delay and leaves the game only
 * on a yes answer.
 */
using UnityEngine;

public class CloseSessionButton : DelayButton 
{
	protected override void PostDelayAction ()
	{
		Popup.Instance.DisplayQuestion(PopupText.CLOSE_SESSION_QUESTION, AnswearCallback);
	}
	
	private void AnswearCallback(bool answear, object param)
	{
		if(answear)
		{
			GameController.Instance.LeaveGame();
		}
	}
}
