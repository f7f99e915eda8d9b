/*
 * Logs an invite click to two analytics services, then asks the screen object five levels up the
 * hierarchy to show its invite panel.
 */
using UnityEngine;

public class LbInviteFriendCtrl : MonoBehaviour {
	
	void Start () {
	}

    void OnClick()
    {
        GameManager.Instance.GoogleAnalytics.LogEvent("SultanInvitePanel", "SultanInviteAction", "InviteClicked", 0L);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("SultanInvitePanel:SultanInviteAction:InviteClicked");

        // The ancestor's name picks the handler: a GameplayScreen clone gets GameplayManager, and
        // any other name is expected to carry LobbyScreenCtrl.
        if (this.transform.parent.parent.parent.parent.parent.name == "GameplayScreen(Clone)") {
            this.transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().ShowInvitePanel();
        } else {
            this.transform.parent.parent.parent.parent.parent.GetComponent<LobbyScreenCtrl>().ShowInvitePanel();
        }
    }
}
