/*
 * Handles clicks on the achievement detail view's buttons, choosing the action by the clicked
 * object's name. The close button destroys the object two levels up, which is the one holding
 * AchievementDetailCtrl. Each share button logs to both analytics services and then asks that same
 * component to share with its type string. Any name outside the four cases does nothing.
 */
using UnityEngine;

public class AchievementDetailOtpCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		switch(name){
			case "CloseBtn":
				Destroy(transform.parent.parent.gameObject);
				break;
			case "FbBtn":

				GameManager.Instance.GoogleAnalytics.LogEvent("AchievementsPanel", "AchievementActions", "FbShareClicked", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AchievementsPanel:AchievementActions:FbShareClicked");
				transform.parent.parent.GetComponent<AchievementDetailCtrl>().OnSharingSelection("fb");
				break;
			case "TwitterBtn":

				GameManager.Instance.GoogleAnalytics.LogEvent("AchievementsPanel", "AchievementActions", "TwitterShareClicked", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AchievementsPanel:AchievementActions:TwitterShareClicked");
				transform.parent.parent.GetComponent<AchievementDetailCtrl>().OnSharingSelection("twitter");
				break;
			case "WhatsAppBtn":

				GameManager.Instance.GoogleAnalytics.LogEvent("AchievementsPanel", "AchievementActions", "WhatsappShareClicked", 0);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AchievementsPanel:AchievementActions:WhatsappShareClicked");
				transform.parent.parent.GetComponent<AchievementDetailCtrl>().OnSharingSelection("whatsapp");
				break;
		}
	}
}
