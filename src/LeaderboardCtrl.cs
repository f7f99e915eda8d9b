/*
 * Builds a leaderboard panel with a global tab and a friends tab. Start shows a preloader and,
 * half a second later, requests both leaderboards from GameManager. OnLbDataSuccess reads a
 * response's type field, parses its entries into a LeaderboardPlayer list sorted by global_rank,
 * and lays out one row prefab per entry. The rows go into the InTop100 or NotInTop100 container,
 * depending on whether the local player's id is among them. OnAction, called by the tab buttons,
 * shows one container and starts picture loading for its rows. OnCloseAnimCompletion logs the
 * return to the lobby and destroys the panel.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class LeaderboardCtrl : MonoBehaviour {

    /// <summary>
    /// Row prefab created for every leaderboard entry. It must carry a LeaderboardPlayerCtrl,
    /// because each row is filled through UpdateWithData.
    /// </summary>
    public GameObject GlobalPlayerPrefab;
    /// <summary>
    /// Placeholder prefab added after the friend rows to fill empty slots. It receives no player
    /// data.
    /// </summary>
    public GameObject InvitePlayerPrefab;

    /// <summary>
    /// Entries from the last global response, sorted ascending by global_rank.
    /// </summary>
    private List<LeaderboardPlayer> GlobalLbData = new List<LeaderboardPlayer>();
    private List<LeaderboardPlayer> FriendLbData = new List<LeaderboardPlayer>();
    /// <summary>
    /// Number of invite placeholders to add after the friend rows, derived from the entry count of
    /// the last friends response.
    /// </summary>
    private int InviteCounter;

	void Start () {

        // The preloader stays visible until a parsed global or friends response hides it.
        transform.FindChild("PreloaderTexture").gameObject.SetActive(true);
        // Invoke finds the method by its string name, so renaming GetRealData stops the requests
        // without a compile error.
        Invoke("GetRealData", 0.5f);

        // The AudioSource is only ever enabled here. With sound off it keeps whatever state the
        // prefab gives it.
        if (GameManager.Instance.player.prefrences.soundOn) {
            transform.GetComponent<AudioSource>().enabled = true;
        }

        GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder()
                                                            .SetScreenName("LeaderBoardPanel")
                                                        );

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Panel:LeaderBoardPanel");
    }

    void GetRealData() { 
        // The two requests go out back to back. Nothing depends on which answer comes first,
        // because OnLbDataSuccess dispatches on the response's type field.
        GameManager.Instance.GetLeaderBoardData("global");
        GameManager.Instance.GetLeaderBoardData("friends");
    }

    /// <summary>
    /// Only empties the friend list. No rows are added or removed here.
    /// </summary>
    public void OnFbLbDataSuccess(SimpleJSON.JSONNode resultObj)
    {
        FriendLbData.Clear();
    }

    /// <summary>
    /// Every entry's global_rank and chips_won must be numeric strings. If one is not, int.Parse or
    /// long.Parse throws, leaving the list partly filled and the preloader still showing. A type
    /// other than global or friends is ignored.
    /// </summary>
    public void OnLbDataSuccess(SimpleJSON.JSONNode resultObj) {

        if (resultObj["type"].Value.Equals("global")) {
            GlobalLbData.Clear();
            for (int i = 0; i < resultObj["leaderboard"].Count; i++) {
                LeaderboardPlayer lbData = new LeaderboardPlayer();

                // The string fields are filled through SimpleJSON's implicit conversion from
                // JSONNode to string.
                lbData.player_id = resultObj["leaderboard"][i]["player_id"];
                lbData.player_name = resultObj["leaderboard"][i]["player_name"];
                lbData.player_avatar_id = resultObj["leaderboard"][i]["player_avatar_id"];
                lbData.global_rank = int.Parse(resultObj["leaderboard"][i]["global_rank"]);
                lbData.player_reg_type = resultObj["leaderboard"][i]["player_reg_type"];
                lbData.chips_won = long.Parse(resultObj["leaderboard"][i]["chips_won"]);
                lbData.player_fb_id = resultObj["leaderboard"][i]["player_fb_id"];
                

                GlobalLbData.Add(lbData);
            }
            // OrderBy is stable, so equal ranks keep their response order. For example, ranks 5,
            // 2, 9 become 2, 5, 9.
            GlobalLbData = GlobalLbData.OrderBy(x => x.global_rank).ToList();

            // A linear search for the local player's tpId among the player_id values. The result
            // only picks which container layout is built.
            bool playerFound = false;
            for (int i = 0; i < GlobalLbData.Count; i++) {
                if (GameManager.Instance.player.tpId.Equals(GlobalLbData[i].player_id)) {
                    playerFound = true;
                    break;
                }
            }

            if (playerFound) {
                UpdateGlobalIfPlayerInTop();
            } else {
                UpdateGlobalIfPlayerNotInTop();
            }

            // Each response type hides the preloader on its own, so it can disappear before the
            // other list has arrived.
            transform.FindChild("PreloaderTexture").gameObject.SetActive(false);
        } else if (resultObj["type"].Value.Equals("friends")) {
            FriendLbData.Clear();
            // The friends view has seven slots in total. Three friends give 4 placeholders. Nine
            // friends give -2, which the next check clamps to 0.
            InviteCounter = 7 - resultObj["leaderboard"].Count;
            if (InviteCounter < 0) {
                InviteCounter = 0;
            }
            for (int i = 0; i < resultObj["leaderboard"].Count; i++) {
                LeaderboardPlayer lbData = new LeaderboardPlayer();

                lbData.player_id = resultObj["leaderboard"][i]["player_id"];
                lbData.player_name = resultObj["leaderboard"][i]["player_name"];
                lbData.player_avatar_id = resultObj["leaderboard"][i]["player_avatar_id"];
                lbData.global_rank = int.Parse(resultObj["leaderboard"][i]["global_rank"]);
                lbData.player_reg_type = resultObj["leaderboard"][i]["player_reg_type"];
                lbData.chips_won = long.Parse(resultObj["leaderboard"][i]["chips_won"]);
                lbData.player_fb_id = resultObj["leaderboard"][i]["player_fb_id"];
                
                FriendLbData.Add(lbData);
            }
            // Rows are added without removing existing children of the scroller. A repeated
            // response of the same type therefore adds another set of rows.
            FriendLbData = FriendLbData.OrderBy(x => x.global_rank).ToList();

            bool playerFound = false;
            for (int i = 0; i < FriendLbData.Count; i++)
            {
                if (GameManager.Instance.player.tpId.Equals(FriendLbData[i].player_id))
                {
                    playerFound = true;
                    break;
                }
            }

            if (playerFound)
            {
                UpdateFriendIfPlayerInTop();
            } else {
                UpdateFriendIfPlayerNotInTop();
            }

            transform.FindChild("PreloaderTexture").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places friend rows left to right, starting at x -540, 180 apart, at y 30 and z -20. Each row
    /// is named by its index so OnAction can find it by path. Three friends land at -540, -360 and
    /// -180, then four placeholders at 0, 180, 360 and 540.
    /// </summary>
    void UpdateFriendIfPlayerInTop()
    {
        transform.FindChild("FriendDetailCont/InTop100").gameObject.SetActive(true);
        transform.FindChild("FriendDetailCont/NotInTop100").gameObject.SetActive(false);

        float xValue = -540f;
        float yValue = 30f;
        float xSpace = 180;

        GameObject globalPlayerObj;

        for (int i = 0; i < FriendLbData.Count; i++) {
            globalPlayerObj = NGUITools.AddChild(transform.FindChild("FriendDetailCont/InTop100/GlobalScroller").gameObject, GlobalPlayerPrefab);
            globalPlayerObj.transform.localPosition = new Vector3(xValue, yValue, -20f);
            globalPlayerObj.GetComponent<LeaderboardPlayerCtrl>().UpdateWithData(FriendLbData[i]);
            globalPlayerObj.name = i.ToString();
            xValue += xSpace;
        }

        // Placeholders continue the same x sequence after the last friend row. They are not
        // renamed, so they do not take part in the index lookups in OnAction.
        if (InviteCounter > 0) {
            for (int i = 0; i < InviteCounter; i++) {
                globalPlayerObj = NGUITools.AddChild(transform.FindChild("FriendDetailCont/InTop100/GlobalScroller").gameObject, InvitePlayerPrefab);
                globalPlayerObj.transform.localPosition = new Vector3(xValue, yValue, -20f);
                xValue += xSpace;
            }
        }
    }

    /// <summary>
    /// Same layout as the in-top variant, but it starts at x -450 in the NotInTop100 container.
    /// Three friends land at -450, -270 and -90, and placeholders follow from 90.
    /// </summary>
    void UpdateFriendIfPlayerNotInTop()
    {
        transform.FindChild("FriendDetailCont/InTop100").gameObject.SetActive(false);
        transform.FindChild("FriendDetailCont/NotInTop100").gameObject.SetActive(true);

        float xValue = -450f;
        float yValue = 30f;
        float xSpace = 180;

        GameObject globalPlayerObj;

        for (int i = 0; i < FriendLbData.Count; i++) {
            globalPlayerObj = NGUITools.AddChild(transform.FindChild("FriendDetailCont/NotInTop100/GlobalScroller").gameObject, GlobalPlayerPrefab);
            globalPlayerObj.transform.localPosition = new Vector3(xValue, yValue, -20f);
            globalPlayerObj.GetComponent<LeaderboardPlayerCtrl>().UpdateWithData(FriendLbData[i]);
            globalPlayerObj.name = i.ToString();
            xValue += xSpace;
        }

        if (InviteCounter > 0) {
            for (int i = 0; i < InviteCounter; i++) {
                globalPlayerObj = NGUITools.AddChild(transform.FindChild("FriendDetailCont/NotInTop100/GlobalScroller").gameObject, InvitePlayerPrefab);
                globalPlayerObj.transform.localPosition = new Vector3(xValue, yValue, -20f);
                xValue += xSpace;
            }
        }
    }

    /// <summary>
    /// Global rows use the same -540 start and 180 step as friend rows, but z is 0 and no
    /// placeholders are added.
    /// </summary>
    void UpdateGlobalIfPlayerInTop() { 
        transform.FindChild("GlobalDetailCont/InTop100").gameObject.SetActive(true);
        transform.FindChild("GlobalDetailCont/NotInTop100").gameObject.SetActive(false);
        
        float xValue = -540f;
        float yValue = 30f;
        float xSpace = 180;

        GameObject globalPlayerObj;

        for (int i = 0; i < GlobalLbData.Count; i++) {
            globalPlayerObj = NGUITools.AddChild(transform.FindChild("GlobalDetailCont/InTop100/GlobalScroller").gameObject, GlobalPlayerPrefab);
            globalPlayerObj.transform.localPosition = new Vector3(xValue, yValue, 0f);
            globalPlayerObj.GetComponent<LeaderboardPlayerCtrl>().UpdateWithData(GlobalLbData[i]);
            globalPlayerObj.name = i.ToString();
            xValue += xSpace;
        }
    }

    /// <summary>
    /// Same as the in-top global layout, starting at x -450 in the NotInTop100 container.
    /// </summary>
    void UpdateGlobalIfPlayerNotInTop()
    {
        transform.FindChild("GlobalDetailCont/InTop100").gameObject.SetActive(false);
        transform.FindChild("GlobalDetailCont/NotInTop100").gameObject.SetActive(true);
        
        float xValue = -450f;
        float yValue = 30f;
        float xSpace = 180;

        GameObject globalPlayerObj;
        
        for (int i = 0; i < GlobalLbData.Count; i++) {
            globalPlayerObj = NGUITools.AddChild(transform.FindChild("GlobalDetailCont/NotInTop100/GlobalScroller").gameObject, GlobalPlayerPrefab);
            globalPlayerObj.transform.localPosition = new Vector3(xValue, yValue, 0f);
            globalPlayerObj.GetComponent<LeaderboardPlayerCtrl>().UpdateWithData(GlobalLbData[i]);
            globalPlayerObj.name = i.ToString();
            xValue += xSpace;
        }
    }

    /// <summary>
    /// Both containers are hidden first, so an action name other than GlobalBtn or FriendBtn leaves
    /// both hidden.
    /// </summary>
    public void OnAction(string actionName) {
        transform.FindChild("GlobalDetailCont").gameObject.SetActive(false);
        transform.FindChild("FriendDetailCont").gameObject.SetActive(false);

        switch (actionName) {
            case "GlobalBtn":
                transform.FindChild("GlobalDetailCont").gameObject.SetActive(true);
                // The branch follows whichever sub-container the last global layout call
                // activated.
                if (transform.FindChild("GlobalDetailCont/InTop100").gameObject.activeSelf) {
                    // Looks children up by the index names 0 to childCount-1. In the global view
                    // every child is a named row carrying LeaderboardPlayerCtrl.
                    for (int i = 0; i < transform.FindChild("GlobalDetailCont/InTop100/GlobalScroller").childCount; i++) {
                        transform.FindChild("GlobalDetailCont/InTop100/GlobalScroller/" + i).GetComponent<LeaderboardPlayerCtrl>().ShowFbPic();
                    }
                } else {
                    for (int i = 0; i < transform.FindChild("GlobalDetailCont/NotInTop100/GlobalScroller").childCount; i++) {
                        transform.FindChild("GlobalDetailCont/NotInTop100/GlobalScroller/" + i).GetComponent<LeaderboardPlayerCtrl>().ShowFbPic();
                    }
                }

                GameManager.Instance.GoogleAnalytics.LogEvent("LeaderBoardPanel", "LeaderBoardActions", "GlobalTabOpened", 0L);

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LeaderBoardPanel:LeaderBoardActions:GlobalTabOpened");

                break;
            case "FriendBtn":
                transform.FindChild("FriendDetailCont").gameObject.SetActive(true);
                if (transform.FindChild("FriendDetailCont/InTop100").gameObject.activeSelf) {
                    for (int i = 0; i < transform.FindChild("FriendDetailCont/InTop100/GlobalScroller").childCount; i++) {
                        // This guard skips the trailing invite placeholders, which have no index
                        // name and no row data.
                        if (i < FriendLbData.Count) {
                            transform.FindChild("FriendDetailCont/InTop100/GlobalScroller/" + i).GetComponent<LeaderboardPlayerCtrl>().ShowFbPic();
                        }
                    }
                } else {
                    for (int i = 0; i < transform.FindChild("FriendDetailCont/NotInTop100/GlobalScroller").childCount; i++) {
                        if (i < FriendLbData.Count) {
                            transform.FindChild("FriendDetailCont/NotInTop100/GlobalScroller/" + i).GetComponent<LeaderboardPlayerCtrl>().ShowFbPic();
                        }
                    }
                }

                GameManager.Instance.GoogleAnalytics.LogEvent("LeaderBoardPanel", "LeaderBoardActions", "FriendTabOpened", 0L);

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LeaderBoardPanel:LeaderBoardActions:FriendTabOpened");

                break;
        } 
    }

    /// <summary>
    /// Logs the lobby screen view to both analytics services, then destroys the whole panel object.
    /// </summary>
    void OnCloseAnimCompletion() {
        GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder()
                                                            .SetScreenName("LobbyScreen")
                                                        );

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Screen:LobbyScreen");

        Destroy(this.gameObject);
    }

}
