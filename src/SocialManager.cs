using UnityEngine;

// Sharing: Facebook, Twitter and mail are not rebuilt; each opens its share or mail address through Application.OpenURL.
public class SocialManager : MonoBehaviour
{
	private static SocialManager instance;

	public string url = "http://www.product-site.example";
	public string message = "Planning our next game with GamePlan";
	public string mailSubject = "GamePlan";

	public static SocialManager Instance
	{
		get
		{
			if (instance == null) {
				// Covers use before Awake has run; null when the scene has none.
				instance = FindObjectOfType(typeof(SocialManager)) as SocialManager;
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void PostFacebook()
	{
		// Only the address is shared here; message is not sent.
		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + WWW.EscapeURL(url));
	}

	public void Tweet()
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(message + " " + url));
	}

	public void SendMail()
	{
		// mail links read a plus sign as itself, so spaces go as %20
		Application.OpenURL("mailto:?subject=" + WWW.EscapeURL(mailSubject).Replace("+", "%20") + "&body=" + WWW.EscapeURL(message + "\n" + url).Replace("+", "%20"));
	}
}
