/*
 * Incoming table invitation; the same script sits on the panel and on its AcceptBtn and CancelBtn
 * children. UpdateWithData stores the table id on the panel and shows the message. Accept then
 * joins that table through GameManager. Cancel closes the panel through the controller of the
 * screen above it.
 */
using UnityEngine;

public class InviteReqPanelCtrl : MonoBehaviour {
	string player_name;
	string table_id;
	void Start () {
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("InviteReqPanel"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:InviteReqPanel");
		// Only the panel instance, named InviteReqPanel(Clone), turns on sound; the button
		// instances skip it.
		if(this.transform.name == "InviteReqPanel(Clone)" && GameManager.Instance.player.prefrences.soundOn) {
			this.transform.GetComponent<AudioSource>().enabled = true;
		}
	}
	
	public void UpdateWithData(string p_name, string t_id, string msg) {
		player_name = p_name;
		table_id = t_id;
		this.transform.FindChild("SideShowLabel").GetComponent<UILabel>().text= msg;
	}
	
	void OnClick() {
		if(this.name == "AcceptBtn") {
			GameManager.Instance.GoogleAnalytics.LogEvent("InviteReqPanel", "InviteReqAction", "AcceptClicked", 0);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InviteReqPanel:InviteReqAction:AcceptClicked");
			// The table id is read from the parent panel, because UpdateWithData fills the panel's
			// copy, not this button's.
			GameManager.Instance.tableInviteId = this.transform.parent.GetComponent<InviteReqPanelCtrl>().table_id;
			GameManager.Instance.joinCustomTable();
		}
		else if(this.name == "CancelBtn") {
			GameManager.Instance.GoogleAnalytics.LogEvent("InviteReqPanel", "InviteReqAction", "CancelClicked", 0);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InviteReqPanel:InviteReqAction:CancelClicked");
			if(this.transform.parent.parent.name.Equals("LobbyScreen(Clone)")) {
				this.transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();	
			}
			else {
				this.transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();	
			}
		}
	}
	void OnCloseAnimCompletion() {
		Destroy(this.gameObject);
	}
}
