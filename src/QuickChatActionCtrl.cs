/*
 * Logs the click, then sends the quick-chat button's label text with a trailing "|" to
 * ChatPanelCtrl three levels up, which strips that last character before showing and sending the
 * message.
 */
using UnityEngine;

public class QuickChatActionCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		GameManager.Instance.GoogleAnalytics.LogEvent("ChatPanel", "ChatActions", "QuickChatSent", 0);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ChatPanel:QuickChatSent");
		transform.parent.parent.parent.GetComponent<ChatPanelCtrl>().OnQuickChatAction(transform.FindChild("Label").GetComponent<UILabel>().text+"|");
	}
}
