/*
 * Sends a click on a lobby button to the matching lobby screen action, choosing the action by the
 * clicked object's own name. Most buttons reach the LobbyScreenCtrl two levels up the hierarchy,
 * so where a button sits in the scene decides which component it calls. Most actions first log an
 * event to both Google Analytics and GameAnalytics, then open a panel or select a mode.
 */
using UnityEngine;

public class GameModeCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnClick()
	{
		// The GameObject name is the dispatch key, so a renamed button lands in the default case
		// and its click does nothing.
		switch(name)
		{
			case "SmokeTexture":
				// Hides the overlay this texture belongs to by deactivating its parent, not the
				// texture itself.
				transform.parent.gameObject.SetActive(false);
			break;

			// Each mode button passes its own name, so OnModeSelection receives strings such as
			// "ClassicMode" or "PrivateMode".
			case "OtherMode":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(name);
				break;

			case "ClassicMode":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(name);
			break;

			case "FastMode":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(name);
			break;

			case "JokerMode":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(name);
				break;

			case "HukamMode":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(name);
				break;

			case "MuflisMode":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(name);
				break;

			case "VIPMode":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(name);
				break;
			case "PrivateMode":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(name);
				break;

			case "SettingsBtn":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().ShowSettingPanel();
			break;

			case "BonusChipsBtn":
			// Logs whether the bonus animation sprite beside this button is showing at the moment
			// of the click, then opens the store either way.
			if(transform.parent.FindChild("BonusAnimSprite").gameObject.activeSelf)
			{
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "BonusClicked-On", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:BonusClicked-On");
			}
			else
			{
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "BonusClicked-Off", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:BonusClicked-Off");
			}    
			// Here the LobbyScreenCtrl is taken from the direct parent, so this button sits one
			// level closer to the lobby screen than the others.
			transform.parent.GetComponent<LobbyScreenCtrl>().ShowStorePanel();
			break;

			case "AchievementBtn":
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().ShowAchievementPanel();
			break;

			case "LeaderboardBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "LeaderboardButtonClicked", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:LeaderboardButtonClicked");
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().ShowLeaderboardPanel();
			break;

			case "InviteFriendsBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "SultanInviteButtonClicked", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:SultanInviteButtonClicked");
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().ShowSultanInvitePanel();
			break;

			case "StoreBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "StoreSelected-TopHud", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:StoreSelected-TopHud");
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().ShowStorePanel();
			break;

			case "ProfileBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "ProfileButtonClicked", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:ProfileButtonClicked");
				// The profile button and the player info block pass the same arguments, so both
				// open the same profile view.
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().ShowPlayerProfilePanel(true, string.Empty);
				break;

			case "PlayerInfo":
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "ProfileButtonClicked", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:ProfileButtonClicked");
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().ShowPlayerProfilePanel(true, string.Empty);
				break;

			case "MsgBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "InGameNewsSelected-TopHud", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:InGameNewsSelected-TopHud");
				// News counts as missing when its id is null or empty, and then an error message
				// is shown instead of the news panel.
				if(GameManager.Instance.TpCurrentNews.id == null || GameManager.Instance.TpCurrentNews.id.Length <= 0)
					GameManager.Instance.ShowErrorMsg(GameManager.Instance.DealerChatMessages.NoNewsInGame, false);
				else
					transform.parent.parent.GetComponent<LobbyScreenCtrl>().ShowInGameNewsPanel();
				break;

			case "VideoPlayBtn":
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "ShowAdSelected", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:ShowAdSelected");
				GameManager.Instance.ShowUnityAd();
			break;

			case "VipLogo":
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "VipSubscriptionSelected", 0L);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:VipSubscriptionSelected");	
				// The VIP logo sits three levels below the lobby screen and reuses the VIP mode
				// path by passing the literal mode name.
				transform.parent.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection("VIPMode");
			break;

		default:
			break;
		}
	}
}
