/*
 * Handles the invite panel buttons, each identified by its GameObject name. Share buttons log the
 * click to both analytics services under a lobby or game category. They then call the matching
 * GameManager sharing method with the grandparent screen's name. The close button asks that
 * screen's controller to close the panel. The panel is expected to sit directly under a
 * LobbyScreen(Clone) or GameplayScreen(Clone) object.
 */
using UnityEngine;
using Facebook.Unity;

public class InviteOptCtrl : MonoBehaviour {

	void Start () {
	}
		
	void OnClick() {		
		switch (this.name) {
			case "FacebookBtn":
				// Facebook invites need a logged-in Facebook session; otherwise an error message
				// is shown and nothing is logged or shared.
				if(!FB.IsLoggedIn) {
					GameManager.Instance.ShowErrorMsg("Link your Facebook account in settings to invite FB friends!",false);
					return;
				}
				// If the grandparent has neither screen name, the click does nothing beyond the
				// login check.
				if(this.transform.parent.parent.name.Equals("LobbyScreen(Clone)")) {
					GameManager.Instance.GoogleAnalytics.LogEvent("InvitePanel", "LobbyInviteAction", "FbInviteClicked", 0);
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InvitePanel:LobbyInviteAction:FbInviteClicked");			
					GameManager.Instance.SharingOnFacebook("LobbyScreen(Clone)");
				}
				else if(this.transform.parent.parent.name.Equals("GameplayScreen(Clone)")){
					GameManager.Instance.GoogleAnalytics.LogEvent("InvitePanel", "GameInviteAction", "FbInviteClicked", 0);
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InvitePanel:GameInviteAction:FbInviteClicked");
					GameManager.Instance.SharingOnFacebook("GameplayScreen(Clone)");	
				}			
			break;
			// Whatsapp and Twitter follow the Facebook pattern but have no login check.
			case "WhatsappBtn":
				if(this.transform.parent.parent.name.Equals("LobbyScreen(Clone)")) {
					GameManager.Instance.GoogleAnalytics.LogEvent("InvitePanel", "LobbyInviteAction", "WhatsappInviteClicked", 0);
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InvitePanel:LobbyInviteAction:WhatsappInviteClicked");
					GameManager.Instance.SharingOnWhatsapp("LobbyScreen(Clone)");
				}
				else if(this.transform.parent.parent.name.Equals("GameplayScreen(Clone)")){
					GameManager.Instance.GoogleAnalytics.LogEvent("InvitePanel", "GameInviteAction", "WhatsappInviteClicked", 0);
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InvitePanel:GameInviteAction:WhatsappInviteClicked");
					GameManager.Instance.SharingOnWhatsapp("GameplayScreen(Clone)");	
				}
			break;
			case "TwitterBtn":
				if(this.transform.parent.parent.name.Equals("LobbyScreen(Clone)")) {
					GameManager.Instance.GoogleAnalytics.LogEvent("InvitePanel", "LobbyInviteAction", "TwitterInviteClicked", 0);
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InvitePanel:LobbyInviteAction:TwitterInviteClicked");
					GameManager.Instance.SharingOnTwitter("LobbyScreen(Clone)");
				}
				else if(this.transform.parent.parent.name.Equals("GameplayScreen(Clone)")){
					GameManager.Instance.GoogleAnalytics.LogEvent("InvitePanel", "GameInviteAction", "TwitterInviteClicked", 0);
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InvitePanel:GameInviteAction:TwitterInviteClicked");
					GameManager.Instance.SharingOnTwitter("GameplayScreen(Clone)");	
				}
			break;
			case "CloseBtnTexture":
				if(this.transform.parent.parent.name.Equals("GameplayScreen(Clone)")) {
					this.transform.parent.parent.GetComponent<GameplayManager>().CloseOpendPanel();					
				}
				else {
					this.transform.parent.parent.GetComponent<LobbyScreenCtrl>().CloseOpenedPanel();	
				}
			break;
		}		
	}
}
