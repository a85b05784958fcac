/*
 * Posts a tweet through SocialManager once the button's delay completes.
 */
using UnityEngine;

public class TweetButton : DelayButton
{
	protected override void PostDelayAction()
	{
		base.PostDelayAction();
		SocialManager.Instance.Tweet();
	}
}
