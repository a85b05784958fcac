/*
 * Starts sending mail through SocialManager once the button's delay completes.
 */
using UnityEngine;

public class SendMailButton : DelayButton {

	protected override void PostDelayAction()
	{
		SocialManager.Instance.SendMail();
	}
}
