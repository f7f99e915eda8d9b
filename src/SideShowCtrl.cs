/*
 * Side-show request panel; the same script runs on the panel and on its AcceptBtn and CancelBtn
 * children. The panel shows msg in upper case, either with the buttons through UpdateMsg or
 * without them as a plain notice through UpdateForMessage. The buttons report the player's choice
 * to GameManager and then have the GameplayManager remove the panel.
 */
using UnityEngine;

public class SideShowCtrl : MonoBehaviour {
	public string requested_by;
	public string requested_to;
	public string msg;
	public bool for_msg=false;
	void Start () {
		// Only the panel instance fills the label and enables sound; msg must be set before Start,
		// because ToUpper on a null msg throws.
		if(this.name=="SideshowPanel(Clone)") {
			this.transform.FindChild("SideShowLabel").GetComponent<UILabel>().text=msg.ToUpper();
			if(GameManager.Instance.player.prefrences.soundOn) {
				this.transform.GetComponent<AudioSource>().enabled=true;
			}
		}
	}
	public void UpdateForMessage() {
		this.transform.FindChild("SideShowLabel").GetComponent<UILabel>().text=msg.ToUpper();
		this.transform.FindChild("AcceptBtn").gameObject.SetActive(false);
		this.transform.FindChild("CancelBtn").gameObject.SetActive(false);
	}
	public void UpdateMsg() {
		this.transform.FindChild("SideShowLabel").GetComponent<UILabel>().text=msg.ToUpper();
		this.transform.FindChild("AcceptBtn").gameObject.SetActive(true);
		this.transform.FindChild("CancelBtn").gameObject.SetActive(true);
	}
	void OnClick() {
		Debug.Log("OnClick "+this.name);
		if(this.name=="AcceptBtn") {
			GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "SideShowAcceptButtonClicked", 0);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TableScreen:TableActions:SideShowAcceptButtonClicked");
			GameManager.Instance.AcceptSideShow();
			this.transform.parent.parent.GetComponent<GameplayManager>().RemoveSideShowPanel();
		}
		else if(this.name=="CancelBtn") {
			GameManager.Instance.GoogleAnalytics.LogEvent("TableScreen", "TableActions", "SideShowDeniedButtonClicked", 0);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("TableScreen:TableActions:SideShowDeniedButtonClicked");
			GameManager.Instance.DeclineSideShow();
			this.transform.parent.parent.GetComponent<GameplayManager>().RemoveSideShowPanel();
		}
	}
	void OnCloseAnimCompletion() {
		Destroy(this.gameObject);
	}
}
