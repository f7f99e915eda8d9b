using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using SimpleJSON;
using Facebook.Unity;

/// <summary>
/// The game's hub, one object of the first scene that outlives every screen. It holds what the
/// screens read (player, table, config, lists), has one method per request to the game server,
/// and takes every server message in OnSocketResponse: the data is filled first, then the screen
/// methods that answer the message are called. Screens are switched by UpdateScreen under the
/// screens' panel; messages go in one popup. Message names and fields are kept in OnSocketResponse
/// and in the game server stand-in's one switch.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager Instance;

	public delegate void ON_SUCCESS();
	public delegate void GET_STORE_ITEMS_SUCCESS(JSONNode list);
	public event ON_SUCCESS onGetVersionSuccess;
	public event ON_SUCCESS onGetProfileSuccess;
	public event GET_STORE_ITEMS_SUCCESS onGetStoreItemSuccess;

	// Scene fields
	public GameObject LoadingScreenPrefab;
	public GameObject LobbyScreenPrefab;
	public GameObject GameplayScreenPrefab;
	public GameObject TutorialScreenPrefab;
	public GameObject MessagePopupPrefab;
	public GameObject Preloader;
	public AudioClip DrawerCloseSound;

	public string CLIENT_VERSION = "7.4.2";
	public GoogleAnalyticsV4 GoogleAnalytics;

	// What the screens read; never null
	public Player player = NewPlayer();
	public Table table = new Table();
	public ConfigurationManager config = new ConfigurationManager { private_table_data = new PrivateTableData() };
	public DealerChatMsg DealerChatMessages = new DealerChatMsg();
	public List<TpChatMsg> ChatList = new List<TpChatMsg>();
	public List<TpGift> TpGiftsList = new List<TpGift>();
	public List<TpDealer> TpDealersList = new List<TpDealer>();
	public TpNews TpCurrentNews = new TpNews();
	public TpNews TpCurrentVipNews = new TpNews();
	public TpTournament TpTournaments;

	// Session flags read or set by the screens
	public int PlayerGameCounter;
	public bool IsNewUser;
	public long InitialChipBal;
	public string BOOT_MODE;
	public string CURRENT_GAME_MODE;
	public string PNS_screenName;
	public bool OpenStoreForAll = true;
	public bool showAdPanel;
	public bool IsJoinTableFail;
	public bool isUserLoggingAgain;
	public bool _netStatus = true;
	public bool SwitchReque;
	public bool CanPlayerJoin;
	public bool ReturningFromTutorial;
	public string tableInviteId;
	public string PushNotiUserId;
	public string PushNotiToken;
	public string GPGSUserID;
	public string GPGSUserDisplayName;
	public int PT_SliderSteps;

	private SocketClient socket;
	private GameObject panel;
	private GameObject loadingScreen;
	private GameObject lobbyScreen;
	private GameObject gameplayScreen;
	private GameObject msgPopup;
	private bool msgPopupTapCloses;
	private bool msgPopupNetError;
	private bool signedIn;
	// Requests made before the socket is up wait here until GetVersion has connected it.
	private List<string> pendingMsgs = new List<string>();
	private bool fetchingVersion;
	private bool buyingFirstOffer;

	void Awake () {
		Instance = this;
		socket = GetComponent<SocketClient>();
		GoogleAnalytics = GetComponent<GoogleAnalyticsV4>();
		Unibiller.onPurchaseComplete += OnPurchaseComplete;
		Unibiller.onPurchaseFailed += OnPurchaseFailed;
	}

	void OnDestroy () {
		Unibiller.onPurchaseComplete -= OnPurchaseComplete;
		Unibiller.onPurchaseFailed -= OnPurchaseFailed;
	}

	void Start () {
		panel = GameObject.Find("TeenPattiPanel");
		UpdateScreen("loadingScreen");
	}

	static Player NewPlayer () {
		return new Player { prefrences = new Prefrences(), vipSubscription = new VipSubscription() };
	}

	// Screens and messages

	/// <summary>
	/// Adds a screen under the screens' panel. Callers destroy the old screen themselves; only the
	/// tutorial, opened over the lobby from the settings, removes the lobby.
	/// </summary>
	public void UpdateScreen (string screen) {
		switch(screen) {
		case "loadingScreen":
			loadingScreen = NGUITools.AddChild(panel, LoadingScreenPrefab);
			break;
		case "lobbyScreen":
			lobbyScreen = NGUITools.AddChild(panel, LobbyScreenPrefab);
			lobbyScreen.GetComponent<LobbyScreenCtrl>().UpdateUnreadAchi();
			break;
		case "gameplayScreen":
			gameplayScreen = NGUITools.AddChild(panel, GameplayScreenPrefab);
			break;
		case "tutorialScreen":
			if(lobbyScreen != null) {
				Destroy(lobbyScreen);
			}
			NGUITools.AddChild(panel, TutorialScreenPrefab).name = "NUF";
			break;
		}
	}

	/// <summary>
	/// One message popup: a new message replaces the text of an open one. Without buttons a tap
	/// anywhere on it closes it, with them only OkBtn does.
	/// </summary>
	public void ShowErrorMsg (string msg, bool showButtons) {
		if(msgPopup == null) {
			msgPopup = NGUITools.AddChild(panel, MessagePopupPrefab);
			msgPopup.transform.localPosition = new Vector3(0f, 0f, -300f);
			UIEventListener.Get(msgPopup).onClick = OnMsgPopupClick;
			UIEventListener.Get(msgPopup.transform.FindChild("OkBtn").gameObject).onClick = OnMsgPopupOk;
		}
		msgPopupTapCloses = !showButtons;
		msgPopupNetError = false;
		msgPopup.transform.FindChild("MsgLabel").GetComponent<UILabel>().text = msg;
		Preloader.SetActive(false);
	}

	public void ShowNetErrorMsg () {
		ShowErrorMsg("Unable to connect to the server. Please check your internet connection and try again.", true);
		msgPopupNetError = true;
	}

	void OnMsgPopupClick (GameObject go) {
		if(msgPopupTapCloses) {
			OnMsgPopupOk(go);
		}
	}

	/// <summary>
	/// Closing a message on the loading screen before sign-in goes on: after a network error the
	/// start-up is tried again, after any other (Play Games or sign-in refused) the login options show.
	/// </summary>
	void OnMsgPopupOk (GameObject go) {
		bool netError = msgPopupNetError;
		Destroy(msgPopup);
		msgPopup = null;
		if(loadingScreen != null && !signedIn) {
			if(netError) {
				CheckNetConnection();
			} else {
				loadingScreen.GetComponent<LoadingScreenController>().ShowLoginOption();
			}
		}
	}

	public string GetFormatedChips (long chips) {
		return string.Format("{0:n0}", chips);
	}

	// Start-up and sign-in

	/// <summary>
	/// Goes on with the start-up: Play Games sign-in on the loading screen, which then starts the game.
	/// </summary>
	public void CheckNetConnection () {
		if(loadingScreen != null) {
			loadingScreen.GetComponent<LoadingScreenController>().InitGPGS();
		}
	}

	public void GetVersion () {
		StartCoroutine(FetchVersion(true));
	}

	/// <summary>
	/// Asks the game host for the version and the socket host, connects, sends what waited, and
	/// (for GetVersion) raises onGetVersionSuccess once: its handlers are taken at the start, so a
	/// start-up tried again (after a failure too) does not sign in twice.
	/// </summary>
	IEnumerator FetchVersion (bool raise) {
		ON_SUCCESS handlers = raise ? onGetVersionSuccess : null;
		if(raise) {
			onGetVersionSuccess = null;
		}
		fetchingVersion = true;
		WWW www = new WWW("https://game-host.example/version?v=" + WWW.EscapeURL(CLIENT_VERSION) + "&os=" + Application.platform);
		yield return www;
		fetchingVersion = false;
		if(www.error != null) {
			Debug.Log("Version request failed: " + www.error);
			pendingMsgs.Clear();
			_netStatus = false;
			ShowNetErrorMsg();
			yield break;
		}
		JSONNode res = JSON.Parse(www.text);
		config.app_url = res["app_url"];
		if(!socket.socketReady) {
			socket.conHost = res["host"];
			socket.onSocketResponse -= OnSocketResponse;
			socket.onSocketResponse += OnSocketResponse;
			socket.onSocketConnectFail -= OnSocketConnectFail;
			socket.onSocketConnectFail += OnSocketConnectFail;
			socket.SetupServer();
			if(!socket.socketReady) {
				pendingMsgs.Clear();
				yield break;
			}
		}
		_netStatus = true;
		foreach(string msg in pendingMsgs) {
			socket.writeSocket(msg);
		}
		pendingMsgs.Clear();
		if(handlers != null) {
			handlers();
		}
	}

	void OnSocketConnectFail (string reason) {
		Debug.Log("Socket connect failed: " + reason);
		_netStatus = false;
		ShowNetErrorMsg();
	}

	public void Registration (string regType) {
		Send("register", "reg_type", regType, "gpgs_id", GPGSUserID);
	}

	public void Login (string type) {
		Send("login", "type", type, "player_id", PlayerPrefs.GetString("tp_player_id"));
	}

	public void FbLogin () {
		FbSignIn(SendFbLogin, null);
	}

	void SendFbLogin (string fbId, string token) {
		Send("fb_login", "fb_id", fbId, "fb_token", token);
	}

	/// <summary>
	/// A returning Facebook player: signs in with the SDK again, or else with the stored token.
	/// </summary>
	public void OnFbUserReturning () {
		FbSignIn(SendFbLogin, delegate() {
			Send("fb_login", "fb_token", PlayerPrefs.GetString("tp_player_fb_token"));
		});
	}

	public void UpgradeGuestToFb () {
		FbSignIn(delegate(string fbId, string token) {
			Send("link_fb", "fb_id", fbId, "fb_token", token);
		}, null);
	}

	/// <summary>
	/// Logs out at once (no reply awaited) and goes back to the loading screen, which shows the
	/// login options because isUserLoggingAgain is set.
	/// </summary>
	public void FbLogout () {
		FB.LogOut();
		Send("logout");
		PlayerPrefs.SetString("tp_player_fb_token", string.Empty);
		signedIn = false;
		isUserLoggingAgain = true;
		if(lobbyScreen != null) {
			Destroy(lobbyScreen);
		}
		UpdateScreen("loadingScreen");
	}

	/// <summary>
	/// Signs in with the Facebook SDK, then done(user id, token); on refusal failed, or the
	/// Facebook error message when there is none.
	/// </summary>
	void FbSignIn (Action<string, string> done, Action failed) {
		FacebookDelegate<ILoginResult> onLogin = delegate(ILoginResult result) {
			if(FB.IsLoggedIn) {
				done(AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString);
			} else if(failed != null) {
				failed();
			} else {
				ShowErrorMsg("Unable to login using Facebook", false);
			}
		};
		if(FB.IsLoggedIn) {
			onLogin(null);
		} else {
			FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, onLogin);
		}
	}

	// Requests (one message each)

	public void CheckDailyLoginBonus () { Send("daily_bonus"); }
	public void GetStoreItems () { Send("store_items"); }
	public void GetPlayerProfile (string playerId) { Send("profile", "player_id", playerId); }
	public void ChangePlayerAvatar (string avatarId) { Send("avatar", "avatar_id", avatarId); }
	public void GetLeaderBoardData (string type) { Send("leaderboard", "type", type); }
	public void GetSultanInviteData () { Send("friends"); }
	public void MarkAchievementsRead () { Send("achievements_read"); }
	public void InviteForGame (string playerId, string tableId) { Send("invite", "player_id", playerId, "table_id", tableId); }
	/// <summary>
	/// The table's invitation link is config.inv_tbl_gn (or inv_tbl_fb) and the table id, as the
	/// sharing methods build it: nothing is asked of the server.
	/// </summary>
	public void InGameInviteUrl () { }

	public void MarkTutorial (string flag) {
		if(flag == "1") {
			player.nufCompleted = true;
		}
		Send("tutorial", "flag", flag);
	}

	public void UpdatePlayerSettings (bool musicOn, bool soundOn, bool vibrationOn, bool notifyFreeChips, bool notifyPromos, bool notifyFriends, bool notifyInvite, string lang) {
		Prefrences p = player.prefrences;
		p.musicOn = musicOn; p.soundOn = soundOn; p.vibrationOn = vibrationOn;
		p.notifyFreeChips = notifyFreeChips; p.notifyPromos = notifyPromos; p.notifyFriends = notifyFriends; p.notifyInvite = notifyInvite;
		p.lang = lang;
		Send("settings", "musicOn", musicOn, "soundOn", soundOn, "vibrationOn", vibrationOn, "notifyFreeChips", notifyFreeChips,
			"notifyPromos", notifyPromos, "notifyFriends", notifyFriends, "notifyInvite", notifyInvite, "lang", lang);
	}

	/// <summary>
	/// Store purchase through the billing plugin, told to the server once paid; the free-chips
	/// row (no sku or the price "Free", as StoreSingleCtrl tells it) claims the bonus instead.
	/// </summary>
	public void BuyIAP (string sku, bool isFirstPurchaseOffer) {
		StorePanelCtrl store = OpenStore();
		StoreSingleCtrl row = store != null ? Array.Find(store.GetComponentsInChildren<StoreSingleCtrl>(), r => r.ItemDetail != null && r.ItemDetail.sku == sku) : null;
		if(string.IsNullOrEmpty(sku) || row != null && row.ItemDetail.price == "Free") {
			Send("claim_bonus");
			return;
		}
		buyingFirstOffer = isFirstPurchaseOffer;
		Unibiller.initiatePurchase(sku);
	}

	void OnPurchaseComplete (PurchasableItem item) {
		Send("buy", "sku", item.Id, "first_offer", buyingFirstOffer);
	}

	void OnPurchaseFailed (PurchasableItem item) {
		ShowErrorMsg("Your purchase could not be completed.", false);
	}

	/// <summary>
	/// Rewarded video; the ad is taken as watched and the reward asked for.
	/// </summary>
	public void ShowUnityAd () { Send("video_reward"); }

	static long Long (JSONNode n) {
		long v;
		long.TryParse(n, out v);
		return v;
	}

	/// <summary>
	/// The open store panel (named "Store" by the lobby, the VIP lobby and the table), or null.
	/// </summary>
	static StorePanelCtrl OpenStore () {
		GameObject store = GameObject.Find("Store");
		return store != null ? store.GetComponent<StorePanelCtrl>() : null;
	}

	// Tables
	public void RoomJoinReq (string variation, string bootAmount) { Send("join_table", "variation", variation, "boot", bootAmount); }
	public void PrivateRoomJoinReq (string variation, bool isFast, uint bootAmount) { Send("join_private", "variation", variation, "is_fast", isFast, "boot", bootAmount); }
	public void joinCustomTable () { Send("join_custom", "table_id", tableInviteId); }
	public void SitHere (int seatIndex) { Send("sit", "seat", seatIndex); }
	public void StandUp () { Send("stand_up"); }
	public void LeaveTable () { Send("leave_table"); }

	// The hand
	public void SeeCards () { Send("see"); }
	public void Bet (long amount) { Send("bet", "amount", amount); }
	public void Pack () { Send("pack"); }
	public void ShowCards (long amount, int bombFlag) { Send("show", "amount", amount, "bomb", bombFlag); }
	public void AcceptSideShow () { Send("accept_side_show"); }
	public void DeclineSideShow () { Send("decline_side_show"); }
	public void AllIn () { Send("all_in"); }

	// Chat, gifts, dealers
	/// <summary>
	/// The chat panel shows the own line already; it goes into the history here (the server sends
	/// it to the others only).
	/// </summary>
	public void ChatMsg (string msg) {
		ChatList.Add(new TpChatMsg { playerName = player.name, msg = msg });
		Send("chat", "msg", msg);
	}
	public void SendGift (string toPlayerId, string giftIndex) { Send("gift", "to", toPlayerId, "gift_index", giftIndex); }
	public void TipDealer () { Send("tip_dealer"); }
	public void ChangeDealer (string dealerId) { Send("change_dealer", "dealer_id", dealerId); }

	// Sharing and device

	public void SharingOnFacebook (string fromScreen) { Share("fb", fromScreen == "GameplayScreen(Clone)" ? config.inv_tbl_fb + table.id : config.inv_game); }
	public void SharingOnWhatsapp (string fromScreen) { Share("whatsapp", fromScreen == "GameplayScreen(Clone)" ? config.inv_tbl_gn + table.id : config.inv_game); }
	public void SharingOnTwitter (string fromScreen) { Share("twitter", fromScreen == "GameplayScreen(Clone)" ? config.inv_tbl_gn + table.id : config.inv_game); }
	public void SocialShareAchievement (string type, string cardType, string cardValue, string name, string snapMsg) { Share(type, snapMsg + " " + config.brag_ach); }
	public void SocialShareLevelUp (string type, int level, bool isStaticAnim, string message) { Share(type, message + " " + config.brag_lvl); }
	public void ShareScreenShot () { StartCoroutine(ShareShot()); }

	/// <summary>
	/// The picture is written at the end of the frame; then the device's share sheet gets it with
	/// the invitation text.
	/// </summary>
	IEnumerator ShareShot () {
		Application.CaptureScreenshot("screenshot.png");
		yield return null;
		Application.OpenURL("intent:#Intent;action=android.intent.action.SEND;type=image/png;S.android.intent.extra.STREAM="
			+ WWW.EscapeURL("file://" + Application.persistentDataPath + "/screenshot.png") + ";S.android.intent.extra.TEXT="
			+ WWW.EscapeURL(config.app_tag + " " + config.inv_game) + ";end");
	}

	void Share (string type, string text) {
		string url = type == "fb" ? "https://www.facebook.com/sharer/sharer.php?quote=" : type == "twitter" ? "https://twitter.com/intent/tweet?text=" : "whatsapp://send?text=";
		Application.OpenURL(url + WWW.EscapeURL(text));
	}

	/// <summary>
	/// A push notification opened while the game runs: the lobby routes PNS_screenName when it
	/// starts, so a lobby on show is built again; elsewhere the next lobby shows it.
	/// </summary>
	public void OnPnsOpenScreen () {
		if(lobbyScreen != null && lobbyScreen.activeSelf) {
			Destroy(lobbyScreen);
			UpdateScreen("lobbyScreen");
		}
	}

	// Server messages

	/// <summary>
	/// Every server message comes here (one JSON object a line): data first, then the screens.
	/// </summary>
	void OnSocketResponse (string line) {
		JSONNode msg = JSON.Parse(line);
		string ev = msg["event"];
		switch(ev) {
		case "login":
			player = Read(msg["player"], NewPlayer());
			config = Read(msg["config"], new ConfigurationManager { private_table_data = new PrivateTableData() });
			TpGiftsList = ReadList<TpGift>(msg["gifts"]);
			TpDealersList = ReadList<TpDealer>(msg["dealers"]);
			TpCurrentNews = Read(msg["news"], new TpNews());
			TpCurrentVipNews = Read(msg["vip_news"], new TpNews());
			TpTournaments = Read(msg["tournament"], new TpTournament());
			IsNewUser = msg["new_user"].AsBool;
			showAdPanel = msg["show_ad_panel"].AsBool;
			PlayerPrefs.SetString("tp_player_id", player.tpId);
			if(player.regType == 2) {
				PlayerPrefs.SetString("tp_player_fb_token", player.fbToken);
			}
			signedIn = true;
			Preloader.SetActive(false);
			if(loadingScreen != null) {
				Destroy(loadingScreen);
			}
			if(lobbyScreen != null) {
				Destroy(lobbyScreen);
			}
			UpdateScreen("lobbyScreen");
			break;
		case "login_failed":
			ShowErrorMsg(msg["msg"], false);
			break;
		case "link_fb":
			Read(msg["player"], player);
			player.fb_texture = null;
			PlayerPrefs.SetString("tp_player_fb_token", player.fbToken);
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().RedrawLobbyValues();
				lobbyScreen.transform.FindChild("LeftAnchor/PlayerInfo").GetComponent<PlayerInfoCtrl>().UpdateProfilePic();
				// Linked: an open settings panel's FbBtn now logs out (SettingPanelCtrl.Start's test).
				SettingPanelCtrl settings = lobbyScreen.GetComponentInChildren<SettingPanelCtrl>();
				if(settings != null) {
					settings.transform.FindChild("FbBtn/Label").GetComponent<UILabel>().text = "LOGOUT";
				}
			}
			break;
		case "error":
			ShowErrorMsg(msg["msg"], false);
			break;
		// Lobby panels
		case "daily_bonus": {
			player.chipsBal = Long(msg["chipsBal"]);
			int timeLeft = msg["time_left"].AsInt;
			if(lobbyScreen != null) {
				LobbyScreenCtrl lobby = lobbyScreen.GetComponent<LobbyScreenCtrl>();
				lobby.TimeLeft = timeLeft;
				if(Long(msg["granted"]) > 0) {
					lobby.ShowDailyLoginBonusPanel((int)Long(msg["granted"]));
				} else if(timeLeft == 0) {
					lobby.DailyBonusIsReady();
				}
			}
			if(OpenStore() != null) {
				OpenStore().DailyBonusResponse(Long(msg["xp"]), timeLeft);
			}
			break;
		}
		case "bonus_claimed":
			player.chipsBal = Long(msg["chipsBal"]);
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().TimeLeft = msg["time_left"].AsInt;
				lobbyScreen.GetComponent<LobbyScreenCtrl>().OnBonusClaimedSuccessfully(msg["claimed_val"], msg["time_left"], msg["next_bonus_val"]);
			} else if(gameplayScreen != null) {
				gameplayScreen.GetComponent<GameplayManager>().UpdateTopBarDetail();
				if(OpenStore() != null) {
					OpenStore().OnClaimSuccessfully(msg["time_left"], msg["next_bonus_val"]);
				}
			}
			break;
		case "store_items":
			// The store counts the bonus clock and the list as its two replies.
			if(OpenStore() != null) {
				OpenStore().DailyBonusResponse(Long(msg["xp"]), msg["time_left"].AsInt);
			}
			if(onGetStoreItemSuccess != null) {
				onGetStoreItemSuccess(msg["list"]);
			}
			break;
		case "purchase":
			Read(msg["player"], player);
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().RedrawLobbyValues();
				lobbyScreen.GetComponent<LobbyScreenCtrl>().PlayGoldChipAnim();
				lobbyScreen.GetComponent<LobbyScreenCtrl>().UpdateVipSubscription();
			}
			if(gameplayScreen != null) {
				gameplayScreen.GetComponent<GameplayManager>().UpdateTopBarDetail();
				gameplayScreen.GetComponent<GameplayManager>().PlayGoldChipAnim();
				gameplayScreen.transform.FindChild("GameControl/BombBtn/Count").GetComponent<UILabel>().text = player.bomb_count.ToString();
			}
			break;
		case "first_offer":
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().ShowFirstPurchaseOffer(msg["chips"], msg["price"], msg["sku"], msg["time_remain"], msg["cap"], msg["cta"], msg["sub"]);
			}
			break;
		case "reward":
			player.chipsBal = Long(msg["chipsBal"]);
			player.IsBusted = player.chipsBal <= config.min_boot * config.min_fact;
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().RedrawLobbyValues();
				lobbyScreen.GetComponent<LobbyScreenCtrl>().OnBustedShowVideo();
			}
			break;
		case "avatar":
			player.avatarId = msg["avatarId"];
			player.fb_texture = null;
			if(lobbyScreen != null) {
				lobbyScreen.transform.FindChild("LeftAnchor/PlayerInfo").GetComponent<PlayerInfoCtrl>().UpdateProfilePic();
			}
			break;
		case "leaderboard":
			if(GameObject.Find("Leaderboard") != null) {
				GameObject.Find("Leaderboard").GetComponent<LeaderboardCtrl>().OnLbDataSuccess(msg);
			}
			break;
		case "tournament":
			TpTournaments = Read(msg["tournament"], new TpTournament());
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().ShowTournamentpopup();
			}
			break;
		case "vip_subscription":
			Read(msg["vipSubscription"], player.vipSubscription);
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().UpdateVipSubscription();
			}
			break;
		case "vip_offer":
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().ShowVipSubscriptionPanel();
			}
			break;
		case "news":
			TpCurrentNews = Read(msg["news"], new TpNews());
			TpCurrentVipNews = Read(msg["vip_news"], new TpNews());
			break;

		// Tables and seats
		case "join_table":
			OnTableJoined(msg);
			break;
		case "join_failed":
			IsJoinTableFail = true;
			SwitchReque = false;
			ReturningFromTutorial = false;
			ShowErrorMsg(msg["msg"], false);
			// A switch or the tutorial left no screen behind: back to the lobby.
			if(lobbyScreen == null && gameplayScreen == null) {
				UpdateScreen("lobbyScreen");
			}
			break;
		case "player_joined":
			OnPlayerJoined(msg);
			break;
		case "player_left": {
			string id = msg["player_id"];
			table.watchers_count = msg["watchers_count"].AsInt;
			if(gameplayScreen != null) {
				Player p = table.players.Find(x => x.tpId == id);
				if(p != null) {
					gameplayScreen.GetComponent<GameplayManager>().AddDealerChat(DealerChatMessages.PlayerLeft.Replace("%NAME", p.name));
				}
				GameTable().UpdateOnPlayerLeft(id, msg["became_watcher"].AsBool);
			}
			table.players.RemoveAll(x => x.tpId == id);
			break;
		}
		case "stand_up": {
			// OnPlayerStandUp counts the new watcher itself.
			string id = msg["player_id"];
			if(id == player.tpId) {
				player.is_watcher = true;
			}
			if(gameplayScreen != null) {
				GameTable().OnPlayerStandUp(id);
			}
			table.players.RemoveAll(x => x.tpId == id);
			break;
		}
		case "kicked":
			player.IsKicked = true;
			player.is_watcher = false;
			if(gameplayScreen != null) {
				Destroy(gameplayScreen);
			}
			if(lobbyScreen == null) {
				UpdateScreen("lobbyScreen");
			}
			StartCoroutine(ShowKickMsg());
			break;
		case "friends":
			// The friends panel of the lobby or of the table that is still on its spinner; an
			// earlier one may still slide out.
			foreach(SultanInvitePanelCtrl invite in FindObjectsOfType(typeof(SultanInvitePanelCtrl))) {
				if(invite.transform.FindChild("PreloaderTexture").gameObject.activeSelf) {
					invite.OnLbDataSuccess(msg);
				}
			}
			break;

		// The hand
		case "table_state":
			Read(msg["table"], table);
			ReadHandSeats(msg["players"]);
			// A table screen that has not started yet shows the state when it starts.
			if(gameplayScreen != null && GameTable().seatList.Count > 0) {
				GameTable().UpdateOnTableStateChange();
			}
			break;
		case "turn":
			ReadTurn(msg);
			if(gameplayScreen != null) {
				GameTable().UpdateOnTurnChange();
			}
			break;
		case "bet":
			ReadTurn(msg);
			if(gameplayScreen != null) {
				GameTable().UpdatePlayerLastBet();
				string seat = GameTable().GetVisibleSeatName(msg["player_id"]);
				if(seat != null) {
					GameTable().PlayChaalAnim(seat);
				}
				if(msg["player_id"].Value == player.tpId) {
					gameplayScreen.GetComponent<GameplayManager>().UpdateTopBarDetail();
				}
				if(table.turnData.previous_turn.player_state == "AllIn") {
					gameplayScreen.GetComponent<GameplayManager>().PlaySound("all_in");
				}
				Player by = PlayerById(msg["player_id"]);
				if(by != null) {
					AddHandDealerLine(by.isSeen ? DealerChatMessages.PlayerChaal : DealerChatMessages.PlayerBet, by, table.turnData.last_bet);
				}
			}
			break;
		case "see_cards":
			ReadTurn(msg);
			if(gameplayScreen != null) {
				if(msg["player_id"].Value == player.tpId) {
					GameTable().UpdateOnSeeCards(player.tpId);
				}
				GameTable().UpdateStateOnSeeCard(msg["player_id"]);
				if(msg["player_id"].Value != player.tpId) {
					AddHandDealerLine(DealerChatMessages.SeenCard, PlayerById(msg["player_id"]), 0);
				}
			}
			break;
		case "player_state":
			ReadHandSeats(msg["players"]);
			if(gameplayScreen != null) {
				GameTable().UpdateOnPlayerStateChange();
				if(msg["packed"] != null) {
					gameplayScreen.GetComponent<GameplayManager>().PlaySound("pack");
					Player packed = PlayerById(msg["packed"]);
					if(packed != null && packed.state == "Packed") {
						AddHandDealerLine(DealerChatMessages.PlayerPacked, packed, 0);
					}
				}
			}
			break;
		case "side_show_request":
			if(gameplayScreen != null) {
				GameTable().OnSideShowRequest(msg["requested_by"], msg["requested_to"], msg["time_remain"], msg["is_bomb"].AsBool);
			}
			break;
		case "side_show_accept":
			ReadHandSeats(msg["players"]);
			if(gameplayScreen != null) {
				GameTable().ShowCardOnSideShow(msg["requested_by"]);
				GameTable().ShowCardOnSideShow(msg["requested_to"]);
				GameTable().OnSideShowAccept(msg["requested_by"], msg["requested_to"], msg["winner_id"]);
			}
			break;
		case "side_show_decline":
			if(gameplayScreen != null) {
				GameTable().OnSideShowDecline(msg["requested_by"], msg["requested_to"]);
			}
			break;
		case "game_over":
			Read(msg["table"], table);
			// The seats carry the hand's xp too: the top bar shows it when the pot is collected, the
			// lobby at once (left during the hand).
			ReadHandSeats(msg["players"]);
			// The last bets come with the result: the pot counts them before the table is over.
			if(gameplayScreen != null) {
				GameTable().UpdateTableDetail();
			}
			table.state = TableStates.GameOver;
			if(gameplayScreen != null) {
				GameTable().UpdateOnTableStateChange();
				if(msg["big_win"].AsBool) {
					gameplayScreen.GetComponent<GameplayManager>().AddBigWinEffect();
				}
				StartCoroutine(AddResultLines(table.all_packed ? null : PlayerById(table.turnData.previous_turn.player_id), PlayerById(table.gameOverData.winner_id)));
			}
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().RedrawLobbyValues();
			}
			break;
		case "level_up":
			Read(msg["player"], player);
			if(gameplayScreen != null) {
				gameplayScreen.GetComponent<GameplayManager>().OnPlayerLevelUp();
			}
			if(lobbyScreen != null) {
				lobbyScreen.GetComponent<LobbyScreenCtrl>().RedrawLobbyValues();
			}
			break;
		case "achievement": {
			TpAchievement a = Read(msg["achievement"], new TpAchievement());
			TpAchievement known = player.achievements.Find(x => x.id == a.id);
			if(known != null) {
				player.achievements.Remove(known);
			}
			player.achievements.Add(a);
			player.UnreadAchievements++;
			if(gameplayScreen != null) {
				gameplayScreen.GetComponent<GameplayManager>().AddInGameAchiePopup(a);
			}
			break;
		}

		// Chat, gifts and dealers
		case "chat": {
			TpChatMsg chat = new TpChatMsg { playerName = msg["playerName"], msg = msg["msg"] };
			ChatList.Add(chat);
			if(gameplayScreen != null) {
				gameplayScreen.GetComponent<GameplayManager>().UpdateChatHistory();
				gameplayScreen.GetComponent<GameplayManager>().AddMsgpopup(chat.msg, msg["player_id"]);
			}
			break;
		}
		case "gift": {
			Player to = PlayerById(msg["to"]);
			if(to != null) {
				to.currentGift = msg["gift_id"];
			}
			SocialChips(msg["from"], msg["chipsBal"]);
			if(gameplayScreen != null) {
				gameplayScreen.GetComponent<GameplayManager>().SendGiftToPlayer(msg["gift_id"], msg["from"], msg["to"]);
				gameplayScreen.GetComponent<GameplayManager>().UpdateTopBarDetail();
			}
			break;
		}
		case "tip_dealer":
			SocialChips(msg["tip_by"], msg["chipsBal"]);
			if(gameplayScreen != null) {
				GameTable().OnTipDealerSuccess(msg["tip_by"], msg["tip_amount"]);
				gameplayScreen.GetComponent<GameplayManager>().UpdateTopBarDetail();
			}
			break;
		case "dealer_changed":
			table.dealerId = msg["dealer_id"];
			SocialChips(msg["changed_by"], msg["chipsBal"]);
			if(gameplayScreen != null) {
				gameplayScreen.GetComponent<GameplayManager>().OnDealerChange(msg["changed_by"], msg["dealer_id"]);
			}
			break;
		case "profile": {
			// The panels read the reply from player or the seat, so it is copied there first.
			Player seat = PlayerById(msg["player"]["tpId"]);
			if(seat != null) {
				Read(msg["player"], seat);
			}
			if(onGetProfileSuccess != null) {
				onGetProfileSuccess();
			}
			break;
		}

		default:
			Debug.Log("Unhandled server message: " + ev);
			break;
		}
	}

	// The hand: the table screen's GameTableCtrl, and seat objects copied into table.players by tpId.
	GameTableCtrl GameTable () {
		return gameplayScreen.transform.FindChild("Table").GetComponent<GameTableCtrl>();
	}

	// A dealer line about a seated player (%NAME, %CHIPS).
	void AddHandDealerLine (string text, Player p, long chips) {
		if(p != null) {
			gameplayScreen.GetComponent<GameplayManager>().AddDealerChat(text.Replace("%NAME", p.name).Replace("%CHIPS", GetFormatedChips(chips)));
		}
	}

	/// <summary>
	/// The dealer's lines at a result: who asked for the show (the last bet, none when all others
	/// packed), then the winner a second later, as the rings show.
	/// </summary>
	IEnumerator AddResultLines (Player shower, Player winner) {
		if(shower != null) {
			AddHandDealerLine(DealerChatMessages.ShowRequest, shower, 0);
			yield return new WaitForSeconds(1f);
		}
		if(gameplayScreen != null) {
			AddHandDealerLine(DealerChatMessages.GameOver, winner, 0);
		}
	}

	void ReadTurn (JSONNode msg) {
		Read(msg["turnData"], table.turnData);
		Read(msg["table"], table);
		ReadHandSeats(msg["players"]);
	}

	void ReadHandSeats (JSONNode list) {
		if(list == null) {
			return;
		}
		for(int i = 0; i < list.Count; i++) {
			Player seat = PlayerById(list[i]["tpId"]);
			if(seat != null) {
				Read(list[i], seat);
			}
		}
	}

	/// <summary>
	/// The own player, or the player of that id at the table (null when none).
	/// </summary>
	Player PlayerById (string tpId) {
		if(tpId == null) {
			return null;
		}
		if(tpId == player.tpId) {
			return player;
		}
		return table.players == null ? null : table.players.Find(p => p != null && p.tpId == tpId);
	}

	/// <summary>
	/// A balance the server sent for the player of that id (the one who paid).
	/// </summary>
	void SocialChips (string tpId, JSONNode chipsBal) {
		Player p = PlayerById(tpId);
		long chips;
		if(p != null && chipsBal != null && long.TryParse(chipsBal.Value, out chips)) {
			p.chipsBal = chips;
		}
	}

	/// <summary>
	/// The join reply: a new table whose own seat object is `player` itself, then the table screen:
	/// from the lobby through OnTableJoinSuccess, else (switch, tutorial, invitation at a table)
	/// the old table screen goes (the tutorial removes itself) and a new one is built.
	/// </summary>
	void OnTableJoined (JSONNode msg) {
		Table t = Read(msg["table"], new Table());
		t.players = new List<Player>();
		JSONNode seats = msg["table"]["players"];
		for(int i = 0; seats != null && i < seats.Count; i++) {
			t.players.Add(seats[i]["tpId"].Value == player.tpId ? Read(seats[i], player) : Read(seats[i], NewPlayer()));
		}
		table = t;
		Read(msg["player"], player);
		InitialChipBal = player.chipsBal;
		IsJoinTableFail = false;
		if(lobbyScreen != null && !SwitchReque && !ReturningFromTutorial) {
			lobbyScreen.GetComponent<LobbyScreenCtrl>().OnTableJoinSuccess();
		} else {
			if(gameplayScreen != null) {
				Destroy(gameplayScreen);
			}
			if(lobbyScreen != null) {
				Destroy(lobbyScreen);
			}
			UpdateScreen("gameplayScreen");
		}
		SwitchReque = false;
		ReturningFromTutorial = false;
	}

	/// <summary>
	/// A player sat down: another one takes his seat on the table screen; when it is me (from
	/// watching), the table screen is built again around my seat.
	/// </summary>
	void OnPlayerJoined (JSONNode msg) {
		JSONNode node = msg["player"];
		string id = node["tpId"];
		if(msg["watchers_count"] != null) {
			table.watchers_count = msg["watchers_count"].AsInt;
		}
		Player p = id == player.tpId ? player : table.players.Find(x => x.tpId == id);
		if(p == null) {
			p = NewPlayer();
		}
		Read(node, p);
		if(!table.players.Contains(p)) {
			table.players.Add(p);
		}
		if(gameplayScreen == null) {
			return;
		}
		if(p == player) {
			player.is_watcher = false;
			player.join_via_watcher = true;
			Destroy(gameplayScreen);
			PlayerGameCounter--;
			UpdateScreen("gameplayScreen");
		} else {
			GameTable().UpdateIndividualSeat(p, p.seatIndex);
			GameTable().UpdateOnTableStateChange(true);
			gameplayScreen.GetComponent<GameplayManager>().AddDealerChat(DealerChatMessages.OtherPlayerJoined.Replace("%NAME", p.name));
		}
	}

	/// <summary>
	/// The kick notice opens on the lobby after the lobby's own start, which would close it.
	/// </summary>
	IEnumerator ShowKickMsg () {
		yield return null;
		if(lobbyScreen != null) {
			lobbyScreen.GetComponent<LobbyScreenCtrl>().ShowKickMsgPanel();
		}
	}

	/// <summary>
	/// Sends {"event":ev, key, value, ...} as one line; before the socket is up the line waits
	/// while the version request connects it.
	/// </summary>
	void Send (string ev, params object[] keyValues) {
		StringBuilder sb = new StringBuilder("{\"event\":" + Quote(ev));
		for(int i = 0; i + 1 < keyValues.Length; i += 2) {
			object v = keyValues[i + 1];
			sb.Append(",").Append(Quote((string)keyValues[i])).Append(":");
			if(v is bool) {
				sb.Append((bool)v ? "true" : "false");
			} else if(v is int || v is long || v is uint) {
				sb.Append(v);
			} else {
				sb.Append(v == null ? "null" : Quote(v.ToString()));
			}
		}
		string line = sb.Append("}").ToString();
		if(socket.socketReady) {
			socket.writeSocket(line);
		} else {
			pendingMsgs.Add(line);
			if(!fetchingVersion) {
				StartCoroutine(FetchVersion(false));
			}
		}
	}

	static string Quote (string s) {
		return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\"";
	}

	/// <summary>
	/// Copies every key of node that names a public field of obj (text, numbers, bools, enums by
	/// name, lists and nested objects); other fields keep their values. Returns obj.
	/// </summary>
	static T Read<T> (JSONNode node, T obj) {
		return (T)Fill(node, obj);
	}

	static List<T> ReadList<T> (JSONNode node) {
		return node == null ? new List<T>() : (List<T>)ToValue(node, typeof(List<T>), null);
	}

	static object Fill (JSONNode node, object obj) {
		if(node == null) {
			return obj;
		}
		foreach(FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			JSONNode v = node[f.Name];
			if(v != null && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) {
				f.SetValue(obj, ToValue(v, f.FieldType, f.GetValue(obj)));
			}
		}
		return obj;
	}

	static object ToValue (JSONNode v, Type type, object current) {
		if(type == typeof(string)) return v.Value;
		if(type == typeof(bool)) return v.AsBool;
		if(type == typeof(int)) return v.AsInt;
		if(type == typeof(float)) return v.AsFloat;
		if(type == typeof(long)) return Long(v);
		if(type.IsEnum) return Enum.Parse(type, v.Value);
		if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
			IList list = (IList)Activator.CreateInstance(type);
			for(int i = 0; i < v.Count; i++) {
				list.Add(ToValue(v[i], type.GetGenericArguments()[0], null));
			}
			return list;
		}
		return Fill(v, current ?? Activator.CreateInstance(type));
	}
}
