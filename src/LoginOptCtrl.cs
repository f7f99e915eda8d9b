/*
 * Handles the two login buttons on the loading screen by their object names and logs the choice to
 * both analytics services.
 */
using UnityEngine;

public class LoginOptCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	void OnClick()
	{		
		if(transform.name == "FLoginBtn")
		{
			GameManager.Instance.GoogleAnalytics.LogEvent("LoadingScreen", "LoadingActions", "FbLogin", 0L);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LoadingScreen:LoadingActions:FbLogin");
			// Only the fb path shows the global preloader. The guest path registers with the same
			// argument used for a first launch.
			GameManager.Instance.Preloader.SetActive(true);
			GameManager.Instance.FbLogin();
		}
		else if(transform.name == "GuestLoginBtn")
		{
			GameManager.Instance.GoogleAnalytics.LogEvent("LoadingScreen", "LoadingActions", "GuestLogin", 0L);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LoadingScreen:LoadingActions:GuestLogin");
			Debug.Log("Calling registration");
			GameManager.Instance.Registration("1");			
		}
	}
}
