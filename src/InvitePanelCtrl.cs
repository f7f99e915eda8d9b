/*
 * Invite panel that enables its sound when the player's preference allows and logs itself as the
 * current screen. After its close animation it reports the lobby screen as current and destroys
 * itself.
 */
using UnityEngine;

public class InvitePanelCtrl : MonoBehaviour {
	
	void Start () {		
		if(GameManager.Instance.player.prefrences.soundOn) {
			this.transform.GetComponent<AudioSource>().enabled = true;
		}
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("InvitePanel"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:InvitePanel");
	}
	
	void OnCloseAnimCompletion() {
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LobbyScreen"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:LobbyScreen");
		Destroy(this.gameObject);
	}
}
