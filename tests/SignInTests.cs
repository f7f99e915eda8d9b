// Jobs: sign-in and the lobby (J1-J7), from the start as a person runs them, and the two mistakes
// the start checks: the server not reachable and Play Games refused.
using System.Reflection;
using System.Text.Json.Nodes;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Each test builds its own Harness through Start(), and a Setting applies only inside its
	/// using block. The checks that follow a block run with that setting gone.
	/// </summary>
	public class SignInTests {
		const string Lobby = "LobbyScreen(Clone)";
		const string Options = "LoadingScreen(Clone)/GameCont/LoginOptions";

		[Fact]
		public void J1_StartAndSignInByItself() {
			using (Harness h = Start()) {
				Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 20), "no lobby after the first start");
				string id = GameManager.Instance.player.tpId;
				// The id the client holds must be the one saved in PlayerPrefs, since the next
				// start on this device reads it back to sign in to the same account.
				Assert.Equal(id, PlayerPrefs.GetString("tp_player_id"));
				Assert.True(GameManager.Instance.IsNewUser);
				Assert.Equal("50,000", h.Label(Lobby + "/CenterAnchor/ChipsLabel"));
			}
		}

		[Fact]
		public void J2_PlayGamesSignIn() {
			using (Harness h = Start()) {
				// The Play Games account is set only while the lobby is awaited. The checks after
				// the block read what that sign-in left on the client and on the server account.
				using (new Setting("GPGS_ACCOUNT", "g-test-7")) {
					Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 20), "no lobby");
				}
				Assert.Equal("g-test-7", GameManager.Instance.GPGSUserID);
				Assert.Equal("g-test-7", h.Server.Accounts.ById(GameManager.Instance.player.tpId).gpgsId);
			}
		}

		[Fact]
		public void J3_GuestButton() {
			using (Harness h = Start()) {
				string first = LogOutToLoginOptions(h);
				h.Click(Options + "/GuestLoginBtn LoginOptCtrl");
				Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 20), "no lobby after the guest button");
				// After a Facebook logout, the guest button makes a new account rather than
				// returning to the first one.
				Assert.NotEqual(first, GameManager.Instance.player.tpId);
				// A guest sign-in leaves regType 1. A Facebook link leaves 2, as J4 and
				// AssertLinked check.
				Assert.Equal(1, GameManager.Instance.player.regType);
				Assert.Equal("50,000", h.Label(Lobby + "/CenterAnchor/ChipsLabel"));
				Assert.Equal(GameManager.Instance.player.tpId, PlayerPrefs.GetString("tp_player_id"));
			}
		}

		[Fact]
		public void J4_FacebookButton() {
			using (Harness h = Start()) {
				string linked = LogOutToLoginOptions(h);
				h.Click(Options + "/FLoginBtn LoginOptCtrl");
				// This is checked right after the click, before any step, so the preloader must be
				// switched on within the click itself.
				Assert.True(GameManager.Instance.Preloader.activeSelf, "no preloader while the reply is awaited");
				Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 20), "no lobby after the Facebook button");
				Assert.False(GameManager.Instance.Preloader.activeSelf);
				// The Facebook button brings back the account that LogOutToLoginOptions linked,
				// not a new one.
				Assert.Equal(linked, GameManager.Instance.player.tpId);
				Assert.Equal(2, GameManager.Instance.player.regType);
				Assert.Equal("token-" + FB.DefaultAccount, PlayerPrefs.GetString("tp_player_fb_token"));

				// The next start signs the Facebook player in again; with the SDK refusing, by the stored token.
				FB.LogOut();
				using (new Setting("FB_ACCOUNT", "refuse")) {
					Restart(h);
				}
				Assert.Equal(linked, GameManager.Instance.player.tpId);
				Assert.Equal(FB.DefaultAccount, GameManager.Instance.player.fbId);
			}
		}

		[Fact]
		public void J5_LinkGuestToFacebook() {
			// From the FConnect panel that the lobby opens for a new guest.
			using (Harness h = Start()) {
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/FConnectPanel(Clone)") != null, 20), "no FConnect panel");
				// The setting covers only the click. The link reply is awaited afterwards, in
				// AssertLinked.
				using (new Setting("FB_ACCOUNT", "fb-one")) {
					h.Click(Lobby + "/FConnectPanel(Clone)/FConnectTexture FConnectCtrl");
				}
				AssertLinked(h, "fb-one");
				Assert.True(h.Gone(Lobby + "/FConnectPanel(Clone)"), "the FConnect panel stayed");
			}
		}

		[Fact]
		public void J6_FacebookLogout() {
			using (Harness h = Start()) {
				LogOutToLoginOptions(h);
				GameObject screen = h.Find("LoadingScreen(Clone)");
				Assert.True(GameManager.Instance.isUserLoggingAgain);
				Assert.False(FB.IsLoggedIn);
				Assert.Equal("", PlayerPrefs.GetString("tp_player_fb_token"));
				Assert.True(screen.transform.FindChild("GameCont").gameObject.activeSelf);
				Assert.False(screen.transform.FindChild("GameCont/PreloaderTexture").gameObject.activeSelf);
				Assert.False(screen.transform.FindChild("GameCont/LoadingTxt").gameObject.activeSelf);
				// No splash and no sign-in by itself: the options stay.
				h.Wait(6f);
				// Only direct children of the loading screen are scanned.
				foreach (Transform t in screen.transform)
					Assert.False(t.name.EndsWith("LogoTexture") && t.gameObject.activeSelf, "splash shown");
				Assert.True(h.Find(Options).activeInHierarchy);
				Assert.True(h.Gone(Lobby), "a lobby came back");
			}
		}

		[Fact]
		public void J7_LobbyOverview() {
			using (Harness h = Start()) {
				Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 20), "no lobby");
				// The lobby object exists before its labels are filled, so the checks wait 0.2 s.
				h.Wait(0.2f);
				Player p = GameManager.Instance.player;
				Assert.Equal("50,000", h.Label(Lobby + "/CenterAnchor/ChipsLabel"));
				Assert.Equal("1", h.Label(Lobby + "/LeftAnchor/LevelDetail/LevelVal"));
				Assert.Equal("0", h.Label(Lobby + "/LeftAnchor/LevelDetail/PointsLabel"));
				Assert.Equal("100", h.Label(Lobby + "/LeftAnchor/LevelDetail/LevelUpInVal"));
				Assert.Equal(0f, h.Find(Lobby + "/LeftAnchor/LevelDetail/LevelProgressBar").GetComponent<UISlider>().sliderValue);
				Assert.Equal(p.name.ToUpper(), h.Label(Lobby + "/LeftAnchor/PlayerInfo/PlayerName"));
				Assert.Equal("Avatar/" + p.avatarId, Picture(h).name);
				Assert.True(h.Find(Lobby + "/RightAnchor/AchievementBtn").activeSelf, "no badge for the welcome achievement");
				Assert.Equal("1", h.Label(Lobby + "/RightAnchor/AchievementBtn/UnreadLabel"));
				Assert.True(h.Find(Lobby).GetComponent<AudioSource>().isPlaying, "no music");

				// The account as the server keeps it after some play, with the music turned off.
				GameServer.Account a = h.Server.Accounts.ById(p.tpId);
				// The account is edited on the server before Restart, so these values reach the
				// client only through the next sign-in.
				a.chipsBal = 1234567; a.level = 7; a.xp = 300; a.levelup_xp_in = 101;
				a.UnreadAchievements = 3; a.prefrences.musicOn = false;
				Restart(h);
				h.Wait(0.2f);
				// Chips are shown with thousands separators: 1234567 becomes "1,234,567".
				Assert.Equal("1,234,567", h.Label(Lobby + "/CenterAnchor/ChipsLabel"));
				Assert.Equal("7", h.Label(Lobby + "/LeftAnchor/LevelDetail/LevelVal"));
				Assert.Equal("300", h.Label(Lobby + "/LeftAnchor/LevelDetail/PointsLabel"));
				Assert.Equal("101", h.Label(Lobby + "/LeftAnchor/LevelDetail/LevelUpInVal"));
				Assert.Equal(0.75f, h.Find(Lobby + "/LeftAnchor/LevelDetail/LevelProgressBar").GetComponent<UISlider>().sliderValue, 3);
				Assert.True(h.Find(Lobby + "/RightAnchor/AchievementBtn").activeSelf, "no unread badge");
				Assert.Equal("3", h.Label(Lobby + "/RightAnchor/AchievementBtn/UnreadLabel"));
				Assert.False(h.Find(Lobby).GetComponent<AudioSource>().isPlaying, "music with the preference off");

				// A level-up that arrives in the lobby shows at once.
				JsonObject up = new JsonObject { ["level"] = 8, ["xp"] = 400, ["levelup_xp_in"] = 800 };
				// The sessions are searched under h.Server.Sync. FindLast takes the newest session
				// of this account, the one Restart opened. It returns null if there is none, and
				// Send then throws.
				lock (h.Server.Sync) h.Server.Sessions.FindLast(s => s.Player == a).Send(GameServer.Server.Msg("level_up", "player", up));
				Assert.True(h.StepUntil(() => h.Label(Lobby + "/LeftAnchor/LevelDetail/LevelVal") == "8", 5), "lobby not redrawn");
				Assert.Equal("400", h.Label(Lobby + "/LeftAnchor/LevelDetail/PointsLabel"));
			}
		}

		[Fact]
		public void ServerNotReachable() {
			using (Harness h = Start()) {
				// Inside this block the web host points at an address where nothing listens.
				using (new Setting("WEB_HOST", "127.0.0.1:1")) {
					Assert.True(h.StepUntil(() => h.Find("MessagePopup(Clone)") != null, 20), "no message");
					Assert.Contains("Unable to connect to the server", h.Label("MessagePopup(Clone)/MsgLabel"));
					Assert.False(GameManager.Instance._netStatus);
					Assert.True(h.Gone(Lobby));
				}
				// Back on the network, OK tries the start again.
				h.Click("MessagePopup(Clone)/OkBtn");
				Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 20), "no lobby after OK");
				Assert.True(GameManager.Instance._netStatus);
				// The one-second wait lets a late second sign-in arrive. The retry must leave
				// exactly one account on the server.
				h.Wait(1f);
				Assert.Single(h.Server.Accounts.All);
			}
		}

		[Fact]
		public void PlayGamesRefused() {
			using (Harness h = Start()) {
				using (new Setting("GPGS_ACCOUNT", "refuse")) {
					Assert.True(h.StepUntil(() => h.Find("MessagePopup(Clone)") != null, 20), "no message");
				}
				Assert.Equal("Unable to login using Google Games", h.Label("MessagePopup(Clone)/MsgLabel"));
				// The two-second wait gives a sign-in that slipped through time to show a lobby.
				h.Wait(2f);
				Assert.True(h.Gone(Lobby), "signed in although Play Games refused");
				// A tap closes the message; the login options show.
				h.Click("MessagePopup(Clone)");
				Assert.True(h.StepUntil(() => h.Gone("MessagePopup(Clone)"), 5), "the message stayed");
				Assert.True(h.Find(Options).activeInHierarchy, "no login options");
			}
		}

		// A new device: the SDK stand-ins keep their sign-in in static fields, which outlive a test.
		static Harness Start() {
			FB.LogOut();
			// PlayGamesPlatform.Instance outlives a test, so its private userId is cleared by
			// reflection. If that field is renamed, GetField returns null and SetValue throws
			// NullReferenceException.
			typeof(PlayGamesPlatform).GetField("userId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(PlayGamesPlatform.Instance, null);
			return new Harness();
		}

		// The game started again on the same device (same prefs file, same server), up to the lobby.
		static void Restart(Harness h) {
			// Only the engine is reset. PlayerPrefs and h.Server stay, and J7 relies on its edits
			// to the server account surviving this.
			Engine.Reset();
			GameScene.Load();
			Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 20), "no lobby after the next start");
		}

		static Texture Picture(Harness h) {
			// The profile picture is the texture on the renderer of the ProfilePicture object. Any
			// missing step in this chain throws.
			return h.Find(Lobby + "/LeftAnchor/PlayerInfo/ProfilePicture").GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterial.mainTexture;
		}

		static void AssertLinked(Harness h, string fbId) {
			Assert.True(h.StepUntil(() => GameManager.Instance.player.fbId == fbId, 20), "no link reply");
			Assert.Equal(2, GameManager.Instance.player.regType);
			Assert.Equal("token-" + fbId, PlayerPrefs.GetString("tp_player_fb_token"));
			// Linking takes a new guest from 50,000 to 75,000 chips, 25,000 more.
			Assert.Equal("75,000", h.Label(Lobby + "/CenterAnchor/ChipsLabel"));
			// The picture may still be unset while it loads, hence the null check. Its name must
			// carry "/<fbId>/picture".
			Assert.True(h.StepUntil(() => Picture(h) != null && Picture(h).name.Contains("/" + fbId + "/picture"), 20), "no Facebook picture");
		}

		// Guest start, link to Facebook from the settings, then log out there: the login options.
		// Returns the player id.
		static string LogOutToLoginOptions(Harness h) {
			Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 20), "no lobby");
			string id = GameManager.Instance.player.tpId;
			// The button reads LOGIN for a guest; linked, the open panel's button logs out.
			h.OpenSettings();
			Assert.Equal("LOGIN", h.Label(Lobby + "/SettingPanel(Clone)/FbBtn/Label"));
			// The same button is clicked twice. The first click links, and once regType is 2 its
			// label reads LOGOUT and the second click logs out.
			h.Click(Lobby + "/SettingPanel(Clone)/FbBtn SettingOptCtrl");
			Assert.True(h.StepUntil(() => GameManager.Instance.player.regType == 2, 20), "no link reply");
			Assert.Equal("LOGOUT", h.Label(Lobby + "/SettingPanel(Clone)/FbBtn/Label"));
			h.Click(Lobby + "/SettingPanel(Clone)/FbBtn SettingOptCtrl");
			// Find returns null until the options exist, so it is checked before
			// activeInHierarchy.
			Assert.True(h.StepUntil(() => h.Find(Options) != null && h.Find(Options).activeInHierarchy, 20), "no login options");
			return id;
		}
	}
}
