/*
 * Fills the settings panel from the player's data when it opens and saves the toggles and language
 * back when it is destroyed. Start shows the player id, upper-cases the social links label,
 * enables the panel's AudioSource when sound is on, logs the screen view and labels the Facebook
 * button. OnDestroy reads the seven toggle states and the selected language from child objects. It
 * passes them in one UpdatePlayerSettings call unless skipOneUpdate is set, then logs the lobby as
 * the current screen.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class SettingPanelCtrl : MonoBehaviour {

	/// <summary>
	/// When true, the next OnDestroy skips saving the settings and resets this flag to false.
	/// </summary>
	public bool skipOneUpdate = false;
	void Start () {
		transform.FindChild("PlayerIdVal").GetComponent<UILabel>().text = "PLAYER ID: "+GameManager.Instance.player.plr_cntr;
		transform.FindChild("SocialLinks").GetComponent<UILabel>().text = transform.FindChild("SocialLinks").GetComponent<UILabel>().text.ToUpper();
		
		if(GameManager.Instance.player.prefrences.soundOn){
			transform.GetComponent<AudioSource>().enabled = true;
		}

		GameManager.Instance.GoogleAnalytics.LogScreen (new AppViewHitBuilder ()
		                                              .SetScreenName ("SettingsPanel"));
		GameAnalytics.NewDesignEvent ("Panel:SettingsPanel");

		// Uses the same logged-in test as the FbBtn click handler, so the label matches what a
		// click will do.
		if(Facebook.Unity.FB.IsLoggedIn && GameManager.Instance.player.fbId != null  && GameManager.Instance.player.regType == 2){
			transform.FindChild("FbBtn/Label").GetComponent<UILabel>().text = "LOGOUT";
		}else{
			transform.FindChild("FbBtn/Label").GetComponent<UILabel>().text = "LOGIN";
		}
	}

	void OnDestroy(){
		// The saved values come from the child toggles' IsOnState, which ToggleBtnCtrl seeds from
		// the preferences and flips on each click.
		bool iMusicOn =  transform.FindChild("MusicToogleBtn").GetComponent<ToggleBtnCtrl>().IsOnState;
		bool iSoundOn =  transform.FindChild("SoundToogleBtn").GetComponent<ToggleBtnCtrl>().IsOnState;
		bool iVibrationOn =  transform.FindChild("VibrationToogleBtn").GetComponent<ToggleBtnCtrl>().IsOnState;
		bool iNotifyFreeChips =  transform.FindChild("FreeChipToogleBtn").GetComponent<ToggleBtnCtrl>().IsOnState;
		bool iNotifyPromos =  transform.FindChild("PromosToogleBtn").GetComponent<ToggleBtnCtrl>().IsOnState;
		bool iNotifyFriends =  transform.FindChild("FriendsToogleBtn").GetComponent<ToggleBtnCtrl>().IsOnState;
		bool iNotifyInvite =  transform.FindChild("InviteToogleBtn").GetComponent<ToggleBtnCtrl>().IsOnState;
		string currLang = transform.FindChild("LangContainer").GetComponent<LanguageCtrl>().SelectedLang;
		if(skipOneUpdate==false){
			// GameManager may already be gone when the scene or app shuts down, so the save and
			// the screen log check it first. The GameAnalytics call below has no such check.
			if(GameManager.Instance!=null)
				GameManager.Instance.UpdatePlayerSettings( iMusicOn, iSoundOn,  iVibrationOn, iNotifyFreeChips,  iNotifyPromos,  iNotifyFriends,  iNotifyInvite, currLang);
		}else {
			skipOneUpdate = false;
		}

		if(GameManager.Instance!=null)
			GameManager.Instance.GoogleAnalytics.LogScreen (new AppViewHitBuilder ()
		                                              .SetScreenName ("LobbyScreen"));
		GameAnalytics.NewDesignEvent ("Screen:LobbyScreen");
      }	

	/// <summary>
	/// Logs the lobby screen and then destroys the panel. That runs OnDestroy, which logs the lobby
	/// screen a second time.
	/// </summary>
	void OnCloseAnimCompletion(){
		GameManager.Instance.GoogleAnalytics.LogScreen (new AppViewHitBuilder ()
		                                              .SetScreenName ("LobbyScreen"));
		GameAnalytics.NewDesignEvent ("Screen:LobbyScreen");

		Destroy(gameObject);
	}
}
