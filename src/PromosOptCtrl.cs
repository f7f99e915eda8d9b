/*
 * Handles the two promo panel buttons by name. The yes button logs its choice, shows a Unity ad
 * and closes the panel, while the close button only logs and closes.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class PromosOptCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
        if (name == "YesBtn")
        {
            GameManager.Instance.GoogleAnalytics.LogEvent("VideoPromoPanel", "VideoPromoActions", "YesButtonSelected", 0);
            GameAnalytics.NewDesignEvent("VideoPromoPanel:VideoPromoActions:YesButtonSelected");
            GameManager.Instance.ShowUnityAd();
            // Both branches close through the LobbyScreenCtrl two parents up. A click on any other
            // name does nothing.
            transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();

        }
        else if (name == "CloseBtnTexture")
        {
            GameManager.Instance.GoogleAnalytics.LogEvent("VideoPromoPanel", "VideoPromoActions", "CloseButtonSelected", 0);
            GameAnalytics.NewDesignEvent("VideoPromoPanel:VideoPromoActions:CloseButtonSelected");

            transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();  
        }
	}
}
