/*
 * Shows the level-up panel with the local player's level, read at Start. It shares that level to a
 * chosen network, using a dealer message with %NAME replaced by the player's name. On destroy it
 * resets the table's winner text depth.
 */
using UnityEngine;

public class LevelUpEffectCtrl : MonoBehaviour {
	
    bool IsStaticAnim = false;

    int Level = 2, DanceLevel = 2;

	void Start () {
        Level = GameManager.Instance.player.level;
        transform.FindChild("SharingOptions/LevelupVal").GetComponent<UILabel>().text = "LEVEL " + Level;
	}
    
    public void OnSharingSelection(string type = "fb") {

        GameManager.Instance.GoogleAnalytics.LogEvent("Levelup", "LevelupAction", type + "Clicked", 0L);

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Levelup:LevelupAction:" + type + "Clicked");
        
        // DealerChatMessages.LevelUp is indexed by level, so it needs an entry for the current
        // level.
        string Message = GameManager.Instance.DealerChatMessages.LevelUp[Level].Replace("%NAME", GameManager.Instance.player.name);

        GameManager.Instance.SocialShareLevelUp(type, Level, IsStaticAnim, Message);
    }

    void OnDestroy() {
        transform.parent.FindChild("Table").GetComponent<GameTableCtrl>().UpdateWinnerTextDepth(1);
    }
}
