/*
 * Tab-style toggle used by three sibling buttons named TableInfoBtn, HandRankingBtn and
 * HowToPlayBtn. Clicking one switches it on and tells the parent InfoPanelCtrl which content to
 * show. It also switches the other two off. Each button's look comes from UpdateState, which shows
 * OnTexture or OffTexture to match isOn.
 */
using UnityEngine;

public class InfoActionCtrl : MonoBehaviour {
	public bool isOn;
	void Start () {
		UpdateState();
	}
	
	void OnClick() {
		// Clicking a tab that is already on does nothing, so the panel content and the analytics
		// event are not repeated.
		if(isOn) return;
		isOn = !isOn;
		this.transform.parent.GetComponent<InfoPanelCtrl>().OnAction(this.name);
		if(this.name == "TableInfoBtn") {
			this.transform.parent.FindChild("HandRankingBtn").GetComponent<InfoActionCtrl>().isOn = false;
			this.transform.parent.FindChild("HandRankingBtn").GetComponent<InfoActionCtrl>().UpdateState();
			this.transform.parent.FindChild("HowToPlayBtn").GetComponent<InfoActionCtrl>().isOn = false;
			this.transform.parent.FindChild("HowToPlayBtn").GetComponent<InfoActionCtrl>().UpdateState();
		}
		else if(this.name == "HandRankingBtn") {
			this.transform.parent.FindChild("TableInfoBtn").GetComponent<InfoActionCtrl>().isOn = false;
			this.transform.parent.FindChild("TableInfoBtn").GetComponent<InfoActionCtrl>().UpdateState();
			this.transform.parent.FindChild("HowToPlayBtn").GetComponent<InfoActionCtrl>().isOn = false;
			this.transform.parent.FindChild("HowToPlayBtn").GetComponent<InfoActionCtrl>().UpdateState();
		}
		else if(this.name == "HowToPlayBtn") {
			this.transform.parent.FindChild("HandRankingBtn").GetComponent<InfoActionCtrl>().isOn = false;
			this.transform.parent.FindChild("HandRankingBtn").GetComponent<InfoActionCtrl>().UpdateState();
			this.transform.parent.FindChild("TableInfoBtn").GetComponent<InfoActionCtrl>().isOn = false;
			this.transform.parent.FindChild("TableInfoBtn").GetComponent<InfoActionCtrl>().UpdateState();
		}
		UpdateState();
	}
	
	/// <summary>
	/// Setting isOn alone does not change the textures, so callers must call this afterwards, as
	/// OnClick does for the sibling buttons.
	/// </summary>
	public void UpdateState() {
		if(isOn) {
			this.transform.FindChild("OnTexture").gameObject.SetActive(true);
			this.transform.FindChild("OffTexture").gameObject.SetActive(false);
		}
		else {
			this.transform.FindChild("OnTexture").gameObject.SetActive(false);
			this.transform.FindChild("OffTexture").gameObject.SetActive(true);
		}
	}
}
