using UnityEngine;
using System.Linq;

/// <summary>
/// The lobby's achievements list: one row an achievement of the player, in achievement order
/// (AchievementScroller/Achievement<id>), with its name, description and the locked, unlocked and
/// new sprites. Opening the list reads the unlocked ones, so the lobby's unread badge goes when the
/// panel closes (AchievementOptCtrl on CloseBtnTexture).
/// </summary>
public class AchievementPanelCtrl : MonoBehaviour {

	void Start () {
		if(GameManager.Instance.player.prefrences.soundOn)
		{
			transform.GetComponent<AudioSource>().enabled = true;
		}

		float y = 240f;
		foreach(TpAchievement achievement in GameManager.Instance.player.achievements.OrderBy(a => a.achievement_order))
		{
			Transform row = transform.FindChild("AchievementScroller/Achievement" + achievement.id);
			row.localPosition = new Vector3(0f, y, 0f);
			row.FindChild("NameLabel").GetComponent<UILabel>().text = achievement.name.ToUpper();
			row.FindChild("DescLabel").GetComponent<UILabel>().text = achievement.desc;
			row.FindChild("UnlockedSprite").gameObject.SetActive(achievement.is_unlocked);
			row.FindChild("LockedSprite").gameObject.SetActive(!achievement.is_unlocked);
			row.FindChild("NewSprite").gameObject.SetActive(achievement.is_unlocked && !achievement.is_notified);
			if(achievement.is_unlocked)
			{
				achievement.is_notified = true;
			}
			y -= 120f;
		}

		if(GameManager.Instance.player.UnreadAchievements > 0)
		{
			GameManager.Instance.player.UnreadAchievements = 0;
			GameManager.Instance.MarkAchievementsRead();
		}

		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("AchievementsPanel"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:AchievementsPanel");
	}

	void OnCloseAnimCompletion()
	{
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LobbyScreen"));
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:LobbyScreen");
		Destroy(gameObject);
	}
}
