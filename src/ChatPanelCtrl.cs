/*
 * Runs the in-game chat panel: a single NGUI label holds the whole history as coloured rich text,
 * and a scroller holds the quick-chat buttons. Start builds the buttons and replays every entry in
 * GameManager.ChatList into the label, while UpdateOnNewMessage appends only the last entry.
 * Outgoing text from quick-chat buttons and from typed input arrives through OnQuickChatAction. It
 * is appended as the local player's line and sent with GameManager.ChatMsg, and then the panel
 * asks GameplayManager to close it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatPanelCtrl : MonoBehaviour {

	public GameObject QuickChatBtnPrefab;
	/// <summary>
	/// Cleared and refilled each time AddItemsInQuickChatScroller runs.
	/// </summary>
	private List<string> QuickChatList=new List<string>();

	void Start () {
		AddItemsInQuickChatScroller();
		if(GameManager.Instance.player.prefrences.soundOn)
		{
			transform.GetComponent<AudioSource>().enabled=true;
		}

		transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().multiLine=true;
		for(int i=0;i<GameManager.Instance.ChatList.Count;i++)
		{
			
				
			// Entries after the first get a blank line before them. Each entry is a green name, a
			// colon and a cyan message, and the whole string is upper-cased, colour codes
			// included.
			if(transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().text.Length>0)
			{
				transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().text+=("\n\n"+"[00FF00]"+GameManager.Instance.ChatList[i].playerName+": "+"[00FFFF]"+GameManager.Instance.ChatList[i].msg).ToUpper();
			}else
			{
				
				transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().text+=("["+"00FF00]"+GameManager.Instance.ChatList[i].playerName+": "+"[00FFFF]"+GameManager.Instance.ChatList[i].msg).ToUpper();
			}
		}
		
		transform.FindChild("ChatMessagesScroller").GetComponent<UIDraggablePanel>().Scroll(-1);

		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("GameChatPanel"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:GameChatPanel");
	}
	
	/// <summary>
	/// Reads the entry at Count - 1, so ChatList must already hold the new entry when this is
	/// called.
	/// </summary>
	public void UpdateOnNewMessage()
	{
		transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().multiLine=true;
		
		if(transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().text.Length>0)
		{
			transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().text+=("\n\n"+"[00FF00]"+GameManager.Instance.ChatList[GameManager.Instance.ChatList.Count-1].playerName+": "+"[00FFFF]"+GameManager.Instance.ChatList[GameManager.Instance.ChatList.Count-1].msg).ToUpper();
		}else
		{
			
			transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().text+=("["+"00FF00]"+GameManager.Instance.ChatList[GameManager.Instance.ChatList.Count-1].playerName+": "+"[00FFFF]"+GameManager.Instance.ChatList[GameManager.Instance.ChatList.Count-1].msg).ToUpper();
		}
		transform.FindChild("ChatMessagesScroller").GetComponent<UIDraggablePanel>().Scroll(-1);
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the old buttons still exist while
	/// AddItemsInQuickChatScroller adds the new ones.
	/// </summary>
	void RemoveItemsInScroller()
	{
		Transform CurrScroll=transform.FindChild("QuickChatScroller").transform;
		foreach (Transform child in CurrScroll) {
			Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Rebuilds the six fixed phrases as buttons named after their phrase. They stack downward from
	/// y = 107 in steps of 88, so the last one sits at y = 107 - 5 × 88 = -333.
	/// </summary>
	public void AddItemsInQuickChatScroller()
	{
		QuickChatList.Clear();
		RemoveItemsInScroller();

		QuickChatList.Add("Play Fast");
		QuickChatList.Add("Blind Khelo");
		QuickChatList.Add("Good Game");
		QuickChatList.Add("Hi Everyone");
		QuickChatList.Add("Well Played");
		QuickChatList.Add("It is your day");
		float BtnX=0f;
		float BtnY=107f;
		float gap=88f;
		
		for(int i=0;i<QuickChatList.Count;i++)
		{
			GameObject Btn=NGUITools.AddChild(transform.FindChild("QuickChatScroller").gameObject,QuickChatBtnPrefab);
			Btn.name=QuickChatList[i];
			Btn.transform.FindChild("QuickChatDynamicBtn/Label").GetComponent<UILabel>().text=QuickChatList[i].ToUpper();
			Btn.transform.localPosition=new Vector3(BtnX,BtnY,-1f);
			BtnY-=gap;	
		}
	}
	

	
	/// <summary>
	/// Destroys the panel and logs the table screen as the current view.
	/// </summary>
	void OnCloseAnimCompletion()
	{
		Destroy(gameObject);
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TableScreen"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:TableScreen");
	}

	public void OnQuickChatAction(string chatMsg)
	{

		UpdateChatMsg(chatMsg);
	}
	
	private void UpdateChatMsg(string msg)
	{
		// Ignores null, empty text, the placeholder text and a lone "|"; any other text is shown
		// and sent.
		if(msg!=null && msg!="Please Enter Your Message Here" && msg!=string.Empty && msg!="|")
		{
			transform.FindChild("ChatMessagesScroller/ChatMessages").GetComponent<UILabel>().multiLine=true;
			// Removes the last character; for quick chat this is the "|" that QuickChatActionCtrl
			// appends, so "PLAY FAST|" becomes "PLAY FAST".
			msg=msg.Substring(0,msg.Length-1);
			GameObject ChatMessages=transform.FindChild("ChatMessagesScroller/ChatMessages").gameObject;
			
			if(ChatMessages.GetComponent<UILabel>().text.Length>0)
			{
				ChatMessages.GetComponent<UILabel>().text+=("\n\n"+"[00FF00]"+GameManager.Instance.player.name+": "+"[00FFFF]"+msg).ToUpper();
			}else
			{
				ChatMessages.GetComponent<UILabel>().text+=("["+"00FF00]"+GameManager.Instance.player.name+": "+"[00FFFF]"+msg).ToUpper();
			}
			
			transform.FindChild("ChatMessagesScroller").GetComponent<UIDraggablePanel>().Scroll(-1);

			// The trimmed text is sent as it is, not the upper-cased display string.
			GameManager.Instance.ChatMsg(msg);
			
			// Uses the direct parent's GameplayManager, so this panel must be a child of the
			// object that holds it.
			transform.parent.GetComponent<GameplayManager>().CloseOpendPanel();
			
		}
	}
}
