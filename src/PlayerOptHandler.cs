/*
 * Clicking a player's gift icon opens the gift panel for that player's tpId, read from the
 * PlayerCtrl three levels up. Watchers without a seat get an error instead.
 */
using UnityEngine;

public class PlayerOptHandler : MonoBehaviour {

	void Start () {	
	}

	void OnClick() {
		if(this.name.Equals("GiftSprite") || this.name.Equals("GiftIcon")) {
			if(GameManager.Instance.player.is_watcher) {
				GameManager.Instance.ShowErrorMsg("Join a seat first..",false);
				return;
			}
			string tpId = this.transform.parent.parent.parent.GetComponent<PlayerCtrl>().PlayerData.tpId;
			this.transform.parent.parent.parent.parent.parent.GetComponent<GameplayManager>().AddGiftPanel(tpId);
		}
	}
}
