/*
 * Logs the video promo panel as the current screen when it starts. On close, it logs the lobby as
 * current again before destroying the panel.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class PromoPanelCtrl : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("VideoPromoPanel"));
        GameAnalytics.NewDesignEvent("Panel:VideoPromoPanel");
    }

    void OnCloseAnimCompletion()
    {
        GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LobbyScreen"));
        GameAnalytics.NewDesignEvent("Screen:LobbyScreen");
        Destroy(gameObject);
    }
}
