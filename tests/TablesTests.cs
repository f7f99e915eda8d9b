// Jobs: tables (J8-J13, J21, J27, J34-J36, J58-J61): join from every door, seats, watchers,
// invitations, stand up, switch and leave; and the mistakes the code checks.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Facebook.Unity;
using UnityEngine;
using Xunit;

namespace Tests {
	public class TablesTests {
		const string Lobby = "LobbyScreen(Clone)";
		const string Table = "GameplayScreen(Clone)";
		const string Msg = "MessagePopup(Clone)/MsgLabel";

		static GameManager GM { get { return GameManager.Instance; } }

		static Harness Start() {
			FB.LogOut();
			return new Harness();
		}

		// A new guest in the lobby.
		static void ToLobby(Harness h) {
			Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 30), "no lobby");
			Wait(h, 0.1f);
		}

		// A guest linked to Facebook from the settings, back in the lobby.
		static void ToFbLobby(Harness h) {
			ToLobby(h);
			Assert.Equal("", h.Run("click " + Lobby + "/RightAnchor/SettingsBtn GameModeCtrl"));
			h.StepTo(h.Time + 0.5f);
			Assert.Equal("", h.Run("click " + Lobby + "/SettingPanel(Clone)/FbBtn SettingOptCtrl"));
			Assert.True(h.StepUntil(() => GM.player.regType == 2, 20), "no link reply");
			Assert.Equal("", h.Run("click " + Lobby + "/SettingPanel(Clone)/CloseBtnTexture SettingOptCtrl"));
			Assert.True(h.StepUntil(() => h.Find(Lobby + "/SettingPanel(Clone)") == null, 20), "settings stayed open");
		}

		static void Wait(Harness h, float seconds) {
			h.StepTo(h.Time + seconds);
		}

		static string Label(Harness h, string path) {
			GameObject go = h.Find(path);
			return ReferenceEquals(go, null) ? null : go.GetComponent<UILabel>().text;
		}

		static bool Gone(Harness h, string path) {
			return h.Find(path) == null;
		}

		static bool Shown(Harness h, string path) {
			GameObject go = h.Find(path);
			return !ReferenceEquals(go, null) && go.activeInHierarchy;
		}

		static void Click(Harness h, string command) {
			Assert.Equal("", h.Run("click " + command));
		}

		// Waits for a table screen that is not `old`, and lets it start.
		static void AtTable(Harness h, GameObject old = null) {
			Assert.True(h.StepUntil(() => h.Find(Table) != null && h.Find(Table) != old, 10), "no table screen");
			Wait(h, 0.2f);
		}

		// Lobby (or VIP lobby) mode button, then a boot: the table screen.
		static void JoinFrom(Harness h, string modeButton, string boot) {
			Click(h, modeButton);
			Assert.True(h.StepUntil(() => h.Find("BootSelectionPanel") != null, 5), "no boot panel");
			Click(h, "BootSelectionPanel/" + boot + " BootSelectionPanelCtrl");
			AtTable(h);
		}

		static void JoinClassic(Harness h) {
			ToLobby(h);
			JoinFrom(h, Lobby + "/ModeCont/ClassicMode GameModeCtrl", "Boot1");
		}

		static string SeatName(Harness h, int seat) {
			return Label(h, Table + "/Table/Player" + seat + "/PlayingState/BlindState/PlayerName");
		}

		static void BackMenu(Harness h, string button) {
			Click(h, Table + "/TopBarCont/LeftAnchor/BackBtn GameplayActionCtrl");
			Wait(h, 0.3f);
			Click(h, Table + "/GameBackMenu(Clone)/" + button + " GameBackMenuCtrl");
		}

		static GameServer.Server Server(Harness h) {
			return h.Server;
		}

		[Fact]
		public void J8_JoinClassicTable() {
			using (Harness h = Start()) {
				ToLobby(h);
				Click(h, Lobby + "/ModeCont/ClassicMode GameModeCtrl");
				Wait(h, 0.3f);
				// 50,000 chips cover the boots up to 5,000 (10 times the boot).
				Assert.Equal("CLASSIC", Label(h, "BootSelectionPanel/TitleLabel"));
				Assert.Equal("500", Label(h, "BootSelectionPanel/Boot2/Label"));
				Assert.True(Shown(h, "BootSelectionPanel/Boot4"));
				Assert.False(Shown(h, "BootSelectionPanel/Boot5"));
				Click(h, "BootSelectionPanel/Boot2 BootSelectionPanelCtrl");
				AtTable(h);
				Assert.True(Gone(h, Lobby), "still there");
				Assert.Equal("Classic", GM.table.variation);
				Assert.Equal(500, GM.table.bootAmount);
				Assert.Same(GM.player, GM.table.players.Find(p => p.tpId == GM.player.tpId));
				// Player3 is me; the server-played player sits next to me.
				Assert.Equal(GM.player.name.ToUpper(), SeatName(h, 3));
				Assert.Equal(2, GM.table.players.Count);
				Assert.False(string.IsNullOrEmpty(SeatName(h, 4)));
			}
		}

		[Fact]
		public void J9_VipLobby() {
			using (Harness h = Start()) {
				ToFbLobby(h);
				GameObject lobby = h.Find(Lobby);
				// The daily-bonus reply sets TimeLeft; here it is given.
				lobby.GetComponent<LobbyScreenCtrl>().TimeLeft = 3600;
				Click(h, Lobby + "/ModeCont/VIPMode GameModeCtrl");
				Wait(h, 0.2f);
				Assert.False(lobby.activeSelf);
				Assert.Equal("01:00:00", Label(h, "VipLobby(Clone)/BonusBtnWithTimer/TimerLabel"));
				Wait(h, 2f);
				Assert.Equal("00:59:58", Label(h, "VipLobby(Clone)/BonusBtnWithTimer/TimerLabel"));
				Click(h, "VipLobby(Clone)/LeftAnchor/BackBtn VipLobbyOptCtrl");
				Wait(h, 0.2f);
				Assert.True(Gone(h, "VipLobby(Clone)"), "still there");
				Assert.True(lobby.activeSelf);
			}
		}

		[Fact]
		public void J10_VipNoLimitAndAllInTables() {
			using (Harness h = Start()) {
				ToFbLobby(h);
				Click(h, Lobby + "/ModeCont/VIPMode GameModeCtrl");
				Wait(h, 0.2f);
				JoinFrom(h, "VipLobby(Clone)/ModeCont/NoLimitMode VipLobbyOptCtrl", "Boot1");
				Assert.Equal("VIP", GM.table.variation);
				Assert.Equal(0, GM.table.potLimit);
				Assert.True(Gone(h, "VipLobby(Clone)"), "still there");
				BackMenu(h, "ExitTableBtn");
				ToLobby(h);
				Click(h, Lobby + "/ModeCont/VIPMode GameModeCtrl");
				Wait(h, 0.2f);
				JoinFrom(h, "VipLobby(Clone)/ModeCont/AllInMode VipLobbyOptCtrl", "Boot1");
				Assert.Equal("AllIn", GM.table.variation);
			}
		}

		[Fact]
		public void J11_PrivateTable() {
			using (Harness h = Start()) {
				ToFbLobby(h);
				Click(h, Lobby + "/ModeCont/PrivateMode GameModeCtrl");
				Wait(h, 0.5f);
				string panel = Lobby + "/PrivateTable(Clone)";
				Assert.Equal("", h.Run("slide " + panel + "/CreateTableCont/SetAmountCont/BootSlider 0.3"));
				string boot = Label(h, panel + "/CreateTableCont/SetAmountCont/BootAmountVal");
				Assert.NotEqual("100", boot);
				Click(h, panel + "/CreateTableCont/VariationCont/JokerBtn PrivateOptCtrl");
				Click(h, panel + "/CreateTableCont/ActionCont/Checkbox UICheckbox");
				Click(h, panel + "/CreateTableCont/ActionCont/CreateBtn PrivateOptCtrl");
				AtTable(h);
				Assert.True(GM.table.is_private_table);
				Assert.True(GM.table.is_fast);
				Assert.Equal("Joker", GM.table.variation);
				Assert.Equal(long.Parse(boot), GM.table.bootAmount);
			}
		}

		[Fact]
		public void J12_InvitationByHostPoll() {
			using (Harness h = Start())
			using (Friend friend = new Friend()) {
				ToLobby(h);
				friend.Join("Classic", "500");
				friend.Send("{\"event\":\"invite\",\"player_id\":\"" + GM.player.tpId + "\",\"table_id\":\"" + friend.TableId + "\"}");
				// The lobby polls every 20 s.
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/InviteReqPanel(Clone)") != null, 10), "no invitation in the lobby");
				Assert.Equal(friend.Name + " invited you to join their table!", Label(h, Lobby + "/InviteReqPanel(Clone)/SideShowLabel"));
				Click(h, Lobby + "/InviteReqPanel(Clone)/AcceptBtn InviteReqPanelCtrl");
				AtTable(h);
				Assert.Equal(friend.TableId, GM.table.id);
				Assert.Contains(GM.table.players, p => p.tpId == friend.Id);

				// At the table the poll shows the next one; cancel closes it.
				friend.Send("{\"event\":\"invite\",\"player_id\":\"" + GM.player.tpId + "\",\"table_id\":\"" + friend.TableId + "\"}");
				Assert.True(h.StepUntil(() => h.Find(Table + "/InviteReqPanel(Clone)") != null, 10), "no invitation at the table");
				Wait(h, 1f);
				Click(h, Table + "/InviteReqPanel(Clone)/CancelBtn InviteReqPanelCtrl");
				Assert.True(h.StepUntil(() => h.Find(Table + "/InviteReqPanel(Clone)") == null, 5), "the invitation stayed");
				Assert.Equal(friend.TableId, GM.table.id);
			}
		}

		[Fact]
		public void J13_JoinFriendsTable() {
			using (Harness h = Start())
			using (Friend friend = new Friend()) {
				ToLobby(h);
				friend.Join("Joker", "100");
				Click(h, Lobby + "/RightAnchor/InviteFriendsBtn GameModeCtrl");
				string tile = Lobby + "/SultanInvite/FriendDetailCont/NotInTop100/GlobalScroller/0";
				Assert.True(h.StepUntil(() => h.Find(tile) != null, 5), "no friend tile");
				Assert.Contains("JOIN", Label(h, tile + "/Rank"));
				Click(h, tile + " LeaderboardPlayerCtrl");
				Wait(h, 0.5f);
				Assert.Equal("Do you want to join " + friend.Name + "?", Label(h, Lobby + "/InviteReqPanel(Clone)/SideShowLabel"));
				Click(h, Lobby + "/InviteReqPanel(Clone)/AcceptBtn InviteReqPanelCtrl");
				AtTable(h);
				Assert.Equal(friend.TableId, GM.table.id);
				Assert.Equal("Joker", GM.table.variation);
			}
		}

		[Fact]
		public void J21_InviteFriendToMyTable() {
			using (Harness h = Start())
			using (Friend friend = new Friend()) {
				JoinClassic(h);
				Click(h, Table + "/TopBarCont/RightAnchor/InviteBtn GameplayActionCtrl");
				string tile = Table + "/SultanInvite/FriendDetailCont/NotInTop100/GlobalScroller/0";
				Assert.True(h.StepUntil(() => h.Find(tile) != null, 5), "no friend tile");
				Assert.Contains("INVITE", Label(h, tile + "/Rank"));
				Click(h, tile + " LeaderboardPlayerCtrl");
				Wait(h, 0.5f);
				// The friend's next poll carries the invitation, once.
				Assert.Equal(GM.player.name + "|" + GM.table.id, friend.Poll());
				Assert.Equal("", friend.Poll());

				// A tap on an empty seat opens the same panel (and asks for the table link).
				Click(h, Table + "/SultanInvite/CloseBtnTexture LeaderboardOptCtrl");
				Click(h, Table + "/Table/Player1 PlayerCtrl");
				Assert.True(h.StepUntil(() => GM.InviteUrl != null, 5), "no invite link");
				Assert.EndsWith("/t/" + GM.table.id, GM.InviteUrl);
				Assert.NotNull(h.Find(Table + "/SultanInvite"));
			}
		}

		[Fact]
		public void J27_KickNotice() {
			using (Harness h = Start()) {
				JoinClassic(h);
				// The same account signs in elsewhere: this table is left.
				using (Friend other = new Friend(GM.player.tpId)) {
					Assert.True(h.StepUntil(() => h.Find(Lobby + "/KickMsgPanel(Clone)") != null, 10), "no kick notice");
				}
				Assert.True(Gone(h, Table), "still there");
				Assert.True(GM.player.IsKicked);
				Wait(h, 1f);
				Click(h, Lobby + "/KickMsgPanel(Clone)/OkBtn KickMsgPanelCtrl");
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/KickMsgPanel(Clone)") == null, 5), "the notice stayed");
			}
		}

		[Fact]
		public void J34_Tutorial() {
			using (Harness h = Start()) {
				ToLobby(h);
				Click(h, Lobby + "/RightAnchor/SettingsBtn GameModeCtrl");
				Wait(h, 0.5f);
				Click(h, Lobby + "/SettingPanel(Clone)/Options/TutorialBtn SettingOptCtrl");
				Wait(h, 0.5f);
				Assert.True(Gone(h, Lobby), "still there");
				GameObject nuf = h.Find("NUF");
				Click(h, "NUF/NUF1/Buttons/LetsPlayBtn TutorialCtrl");
				Wait(h, 1f);
				float page1 = nuf.transform.localPosition.x;
				Assert.True(page1 < 0f, "no page forward");
				Click(h, "NUF/NUF2/Buttons/NUF2NextBtn TutorialCtrl");
				Wait(h, 1f);
				Click(h, "NUF/NUF3/Buttons/NUF3BackBtn TutorialCtrl");
				Wait(h, 1f);
				Assert.Equal(page1, nuf.transform.localPosition.x, 1);
				// Skipping it: the lobby.
				Click(h, "NUF/NUF1/Buttons/DontWantBtn TutorialCtrl");
				ToLobby(h);
				Assert.True(Gone(h, "NUF"), "still there");

				// Played to the end by a player who has not finished it: a Classic table.
				Click(h, Lobby + "/RightAnchor/SettingsBtn GameModeCtrl");
				Wait(h, 0.5f);
				Click(h, Lobby + "/SettingPanel(Clone)/Options/TutorialBtn SettingOptCtrl");
				Wait(h, 0.5f);
				Click(h, "NUF/NUF4/Buttons/NUF4PlayBtn TutorialCtrl");
				AtTable(h);
				Assert.Equal("Classic", GM.table.variation);
				Assert.True(GM.player.nufCompleted);
				Assert.True(Gone(h, "NUF"), "still there");
			}
		}

		[Fact]
		public void J35_ArriveAtTable() {
			using (Harness h = Start())
			using (Friend friend = new Friend()) {
				JoinClassic(h);
				Assert.Equal("50,000", Label(h, Table + "/TopBarCont/CenterAnchor/ChipsDetail/Balance"));
				Assert.Equal("Dealer/" + GM.table.dealerId, h.Find(Table + "/DealerTexture").GetComponent<UITexture>().mainTexture.name);
				Assert.False(Shown(h, Table + "/TopBarCont/RightAnchor/WatcherHolder"));
				// The info panel shows for 5 s.
				Wait(h, 4f);
				Assert.True(h.Find(Table + "/InfoPanel(Clone)") != null, "no info panel");
				Wait(h, 2f);
				Assert.True(Gone(h, Table + "/InfoPanel(Clone)"), "still there");

				// A friend arrives at my table, then leaves.
				friend.Join("Classic", GM.table.bootAmount.ToString());
				Assert.Equal(GM.table.id, friend.TableId);
				Assert.True(h.StepUntil(() => GM.table.players.Count == 3, 5), "no arrival");
				Wait(h, 0.2f);
				int seat = 0;
				for (int i = 1; i <= 5; i++) if (SeatName(h, i) == friend.Name.ToUpper()) seat = i;
				Assert.NotEqual(0, seat);
				friend.Send("{\"event\":\"leave_table\"}");
				Assert.True(h.StepUntil(() => GM.table.players.Count == 2, 5), "no departure");
				Wait(h, 0.2f);
				Assert.Equal("", SeatName(h, seat));
			}
		}

		[Fact]
		public void J36_NewUserTips() {
			using (Harness h = Start()) {
				JoinClassic(h);
				Assert.True(GM.IsNewUser);
				Assert.True(h.StepUntil(() => h.Find(Table + "/TootTipPopup(Clone)") != null, 5), "no tip");
				Assert.Equal("THIS IS YOU", Label(h, Table + "/TootTipPopup(Clone)/Label"));
			}
		}

		[Fact]
		public void J58_StandUpAndSitHere() {
			using (Harness h = Start()) {
				JoinClassic(h);
				BackMenu(h, "StandUpBtn");
				Assert.True(h.StepUntil(() => GM.player.is_watcher, 5), "no stand up");
				Wait(h, 0.3f);
				Assert.Equal("1", Label(h, Table + "/TopBarCont/RightAnchor/WatcherHolder/WatcherCount"));
				Assert.False(Shown(h, Table + "/GameControl"));
				Assert.True(Shown(h, Table + "/Table/Player2/SitHereState"));
				// Sit here: I am seated again at Player3, with the server-played player.
				GameObject old = h.Find(Table);
				Click(h, Table + "/Table/Player2 PlayerCtrl");
				AtTable(h, old);
				Assert.False(GM.player.is_watcher);
				Assert.Equal(GM.player.name.ToUpper(), SeatName(h, 3));
				Assert.Equal(2, GM.table.players.Count);
			}
		}

		[Fact]
		public void J59_SwitchTable() {
			using (Harness h = Start()) {
				JoinClassic(h);
				string first = GM.table.id;
				GameObject old = h.Find(Table);
				BackMenu(h, "SwitchTableBtn");
				AtTable(h, old);
				Assert.NotEqual(first, GM.table.id);
				Assert.Equal("Classic", GM.table.variation);
				Assert.True(Gone(h, Lobby), "still there");
				Assert.Equal(1, GM.PlayerGameCounter);
			}
		}

		[Fact]
		public void J60_LeaveTable() {
			using (Harness h = Start()) {
				JoinClassic(h);
				string id = GM.table.id;
				BackMenu(h, "ExitTableBtn");
				ToLobby(h);
				Assert.True(Gone(h, Table), "still there");
				Assert.True(h.StepUntil(() => Server(h).Tables.All.Find(t => t.id == id) == null, 5), "the table stayed");
			}
		}

		[Fact]
		public void J61_TableInfoTabs() {
			using (Harness h = Start()) {
				JoinClassic(h);
				Wait(h, 6f);
				Click(h, Table + "/TopBarCont/RightAnchor/InfoBtn GameplayActionCtrl");
				Wait(h, 0.3f);
				string panel = Table + "/InfoPanel(Clone)";
				Assert.Equal("100", Label(h, panel + "/TableInfoCont/BootValLabel"));
				Assert.Equal("102,400", Label(h, panel + "/TableInfoCont/PotValLabel"));
				Assert.Equal("TABLE ID " + GM.table.id, Label(h, panel + "/TableIdForTesting"));
				Click(h, panel + "/HandRankingBtn InfoActionCtrl");
				Assert.True(Shown(h, panel + "/HandRankingCont"));
				Assert.False(Shown(h, panel + "/TableInfoCont"));
				Click(h, panel + "/HowToPlayBtn InfoActionCtrl");
				Assert.True(Shown(h, panel + "/HowToPlayCont"));
				Assert.False(Shown(h, panel + "/HandRankingCont"));
				Click(h, panel + "/TableInfoBtn InfoActionCtrl");
				Assert.True(Shown(h, panel + "/TableInfoCont"));
				Click(h, panel + "/CloseBtnTexture InfoOptCtrl");
				Assert.True(h.StepUntil(() => h.Find(panel) == null, 5), "the info panel stayed");
			}
		}

		[Fact]
		public void Mistake_VipWithoutFacebook() {
			using (Harness h = Start()) {
				ToLobby(h);
				Click(h, Lobby + "/ModeCont/VIPMode GameModeCtrl");
				Wait(h, 0.2f);
				Assert.Equal("Please login with FB in order to access VIP Table!", Label(h, Msg));
				Assert.True(Gone(h, "VipLobby(Clone)"), "still there");
			}
		}

		[Fact]
		public void Mistake_PrivateWithoutFacebook() {
			using (Harness h = Start()) {
				ToLobby(h);
				Click(h, Lobby + "/ModeCont/PrivateMode GameModeCtrl");
				Wait(h, 0.2f);
				Assert.Equal("Please login with FB in order to access Private Table!", Label(h, Msg));
				Assert.True(Gone(h, Lobby + "/PrivateTable(Clone)"), "still there");
			}
		}

		[Fact]
		public void Mistake_InviteAtVipTable() {
			using (Harness h = Start()) {
				ToFbLobby(h);
				Click(h, Lobby + "/ModeCont/VIPMode GameModeCtrl");
				Wait(h, 0.2f);
				JoinFrom(h, "VipLobby(Clone)/ModeCont/NoLimitMode VipLobbyOptCtrl", "Boot1");
				Click(h, Table + "/TopBarCont/RightAnchor/InviteBtn GameplayActionCtrl");
				Wait(h, 0.2f);
				Assert.Equal("You cannot invite friends to a VIP table.", Label(h, Msg));
				Assert.True(Gone(h, Table + "/SultanInvite"), "still there");
			}
		}

		[Fact]
		public void Mistake_WatcherActing() {
			using (Harness h = Start()) {
				JoinClassic(h);
				BackMenu(h, "StandUpBtn");
				Assert.True(h.StepUntil(() => GM.player.is_watcher, 5), "no stand up");
				Click(h, Table + "/TopBarCont/RightAnchor/ChatBtn GameplayActionCtrl");
				Wait(h, 0.2f);
				Assert.Equal("Join a seat first..", Label(h, Msg));
				Assert.True(Gone(h, Table + "/ChatPanel(Clone)"), "still there");
			}
		}

		/// <summary>
		/// Another player on his own connection to the game server (a guest, or signed in again
		/// as an existing player), with the HTTP poll the game makes.
		/// </summary>
		sealed class Friend : IDisposable {
			readonly TcpClient client = new TcpClient();
			readonly StreamWriter writer;
			readonly BlockingCollection<JsonObject> inbox = new BlockingCollection<JsonObject>();
			public string Id, Name, Token, TableId;

			public Friend(string playerId = null) {
				client.Connect("127.0.0.1", 8007);
				writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
				StreamReader reader = new StreamReader(client.GetStream());
				new System.Threading.Thread(() => {
					try {
						string line;
						while ((line = reader.ReadLine()) != null) inbox.Add(JsonNode.Parse(line).AsObject());
					} catch (Exception) {}
				}) { IsBackground = true }.Start();
				Send(playerId == null ? "{\"event\":\"register\",\"reg_type\":\"1\"}" : "{\"event\":\"login\",\"type\":\"guest\",\"player_id\":\"" + playerId + "\"}");
				JsonObject player = WaitFor("login")["player"].AsObject();
				Id = (string)player["tpId"];
				Name = (string)player["name"];
				Token = (string)player["tpToken"];
			}

			public void Send(string json) { writer.WriteLine(json); }

			public JsonObject WaitFor(string ev) {
				JsonObject m;
				while (inbox.TryTake(out m, 10000)) if ((string)m["event"] == ev) return m;
				throw new TimeoutException("no " + ev);
			}

			public void Join(string variation, string boot) {
				Send("{\"event\":\"join_table\",\"variation\":\"" + variation + "\",\"boot\":\"" + boot + "\"}");
				TableId = (string)WaitFor("join_table")["table"]["id"];
			}

			public string Poll() {
				using (HttpClient http = new HttpClient()) {
					string text = http.GetStringAsync("http://127.0.0.1:8008/version/s?token=" + Token).Result;
					return (string)JsonNode.Parse(text)["result"];
				}
			}

			public void Dispose() { client.Close(); }
		}
	}
}
