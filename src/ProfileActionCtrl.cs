/*
 * Handles clicks on the profile panel's buttons, choosing the action by the clicked GameObject's
 * name. Chat and gift go to the GameplayManager three parents up and are refused while the player
 * is only watching. Avatar editing goes to the LobbyScreenCtrl at the same depth, and closing goes
 * to whichever screen is two parents up.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class ProfileActionCtrl : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
        switch (name)
        {
            // The follow and block buttons match a case but do nothing.
            case "FollowBtn":
                break;

            case "UnFollowBtn":
                break;

            case "BlockBtn":
                break;

            case "UnBlockBtn":
                break;

            case "SendMsgBtn":

                // A watcher has no seat, so an error message is shown and the click stops before
                // analytics or chat.
                if (GameManager.Instance.player.is_watcher)
                {
                    GameManager.Instance.ShowErrorMsg("Join a seat first..", false);
                    return;
                }

                GameManager.Instance.GoogleAnalytics.LogEvent("ProfilePanel", "ProfileActions", "ChatClicked", 0);
                GameAnalytics.NewDesignEvent("ProfilePanel:ProfileActions:ChatClicked");

                transform.parent.parent.parent.GetComponent<GameplayManager>().OnTopBarAction("ChatBtn");
                break;

            case "GiftBtn":
                if (GameManager.Instance.player.is_watcher)
                {
                    GameManager.Instance.ShowErrorMsg("Join a seat first..", false);
                    return;
                }

                GameManager.Instance.GoogleAnalytics.LogEvent("ProfilePanel", "ProfileActions", "GiftClicked", 0);
                GameAnalytics.NewDesignEvent("ProfilePanel:ProfileActions:GiftClicked");

                // The gift target is the player whose profile PlayerProfileCtrl filled, read from
                // its PlayerData two parents up. That panel must already have been filled from the
                // table.
                string tpId = transform.parent.parent.GetComponent<PlayerProfileCtrl>().PlayerData.tpId;
                string seat_id = transform.parent.parent.parent.FindChild("Table").GetComponent<GameTableCtrl>().GetVisibleSeatName(tpId);
                transform.parent.parent.parent.GetComponent<GameplayManager>().AddGiftPanel(tpId);
                break;

            case "EditAvatarBtn":

                GameManager.Instance.GoogleAnalytics.LogEvent("ProfilePanel", "ProfileActions", "ChangeAvatarClicked", 0);
                GameAnalytics.NewDesignEvent("ProfilePanel:ProfileActions:ChangeAvatarClicked");


                transform.parent.parent.parent.GetComponent<LobbyScreenCtrl>().ShowAvatarPanel();
                break;

            case "CloseBtnTexture":
                // The parent two levels up is either the lobby clone or the table screen. Anything
                // not named as the lobby clone is treated as the table.
                if (transform.parent.parent.name == "LobbyScreen(Clone)")
                {
                    transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();
                }
                else
                {
                    transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();
                }
                break;
        }
	}
}
