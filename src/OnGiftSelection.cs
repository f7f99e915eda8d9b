/*
 * One gift item in the gift panel. Its GameObject name carries a 1-based index into
 * GameManager.Instance.TpGiftsList. From that entry it shows the price and sprite and decides
 * whether to show the VIP-only badge. Clicking sends the index text to the GiftPanelCtrl three
 * levels up.
 */
using UnityEngine;

public class OnGiftSelection : MonoBehaviour {
	private TpGift GiftData;
	
	void Start () {
		// E.g. an object named Item3 gives index 3 and gift TpGiftsList[2]; a name that is not
		// Item followed by digits makes int.Parse throw.
		int index = int.Parse(this.name.Replace("Item",string.Empty));		
		GiftData = GameManager.Instance.TpGiftsList[index-1];
		this.transform.FindChild("RsLabel").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(int.Parse(GiftData.cost));
		this.transform.FindChild("GiftSprite").GetComponent<UISprite>().spriteName=GiftData.id;
		CheckVipOnly();
	}
	
	void CheckVipOnly() {
		if(GiftData.forVipOnly) {
			this.transform.FindChild("VipOnly").gameObject.SetActive(true);
			this.transform.FindChild("BaseTexture").gameObject.SetActive(false);
			this.transform.FindChild("RsLabel").gameObject.SetActive(false);
			this.transform.FindChild("RsSprite").gameObject.SetActive(false);			
		}
		else {
			this.transform.FindChild("VipOnly").gameObject.SetActive(false);
			this.transform.FindChild("BaseTexture").gameObject.SetActive(true);
			this.transform.FindChild("RsLabel").gameObject.SetActive(true);
			this.transform.FindChild("RsSprite").gameObject.SetActive(true);
		}
	}
	void OnClick() {
		// VIP-only gifts ignore clicks from players without a VIP subscription.
		if(GiftData.forVipOnly && !GameManager.Instance.player.vipSubscription.is_vip) return;
		GameManager.Instance.GoogleAnalytics.LogEvent("GiftPanel", "GiftActions", GiftData.name+" Clicked", 0);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GiftPanel:GiftActions:"+GiftData.name +" Clicked");
		this.transform.parent.parent.parent.GetComponent<GiftPanelCtrl>().SendGift(this.name.Replace("Item",string.Empty));
	}
}
