/*
 * Shows the player's friends as cards in a horizontal scroller and fills the row with invite
 * cards. Start shows a preloader and, half a second later, asks GameManager for the data.
 * OnLbDataSuccess turns the JSON response into LeaderboardPlayer entries, leaving out friends
 * already seated at the current table, and hides the preloader. It picks one of two layouts by
 * whether the local player's id is among those entries. Cards are named by their index and only
 * the first 30 start active; updateItemsInScroller moves that active window as the scroller
 * re-centers.
 */
using UnityEngine;
using DG.Tweening;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using GameAnalyticsSDK;

public class SultanInvitePanelCtrl : MonoBehaviour {

	/// <summary>
	/// Prefab for each friend card; the code relies on it carrying a LeaderboardPlayerCtrl.
	/// </summary>
	public GameObject GlobalPlayerPrefab;
	/// <summary>
	/// Filler card placed after the friend cards; it gets no data and is not tracked in Friends.
	/// </summary>
	public GameObject InvitePlayerPrefab;
	/// <summary>
	/// Friends parsed from the latest response, cleared and rebuilt on each call.
	/// </summary>
	private List<LeaderboardPlayer> FriendLbData = new List<LeaderboardPlayer>();
	/// <summary>
	/// Friend card objects in the same order as FriendLbData, so a card's name equals its index
	/// here.
	/// </summary>
	private List<GameObject> Friends = new List<GameObject>();
	/// <summary>
	/// Invite cards to add: 7 minus the friend count, floored at 0, so 3 friends give 4 and 9 give
	/// none.
	/// </summary>
	private int InviteCounter;
	// Use this for initialization
	void Start () {
		// Stays visible until OnLbDataSuccess has built the cards.
		transform.FindChild("PreloaderTexture").gameObject.SetActive(true);
		Invoke("GetRealData",0.5f);
		// The panel's AudioSource is enabled only when the sound preference is on.
		if(GameManager.Instance.player.prefrences.soundOn) {
			transform.GetComponent<AudioSource>().enabled = true;
		}
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("SultanInvitePanel"));
		GameAnalytics.NewDesignEvent("Panel:SultanInvitePanel");	
	}

	void GetRealData() {
		
		GameManager.Instance.GetSultanInviteData();
	}

	/// <summary>
	/// Only empties the list; it builds no cards and leaves the preloader on.
	/// </summary>
	public void OnFbLbDataSuccess(JSONNode resultObj) {
		FriendLbData.Clear();
	}

	/// <summary>
	/// Index of the card last centered by updateItemsInScroller.
	/// </summary>
	private int previousScrolledItem = 0;

	public void updateItemsInScroller(GameObject currentCenteredAt)
	{
		Debug.Log("name of current centered item:: " + currentCenteredAt.name + ", num childrens" + currentCenteredAt.transform.parent.transform.childCount);

		// Friend cards are named by their index in Friends. Invite cards keep their prefab name and
		// count as 0: they come only with fewer than seven friends, who then all stay active.
		int currentCenteredAtId;
		int.TryParse(currentCenteredAt.name, out currentCenteredAtId);
		// Keeps 15 cards either side active, from lower up to but not including upper, both
		// clamped to the list. Centered on 20 gives 5..34.
		int lower = currentCenteredAtId - 15;
		if(lower < 0)
			lower = 0;
		int upper = currentCenteredAtId + 15;
		if(upper > Friends.Count)
			upper = Friends.Count;
		// Cards outside the window are switched off first, then every card inside it is switched
		// on again.
		for(int i = 0; i < Friends.Count; i++) {
			if(i >= lower && i < upper) {
				continue;
			}
			Friends[i].SetActive(false);
		}
		for(int i = lower; i < upper; i++) {
			Friends[i].SetActive(true);
			// Reactivated cards are asked to check their profile picture again.
			Friends[i].GetComponent<LeaderboardPlayerCtrl>().CheckProfilePic();
		}
		previousScrolledItem = currentCenteredAtId;
	}

	public void OnLbDataSuccess(JSONNode resultObj) {
		FriendLbData.Clear();
		// Counts every friend in the response, including ones skipped below for already being
		// seated.
		InviteCounter = 7 - resultObj["friends"].Count;
		if(InviteCounter < 0)
			InviteCounter = 0;
		for(int i = 0; i < resultObj["friends"].Count; i++) {
			bool IsPlaying = false;
			// Outside the lobby, a friend whose id matches the tpId of any player at the current
			// table is skipped.
			if(transform.parent.name != "LobbyScreen(Clone)") {
				for(int j = 0; j < GameManager.Instance.table.players.Count; j++) {
					if(GameManager.Instance.table.players[j].tpId.Equals((string)resultObj["friends"][i]["id"])) {
						IsPlaying = true;
						break;
					}
				}
			}
			if(!IsPlaying) {
				LeaderboardPlayer globalPlayer = new LeaderboardPlayer();
				globalPlayer.player_id = resultObj["friends"][i]["id"];
				globalPlayer.player_name = resultObj["friends"][i]["name"];
				globalPlayer.player_avatar_id = resultObj["friends"][i]["avatar"];
				// long.Parse and bool.Parse throw on text that is not a number or not
				// "true"/"false", which stops the whole build.
				globalPlayer.chips_won = long.Parse(resultObj["friends"][i]["chips"]);
				globalPlayer.player_fb_id = resultObj["friends"][i]["fb_id"];
				globalPlayer.is_online = bool.Parse(resultObj["friends"][i]["online"]);
				globalPlayer.table_id = resultObj["friends"][i]["table_id"];
				FriendLbData.Add(globalPlayer);
			}
		}

		// Sorts ascending by global_rank; OrderBy is stable, so equal ranks keep response order.
		FriendLbData = FriendLbData.OrderBy(x=>x.global_rank).ToList();

		// The result only decides which of the two containers is shown and filled.
		bool playerFound = false;
		for(int i = 0; i < FriendLbData.Count; i++) {
			if(GameManager.Instance.player.tpId.Equals(FriendLbData[i].player_id)) {
				playerFound = true;
				break;
			}
		}

		if(playerFound)
			UpdateFriendIfPlayerInTop();
		else
			UpdateFriendIfPlayerNotInTop();

		transform.FindChild("PreloaderTexture").gameObject.SetActive(false);
	}

	void UpdateFriendIfPlayerInTop() {
		Friends.Clear();
		transform.FindChild("FriendDetailCont/InTop100").gameObject.SetActive(true);
		transform.FindChild("FriendDetailCont/NotInTop100").gameObject.SetActive(false);
		// Cards run left to right from x = -540 in steps of 180, so the third card sits at -180.
		float startPoint = -540;
		float cardY = 30;
		float incrementX = 180;
		GameObject scroller = transform.FindChild("FriendDetailCont/InTop100/GlobalScroller").gameObject;
		for(int i = 0; i < FriendLbData.Count; i++) {
			GameObject card = NGUITools.AddChild(scroller,GlobalPlayerPrefab);
			card.transform.localPosition = new Vector3(startPoint,cardY,-20);
			card.GetComponent<LeaderboardPlayerCtrl>().UpdateWithData(FriendLbData[i]);
			card.name = i.ToString();
			startPoint += incrementX;
			Friends.Add(card);
			// Only the first 30 cards start active and load pictures; the rest wait for
			// updateItemsInScroller.
			if(i < 30) {
				card.gameObject.SetActive(true);
				card.GetComponent<LeaderboardPlayerCtrl>().CheckProfilePic();
			}
			else
				card.gameObject.SetActive(false);
		}

		// Invite cards continue the same row right after the last friend card.
		if(InviteCounter > 0) {
			for(int i = 0; i < InviteCounter; i++) {
				GameObject inviteCard = NGUITools.AddChild(transform.FindChild("FriendDetailCont/InTop100/GlobalScroller").gameObject,InvitePlayerPrefab);
				inviteCard.transform.localPosition = new Vector3(startPoint,cardY,-20);
				startPoint += incrementX;
			}
		}
	}

	void UpdateFriendIfPlayerNotInTop() {
		Friends.Clear();
		transform.FindChild("FriendDetailCont/InTop100").gameObject.SetActive(false);
		transform.FindChild("FriendDetailCont/NotInTop100").gameObject.SetActive(true);
		// Same build as UpdateFriendIfPlayerInTop, but in the NotInTop100 container and starting
		// at x = -450.
		float startPoint = -450;
		float cardY = 30;
		float incrementX = 180;
		GameObject scroller = transform.FindChild("FriendDetailCont/NotInTop100/GlobalScroller").gameObject;
		for(int i = 0; i < FriendLbData.Count; i++) {
			GameObject card = NGUITools.AddChild(scroller,GlobalPlayerPrefab);
			card.transform.localPosition = new Vector3(startPoint,cardY,-20);
			card.GetComponent<LeaderboardPlayerCtrl>().UpdateWithData(FriendLbData[i]);
			card.name = i.ToString();
			startPoint += incrementX;
			Friends.Add(card);
			if(i < 30) {
				card.gameObject.SetActive(true);
				card.GetComponent<LeaderboardPlayerCtrl>().CheckProfilePic();
			}
			else
				card.gameObject.SetActive(false);
		}

		if(InviteCounter > 0) {
			for(int i = 0; i < InviteCounter; i++) {
				GameObject inviteCard = NGUITools.AddChild(transform.FindChild("FriendDetailCont/NotInTop100/GlobalScroller").gameObject,InvitePlayerPrefab);
				inviteCard.transform.localPosition = new Vector3(startPoint,cardY,-20);
				startPoint += incrementX;
			}
		}
	}

	/// <summary>
	/// Logs the screen being returned to, lobby or table by the parent's name, then destroys the
	/// panel.
	/// </summary>
	void OnCloseAnimCompletion() {
		if(transform.parent.name == "LobbyScreen(Clone)") {
			GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LobbyScreen"));
			GameAnalytics.NewDesignEvent("Screen:LobbyScreen");
		}
		else {
			GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("TableScreen"));
			GameAnalytics.NewDesignEvent("Screen:TableScreen");
		}
		Destroy(this.gameObject);
	}

}
