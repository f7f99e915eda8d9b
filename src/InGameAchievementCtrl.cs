/*
 * Shows an in-game achievement popup. UpdateSnapChat stores the record, picks a random pose image
 * and shows the record's message in upper case. A click logs the open and asks the parent's
 * GameplayManager to open the detailed achievement panel for the same record.
 */
using UnityEngine;

public class InGameAchievementCtrl : MonoBehaviour {

	private TpAchievement AchievementData;

	void Start () {
	}
	
	public void UpdateSnapChat(TpAchievement data)
	{
		AchievementData=data;
		// Random.Range with int arguments excludes the upper bound, so only images 1 to 5 are
		// used.
		int rndImg=Random.Range(1,6);
		transform.FindChild("PoseTexture").GetComponent<UITexture>().mainTexture=Resources.Load("SnapChat/"+rndImg) as Texture;
		transform.FindChild("Msg").GetComponent<UILabel>().text=AchievementData.snap_msg.ToUpper();
	}

	void OnClick()
	{
		
		GameManager.Instance.GoogleAnalytics.LogEvent("SnapChatPopup", "SnapChatActions", AchievementData.id+" Opened", 0);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("SnapChatPopup:"+AchievementData.id+" Opened");
		transform.parent.GetComponent<GameplayManager>().AddAchievementDetailedPanel(AchievementData);


	}

	void OnCloseAnimCompletion()
	{
		Destroy(gameObject);
	}
}
