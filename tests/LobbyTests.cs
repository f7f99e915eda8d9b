// Jobs of the lobby panels: the daily bonus and free chips, the store and its purchases, the
// first-purchase offer, the rewarded video, own profile, avatar, leaderboard, achievements, news,
// push notifications, the tournament popup, settings, language, rating, support, feedback, more
// games and buying bombs at the table; and the mistakes the code checks.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests {
	public class LobbyTests {
		/// <summary>
		/// Lobby is the name of the cloned lobby screen object. Every lobby path in these tests is
		/// built by prefixing it, e.g. Lobby + "/RightAnchor/StoreBtn".
		/// </summary>
		const string Lobby = "LobbyScreen(Clone)";

		// A new guest reaches the lobby.
		static Harness Start() {
			// Constructing the Harness starts the game. The first start with no saved prefs signs
			// in a new guest, so each test that calls Start begins from a fresh account.
			Harness h = new Harness();
			// StepUntil runs frames until the condition holds or the limit (30 here) runs out, and
			// returns whether it held. Assert.True turns a timeout into a failure with the given
			// message.
			Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 30), "no lobby");
			return h;
		}

		// The game is quit and started again (the same prefs file, so the guest signs in again),
		// with a push notification naming a screen when one is given.
		static void Restart(Harness h, string pushScreen = null) {
			// The using block keeps PUSH_OPEN_SCREEN set only for the reload and the wait that
			// follows. The setting is disposed even when the assertion throws.
			using (new Setting("PUSH_OPEN_SCREEN", pushScreen)) {
				// The engine is reset before the scene loads again. The prefs file is kept, so the
				// same guest signs back in.
				Engine.Reset();
				GameScene.Load();
				// Both conditions are required: a lobby found while the loading screen is still up
				// would let the caller act on a screen that is not settled yet.
				Assert.True(h.StepUntil(() => h.Find(Lobby) != null && h.Gone("LoadingScreen(Clone)"), 30), "no lobby after the restart");
			}
		}

		static string Popup(Harness h) {
			// Returns null when no popup is up, so callers can wait on Popup(h) != null.
			// Assert.Equal against null then fails and shows the expected text.
			return h.Find("MessagePopup(Clone)") != null ? h.Label("MessagePopup(Clone)/MsgLabel") : null;
		}

		static void OpenStore(Harness h) {
			// The click string is the object path followed by the handler's name, as in every
			// click in these tests.
			h.Run("click " + Lobby + "/RightAnchor/StoreBtn GameModeCtrl");
			// Rows fill after the click. Waiting for item4, the highest row index these tests
			// read, keeps later label reads from hitting rows not yet built.
			Assert.True(h.StepUntil(() => h.Find("Store/StoreScroller/item4") != null, 10), "no store rows");
		}

		[Fact]
		public void J14_DailyBonus() {
			using (Harness h = Start()) {
				// One second after the lobby starts the bonus check grants the daily bonus.
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/BonusPanel(Clone)") != null, 10), "no bonus panel");
				// Worked numbers: the bonus is 2000 and the label then reads 52,000, so a new
				// guest starts with 50,000.
				Assert.Equal("2000", h.Label(Lobby + "/BonusPanel(Clone)/BonusLabel"));
				// The flying chips make the chips icon glow when they land.
				Assert.True(h.StepUntil(() => h.Shown(Lobby + "/ChipGlowEffect") && !h.Shown(Lobby + "/ChipsIconSprite"), 5), "no glow");
				// The label is polled rather than read once because the chips are added when the
				// flying animation lands, after the bonus panel appears.
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "52,000", 10), "chips not added");

				// The store's free-chips row claims the free chips.
				h.Run("click " + Lobby + "/BonusChipsBtn GameModeCtrl");
				Assert.True(h.StepUntil(() => h.Find("Store/StoreScroller/item4") != null, 10), "no store rows");
				Assert.Equal("$ FREE", h.Label("Store/StoreScroller/item4/PriceLbl"));
				h.Run("click Store/StoreScroller/item4");
				// 53,000 − 52,000: the free-chips row adds 1000. The label is checked against the
				// total, so it depends on the daily bonus having landed first.
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "53,000", 10), "free chips not added");
				// After a claim the same row reads "FREE CHIPS" in its chips label instead of an
				// amount.
				Assert.Equal("FREE CHIPS", h.Label("Store/StoreScroller/item4/ChipsLbl"));

				// A second claim is refused until the clock runs out.
				h.Run("click Store/StoreScroller/item4");
				Assert.True(h.StepUntil(() => Popup(h) != null, 10), "no refusal");
				// The refusal arrives as a message popup. The test checks only that the text
				// contains "not ready", not the remaining time.
				Assert.Contains("not ready", Popup(h));
			}
		}

		[Fact]
		public void J15_Store() {
			using (Harness h = Start()) {
				// Waiting for the daily bonus first keeps the bonus from landing during the
				// purchase and changing the expected total.
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "52,000", 10), "no daily bonus");
				OpenStore(h);
				Assert.Equal("50,000", h.Label("Store/StoreScroller/item0/ChipsLbl"));
				Assert.Equal("$ 0.99", h.Label("Store/StoreScroller/item0/PriceLbl"));
				// An offer row shows the offer's chips over the struck-out amount.
				Assert.Equal("400,000", h.Label("Store/StoreScroller/item1/ChipsLbl"));
				Assert.Equal("300,000", h.Label("Store/StoreScroller/item1/OldChipsLbl"));
				Assert.Equal("BOMBS", h.Label("Store/StoreScroller/item2/ChipsStaticLbl"));

				// Billing answers paid only after the test's own approval.
				Unibiller.ApproveNextPurchase();
				// Device.Printed captures what the game prints while the click runs, so the
				// billing line is matched inside the printed text.
				string printed = Device.Printed(() => h.Run("click Store/StoreScroller/item0"));
				Assert.Contains("[billing] purchased chips_50k", printed);
				// 52,000 + 50,000 for chips_50k = 102,000.
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "102,000", 10), "chips not credited");
			}
		}

		[Fact]
		public void PurchaseRefused() {
			using (Harness h = Start()) {
				OpenStore(h);
				// With no ApproveNextPurchase call before the click, billing reports the purchase
				// as unpaid.
				string printed = Device.Printed(() => h.Run("click Store/StoreScroller/item1"));
				Assert.Contains("[billing] purchase of chips_300k_offer failed: unpaid", printed);
				// No frames are stepped after the click, so the failure popup has to be up by the
				// time Run returns.
				Assert.Equal("Your purchase could not be completed.", Popup(h));
			}
		}

		[Fact]
		public void J16_FirstPurchaseOffer() {
			using (Harness h = Start()) {
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "52,000", 10), "no daily bonus");
				// Back the same day, a player who never bought is offered the first purchase.
				Restart(h);
				Assert.True(h.StepUntil(() => h.Shown("Store/FirstPurchaseOffer"), 10), "no offer");
				Assert.Equal("500000 FOR ONLY $ 0.99", h.Label("Store/FirstPurchaseOffer/PriceLabel"));
				Assert.Equal("SPECIAL OFFER", h.Label("Store/FirstPurchaseOffer/SpecialOfferLabel"));
				// While the offer shows, the row scroller is hidden.
				Assert.False(h.Shown("Store/StoreScroller"));
				Unibiller.ApproveNextPurchase();
				h.Run("click Store/FirstPurchaseOffer/BuyBtnTexture SpecialOfferCtrl");
				// 52,000 + 500,000 from the offer = 552,000.
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "552,000", 10), "offer not credited");
			}
		}

		[Fact]
		public void J17_RewardedVideo() {
			using (Harness h = Start()) {
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "52,000", 10), "no daily bonus");
				// The first restart brings the first-purchase offer, as in J16. The second
				// restart, the third start, is where the promo panel is expected.
				Restart(h);
				Assert.True(h.StepUntil(() => h.Shown("Store/FirstPurchaseOffer"), 10), "no offer");
				// The next start, the server has the lobby open the video promo panel.
				Restart(h);
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/PromoPanel(Clone)") != null, 10), "no promo panel");
				// The Yes click comes three seconds after the panel appears.
				h.Wait(3f);
				h.Run("click " + Lobby + "/PromoPanel(Clone)/YesBtn PromosOptCtrl");
				// The video reward is 500: 52,500 − 52,000.
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "52,500", 10), "no reward");
				// After the reward, the lobby's own video button is not shown.
				Assert.False(h.Shown(Lobby + "/RightAnchor/VideoPlayBtn"));
			}
		}

		[Fact]
		public void J18_OwnProfile() {
			using (Harness h = Start()) {
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "52,000", 10), "no daily bonus");
				h.Run("click " + Lobby + "/LeftAnchor/ProfileBtn GameModeCtrl");
				string info = Lobby + "/ProfilePanel(Clone)/ProfileInfo/";
				// The profile panel fills its labels after opening, so the name is polled until it
				// is non-empty.
				Assert.True(h.StepUntil(() => h.Label(info + "NameVAL") != "", 10), "no profile");
				Assert.Equal(GameManager.Instance.player.name.ToUpper(), h.Label(info + "NameVAL"));
				Assert.Equal("52,000", h.Label(info + "BalanceVal"));
				Assert.Equal("1", h.Label(info + "LevelVal"));
				Assert.True(h.Shown(info + "EditAvatarBtn"));
				string game = Lobby + "/ProfilePanel(Clone)/PlayerGameInfo/";
				Assert.Equal("0", h.Label(game + "HandPlayedValLabel"));
				Assert.Equal("0%", h.Label(game + "PercentValLabel"));
				Assert.Equal("Card", h.Find(game + "Card1Sprite").GetComponent<UISprite>().spriteName);
				// An uploaded picture (avatar id above 1000) is fetched from the server.
				h.Server.Accounts.ById(GameManager.Instance.player.tpId).avatarId = "1001";
				h.Run("click " + Lobby + "/LeftAnchor/ProfileBtn GameModeCtrl");
				// The pattern match binds the texture to t only when it is a Texture, so a missing
				// or null texture counts as "not yet" instead of throwing.
				Assert.True(h.StepUntil(() => h.Find(info + "ProfileTexture").GetComponent<UITexture>().mainTexture is Texture t && t.name.EndsWith("/img/profc/1001.png"), 10), "no uploaded picture");
			}
		}

		[Fact]
		public void J19_ChangeAvatar() {
			using (Harness h = Start()) {
				h.Run("click " + Lobby + "/LeftAnchor/ProfileBtn GameModeCtrl");
				h.Run("click " + Lobby + "/ProfilePanel(Clone)/ProfileInfo/EditAvatarBtn ProfileActionCtrl");
				// Waiting for Avatar10 makes sure the avatar list is built before one of its
				// entries is clicked.
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/AvatarPanel(Clone)/AvatarScrollPanel/Avatar10") != null, 10), "no avatars");
				// Picks an avatar other than the current one ("4" when the player has "3",
				// otherwise "3"), so the click always makes a visible change.
				string id = GameManager.Instance.player.avatarId == "3" ? "4" : "3";
				h.Run("click " + Lobby + "/AvatarPanel(Clone)/AvatarScrollPanel/Avatar" + id);
				Renderer picture = h.Find(Lobby + "/LeftAnchor/PlayerInfo/ProfilePicture").GetComponent<Renderer>();
				// The lobby picture is read through its Renderer's shared material, whose texture
				// name becomes "Avatar/" plus the chosen id.
				Assert.True(h.StepUntil(() => picture.sharedMaterial.mainTexture != null && picture.sharedMaterial.mainTexture.name == "Avatar/" + id, 10), "lobby picture unchanged");
			}
		}

		[Fact]
		public void J20_Leaderboard() {
			using (Harness h = Start()) {
				string first = GameManager.Instance.player.name;
				// A second guest on the same server.
				string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
				// The using statement's body is the try statement itself. The finally block
				// deletes the prefs file, even when an assertion fails, before the setting is
				// disposed.
				using (new Setting("PLAYER_PREFS", prefs)) try {
					Restart(h);
					string me = GameManager.Instance.player.name;
					Assert.NotEqual(first, me);
					h.Run("click " + Lobby + "/RightAnchor/LeaderboardBtn GameModeCtrl");
					string global = "Leaderboard/GlobalDetailCont/InTop100/GlobalScroller/";
					// Both boards fill asynchronously. The global board needs at least two entries
					// (index 1), and the friends board needs at least one child before either is
					// read.
					Assert.True(h.StepUntil(() => h.Find(global + "1") != null && h.Find("Leaderboard/FriendDetailCont/InTop100/GlobalScroller").transform.childCount > 0, 10), "no boards");
					// Both guests, the richer first (the first one has its daily bonus).
					Assert.Equal(first.ToUpper(), h.Label(global + "0/PlayerName"));
					Assert.Equal(me.ToUpper(), h.Label(global + "1/PlayerName"));
					// A guest's friends board, shown by its tab, holds only the player, and invite tiles.
					Assert.False(h.Shown("Leaderboard/FriendDetailCont"));
					h.Run("click Leaderboard/FriendBtn LeaderboardOptCtrl");
					Assert.True(h.Shown("Leaderboard/FriendDetailCont"));
					Assert.False(h.Shown("Leaderboard/GlobalDetailCont"));
					Assert.Equal(me.ToUpper(), h.Label("Leaderboard/FriendDetailCont/InTop100/GlobalScroller/0/PlayerName"));
					// Seven children: the player's own entry plus six invite tiles.
					Assert.Equal(7, h.Find("Leaderboard/FriendDetailCont/InTop100/GlobalScroller").transform.childCount);
				} finally {
					File.Delete(prefs);
				}
			}
		}

		[Fact]
		public void J23_Achievements() {
			using (Harness h = Start()) {
				// A new player has the welcome achievement unread.
				Assert.Equal("1", h.Label(Lobby + "/RightAnchor/AchievementBtn/UnreadLabel"));
				h.Run("click " + Lobby + "/RightAnchor/AchievementBtn GameModeCtrl");
				Assert.True(h.StepUntil(() => h.Label("AchievementPanel/AchievementScroller/Achievement4/NameLabel") == "WELCOME", 10), "no list");
				Assert.True(h.Shown("AchievementPanel/AchievementScroller/Achievement4/NewSprite"));
				Assert.Equal("FIRST WIN", h.Label("AchievementPanel/AchievementScroller/Achievement1/NameLabel"));
				Assert.True(h.Shown("AchievementPanel/AchievementScroller/Achievement1/LockedSprite"));
				Assert.False(h.Shown("AchievementPanel/AchievementScroller/Achievement1/NewSprite"));
				h.Run("click AchievementPanel/CloseBtnTexture AchievementOptCtrl");
				Assert.True(h.StepUntil(() => h.Gone("AchievementPanel"), 10), "panel not closed");
				// Once nothing is unread, the achievement button itself is hidden, not just its
				// count.
				Assert.False(h.Shown(Lobby + "/RightAnchor/AchievementBtn"));
				// Read on the server too: no badge on the next start.
				Restart(h);
				// After the restart the button stays hidden, which shows the read state was stored
				// on the server and not only in the running client.
				Assert.False(h.Shown(Lobby + "/RightAnchor/AchievementBtn"));
			}
		}

		[Fact]
		public void J24_News() {
			using (Harness h = Start()) {
				h.Run("click " + Lobby + "/RightAnchor/MsgBtn GameModeCtrl");
				// The news image downloads after the panel opens, so its texture is polled.
				Assert.True(h.StepUntil(() => h.Find("InGameNewsPanel/NewsTexture").GetComponent<UITexture>().mainTexture != null, 10), "no news image");
				Assert.False(h.Shown("InGameNewsPanel/PreloaderTexture"));
				// The link "play_Joker" opens the Joker boot panel.
				h.Run("click InGameNewsPanel/NewsTexture InGameNewsCtrl");
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/BootSelectionPanel") != null && h.Gone("InGameNewsPanel"), 10), "no boot panel");
				// Opening the boot panel through the news link also sets BOOT_MODE to the linked
				// mode.
				Assert.Equal("Joker", GameManager.Instance.BOOT_MODE);
				// An image that fails to download keeps the preloader and is not kept.
				h.Server.Data.Root["news"]["resource_url"] = h.Server.AppUrl + "/gone.png";
				Restart(h);
				h.Run("click " + Lobby + "/RightAnchor/MsgBtn GameModeCtrl");
				// A condition that never holds turns StepUntil into a plain wait of one limit's
				// length. Its result is ignored.
				h.StepUntil(() => false, 1);
				Assert.True(h.Shown("InGameNewsPanel/PreloaderTexture"));
				// A failed download leaves the stored news texture null instead of keeping a
				// broken one.
				Assert.Null(GameManager.Instance.TpCurrentNews.news_texture);
			}
		}

		// A guest links Facebook (the connect panel of new players) and opens the VIP lobby.
		static void ToVipLobby(Harness h) {
			h.Run("click " + Lobby + "/FConnectPanel(Clone)/FConnectTexture FConnectCtrl");
			// regType 2 is the value the player record takes once the Facebook link completes. The
			// test waits for it before opening the VIP lobby.
			Assert.True(h.StepUntil(() => GameManager.Instance.player.regType == 2, 10), "not linked");
			h.Run("click " + Lobby + "/Modes/VIPMode GameModeCtrl");
			Assert.True(h.StepUntil(() => h.Find("VipLobby(Clone)") != null, 10), "no VIP lobby");
		}

		[Fact]
		public void J24_VipNews() {
			using (Harness h = Start()) {
				ToVipLobby(h);
				// VIP news is for VIP members: buy the pass.
				h.Run("click VipLobby(Clone)/BuyChipsBtn VipLobbyOptCtrl");
				// The Buy Chips button of the VIP lobby opens the same store. Row item3 is the VIP
				// pass.
				Assert.True(h.StepUntil(() => h.Find("Store/StoreScroller/item3") != null, 10), "no store");
				Unibiller.ApproveNextPurchase();
				h.Run("click Store/StoreScroller/item3");
				// VIP news arrives only after the pass is bought, so its id turns non-null after
				// the purchase.
				Assert.True(h.StepUntil(() => GameManager.Instance.TpCurrentVipNews.id != null, 10), "no VIP news");
				// The store is closed first so that the VIP lobby's message button can be clicked.
				h.Run("click Store/CloseBtnTexture StoreOptCtrl");
				h.Run("click VipLobby(Clone)/RightAnchor/MsgBtn VipLobbyOptCtrl");
				Assert.True(h.StepUntil(() => h.Find("InGameVipNewsPanel/NewsTexture").GetComponent<UITexture>().mainTexture != null, 10), "no VIP news image");
				h.Run("click InGameVipNewsPanel/NewsTexture InGameVipNewsCtrl");
				Assert.True(h.StepUntil(() => h.Find("VipLobby(Clone)/BootSelectionPanel") != null, 10), "no boot panel");
				Assert.Equal("VIP", GameManager.Instance.BOOT_MODE);
				// An image that fails to download keeps the preloader and is not kept.
				h.Server.Data.Root["vip_news"]["resource_url"] = h.Server.AppUrl + "/gone.png";
				Restart(h);
				// After the restart the player is back in the main lobby and must open the VIP
				// lobby again.
				h.Run("click " + Lobby + "/Modes/VIPMode GameModeCtrl");
				Assert.True(h.StepUntil(() => h.Find("VipLobby(Clone)") != null, 10), "no VIP lobby");
				h.Run("click VipLobby(Clone)/RightAnchor/MsgBtn VipLobbyOptCtrl");
				h.StepUntil(() => false, 1);
				Assert.True(h.Shown("InGameVipNewsPanel/PreloaderTexture"));
				Assert.Null(GameManager.Instance.TpCurrentVipNews.news_texture);
			}
		}

		[Fact]
		public void NoNewsInGame() {
			using (Harness h = Start()) {
				ToVipLobby(h);
				h.Run("click VipLobby(Clone)/RightAnchor/MsgBtn VipLobbyOptCtrl");
				// Without the pass there is no VIP news. The click shows the dealer-chat
				// NoNewsInGame text at once, and the news panel never opens.
				Assert.Equal(GameManager.Instance.DealerChatMessages.NoNewsInGame, Popup(h));
				Assert.True(h.Gone("InGameVipNewsPanel"));
			}
		}

		[Fact]
		public void J25_PushNotification() {
			using (Harness h = Start()) {
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/CenterAnchor/ChipsLabel") == "52,000", 10), "no daily bonus");
				Restart(h);
				Assert.True(h.StepUntil(() => h.Shown("Store/FirstPurchaseOffer"), 10), "no offer");
				// This is the third start, where J17 sees the promo panel. With a push screen
				// given, the leaderboard opens instead.
				Restart(h, "leaderboard");
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/Leaderboard") != null, 10), "no leaderboard");
				h.Wait(3f);
				// Still present three seconds later, so nothing else replaced it.
				Assert.True(h.Find(Lobby + "/Leaderboard") != null);
				// After routing, the push screen name is cleared to "", so it is handled once
				// only.
				Assert.Equal("", GameManager.Instance.PNS_screenName);
				// One opened while the lobby runs is routed by the lobby too: "profile" is the own profile.
				GameManager.Instance.PNS_screenName = "profile";
				// OnPnsOpenScreen is called directly, as the game would when a push is opened
				// while it is already running.
				GameManager.Instance.OnPnsOpenScreen();
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/ProfilePanel(Clone)/ProfileInfo/NameVAL") != "", 10), "no profile panel");
				Assert.Equal(GameManager.Instance.player.name.ToUpper(), h.Label(Lobby + "/ProfilePanel(Clone)/ProfileInfo/NameVAL"));
				// Routing a push must not also open the promo panel that this start would
				// otherwise show.
				Assert.True(h.Gone(Lobby + "/PromoPanel(Clone)"), "the promo panel opened");
			}
		}

		[Fact]
		public void J26_Tournament() {
			using (Harness h = Start()) {
				string popup = Lobby + "/TournamentPopup(Clone)";
				Assert.True(h.StepUntil(() => h.Find(popup) != null, 10), "no tournament");
				// The popup's unit label reads MINS, so MinLabel holds the finer unit that ticks
				// down.
				Assert.Equal("CLASSIC", h.Label(popup + "/ModeName"));
				Assert.Equal("MINS", h.Label(popup + "/HrLbl"));
				string seconds = h.Label(popup + "/MinLabel");
				// The final 0f argument steps frames without waiting, as in StartTheGameTests. A
				// popup that has already gone also counts, since a countdown that ended passes.
				Assert.True(h.StepUntil(() => h.Gone(popup) || h.Label(popup + "/MinLabel") != seconds, 5, 0f), "no countdown");
				// The round ends within ten minutes: the popup goes and the tournament with it.
				Assert.True(h.StepUntil(() => h.Gone(popup), 60, 0f), "the popup stayed");
				// When the popup goes, the tournament id is cleared as well.
				Assert.Null(GameManager.Instance.TpTournaments.id);
			}
		}

		static void OpenSettings(Harness h) {
			h.Run("click " + Lobby + "/RightAnchor/SettingsBtn GameModeCtrl");
			Assert.True(h.StepUntil(() => h.Find("SettingPanel(Clone)") != null, 10), "no settings");
			// A short pause after the panel appears, before callers click its toggles.
			h.Wait(0.1f);
		}

		static void CloseSettings(Harness h) {
			h.Run("click SettingPanel(Clone)/CloseBtnTexture SettingOptCtrl");
			// Settings are saved when the panel closes, so callers close it before restarting.
			Assert.True(h.StepUntil(() => h.Gone("SettingPanel(Clone)"), 10), "settings not closed");
		}

		[Fact]
		public void J28_Settings() {
			using (Harness h = Start()) {
				OpenSettings(h);
				Assert.True(h.Shown("SettingPanel(Clone)/SoundToogleBtn/OnSprite"));
				h.Run("click SettingPanel(Clone)/SoundToogleBtn");
				// Promos are switched off together with the sound. Music is left untouched as the
				// control, and it must still read on after the restart.
				h.Run("click SettingPanel(Clone)/PromosToogleBtn");
				Assert.True(h.Shown("SettingPanel(Clone)/SoundToogleBtn/OffSprite"));
				CloseSettings(h);
				// Saved when the panel closed, so kept on the next start.
				Restart(h);
				// The preference is read from the player record after the restart, so it was saved
				// and loaded back.
				Assert.False(GameManager.Instance.player.prefrences.soundOn);
				OpenSettings(h);
				Assert.True(h.Shown("SettingPanel(Clone)/SoundToogleBtn/OffSprite"));
				Assert.False(h.Shown("SettingPanel(Clone)/SoundToogleBtn/OnSprite"));
				Assert.True(h.Shown("SettingPanel(Clone)/PromosToogleBtn/OffSprite"));
				Assert.True(h.Shown("SettingPanel(Clone)/MusicToogleBtn/OnSprite"));
			}
		}

		[Fact]
		public void J29_Language() {
			using (Harness h = Start()) {
				OpenSettings(h);
				h.Run("click SettingPanel(Clone)/LangContainer/GujratiToogleBtn");
				CloseSettings(h);
				Restart(h);
				// The Gujarati toggle stores the language code "gj".
				Assert.Equal("gj", GameManager.Instance.player.prefrences.lang);
				OpenSettings(h);
				Assert.True(h.Shown("SettingPanel(Clone)/LangContainer/GujratiToogleBtn/SelectedSprite"));
				Assert.False(h.Shown("SettingPanel(Clone)/LangContainer/EngToogleBtn/SelectedSprite"));
			}
		}

		[Fact]
		public void LanguageNotReady() {
			using (Harness h = Start()) {
				OpenSettings(h);
				h.Run("click SettingPanel(Clone)/LangContainer/HindiToogleBtn");
				// The popup text is read straight after the click, with no frames stepped.
				Assert.Equal("Coming soon...", Popup(h));
			}
		}

		/// <summary>
		/// Each caller gets its own fresh game. The harness is disposed only after the printed text
		/// of the click has been captured.
		/// </summary>
		static string SettingsButton(string button) {
			using (Harness h = Start()) {
				OpenSettings(h);
				return Device.Printed(() => h.Run("click SettingPanel(Clone)/" + button + " SettingOptCtrl"));
			}
		}

		[Fact]
		public void J30_Rate() {
			Assert.Contains("[rating] prompt shown; the user declined", SettingsButton("RateUsBtn"));
		}

		[Fact]
		public void J31_SupportMail() {
			// The support mail goes to a mailto address whose subject ends with the game version,
			// URL-encoded.
			Assert.Matches(@"\[device\] open URL mailto:support@\S+\?subject=\S*version%207\.4\.2", SettingsButton("SupportBtn"));
		}

		[Fact]
		public void J32_Feedback() {
			// The feedback page is on the same local server and port that RawClient polls. Its
			// query carries a numeric pid and the device id.
			Assert.Matches(@"\[device\] open URL http://127\.0\.0\.1:8008/feedback\?pid=\d+&did=push-user-1", SettingsButton("FeedbackBtn"));
		}

		[Fact]
		public void J33_MoreGames() {
			Assert.Contains("[device] open URL market://search?q=pub:", SettingsButton("MoreGamesBtn"));
		}

		[Fact]
		public void J46_BuyBombsAtTable() {
			// The table speed is a static setting assigned before the game starts.
			// TableSocialTests uses 0.01 to hold rounds back; here the rounds run so that the
			// player's turn comes within the 30-step wait.
			GameServer.GameTable.Speed = 5f;
			using (Harness h = Start()) {
				h.Run("click " + Lobby + "/ModeCont/ClassicMode GameModeCtrl");
				Assert.True(h.StepUntil(() => h.Find("BootSelectionPanel") != null, 5), "no boot panel");
				h.Run("click BootSelectionPanel/Boot1 BootSelectionPanelCtrl");
				string table = "GameplayScreen(Clone)";
				Assert.True(h.StepUntil(() => h.Find(table) != null, 10), "no table");
				// Half a second lets the table's controls settle before the bomb count is read.
				h.Wait(0.5f);
				// A new guest starts with no bombs.
				Assert.Equal("0", h.Label(table + "/GameControl/BombBtn/Count"));
				// The action bar shows on my turn.
				Assert.True(h.StepUntil(() => h.Shown(table + "/GameControl/BuyBombBtn"), 30), "no turn");
				Unibiller.ApproveNextPurchase();
				// The buy button appears only on the player's turn, so it is clicked only after it
				// shows.
				string printed = Device.Printed(() => h.Run("click " + table + "/GameControl/BuyBombBtn GameplayActionCtrl"));
				Assert.Contains("[billing] purchased", printed);
				Assert.True(h.StepUntil(() => h.Label(table + "/GameControl/BombBtn/Count") == "5", 10), "bomb count unchanged");
				// The purchase adds five bombs. The count label is polled first, and then the
				// player record is checked to agree with it.
				Assert.Equal(5, GameManager.Instance.player.bomb_count);
			}
		}
	}
}
