/*
 * Handles submitted chat text and keeps the player's last three distinct messages in PlayerPrefs.
 * OnSubmit hands the label text to the parent's ChatPanelCtrl and stores an upper-cased copy, and
 * the label is reset to its prompt on the next Update. Storage keys are prefixed with the player's
 * tpId: recent_msg1 to recent_msg3 form a rotating ring, and last_updated_msg names the slot
 * written last.
 */
using UnityEngine;

public class OnChatInput : MonoBehaviour {
	
	/// <summary>
	/// Set on submit and cleared by Update, which delays the label reset by one frame.
	/// </summary>
	private bool toEmptyChatInput=false;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnSubmit () 
	{
		GameManager.Instance.GoogleAnalytics.LogEvent("ChatPanel", "ChatActions", "CustomChatSent", 0);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ChatPanel:CustomChatSent");
		transform.parent.GetComponent<ChatPanelCtrl>().OnQuickChatAction(transform.FindChild("Label").GetComponent<UILabel>().text);
		toEmptyChatInput=true;
		AddInLocalStorage(transform.FindChild("Label").GetComponent<UILabel>().text.ToUpper());
	}
	
	/// <summary>
	/// Drops the last character, then writes to the slot after the one named by last_updated_msg;
	/// after recent_msg3 it wraps to recent_msg1. A message equal to any stored slot is not
	/// written, and the quick-chat list is not rebuilt.
	/// </summary>
	private void AddInLocalStorage(string msg)
	{
		msg = msg.Substring(0,msg.Length-1);
		
		// On the first save no slot has been recorded yet, so the message goes into recent_msg1.
		if(PlayerPrefs.GetString(GameManager.Instance.player.tpId+"last_updated_msg").Length<1)
		{
			PlayerPrefs.SetString(GameManager.Instance.player.tpId+"recent_msg1",msg);
			PlayerPrefs.SetString(GameManager.Instance.player.tpId+"last_updated_msg","recent_msg1");
			transform.parent.GetComponent<ChatPanelCtrl>().AddItemsInQuickChatScroller();
			return;
		}
		
		if(PlayerPrefs.GetString(GameManager.Instance.player.tpId+"recent_msg1").Equals(msg))
		{
			return;
		}
		
		if(PlayerPrefs.GetString(GameManager.Instance.player.tpId+"recent_msg2").Equals(msg))
		{
			return;
		}
		
		if(PlayerPrefs.GetString(GameManager.Instance.player.tpId+"recent_msg3").Equals(msg))
		{
			return;
		}
		
		// If last_updated_msg holds any other value, nothing is stored, but the quick-chat
		// scroller is still rebuilt.
		if(PlayerPrefs.GetString(GameManager.Instance.player.tpId+"last_updated_msg").Equals("recent_msg1"))
		{
			PlayerPrefs.SetString(GameManager.Instance.player.tpId+"recent_msg2",msg);
			PlayerPrefs.SetString(GameManager.Instance.player.tpId+"last_updated_msg","recent_msg2");
		}
		else if(PlayerPrefs.GetString(GameManager.Instance.player.tpId+"last_updated_msg").Equals("recent_msg2"))
		{
			PlayerPrefs.SetString(GameManager.Instance.player.tpId+"recent_msg3",msg);
			PlayerPrefs.SetString(GameManager.Instance.player.tpId+"last_updated_msg","recent_msg3");
		}
		else if(PlayerPrefs.GetString(GameManager.Instance.player.tpId+"last_updated_msg").Equals("recent_msg3"))
		{
			PlayerPrefs.SetString(GameManager.Instance.player.tpId+"recent_msg1",msg);
			PlayerPrefs.SetString(GameManager.Instance.player.tpId+"last_updated_msg","recent_msg1");
		}
		
		transform.parent.GetComponent<ChatPanelCtrl>().AddItemsInQuickChatScroller();

	}

	void Update()
	{
		if(toEmptyChatInput)
		{
			toEmptyChatInput=false;
			transform.FindChild("Label").GetComponent<UILabel>().text="TYPE A MESSAGE HERE";
		}
	}
}
