/*
 * Button that, after the base touch handling, opens its configured url with surrounding whitespace
 * trimmed.
 */
using System;
using UnityEngine;

public class OpenURL : Button
{
	public string url = "http://www.product-site.example";

	protected override void ColliderTouchUpHandler (ObserverTouch touch)
	{
		base.ColliderTouchUpHandler (touch);
		Application.OpenURL (url.Trim ());
	}
}
