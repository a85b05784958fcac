/*
 * Static analytics wrapper over Playtomic that initializes the library on first use. Each
 * RegisterView logs a view; while online, the install is also reported once, tracked by a
 * PlayerPrefs flag, with the custom metric sent ten seconds later on GameController's coroutine
 * runner.
 */
using UnityEngine;
using System.Collections;

public static class Stats {
	#region Private
	private static bool isInitialized;
	private static int gameID = 0;
	private static string guid = "YOUR_PLAYTOMIC_GUID";
	private static string api = "YOUR_PLAYTOMIC_API_KEY";

	private static string customInstallation = "Installation";
	#endregion
	
	
	#region Public
	#endregion
		

	#region Private Methods
	private static void Init()
	{
		if(!isInitialized)
		{
			isInitialized = true;
			
			Playtomic.Initialize(gameID, guid, api);
		}
	}
	#endregion	
	
	#region Public Methods
	public static void RegisterInstall()
	{
		Init();
		
		Playtomic.Log.ForceSend();
		GameController.Instance.StartCoroutine(WaitAndSendInstall());
		// The flag is set at once, before the delayed metric goes out, so later views do not
		// report the install again.
		PlayerPrefs.SetInt(PrefNamesInt.installSent.ToString(), 1);
	}
	
	public static void RegisterView()
	{
		Init();
		
		Playtomic.Log.View();
		
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(PlayerPrefs.GetInt(PrefNamesInt.installSent.ToString()) != 1)
			{	
				RegisterInstall();
			}
		}
		else
		{
			Debug.Log("NO INTERNET");
		}
	}
	#endregion
	
	public static IEnumerator WaitAndSendInstall()
	{
		yield return new WaitForSeconds(10);
		Playtomic.Log.CustomMetric(customInstallation);
		Playtomic.Log.ForceSend();
	}


	public static void RegisterPlay()
	{
		Init();
		
		Playtomic.Log.Play();
	}
}
