/*
 * Handles clicks on the VIP lobby's buttons, picking the action from the clicked object's name.
 * Both mode buttons set GameManager.BOOT_MODE before asking the VipLobbyCtrl two levels up for the
 * boot selection panel. Back destroys the lobby and reactivates its sibling "LobbyScreen(Clone)".
 */
using UnityEngine;
using AssemblyCSharp;
using GameAnalyticsSDK;

public class VipLobbyOptCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	void OnClick(){

		if (transform.name == "BackBtn") {
			// Destroy takes effect at the end of the frame, so the parent chain still resolves on
			// the next line.
			Destroy(transform.parent.parent.gameObject);
			transform.parent.parent.parent.FindChild("LobbyScreen(Clone)").gameObject.SetActive(true);
		} else if (transform.name == "AllInMode") {
			GameManager.Instance.BOOT_MODE = "AllIn";
			transform.parent.parent.GetComponent<VipLobbyCtrl> ().ShowBootSelectionPanel ();
		} else if (transform.name == "NoLimitMode") {
			GameManager.Instance.BOOT_MODE = "VIP";
			transform.parent.parent.GetComponent<VipLobbyCtrl> ().ShowBootSelectionPanel ();
		} else if (transform.name == "PrivateMode") {
			GameManager.Instance.ShowErrorMsg("Coming soon..", false);
		}  else if (transform.name == "BonusBtn") {
			Debug.Log("Here we will call bonus claim");
		}else if (transform.name == "BuyChipsBtn") {
			Debug.Log("Here we will show store panel");
			// Here the VipLobbyCtrl is found one level up, not two as for the mode and news
			// buttons.
			transform.parent.GetComponent<VipLobbyCtrl>().ShowStorePanel();
		}else if (transform.name == "LeaderboardBtn") {
			GameManager.Instance.ShowErrorMsg("Coming soon..", false);
		}  else if (transform.name == "MsgBtn") {
			GameManager.Instance.GoogleAnalytics.LogEvent("VipLobbyScreen","VipLobbyActions","InGameNewsSelected-TopHud",0);
			GameAnalytics.NewDesignEvent ("VipLobbyScreen:VipLobbyActions:InGameNewsSelected-TopHud");
			// A null or empty news id both count as no news, which leads to the dealer's no-news
			// message.
			if (GameManager.Instance.TpCurrentVipNews.id != null && GameManager.Instance.TpCurrentVipNews.id.Length > 0) {
				transform.parent.parent.GetComponent<VipLobbyCtrl>().ShowInGameNewsPanel();
			}else{
				GameManager.Instance.ShowErrorMsg(GameManager.Instance.DealerChatMessages.NoNewsInGame, false);
			}
		}
	}
}
