/*
 * Gift panel that keeps the target player in SendGiftTo and forwards the chosen gift id to
 * GameManager.SendGift. It enables its sound only when the player's sound preference is on, and it
 * logs its opening and closing to both analytics services.
 */
using UnityEngine;

public class GiftPanelCtrl : MonoBehaviour {
	public string SendGiftTo = string.Empty;
	void Start () {
		if(GameManager.Instance.player.prefrences.soundOn) {
			this.transform.GetComponent<AudioSource>().enabled = true;
		}
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("GiftPanel"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:GiftPanel");
	}

	public void SendGift(string giftId) {
		GameManager.Instance.SendGift(SendGiftTo,giftId);
	}
	void OnCloseAnimCompletion() {
		Destroy(this.gameObject);
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TableScreen"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:TableScreen");
	}
}
