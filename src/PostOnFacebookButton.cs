/*
 * Posts to Facebook through SocialManager once the button's delay completes.
 */
using UnityEngine;

public class PostOnFacebookButton : DelayButton
{
	protected override void PostDelayAction()
	{
		base.PostDelayAction();
		SocialManager.Instance.PostFacebook();
	}
}
