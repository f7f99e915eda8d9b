/*
 * Routes clicks by this object's name. The buy button asks the grandparent's StorePanelCtrl to buy
 * the first offer, and the video button logs an event to both analytics services and shows a Unity
 * ad.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class SpecialOfferCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
		
	void OnClick(){
		if (name == "BuyBtnTexture") {
			transform.parent.parent.GetComponent<StorePanelCtrl>().BuyFirstOffer();
		} else if (name == "VideoPlayBtn") {
			GameManager.Instance.GoogleAnalytics.LogEvent ("OfferPanel", "OfferPanelAction", "ShowAdSelected", 0);
			GameAnalytics.NewDesignEvent ("OfferPanel:OfferPanelAction:ShowAdSelected");
			GameManager.Instance.ShowUnityAd ();
		}
	}
}
