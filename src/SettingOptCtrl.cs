/*
 * Handles clicks on the settings panel's buttons and picks the action from the name of the
 * GameObject this script sits on. Each action is first logged to both Google Analytics and
 * GameAnalytics. It then opens an external link, switches screen, logs in to or out of Facebook,
 * or shows the UniRate prompt. The four rate-result handlers are attached to UniRate only when the
 * rate button is clicked, and they are detached again when this object is destroyed.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class SettingOptCtrl : MonoBehaviour {

void Start () {
	}
/// <summary>
/// UniRate callback, attached in the RateUsBtn case. It and the three handlers below each write a
/// debug line and send one rate-result label (here RateFailed) under the same category and action
/// to both analytics services.
/// </summary>
void OnUniRateFaild(UniRate.Error error) {
		Debug.Log ("OnUserWantReminderToRate:: " + error);
		GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "RateUsActions", "RateFailed", 0);
		GameAnalytics.NewDesignEvent ("SettingsPanel:RateUsActions:RateFailed");
	}
	
	void OnUserAttemptToRate() {
		Debug.Log ("OnUserWantReminderToRate:: Yeh, great, user want to rate us!");
		GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "RateUsActions", "AttemptToRate", 0);
		GameAnalytics.NewDesignEvent ("SettingsPanel:RateUsActions:AttemptToRate");
	}
	
	void OnUserDeclinedToRate() {
		Debug.Log ("OnUserWantReminderToRate:: User declined the rate prompt.");
		GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "RateUsActions", "DeclinedToRate", 0);
		GameAnalytics.NewDesignEvent ("SettingsPanel:RateUsActions:DeclinedToRate");
	}
	
	void OnUserWantReminderToRate() {
		Debug.Log ("OnUserWantReminderToRate:: User wants to be reminded later.");
		GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "RateUsActions", "ReminderToRate", 0);
		GameAnalytics.NewDesignEvent ("SettingsPanel:RateUsActions:ReminderToRate");
	}

	/// <summary>
	/// The switch matches this GameObject's name, so renaming a button in the scene drops its
	/// action, and names not listed here do nothing.
	/// </summary>
	void OnClick(){
		Debug.Log ("---> " + this.name);

		switch (this.name) {
			case "MoreGamesBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", "MoreGamesClicked", 0);
				GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:MoreGamesClicked");
				// Opens a store search on the platform's market scheme.
				Application.OpenURL("market://search?q=pub:Fenvalio");

				break;

			case "SupportBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", "SupportClicked", 0);
				GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:SupportClicked");
				// The mail subject ends with GameManager's CLIENT_VERSION, so each support mail
				// names the build it came from.
				string supportUrl = "mailto:support@fenvalio.in?subject=TPS%20version%20"+GameManager.Instance.CLIENT_VERSION;
				Application.OpenURL(supportUrl);

				break;

			case "TutorialBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", "TutorialClicked", 0);
				GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:TutorialClicked");
				GameManager.Instance.UpdateScreen("tutorialScreen");
				// Destroys the button's grandparent and everything under it, including this
				// button. This relies on the button sitting exactly two levels below the object
				// that should close.
				Destroy(transform.parent.parent.gameObject);

				break;

			case "FeedbackBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", "FeedbackClicked", 0);
				GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:FeedbackClicked");
				// The feedback link is the configured app_url plus query parameters carrying the
				// player's tpId and PushNotiUserId.
				string feedbackUrl = GameManager.Instance.config.app_url+"/feedback?pid="+GameManager.Instance.player.tpId+"&did="+GameManager.Instance.PushNotiUserId;
				Application.OpenURL(feedbackUrl);

				break;

			case "RateUsBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", "RateUsClicked", 0);
				GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:RateUsClicked");

				// Removing each handler before adding it keeps it subscribed exactly once. Without
				// this, a second click would make every rate result log twice.
				UniRate.Instance.OnUniRateFaild -= OnUniRateFaild;
				UniRate.Instance.OnUserAttemptToRate -= OnUserAttemptToRate;
				UniRate.Instance.OnUserDeclinedToRate -= OnUserDeclinedToRate;
				UniRate.Instance.OnUserWantReminderToRate -= OnUserWantReminderToRate;
				
				UniRate.Instance.OnUniRateFaild += OnUniRateFaild;
				UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
				UniRate.Instance.OnUserDeclinedToRate += OnUserDeclinedToRate;
				UniRate.Instance.OnUserWantReminderToRate += OnUserWantReminderToRate;

				// The prompt is shown only after the handlers are attached, so its outcome reaches
				// them.
				UniRate.Instance.ShowPrompt();
				break;

			case "FbBtn":
				// The player counts as logged in only when the SDK reports a login, fbId is set
				// and regType is 2. Any other combination, such as an SDK session with no fbId,
				// takes the UpgradeGuestToFb path.
				if(Facebook.Unity.FB.IsLoggedIn && GameManager.Instance.player.fbId != null && GameManager.Instance.player.regType == 2){
					GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", "FbLogoutClicked", 0);
					GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:FbLogoutClicked");
				    GameManager.Instance.FbLogout();
				}else{
					GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", "FbLoginClicked", 0);
					GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:FbLoginClicked");
					GameManager.Instance.UpgradeGuestToFb();
				}
				break;
				
			case "TwitterBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent ("SettingsPanel", "SettingActions", "TwitterClicked", 0);
				GameAnalytics.NewDesignEvent ("SettingsPanel:SettingActions:TwitterClicked");
				// The Twitter button only shows a placeholder message after logging the click.
				GameManager.Instance.ShowErrorMsg("Coming soon...", false);
				break;
			
			case "CloseBtnTexture":
				// Closing sends no analytics event and requires the grandparent to carry a
				// LobbyScreenCtrl.
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();
				break;
		}
	}

	/// <summary>
	/// Removing a handler that was never added has no effect on a C# event, so this cleanup is
	/// correct whether or not the rate button was ever clicked.
	/// </summary>
	void OnDestroy(){
		UniRate.Instance.OnUniRateFaild -= OnUniRateFaild;
		UniRate.Instance.OnUserAttemptToRate -= OnUserAttemptToRate;
		UniRate.Instance.OnUserDeclinedToRate -= OnUserDeclinedToRate;
		UniRate.Instance.OnUserWantReminderToRate -= OnUserWantReminderToRate;
	}
}
