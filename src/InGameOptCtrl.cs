/*
 * Closes the in-game achievement popup when its CloseBtnTexture is clicked, logging the close to
 * both analytics services before calling GameplayManager two levels up to remove the popup.
 */
using UnityEngine;

public class InGameOptCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void OnClick () {
		if(name=="CloseBtnTexture")
		{
			GameManager.Instance.GoogleAnalytics.LogEvent("SnapChatPopup", "SnapChatActions", "CloseSnapChatSelected", 0);
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("SnapChatPopup:CloseSnapChatSelected");
			transform.parent.parent.GetComponent<GameplayManager>().RemoveInGameAchievementPopup();
		}
	}
}
