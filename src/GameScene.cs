// Stand-in for the game's first scene and its prefabs (Unity scenes and prefabs were never part of
// the scripts): builds the objects the scene held, and hands every prefab field that a script
// instantiates a template object named like the prefab, carrying only the controller that the
// prefab's code implies. Children of a prefab are not built here: the engine makes them when the
// code looks them up.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameScene
{
	/// <summary>
	/// Inactive holder of the templates, outside the UI, so that nothing on a template runs.
	/// Instantiate copies a template's own active flag (on), so the copies are live.
	/// </summary>
	static Transform Templates;

	/// <summary>
	/// One template per prefab (name and controller), shared by every field that names it, as one
	/// prefab asset is.
	/// </summary>
	static Dictionary<string, GameObject> Made = new Dictionary<string, GameObject>();

	public static void Load()
	{
		Made.Clear();
		GameObject holder = new GameObject("Templates");
		holder.SetActive(false);
		Templates = holder.transform;

		// UI Root / Camera / Anchor / the screens' panel, so a screen's parent.parent.parent is the
		// Camera.
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject camera = Child(uiRoot, "Camera");
		camera.AddComponent<Camera>();
		GameObject anchor = Child(camera, "Anchor");
		GameObject panel = Child(anchor, "TeenPattiPanel");
		GameObject preloader = Child(panel, "Preloader");
		preloader.SetActive(false);

		// The fields are set before the object wakes, as a scene's are.
		GameObject managerObj = new GameObject("GameManager");
		managerObj.SetActive(false);
		GameManager manager = managerObj.AddComponent<GameManager>();
		managerObj.AddComponent<PushNotificationCtrl>();
		manager.LoadingScreenPrefab = LoadingScreen();
		manager.LobbyScreenPrefab = LobbyScreen();
		manager.GameplayScreenPrefab = GameplayScreen();
		manager.TutorialScreenPrefab = Template<TutorialCtrl>("NUF");
		manager.MessagePopupPrefab = Template("MessagePopup");
		manager.Preloader = preloader;
		manager.DrawerCloseSound = new AudioClip();
		managerObj.SetActive(true);
	}

	/// <summary>
	/// The loading screen, with what its Start job needs: the game part and its login options
	/// hidden until shown, the preloader's Spin off until StartPreloader, and the loading text's
	/// two tweens (fade in; hold, fade out, then OnFadeOutCompletion on the screen's controller).
	/// </summary>
	static GameObject LoadingScreen()
	{
		return Template<LoadingScreenController>("LoadingScreen", delegate(LoadingScreenController ctrl) {
			GameObject gameCont = Child(ctrl.gameObject, "GameCont");
			gameCont.SetActive(false);
			Child(gameCont, "LoginOptions").SetActive(false);
			Child(gameCont, "PreloaderTexture").AddComponent<Spin>().enabled = false;

			GameObject loadingTxt = Child(gameCont, "LoadingTxt");
			loadingTxt.AddComponent<UILabel>().text = "MIXING THE DRINKS";
			TweenAlphaCopy fadeIn = loadingTxt.AddComponent<TweenAlphaCopy>();
			fadeIn.from = 0f;
			fadeIn.to = 1f;
			fadeIn.duration = 0.5f;
			TweenAlpha fadeOut = loadingTxt.AddComponent<TweenAlpha>();
			fadeOut.from = 1f;
			fadeOut.to = 0f;
			fadeOut.delay = 2f;
			fadeOut.duration = 0.5f;
			fadeOut.eventReceiver = ctrl.gameObject;
			fadeOut.callWhenFinished = "OnFadeOutCompletion";
		});
	}

	static GameObject LobbyScreen()
	{
		return Template<LobbyScreenCtrl>("LobbyScreen", delegate(LobbyScreenCtrl ctrl) {
			// The lobby music, which Start plays or stops per the player's preference.
			AudioSource music = ctrl.gameObject.AddComponent<AudioSource>();
			music.clip = new AudioClip { name = "LobbyMusic" };
			music.playOnAwake = false;
			music.loop = true;
			ctrl.BootSelectionPanelPrefab = Template<BootSelectionPanelCtrl>("BootSelectionPanel");
			ctrl.VipLobbyPrefab = VipLobby();
			ctrl.SettingPanelPrefab = Template<SettingPanelCtrl>("SettingPanel", delegate(SettingPanelCtrl panel) {
				// The toggles and language buttons carry their controllers: the panel saves what
				// they hold when it closes.
				foreach (string toggle in new[] { "MusicToogleBtn", "SoundToogleBtn", "VibrationToogleBtn", "FreeChipToogleBtn", "PromosToogleBtn", "FriendsToogleBtn", "InviteToogleBtn" })
				{
					Child(panel.gameObject, toggle).AddComponent<ToggleBtnCtrl>();
				}
				GameObject langs = Child(panel.gameObject, "LangContainer");
				langs.AddComponent<LanguageCtrl>();
				foreach (string lang in new[] { "EngToogleBtn", "HindiToogleBtn", "GujratiToogleBtn", "MarathiToogleBtn" })
				{
					Child(langs, lang).AddComponent<LanguageOptCtrl>();
				}
			});
			ctrl.VipModePanelPrefab = Template("VipModePanel");
			ctrl.VipSubscriptionPanelPrefab = Template("VipSubscriptionPanel");
			ctrl.AchievementPanelPrefab = Template<AchievementPanelCtrl>("AchievementPanel");
			ctrl.LeaderboardPanelPrefab = Template<LeaderboardCtrl>("LeaderboardPanel", delegate(LeaderboardCtrl board) {
				board.GlobalPlayerPrefab = Template<LeaderboardPlayerCtrl>("GlobalPlayer");
				board.InvitePlayerPrefab = Template<LbInviteFriendCtrl>("InvitePlayer");
				// The global board shows first; the friends board when its tab is chosen.
				Child(board.gameObject, "FriendDetailCont").SetActive(false);
			});
			ctrl.PlayerInfoPrefab = Template<PlayerInfoCtrl>("PlayerInfo");
			ctrl.InvitePanelPrefab = Template<InvitePanelCtrl>("InvitePanel");
			ctrl.StorePanelPrefab = StorePanel();
			ctrl.ProfilePanelPrefab = Template<PlayerProfileCtrl>("ProfilePanel");
			ctrl.BonusPanelPrefab = Template<DailyLoginBonusCtrl>("BonusPanel", delegate(DailyLoginBonusCtrl bonus) {
				// The flying chip is a part of the panel (off), so that each copy calls its own
				// panel when it lands.
				GameObject spin = Child(bonus.gameObject, "Spin");
				Tween(spin, bonus.gameObject, "OnPlaySpinAnimCompleted").enabled = true;
				spin.SetActive(false);
				bonus.SpinPrefab = spin;
			});
			// The chips glow, off until the daily bonus chips land.
			Child(ctrl.gameObject, "ChipGlowEffect").SetActive(false);
			ctrl.AvatarPanelPrefab = Template<AvatarPanelCtrl>("AvatarPanel", delegate(AvatarPanelCtrl avatars) {
				avatars.SingleAvatarPrefab = Template<SingleAvatarCtrl>("SingleAvatar");
			});
			ctrl.PromoPanelPrefab = Template<PromoPanelCtrl>("PromoPanel");
			ctrl.KickMsgPanelPrefab = Template<KickMsgPanelCtrl>("KickMsgPanel");
			ctrl.InviteReqPanelPrefab = Template<InviteReqPanelCtrl>("InviteReqPanel");
			ctrl.FConnectPanelPrefab = Template("FConnectPanel");
			ctrl.InGameNewsPanelPrefab = Template<InGameNewsCtrl>("InGameNewsPanel");
			ctrl.TournamentPopupPrefab = Template<TournamentPopupCtrl>("TournamentPopup");
			ctrl.PrivateTablePrefab = Template<PrivateTableCtrl>("PrivateTable");
			ctrl.SultanInvitePrefab = SultanInvite("SultanInvite");
		});
	}

	static GameObject VipLobby()
	{
		return Template<VipLobbyCtrl>("VipLobby", delegate(VipLobbyCtrl ctrl) {
			ctrl.BootSelectionPanelPrefab = Template<BootSelectionPanelCtrl>("BootSelectionPanel");
			ctrl.StorePanelPrefab = StorePanel();
			// The VIP lobby's news panel is renamed "InGameVipNewsPanel", which InGameVipNewsCtrl
			// answers to.
			ctrl.InGameNewsPanelPrefab = Template<InGameVipNewsCtrl>("InGameNewsPanel");
		});
	}

	/// <summary>
	/// The table screen. GameTableCtrl sits on its child Table (read back through
	/// transform.parent), and PlayerCtrl on the seats Table/Player1..5 (PlayerCtrl reads
	/// GameplayManager two levels up), whose MovingAnimPrefab is filled too.
	/// </summary>
	static GameObject GameplayScreen()
	{
		return Template<GameplayManager>("GameplayScreen", delegate(GameplayManager ctrl) {
			ctrl.CountDownAnimPrefab = Template("CountDownAnim");
			ctrl.InGameAchievementPopupPrefab = Template<InGameAchievementCtrl>("InGameAchievementPopup");
			ctrl.ChatPanelPrefab = Template<ChatPanelCtrl>("ChatPanel", delegate(ChatPanelCtrl chat) {
				// QuickChatActionCtrl reads ChatPanelCtrl three levels up and its Label below, so it
				// sits on the button's child QuickChatDynamicBtn.
				chat.QuickChatBtnPrefab = Template("QuickChatBtn", delegate(GameObject btn) {
					Child(btn, "QuickChatDynamicBtn").AddComponent<QuickChatActionCtrl>();
				});
				// The typed message: OnChatInput sits on an input that is the panel's direct child.
				Child(chat.gameObject, "ChatInput").AddComponent<OnChatInput>();
			});
			ctrl.StorePanelPrefab = StorePanel();
			ctrl.WinAnimationPrefab = Template("WinAnimation");
			ctrl.SideShowPanelPrefab = Template<SideShowCtrl>("SideshowPanel");
			ctrl.AllInPanelPrefab = Template<AllInCtrl>("AllInPanel");
			ctrl.InviteReqPanelPrefab = Template<InviteReqPanelCtrl>("InviteReqPanel");
			ctrl.InfoPanelPrefab = Template<InfoPanelCtrl>("InfoPanel");
			ctrl.BackMenuPrefab = Template<GameBackMenuCtrl>("GameBackMenu");
			ctrl.GiftPanelprefab = Template<GiftPanelCtrl>("GiftPanel", delegate(GiftPanelCtrl gifts) {
				// One Item<n> per gift of the data file (OnGiftSelection reads TpGiftsList[n-1] and
				// GiftPanelCtrl three levels up).
				GameObject grid = Child(Child(gifts.gameObject, "GiftScrollPanel"), "Grid");
				for (int i = 1; i <= 12; i++)
				{
					Child(grid, "Item" + i).AddComponent<OnGiftSelection>();
				}
			});
			ctrl.ProfilePanelprefab = Template<PlayerProfileCtrl>("ProfilePanel");
			ctrl.InvitePanelPrefab = Template<InvitePanelCtrl>("InvitePanel");
			ctrl.SultanInvitePanelPrefab = SultanInvite("SultanInvitePanel");
			ctrl.CardDistAnimPrefab = Template<CardDistAnimCtrl>("CardDistAnim");
			ctrl.DealerPanelPrefab = Template<DealerPanelCtrl>("DealerPanel", delegate(DealerPanelCtrl dealers) {
				dealers.SingleDealerPrefab = Template<SingleDealerCtrl>("SingleDealer");
			});
			ctrl.MsgPopupPrefab = Template("MsgPopup");
			ctrl.ToolTipPopupPrefab = Template<ToolTipPopupCtrl>("TootTipPopup");
			ctrl.AchievementDetailedPrefab = Template<AchievementDetailCtrl>("AchievementDetailed");
			// The chip, star, card and crown animations call back when the tween of their first
			// moving part finishes.
			ctrl.TrailAnimPrefab = Template<TrailChipAnimCtrl>("TrailAnim", delegate(TrailChipAnimCtrl trail) {
				for (int i = 1; i <= 5; i++)
				{
					Tween(Child(trail.gameObject, "TrailChip" + i), trail.gameObject, i == 1 ? "OnTrailChipanimCompleted" : null);
				}
			});
			ctrl.BetAnimPrefab = Template<BetAnimCtrl>("BetAnim", delegate(BetAnimCtrl bet) {
				Tween(bet.gameObject, null, "OnBetChipanimCompleted");
			});
			ctrl.LevelUpStarAnimPrefab = Template<LevelUpAnimCtrl>("LevelUpStarAnim", delegate(LevelUpAnimCtrl star) {
				for (int i = 1; i <= 5; i++)
				{
					Tween(Child(star.gameObject, "StarGlow" + i), star.gameObject, i == 1 ? "OnTrailStarAnimCompleted" : null);
				}
			});
			ctrl.LevelUpAnimPrefab = Template<LevelUpEffectCtrl>("LevelUpAnim");
			ctrl.HukamCardAnimPrefab = Template<HukamCardAnimCtrl>("HukamCardAnim", delegate(HukamCardAnimCtrl hukam) {
				Child(hukam.gameObject, "BackCardTexture").SetActive(false);
				Child(hukam.gameObject, "FrontCardSprite").AddComponent<UISprite>();
				hukam.transform.FindChild("FrontCardSprite").gameObject.SetActive(false);
				Tween(Child(hukam.gameObject, "CardTexture"), hukam.gameObject, "OnBlurCompletion").enabled = true;
			});
			ctrl.DealerChatPrefab = Template<DealerChatCtrl>("DealerChat");
			ctrl.BigWinEffectPrefab = Template("BigWinEffect");

			GameObject crown = Child(ctrl.gameObject, "CrownSprite");
			crown.AddComponent<CrownAnimCtrl>();
			Tween(crown, null, "OnAnimComplete");
			crown.SetActive(false);

			// The action bar, off until the player's turn; the dealer's tip button, off until the turns.
			Child(ctrl.gameObject, "GameControl").SetActive(false);
			Child(ctrl.gameObject, "TipBtn").SetActive(false);

			GameObject table = Child(ctrl.gameObject, "Table");
			table.AddComponent<GameTableCtrl>();
			GameObject movingAnim = Template("MovingAnim");
			for (int i = 1; i <= 5; i++)
			{
				GameObject seat = Child(table, "Player" + i);
				seat.AddComponent<PlayerCtrl>().MovingAnimPrefab = movingAnim;
				// An empty seat shows EmptyState; "sit here" only while watching, the player's
				// state only once seated.
				Child(seat, "EmptyState");
				Child(seat, "SitHereState").SetActive(false);
				GameObject playing = Child(seat, "PlayingState");
				playing.SetActive(false);
				// A thrown bomb's chip spin, off until thrown; SpinAnimCompleted when it has spun.
				GameObject detail = Child(playing, "ProfileDetail");
				foreach (string spin in new[] { "ChipSpinAnim_01", "ChipSpinAnim_2", "ChipSpinAnim_5" })
				{
					GameObject go = Child(detail, spin);
					go.AddComponent<SpinAnimationCtrl>();
					Tween(go, null, "SpinAnimCompleted").enabled = true;
					go.SetActive(false);
				}
			}
		});
	}

	static GameObject StorePanel()
	{
		return Template<StorePanelCtrl>("StorePanel", delegate(StorePanelCtrl ctrl) {
			ctrl.SpinPrefab = Spin();
			ctrl.StoreSinglePrefab = Template<StoreSingleCtrl>("StoreSingle");
		});
	}

	/// <summary>
	/// The store's flying bonus chip: BonusChipAnimCompleted when its tween, played by the store,
	/// is done.
	/// </summary>
	static GameObject Spin()
	{
		return Template<BonusChipAniCtrl>("Spin", delegate(BonusChipAniCtrl spin) {
			Tween(spin.gameObject, null, "BonusChipAnimCompleted");
		});
	}

	static GameObject SultanInvite(string name)
	{
		return Template<SultanInvitePanelCtrl>(name, delegate(SultanInvitePanelCtrl ctrl) {
			ctrl.GlobalPlayerPrefab = Template<LeaderboardPlayerCtrl>("GlobalPlayer");
			ctrl.InvitePlayerPrefab = Template<LbInviteFriendCtrl>("InvitePlayer");
		});
	}

	/// <summary>
	/// A template carrying controller T; fill sets its own prefab fields (made once per name and
	/// controller).
	/// </summary>
	static GameObject Template<T>(string name, Action<T> fill = null) where T : Component
	{
		return Template(name, delegate(GameObject template) {
			T ctrl = template.AddComponent<T>();
			if (fill != null)
			{
				fill(ctrl);
			}
		}, name + ":" + typeof(T).Name);
	}

	/// <summary>
	/// A template made once per key (its name when none is given); fill sets what it holds.
	/// </summary>
	static GameObject Template(string name, Action<GameObject> fill = null, string key = null)
	{
		GameObject template;
		key = key ?? name;
		if (Made.TryGetValue(key, out template))
		{
			return template;
		}
		template = Child(Templates.gameObject, name);
		Made[key] = template;
		if (fill != null)
		{
			fill(template);
		}
		return template;
	}

	/// <summary>
	/// A half-second position tween, off until its controller plays it, that sends call to
	/// receiver (its own object when null) when done; none when call is null.
	/// </summary>
	static TweenPosition Tween(GameObject go, GameObject receiver, string call)
	{
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.duration = 0.5f;
		tween.eventReceiver = receiver;
		tween.callWhenFinished = call;
		tween.enabled = false;
		return tween;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
