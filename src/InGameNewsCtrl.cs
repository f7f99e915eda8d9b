/*
 * Shows the current news image and reacts to clicks on it. On start, the panel reuses a cached
 * texture or shows a preloader and downloads the image, storing it on the shared news record so
 * later openings skip the download.
 */
using UnityEngine;
using System.Collections;

public class InGameNewsCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// The script also sits on the panel's children, so only the panel object loads the image.
		if(name == "InGameNewsPanel")
		{
			if(GameManager.Instance.TpCurrentNews.news_texture == null)
			{
				transform.FindChild("PreloaderTexture").gameObject.SetActive(true);
				StartCoroutine(GetCurrentNews());
			}
			else
			{
				transform.FindChild("NewsTexture").GetComponent<UITexture>().mainTexture = GameManager.Instance.TpCurrentNews.news_texture as Texture2D;
			}
		}
	}

	void OnClick()
	{
		if(name == "CloseTexture")
		{
						GameManager.Instance.GoogleAnalytics.LogEvent("InGameNewsPanel", "InGameNewsPanelActions", "InGameNewsCloseSelected", 0L);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InGameNewsPanel:InGameNewsPanelActions:InGameNewsCloseSelected");
			Destroy(transform.parent.gameObject);
		}
			else if(name == "NewsTexture")
		{
						GameManager.Instance.GoogleAnalytics.LogEvent("InGameNewsPanel", "InGameNewsPanelActions", "InGameNewsImgSelected", 0L);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("InGameNewsPanel:InGameNewsPanelActions:InGameNewsImgSelected");
			string actionName = GameManager.Instance.TpCurrentNews.action;
			if(actionName.Contains("play_"))
			{
				// Keeps the text after the first underscore, so an action of play_Joker becomes
				// the mode name JokerMode.
				actionName = actionName.Substring(actionName.IndexOf("_") + 1);
				transform.parent.parent.GetComponent<LobbyScreenCtrl>().OnModeSelection(actionName + "Mode");
				Destroy(transform.parent.gameObject);
			}
		}
	}

	IEnumerator GetCurrentNews()
	{
		string url = GameManager.Instance.TpCurrentNews.resource_url;

		WWW www = new WWW (url);
		www.threadPriority = ThreadPriority.High;
		yield return www;

		// On a download error the preloader stays visible and nothing is cached, so the next
		// opening downloads again.
		if (www.error == null) 
		{						
			Texture2D texture = www.texture;
			transform.FindChild("NewsTexture").GetComponent<UITexture>().mainTexture = texture;
			GameManager.Instance.TpCurrentNews.news_texture = texture;
			transform.FindChild("PreloaderTexture").gameObject.SetActive(false);
		}
		www.Dispose();
	}
}
