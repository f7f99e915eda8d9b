using UnityEngine;
using System.Collections;

public class InGameVipNewsCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// One script serves the panel and its buttons, and the object name picks the role, so only
		// the panel itself loads the image.
		if (name == "InGameVipNewsPanel") {
			if(GameManager.Instance.TpCurrentVipNews.news_texture == null)
			{
				transform.FindChild("PreloaderTexture").gameObject.SetActive(true);
				StartCoroutine(GetCurrentNews());
			}
			else{
				transform.FindChild("NewsTexture").GetComponent<UITexture>().mainTexture = GameManager.Instance.TpCurrentVipNews.news_texture as Texture2D;
			}
		}
	}
	
	// On Mouse Click
	void OnClick() {
		if (name == "CloseTexture") {
			GameManager.Instance.GoogleAnalytics.LogEvent ("InGameVipNewsPanel", "InGameVipNewsPanelActions", "InGameVipNewsCloseSelected", 0);
			// Track event using GameAnalytics
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InGameVipNewsPanel:InGameVipNewsPanelActions:InGameVipNewsCloseSelected");
			Destroy (transform.parent.gameObject);
		} else if (name == "NewsTexture") {
			GameManager.Instance.GoogleAnalytics.LogEvent ("InGameVipNewsPanel", "InGameVipNewsPanelActions", "InGameVipNewsImgSelected", 0);
			// Track event using GameAnalytics
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InGameVipNewsPanel:InGameVipNewsPanelActions:InGameVipNewsImgSelected");

			string mode = GameManager.Instance.TpCurrentVipNews.action;

			if(mode.Contains("play_"))
			{
				// Keeps the text after the first underscore, so an action of "play_AllIn" opens
				// the AllIn boot panel.
				mode = mode.Substring(mode.IndexOf("_")+1);
				// The VIP lobby two levels above opens the boot panel for that mode, as its mode
				// buttons do ("play_VIP" or "play_AllIn").
				GameManager.Instance.BOOT_MODE = mode;
				transform.parent.parent.GetComponent<VipLobbyCtrl>().ShowBootSelectionPanel();
				Destroy (transform.parent.gameObject);
			}
		}
	}
	
	// load the current VIP news image in the background
	IEnumerator GetCurrentNews() {
		string url = GameManager.Instance.TpCurrentVipNews.resource_url;
		Debug.Log("Loading VIP news from " + url);
		WWW www = new WWW( url );
		www.threadPriority = ThreadPriority.High;
		
		yield return www;
		
		// set image to the panel
		if (www.error == null) 
		{
			Texture2D texture = www.texture;
			transform.FindChild("NewsTexture").GetComponent<UITexture>().mainTexture = texture;
			// Caching the texture lets later panels show it at once instead of downloading again.
			GameManager.Instance.TpCurrentVipNews.news_texture = texture;
			transform.FindChild("PreloaderTexture").gameObject.SetActive(false);
		}
		www.Dispose();
	}
}
