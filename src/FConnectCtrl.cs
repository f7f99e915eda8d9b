/*
 * Handles clicks on the Facebook connect panel. FConnectTexture logs the login click and starts
 * UpgradeGuestToFb; any other object logs a close. Either way the parent panel is destroyed.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class FConnectCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		if(name == "FConnectTexture"){
			
			//GoogleAnalytics
			GameManager.Instance.GoogleAnalytics.LogEvent("FConnectPanel", "FConnectAction", "FbLoginClicked", 0);


			//GameAnalytics
			GameAnalytics.NewDesignEvent("FConnectPanel:FConnectAction:FbLoginClicked");

			// The upgrade starts before the panel is destroyed.
			GameManager.Instance.UpgradeGuestToFb();
			Destroy(transform.parent.gameObject);
		}else{

			//GoogleAnalytics
			GameManager.Instance.GoogleAnalytics.LogEvent("FConnectPanel", "FConnectAction", "CloseClicked", 0);


			//GameAnalytics
			GameAnalytics.NewDesignEvent("FConnectPanel:FConnectAction:CloseClicked");

			Destroy(transform.parent.gameObject);
		}
	}
}
