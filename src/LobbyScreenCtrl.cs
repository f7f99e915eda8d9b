/*
 * Runs the main lobby screen. Start fills the chip, level and XP widgets from the GameManager
 * player and picks at most one opening popup. Every Show method first calls CloseOpenedPanel, so
 * normally one NGUI panel is open at a time; each panel slides in and out using its
 * SpringPosition. Chip rewards go into a buffer that Update drains a step at a time, so the chip
 * label counts up. A self-rescheduling check polls a server every 20 seconds, reports network loss
 * and turns invite strings into invite popups.
 */
using Facebook.Unity;
using GameAnalyticsSDK;
using GoogleAnalyticsV4_3;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyScreenCtrl : MonoBehaviour
{
	/// <summary>
	/// Each panel has a public prefab set in the Inspector and a private field holding the spawned
	/// instance; a null field means that panel is not open.
	/// </summary>
	public GameObject BootSelectionPanelPrefab;

	private GameObject BootSelectionPanel;

	public GameObject VipLobbyPrefab;

	private GameObject VipLobby;

	public GameObject SettingPanelPrefab;

	private GameObject SettingPanel;

	public GameObject VipModePanelPrefab;

	private GameObject VipModePanel;

	public GameObject VipSubscriptionPanelPrefab;

	private GameObject VipSubscriptionPanel;

	public GameObject AchievementPanelPrefab;

	private GameObject AchievementPanel;

	public GameObject LeaderboardPanelPrefab;

	public GameObject PlayerInfoPrefab;

	private GameObject LeaderboardPanel;

	public GameObject InvitePanelPrefab;

	private GameObject InvitePanel;

	public GameObject StorePanelPrefab;

	private GameObject StorePanel;

	public GameObject ProfilePanelPrefab;

	private GameObject ProfilePanel;

	public GameObject BonusPanelPrefab;

	private GameObject BonusPanel;

	public GameObject AvatarPanelPrefab;

	private GameObject AvatarPanel;

	public GameObject PromoPanelPrefab;

	private GameObject PromoPanel;

	public GameObject KickMsgPanelPrefab;

	private GameObject KickMsgPanel;

	public GameObject InviteReqPanelPrefab;

	private GameObject InviteReqPanel;

	public GameObject FConnectPanelPrefab;

	private GameObject FConnectPanel;

	public GameObject InGameNewsPanelPrefab;

	private GameObject InGameNewsPanel;

	public GameObject TournamentPopupPrefab;

	private GameObject TournamentPopup;

	public GameObject PrivateTablePrefab;

	public GameObject SultanInvitePrefab;

	private GameObject SultanInvitePanel;

	private GameObject PrivateTablePopup;

	/// <summary>
	/// Chip balance the count-up animation counts toward. The initial value is replaced by the
	/// player's real balance in Start.
	/// </summary>
	private long currentChips = 65000L;

	/// <summary>
	/// Gate for DecreaseChipsBuffer: false while a step is waiting out its delay, so the coroutines
	/// Update starts on later frames do nothing until it is true again.
	/// </summary>
	private bool chipsAddRoutine = true;

	/// <summary>
	/// Chips not yet shown on the label. IncrementChips adds to it and DecreaseChipsBuffer shrinks
	/// it to zero.
	/// </summary>
	private long chipsToAdd;

	/// <summary>
	/// Last bonus amount, set by ShowDailyLoginBonusPanel and OnBonusClaimedSuccessfully.
	/// </summary>
	public long ClaimValue;

	/// <summary>
	/// Bonus countdown passed to the VIP lobby's bonus timer when GoToVipLobby builds it.
	/// </summary>
	public int TimeLeft;

	/// <summary>
	/// Hides this lobby instead of destroying it and adds the VIP lobby as a sibling under the same
	/// parent, so the lobby can be shown again later.
	/// </summary>
	public void GoToVipLobby()
	{
		transform.gameObject.SetActive(false);
		VipLobby = NGUITools.AddChild(transform.parent.gameObject, VipLobbyPrefab);
		// The new VIP lobby's bonus button gets the countdown this lobby already holds, so it
		// needs no new request.
		VipLobby.transform.FindChild("BonusBtnWithTimer").GetComponent<BonusTimerCtrl>().OnDailyBonusResponse(TimeLeft);
	}

	private void CheckDailyLoginBonus()
	{
		GameManager.Instance.CheckDailyLoginBonus();
	}

	/// <summary>
	/// Only runs when the lobby is created. RedrawLobbyValues repeats the label refresh later
	/// without the popup and analytics logic.
	/// </summary>
	private void Start()
	{
		if (!GameManager.Instance.player.prefrences.musicOn)
		{
			transform.GetComponent<AudioSource>().Stop();
		}
		else
		{
			transform.GetComponent<AudioSource>().Play();
		}
		// Builds the player info widget before the anchors get their camera.
		ShowPlayerInfo();
		// Both anchors are bound to the scene object named "Camera", so a scene without it fails
		// here.
		transform.FindChild("LeftAnchor").GetComponent<UIAnchor>().uiCamera = GameObject.Find("Camera").GetComponent<Camera>();
		transform.FindChild("RightAnchor").GetComponent<UIAnchor>().uiCamera = GameObject.Find("Camera").GetComponent<Camera>();
		currentChips = GameManager.Instance.player.chipsBal;
		transform.FindChild("CenterAnchor/ChipsLabel").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.player.chipsBal);
		transform.FindChild("LeftAnchor/LevelDetail/LevelVal").GetComponent<UILabel>().text = $"{GameManager.Instance.player.level:n0}";
		transform.FindChild("LeftAnchor/LevelDetail/PointsLabel").GetComponent<UILabel>().text = $"{GameManager.Instance.player.xp:n0}";
		transform.FindChild("LeftAnchor/LevelDetail/LevelUpInVal").GetComponent<UILabel>().text = $"{GameManager.Instance.player.levelup_xp_in:n0}";
		// XP progress is xp / (xp + levelup_xp_in - 1). For example, xp 300 and levelup_xp_in 101
		// give 300 / 400 = 0.75. It reaches 1 when levelup_xp_in is 1.
		float sliderValue = (float)GameManager.Instance.player.xp / (GameManager.Instance.player.levelup_xp_in - 1f + (float)GameManager.Instance.player.xp);
		transform.FindChild("LeftAnchor/LevelDetail/LevelProgressBar").GetComponent<UISlider>().sliderValue = sliderValue;
		GameManager.Instance.GoogleAnalytics.LogScreen(new AppViewHitBuilder().SetScreenName("LobbyScreen"));
		GameAnalytics.NewDesignEvent("Screen:LobbyScreen");
		// The daily bonus check is delayed by one second rather than run during Start.
		Invoke("CheckDailyLoginBonus", 1f);
		// After a failed table join no opening popup is shown. Otherwise only the first matching
		// case runs: Facebook connect for new users, then the push-notification screen, then a
		// news interstitial, then the promo.
		if (!GameManager.Instance.IsJoinTableFail)
		{
			// Only new users who are not logged in to Facebook and have played at most one game
			// see the connect prompt.
			if (GameManager.Instance.IsNewUser && !FB.IsLoggedIn && GameManager.Instance.PlayerGameCounter <= 1)
			{
				ShowFConnectPanel();
			}
			else if (!string.IsNullOrEmpty(GameManager.Instance.PNS_screenName))
			{
				GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "PNS_" + GameManager.Instance.PNS_screenName, 0L);
				GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:PNS_" + GameManager.Instance.PNS_screenName);
				// Screen names other than these four still get logged but open nothing.
				switch (GameManager.Instance.PNS_screenName)
				{
				case "store":
					ShowStorePanel();
					break;
				case "leaderboard":
					ShowLeaderboardPanel();
					break;
				case "profile":
					ShowPlayerProfilePanel();
					break;
				case "achievement":
					ShowAchievementPanel();
					break;
				}
				// Cleared so the same notification does not reopen its screen the next time the
				// lobby starts.
				GameManager.Instance.PNS_screenName = string.Empty;
			}
			else if (GameManager.Instance.TpCurrentNews.id != null && GameManager.Instance.TpCurrentNews.showInterstitial)
			{
				ShowInGameNewsPanel();
				// Set false so the interstitial is shown once, not every time the lobby opens.
				GameManager.Instance.TpCurrentNews.showInterstitial = false;
			}
			else if (GameManager.Instance.showAdPanel)
			{
				// The promo opens two seconds later, and the flag is cleared now so it does not
				// repeat.
				Invoke("ShowPromoPanel", 2f);
				GameManager.Instance.showAdPanel = false;
			}
		}
		// The touch hint shows only for players with five or fewer hands played. Its particle size
		// is multiplied by the camera's orthographic size so it scales with the view.
		if (GameManager.Instance.player.handsPlayed <= 5)
		{
			transform.FindChild("TouchEffect").gameObject.SetActive(true);
			transform.FindChild("TouchEffect").GetComponent<ParticleSystem>().startSize *= GameObject.Find("Camera").GetComponent<Camera>().orthographicSize;
		}
		else
		{
			transform.FindChild("TouchEffect").gameObject.SetActive(false);
		}
		// Busted threshold is min_boot times min_fact. For example, 100 × 10 = 1000, so a balance
		// of 1000 or less marks the player busted. This code only sets the flag to true and never
		// clears it.
		long bustedLimit = GameManager.Instance.config.min_boot * GameManager.Instance.config.min_fact;
		if (GameManager.Instance.player.chipsBal <= bustedLimit)
		{
			GameManager.Instance.player.IsBusted = true;
		}
		OnBustedShowVideo();
		// Starts the 20-second polling chain kept going by CheckHostConnection.
		Invoke("CheckConnectionWithHost", 20f);
	}

	public void ShowPlayerInfo()
	{
		Debug.Log("---- Showplayerinfo called");
		GameObject playerInfo = NGUITools.AddChild(transform.FindChild("LeftAnchor").gameObject, PlayerInfoPrefab);
		playerInfo.name = "PlayerInfo";
		// Layer 5 is Unity's built-in UI layer.
		playerInfo.layer = 5;
		// Fixed spot inside LeftAnchor.
		playerInfo.transform.localPosition = new Vector3(105f, 340f, -1f);
		playerInfo.transform.GetComponent<PlayerInfoCtrl>().UpdateForLobby();
	}

	public void UpdateVipSubscription()
	{
	}

	/// <summary>
	/// Shows the video button and its label only while the player is flagged busted, and hides them
	/// otherwise.
	/// </summary>
	public void OnBustedShowVideo()
	{
		if (GameManager.Instance.player.IsBusted)
		{
			transform.FindChild("RightAnchor/VideoPlayBtn").gameObject.SetActive(true);
			transform.FindChild("RightAnchor/Videolabel").gameObject.SetActive(true);
		}
		else
		{
			transform.FindChild("RightAnchor/VideoPlayBtn").gameObject.SetActive(false);
			transform.FindChild("RightAnchor/Videolabel").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Any existing tournament popup is destroyed first, so repeated calls keep a single instance.
	/// </summary>
	public void ShowTournamentpopup()
	{
		if (TournamentPopup != null)
		{
			Destroy(TournamentPopup.gameObject);
		}
		TournamentPopup = NGUITools.AddChild(gameObject, TournamentPopupPrefab);
		TournamentPopup.transform.localPosition = new Vector3(0f, -10f, 0f);
	}

	/// <summary>
	/// Same label and slider refresh as in Start, for use after the balance or XP changes. It sets
	/// currentChips to the balance, which also moves the target of a running count-up.
	/// </summary>
	public void RedrawLobbyValues()
	{
		currentChips = GameManager.Instance.player.chipsBal;
		transform.FindChild("CenterAnchor/ChipsLabel").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(GameManager.Instance.player.chipsBal);
		transform.FindChild("LeftAnchor/LevelDetail/LevelVal").GetComponent<UILabel>().text = $"{GameManager.Instance.player.level:n0}";
		transform.FindChild("LeftAnchor/LevelDetail/PointsLabel").GetComponent<UILabel>().text = $"{GameManager.Instance.player.xp:n0}";
		transform.FindChild("LeftAnchor/LevelDetail/LevelUpInVal").GetComponent<UILabel>().text = $"{GameManager.Instance.player.levelup_xp_in:n0}";
		float sliderValue = (float)GameManager.Instance.player.xp / (GameManager.Instance.player.levelup_xp_in - 1f + (float)GameManager.Instance.player.xp);
		transform.FindChild("LeftAnchor/LevelDetail/LevelProgressBar").GetComponent<UISlider>().sliderValue = sliderValue;
	}

	/// <summary>
	/// The achievement button appears only while there are unread achievements, with the count as
	/// its badge, and is hidden at zero.
	/// </summary>
	public void UpdateUnreadAchi()
	{
		if (GameManager.Instance.player.UnreadAchievements > 0)
		{
			transform.FindChild("RightAnchor/AchievementBtn").gameObject.SetActive(true);
			transform.FindChild("RightAnchor/AchievementBtn/UnreadLabel").GetComponent<UILabel>().text = GameManager.Instance.player.UnreadAchievements.ToString();
		}
		else
		{
			transform.FindChild("RightAnchor/AchievementBtn").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Restarts the chip icon's sprite animation from its first frame.
	/// </summary>
	public void PlayGoldChipAnim()
	{
		transform.FindChild("CenterAnchor/ChipsIconSprite").GetComponent<UISpriteAnimation>().Reset();
		transform.FindChild("CenterAnchor/ChipsIconSprite").GetComponent<UISpriteAnimation>().enabled = true;
	}

	/// <summary>
	/// While chips are pending, a coroutine is started every frame. The chipsAddRoutine gate lets
	/// only one of them change the buffer per 0.032-second step.
	/// </summary>
	private void Update()
	{
		if (chipsToAdd > 0)
		{
			StartCoroutine(DecreaseChipsBuffer());
		}
	}

	/// <summary>
	/// claimed_val is parsed with long.Parse, which throws on empty or non-numeric text. The open
	/// store panel is found by the name "Store" that ShowStorePanel gives it.
	/// </summary>
	public void OnBonusClaimedSuccessfully(string claimed_val, string time_left, string next_bonus_val)
	{
		ClaimValue = long.Parse(claimed_val);
		IncrementChips(long.Parse(claimed_val));
		if (transform.FindChild("Store") != null)
		{
			transform.FindChild("Store").GetComponent<StorePanelCtrl>().OnClaimSuccessfully(time_left, next_bonus_val);
		}
	}

	/// <summary>
	/// Reads the balance, which should already include howMuch, and shows the balance minus all
	/// pending chips. For example, a balance of 5100 after a 100 reward shows 5000, and Update then
	/// counts it up. Calls made before the count-up finishes add together.
	/// </summary>
	public void IncrementChips(long howMuch)
	{
		currentChips = GameManager.Instance.player.chipsBal;
		chipsToAdd += howMuch;
		transform.FindChild("CenterAnchor/ChipsLabel").GetComponent<UILabel>().text = GameManager.Instance.GetFormatedChips(currentChips - chipsToAdd);
	}

	/// <summary>
	/// Each step halves the pending amount while it is above 10, then subtracts 1. For example, 100
	/// pending shows 5050, 5075, 5088, 5094 and then counts by one to 5100. The label uses plain n0
	/// formatting here, not GetFormatedChips.
	/// </summary>
	private IEnumerator DecreaseChipsBuffer()
	{
		if (chipsAddRoutine)
		{
			chipsAddRoutine = false;
			if (chipsToAdd > 10)
			{
				chipsToAdd /= 2;
			}
			else
			{
				chipsToAdd--;
			}
			long diff = currentChips - chipsToAdd;
			transform.FindChild("CenterAnchor/ChipsLabel").GetComponent<UILabel>().text = $"{diff:n0}";
			// About two frames at 60 fps pass before the gate reopens.
			yield return new WaitForSeconds(0.032f);
			chipsAddRoutine = true;
		}
	}

	/// <summary>
	/// The mode string is stored on GameManager before branching. The branches for Classic, Joker,
	/// Hukam, Muflis and Fast set BOOT_MODE and open boot selection.
	/// </summary>
	public void OnModeSelection(string mode)
	{
		GameManager.Instance.CURRENT_GAME_MODE = mode;
		switch (mode)
		{
		// Reveals the other-variations panel after closing open panels. It logs the same
		// ClassicSelected event as ClassicMode.
		case "OtherMode":
			CloseOpenedPanel();
			GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "ClassicSelected", 0L);
			GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:ClassicSelected");
			transform.FindChild("OtherVariations").gameObject.SetActive(true);
			break;
		case "ClassicMode":
			GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "ClassicSelected", 0L);
			GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:ClassicSelected");
			GameManager.Instance.BOOT_MODE = "Classic";
			ShowBootSelectionPanel();
			break;
		case "JokerMode":
			GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "JokerSelected", 0L);
			GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:JokerSelected");
			GameManager.Instance.BOOT_MODE = "Joker";
			ShowBootSelectionPanel();
			break;
		case "HukamMode":
			GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "HukamSelected", 0L);
			GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:HukamSelected");
			GameManager.Instance.BOOT_MODE = "Hukam";
			ShowBootSelectionPanel();
			break;
		case "MuflisMode":
			GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "MuflisSelected", 0L);
			GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:MuflisSelected");
			GameManager.Instance.BOOT_MODE = "Muflis";
			ShowBootSelectionPanel();
			break;
		case "VIPMode":
			GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "VipSelected", 0L);
			GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:VipSelected");
			// VIP needs a Facebook login and player regType 2. Otherwise an error message is shown
			// and nothing opens.
			if (FB.IsLoggedIn && GameManager.Instance.player.regType == 2)
			{
				GoToVipLobby();
			}
			else
			{
				GameManager.Instance.ShowErrorMsg("Please login with FB in order to access VIP Table!", showButtons: false);
			}
			break;
		case "FastMode":
			GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "FastSelected", 0L);
			GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:FastSelected");
			GameManager.Instance.BOOT_MODE = "Fast";
			ShowBootSelectionPanel();
			break;
		// Any unrecognised mode string lands here as a private table request, under the same
		// Facebook and regType 2 check as VIP.
		default:
			GameManager.Instance.GoogleAnalytics.LogEvent("LobbyScreen", "LobbyActions", "PrivateSelected", 0L);
			GameAnalytics.NewDesignEvent("LobbyScreen:LobbyActions:PrivateSelected");
			if (FB.IsLoggedIn && GameManager.Instance.player.regType == 2)
			{
				ShowPrivatePanel();
			}
			else
			{
				GameManager.Instance.ShowErrorMsg("Please login with FB in order to access Private Table!", showButtons: false);
			}
			break;
		}
	}

	/// <summary>
	/// Unity's Destroy waits until the end of the frame, so the lines after destroying this lobby
	/// still run. A VIP lobby clone is removed as well, so neither screen stays behind the game.
	/// </summary>
	public void OnTableJoinSuccess()
	{
		GameObject.Find("TeenPattiPanel").transform.parent.parent.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		GameManager.Instance.UpdateScreen("gameplayScreen");
		Destroy(gameObject);
		if (GameObject.Find("VipLobby(Clone)") != null)
		{
			Destroy(GameObject.Find("VipLobby(Clone)").gameObject);
		}
	}

	/// <summary>
	/// Counts only the achievement, setting, leaderboard, invite, store, profile and avatar panels.
	/// Promo, kick, invite-request, boot selection, private table and the other popups do not make
	/// it return true.
	/// </summary>
	public bool IsAnyPanelOpened()
	{
		if (AchievementPanel != null || SettingPanel != null || LeaderboardPanel != null || InvitePanel != null || StorePanel != null || ProfilePanel != null || AvatarPanel != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called by every Show method and by clicks on the lobby background. Each Remove step does
	/// nothing when its panel is not open. The VIP mode and VIP subscription panels are not among
	/// those closed here.
	/// </summary>
	public void CloseOpenedPanel()
	{
		RemoveAchievementPanel();
		RemoveSettingPanel();
		RemoveLeaderboardPanel();
		RemoveInvitePanel();
		RemoveSultanInvitePanel();
		RemoveStorePanel();
		RemoveProfilePanel();
		RemoveAvatarPanel();
		RemovePromoPanel();
		RemoveKickMsgPanel();
		RemoveInviteReqPanel();
		RemoveFConnectPanel();
		RemoveInGamePanel();
		RemoveBootSelectionPanel();
		RemovePrivateGamePanel();
	}

	public void ShowBootSelectionPanel()
	{
		CloseOpenedPanel();
		// Created as a child of the lobby and pushed forward on z (-150), as are the news panel
		// and store, so it draws above the lobby widgets.
		BootSelectionPanel = NGUITools.AddChild(gameObject, BootSelectionPanelPrefab);
		BootSelectionPanel.transform.localPosition = new Vector3(0f, 0f, -150f);
		// The fixed name lets other code find the panel by name in the hierarchy.
		BootSelectionPanel.name = "BootSelectionPanel";
	}

	public void ShowInGameNewsPanel()
	{
		CloseOpenedPanel();
		InGameNewsPanel = NGUITools.AddChild(gameObject, InGameNewsPanelPrefab);
		InGameNewsPanel.transform.localPosition = new Vector3(0f, 0f, -150f);
		InGameNewsPanel.name = "InGameNewsPanel";
	}

	public void ShowFConnectPanel()
	{
		CloseOpenedPanel();
		// Created at the prefab's own position, with no slide-in.
		FConnectPanel = NGUITools.AddChild(gameObject, FConnectPanelPrefab);
	}

	/// <summary>
	/// Boot selection, news, Facebook connect and VIP subscription panels are destroyed at once
	/// instead of sliding out.
	/// </summary>
	private void RemoveInGamePanel()
	{
		if (InGameNewsPanel != null)
		{
			Destroy(InGameNewsPanel);
		}
	}

	private void RemoveBootSelectionPanel()
	{
		if (BootSelectionPanel != null)
		{
			Destroy(BootSelectionPanel);
		}
	}

	private void RemoveVipSubscriptionPanel()
	{
		if (VipSubscriptionPanel != null)
		{
			Destroy(VipSubscriptionPanel);
		}
	}

	/// <summary>
	/// Slides the private table popup down and sets callWhenFinished to "OnCloseAnimCompletion",
	/// naming the method to run when the spring stops. The close button is hidden first so it
	/// cannot be pressed during the slide. The field is not cleared here.
	/// </summary>
	public void RemovePrivateGamePanel()
	{
		if (PrivateTablePopup != null)
		{
			PrivateTablePopup.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			PrivateTablePopup.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -445f, 0f);
			PrivateTablePopup.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			PrivateTablePopup.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				PrivateTablePopup.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				PrivateTablePopup.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void RemoveFConnectPanel()
	{
		if (FConnectPanel != null)
		{
			Destroy(FConnectPanel);
		}
	}

	/// <summary>
	/// The popup starts off-screen at y -1020 and springs up to -820. The name, table id and
	/// message are passed to its controller before the slide starts.
	/// </summary>
	public void ShowInviteReqPanel(string p_name, string t_id, string msg)
	{
		CloseOpenedPanel();
		InviteReqPanel = NGUITools.AddChild(gameObject, InviteReqPanelPrefab);
		InviteReqPanel.GetComponent<InviteReqPanelCtrl>().UpdateWithData(p_name, t_id, msg);
		InviteReqPanel.transform.localPosition = new Vector3(0f, -1020f, 0f);
		InviteReqPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -820f, 0f);
		InviteReqPanel.GetComponent<SpringPosition>().enabled = true;
	}

	public void ShowKickMsgPanel()
	{
		CloseOpenedPanel();
		KickMsgPanel = NGUITools.AddChild(gameObject, KickMsgPanelPrefab);
		KickMsgPanel.transform.localPosition = new Vector3(0f, -1020f, 0f);
		KickMsgPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -820f, 0f);
		KickMsgPanel.GetComponent<SpringPosition>().enabled = true;
	}

	/// <summary>
	/// Starts at y -420 and springs up to -315.
	/// </summary>
	public void ShowPromoPanel()
	{
		CloseOpenedPanel();
		PromoPanel = NGUITools.AddChild(gameObject, PromoPanelPrefab);
		PromoPanel.transform.localPosition = new Vector3(0f, -420f, 0f);
		PromoPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -315f, 0f);
		PromoPanel.GetComponent<SpringPosition>().enabled = true;
	}

	public void ShowAvatarPanel()
	{
		CloseOpenedPanel();
		AvatarPanel = NGUITools.AddChild(gameObject, AvatarPanelPrefab);
		AvatarPanel.transform.localPosition = new Vector3(0f, -420f, 0f);
		AvatarPanel.GetComponent<SpringPosition>().target = new Vector3(0f, 0f, 0f);
		AvatarPanel.GetComponent<SpringPosition>().enabled = true;
	}

	/// <summary>
	/// own chooses between loading the local player's profile and loading the player whose id is
	/// pId. The profile is requested before the slide starts.
	/// </summary>
	public void ShowPlayerProfilePanel(bool own = true, string pId = "")
	{
		CloseOpenedPanel();
		ProfilePanel = NGUITools.AddChild(gameObject, ProfilePanelPrefab);
		ProfilePanel.transform.localPosition = new Vector3(0f, -420f, 0f);
		if (own)
		{
			ProfilePanel.GetComponent<PlayerProfileCtrl>().UpdateMyProfile();
		}
		else
		{
			ProfilePanel.GetComponent<PlayerProfileCtrl>().UpdatePlayerProfile(pId);
		}
		ProfilePanel.GetComponent<SpringPosition>().target = new Vector3(0f, 0f, 0f);
		ProfilePanel.GetComponent<SpringPosition>().enabled = true;
	}

	/// <summary>
	/// No spring target is set here, so the panel moves to whatever target its prefab's
	/// SpringPosition holds. The name "Store" is what OnBonusClaimedSuccessfully looks up. The same
	/// applies to the invite, Sultan invite, leaderboard and achievement panels.
	/// </summary>
	public void ShowStorePanel()
	{
		CloseOpenedPanel();
		StorePanel = NGUITools.AddChild(gameObject, StorePanelPrefab);
		StorePanel.name = "Store";
		StorePanel.transform.localPosition = new Vector3(0f, -830f, -150f);
		StorePanel.GetComponent<SpringPosition>().enabled = true;
	}

	public void ShowSultanInvitePanel()
	{
		CloseOpenedPanel();
		SultanInvitePanel = NGUITools.AddChild(gameObject, SultanInvitePrefab);
		SultanInvitePanel.name = "SultanInvite";
		SultanInvitePanel.transform.localPosition = new Vector3(0f, -405f, 0f);
		SultanInvitePanel.GetComponent<SpringPosition>().enabled = true;
	}

	public void ShowInvitePanel()
	{
		CloseOpenedPanel();
		InvitePanel = NGUITools.AddChild(gameObject, InvitePanelPrefab);
		InvitePanel.name = "Invite";
		InvitePanel.transform.localPosition = new Vector3(0f, -405f, 0f);
		InvitePanel.GetComponent<SpringPosition>().enabled = true;
	}

	public void ShowLeaderboardPanel()
	{
		CloseOpenedPanel();
		LeaderboardPanel = NGUITools.AddChild(gameObject, LeaderboardPanelPrefab);
		LeaderboardPanel.name = "Leaderboard";
		LeaderboardPanel.transform.localPosition = new Vector3(0f, -405f, 0f);
		LeaderboardPanel.GetComponent<SpringPosition>().enabled = true;
	}

	public void ShowAchievementPanel()
	{
		CloseOpenedPanel();
		AchievementPanel = NGUITools.AddChild(gameObject, AchievementPanelPrefab);
		AchievementPanel.transform.localPosition = new Vector3(0f, -830f, 0f);
		AchievementPanel.name = "AchievementPanel";
		AchievementPanel.GetComponent<SpringPosition>().enabled = true;
	}

	public void ShowPrivatePanel()
	{
		CloseOpenedPanel();
		PrivateTablePopup = NGUITools.AddChild(gameObject, PrivateTablePrefab);
		PrivateTablePopup.transform.localPosition = new Vector3(0f, -705f, 0f);
		PrivateTablePopup.GetComponent<SpringPosition>().enabled = true;
	}

	private void ShowVipModePanel()
	{
		CloseOpenedPanel();
		VipModePanel = NGUITools.AddChild(gameObject, VipModePanelPrefab);
		VipModePanel.name = "VipModeCont";
	}

	public void ShowVipSubscriptionPanel()
	{
		CloseOpenedPanel();
		VipSubscriptionPanel = NGUITools.AddChild(gameObject, VipSubscriptionPanelPrefab);
		VipSubscriptionPanel.name = "VipSubscriptionCont";
	}

	public void ShowSettingPanel()
	{
		CloseOpenedPanel();
		SettingPanel = NGUITools.AddChild(gameObject, SettingPanelPrefab);
		SettingPanel.transform.localPosition = new Vector3(0f, -705f, 0f);
		SettingPanel.GetComponent<SpringPosition>().enabled = true;
	}

	/// <summary>
	/// The panel is created only if none is open, so repeat calls just update ClaimValue. It does
	/// not call CloseOpenedPanel, so it can open on top of another panel.
	/// </summary>
	public void ShowDailyLoginBonusPanel(int val)
	{
		ClaimValue = val;
		if (BonusPanel == null)
		{
			transform.FindChild("BonusAnimSprite").gameObject.SetActive(false);
			BonusPanel = NGUITools.AddChild(gameObject, gameObject.GetComponent<LobbyScreenCtrl>().BonusPanelPrefab);
			BonusPanel.transform.localPosition = new Vector3(0f, -405f, 0f);
			BonusPanel.GetComponent<SpringPosition>().enabled = true;
		}
	}

	/// <summary>
	/// Builds the same store panel as ShowStorePanel, then sends it the offer fields. The defaults
	/// supply the banner text when the caller gives none.
	/// </summary>
	public void ShowFirstPurchaseOffer(string chips, string price, string sku, string time_remain, string cap = "SPECIAL OFFER", string cta = "VALID FOR FIRST PURCHASE ONLY", string sub = "HURRY! LIMITED TIME OFFER")
	{
		// Set before the store is created, so any code in the new store that reads it sees false.
		GameManager.Instance.OpenStoreForAll = false;
		CloseOpenedPanel();
		StorePanel = NGUITools.AddChild(gameObject, StorePanelPrefab);
		StorePanel.name = "Store";
		StorePanel.transform.localPosition = new Vector3(0f, -830f, -150f);
		StorePanel.GetComponent<SpringPosition>().enabled = true;
		StorePanel.GetComponent<StorePanelCtrl>().UpdateFirstPurchaseOffer(chips, price, sku, time_remain, cap, cta, sub);
	}

	public void DailyBonusIsReady()
	{
	}

	/// <summary>
	/// Each Remove method below follows the same pattern as RemovePrivateGamePanel. It slides its
	/// panel down to its own off-screen y and sets "OnCloseAnimCompletion" to run when the slide
	/// ends. When sound is on, it also plays the drawer-close sound on the panel.
	/// </summary>
	private void RemoveSettingPanel()
	{
		if (SettingPanel != null)
		{
			SettingPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			SettingPanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -745f, 0f);
			SettingPanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			SettingPanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				SettingPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				SettingPanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void RemoveLeaderboardPanel()
	{
		if (LeaderboardPanel != null)
		{
			LeaderboardPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			LeaderboardPanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -445f, 0f);
			LeaderboardPanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			LeaderboardPanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				LeaderboardPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				LeaderboardPanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void RemoveSultanInvitePanel()
	{
		if (SultanInvitePanel != null)
		{
			SultanInvitePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			SultanInvitePanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -445f, 0f);
			SultanInvitePanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			SultanInvitePanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				SultanInvitePanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				SultanInvitePanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void RemoveInvitePanel()
	{
		if (InvitePanel != null)
		{
			InvitePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			InvitePanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -445f, 0f);
			InvitePanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			InvitePanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				InvitePanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				InvitePanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void RemoveProfilePanel()
	{
		if (ProfilePanel != null)
		{
			ProfilePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			ProfilePanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -450f, 0f);
			ProfilePanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			ProfilePanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				ProfilePanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				ProfilePanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	/// <summary>
	/// The invite-request and kick panels have no close button to hide. They slide back to their
	/// starting y of -1020.
	/// </summary>
	private void RemoveInviteReqPanel()
	{
		if (InviteReqPanel != null)
		{
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				InviteReqPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				InviteReqPanel.transform.GetComponent<AudioSource>().Play();
			}
			InviteReqPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -1020f, 0f);
			InviteReqPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			InviteReqPanel.GetComponent<SpringPosition>().enabled = true;
		}
	}

	private void RemoveKickMsgPanel()
	{
		if (KickMsgPanel != null)
		{
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				KickMsgPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				KickMsgPanel.transform.GetComponent<AudioSource>().Play();
			}
			KickMsgPanel.GetComponent<SpringPosition>().target = new Vector3(0f, -1020f, 0f);
			KickMsgPanel.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			KickMsgPanel.GetComponent<SpringPosition>().enabled = true;
		}
	}

	private void RemovePromoPanel()
	{
		if (PromoPanel != null)
		{
			PromoPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			PromoPanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -700f, 0f);
			PromoPanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			PromoPanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				PromoPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				PromoPanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void RemoveAvatarPanel()
	{
		if (AvatarPanel != null)
		{
			AvatarPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			AvatarPanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -450f, 0f);
			AvatarPanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			AvatarPanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				AvatarPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				AvatarPanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void RemoveStorePanel()
	{
		if (StorePanel != null)
		{
			StorePanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			StorePanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -850f, 0f);
			StorePanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			StorePanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				StorePanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				StorePanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void RemoveAchievementPanel()
	{
		if (AchievementPanel != null)
		{
			// The unread badge is refreshed as the achievement panel starts closing, so
			// achievements read while it was open are reflected.
			UpdateUnreadAchi();
			AchievementPanel.transform.FindChild("CloseBtnTexture").gameObject.SetActive(false);
			AchievementPanel.gameObject.GetComponent<SpringPosition>().target = new Vector3(0f, -830f, 0f);
			AchievementPanel.gameObject.GetComponent<SpringPosition>().callWhenFinished = "OnCloseAnimCompletion";
			AchievementPanel.gameObject.GetComponent<SpringPosition>().enabled = true;
			if (GameManager.Instance.player.prefrences.soundOn)
			{
				AchievementPanel.transform.GetComponent<AudioSource>().clip = GameManager.Instance.DrawerCloseSound;
				AchievementPanel.transform.GetComponent<AudioSource>().Play();
			}
		}
	}

	/// <summary>
	/// NGUI sends OnClick when the lobby's own collider is clicked, so a click outside the open
	/// panels closes all of them.
	/// </summary>
	private void OnClick()
	{
		CloseOpenedPanel();
	}

	/// <summary>
	/// The check starts only while the lobby GameObject is active, and only CheckHostConnection
	/// schedules the next call. If the lobby is hidden, for example by GoToVipLobby, the polling
	/// chain stops.
	/// </summary>
	public void CheckConnectionWithHost()
	{
		Debug.Log("Checking internet connection!");
		if (gameObject.activeSelf)
		{
			StartCoroutine("CheckHostConnection");
		}
	}

	/// <summary>
	/// Sends the player token, URL-escaped, to the version endpoint. A failed request marks the
	/// network down, closes panels, shows the net error and does not schedule another check. A
	/// successful one marks the network up, reads any invite and schedules the next check in 20
	/// seconds.
	/// </summary>
	private IEnumerator CheckHostConnection()
	{
		WWW conn = new WWW("https://api.gameserver.example/version/s?token=" + WWW.EscapeURL(GameManager.Instance.player.tpToken));
		yield return conn;
		if (conn.error != null)
		{
			GameManager.Instance._netStatus = false;
			CloseOpenedPanel();
			GameManager.Instance.ShowNetErrorMsg();
		}
		else
		{
			GameManager.Instance._netStatus = true;
			JSONNode reply = JSON.Parse(conn.text);
			// An empty result means there is no invite, so only a log line is written.
			if (reply["result"].ToString().Length < 1)
			{
				Debug.Log("There is no msg!");
			}
			else
			{
				string res = reply["result"];
				// The result is split on '|'. The first part is the inviter's name and the second
				// the table id. A result with no '|' is ignored, and parts after the second are
				// dropped.
				string[] invite = res.Split('|');
				if (invite.Length > 1)
				{
					string msg = invite[0] + " invited you to join their table!";
					ShowInviteReqPanel(invite[0], invite[1], msg);
				}
			}
			Invoke("CheckConnectionWithHost", 20f);
		}
	}
}
