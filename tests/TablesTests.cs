// Jobs: tables (J8-J13, J21, J27, J34-J36, J58-J61): join from every door, seats, watchers,
// invitations, stand up, switch and leave; and the mistakes the code checks.
using Facebook.Unity;
using UnityEngine;
using Xunit;

namespace Tests {
	/// <summary>
	/// Each test builds its own Harness through Start and disposes it with using. Assertions read
	/// two things: scene objects found by slash-separated paths, and the game state that GM
	/// exposes.
	/// </summary>
	public class TablesTests {
		/// <summary>
		/// The screen paths are built by prefixing these root names. Unity names an instantiated
		/// prefab with a "(Clone)" suffix, so that suffix is part of each path.
		/// </summary>
		const string Lobby = "LobbyScreen(Clone)";
		const string Table = "GameplayScreen(Clone)";
		const string Msg = "MessagePopup(Clone)/MsgLabel";

		/// <summary>
		/// GameManager.Instance is read again on every use. After a rejoin or a switch, GM
		/// therefore reaches whatever instance is current at that moment.
		/// </summary>
		static GameManager GM { get { return GameManager.Instance; } }

		/// <summary>
		/// Logging out of Facebook before the harness is built means no Facebook session carries
		/// into a test. The tests that need Facebook link it again through ToFbLobby.
		/// </summary>
		static Harness Start() {
			FB.LogOut();
			return new Harness();
		}

		// A new guest in the lobby.
		static void ToLobby(Harness h) {
			// The first lobby gets the longest limit of any wait here. The short wait that follows
			// lets the screen settle before the first click.
			Assert.True(h.StepUntil(() => h.Find(Lobby) != null, 30), "no lobby");
			h.Wait(0.1f);
		}

		// A guest linked to Facebook from the settings, back in the lobby.
		static void ToFbLobby(Harness h) {
			ToLobby(h);
			h.LinkFacebook();
		}

		// Waits for a table screen that is not `old`, and lets it start.
		static void AtTable(Harness h, GameObject old = null) {
			// The comparison with old matters when the table screen is rebuilt, as in Switch table
			// and Sit here. Without it, the previous screen under the same name would satisfy the
			// wait at once.
			Assert.True(h.StepUntil(() => h.Find(Table) != null && h.Find(Table) != old, 10), "no table screen");
			h.Wait(0.2f);
		}

		// Lobby (or VIP lobby) mode button, then a boot: the table screen.
		static void JoinFrom(Harness h, string modeButton, string boot) {
			h.Click(modeButton);
			Assert.True(h.StepUntil(() => h.Find("BootSelectionPanel") != null, 5), "no boot panel");
			// The boot argument names a child such as Boot1 or Boot2. The click target is that
			// child's path followed by its controller name, the same pattern most Click calls here
			// use.
			h.Click("BootSelectionPanel/" + boot + " BootSelectionPanelCtrl");
			AtTable(h);
		}

		static void JoinClassic(Harness h) {
			ToLobby(h);
			// Boot1 is the boot that every JoinClassic table carries. J61 reads it back as 100 in
			// the info panel.
			JoinFrom(h, Lobby + "/ModeCont/ClassicMode GameModeCtrl", "Boot1");
		}

		static string SeatName(Harness h, int seat) {
			// This reads the blind-state name label of one seat. It gives an empty string once the
			// player has left the seat, as J35 checks after a departure.
			return h.Label(Table + "/Table/Player" + seat + "/PlayingState/BlindState/PlayerName");
		}

		static void BackMenu(Harness h, string button) {
			h.Click(Table + "/TopBarCont/LeftAnchor/BackBtn GameplayActionCtrl");
			// The pause lets the back menu appear before one of its buttons is clicked:
			// ExitTableBtn, StandUpBtn or SwitchTableBtn.
			h.Wait(0.3f);
			h.Click(Table + "/GameBackMenu(Clone)/" + button + " GameBackMenuCtrl");
		}

		[Fact]
		public void J8_JoinClassicTable() {
			using (Harness h = Start()) {
				ToLobby(h);
				h.Click(Lobby + "/ModeCont/ClassicMode GameModeCtrl");
				h.Wait(0.3f);
				// 50,000 chips cover the boots up to 5,000 (10 times the boot).
				Assert.Equal("CLASSIC", h.Label("BootSelectionPanel/TitleLabel"));
				// Boot2 is the 500 boot that is clicked below, and bootAmount then reads 500.
				Assert.Equal("500", h.Label("BootSelectionPanel/Boot2/Label"));
				Assert.True(h.Shown("BootSelectionPanel/Boot4"));
				Assert.False(h.Shown("BootSelectionPanel/Boot5"));
				h.Click("BootSelectionPanel/Boot2 BootSelectionPanelCtrl");
				AtTable(h);
				Assert.True(h.Gone(Lobby), "still there");
				Assert.Equal("Classic", GM.table.variation);
				Assert.Equal(500, GM.table.bootAmount);
				// Same checks identity: the entry in the table's player list must be the very
				// GameManager.player object, not an equal one.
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
				// The lobby is held by reference because the VIP lobby deactivates it. The test
				// checks activeSelf on it both while the VIP lobby is open and after returning.
				GameObject lobby = h.Find(Lobby);
				// The free chips claimed in the store start the 3-hour clock.
				h.Click(Lobby + "/RightAnchor/StoreBtn GameModeCtrl");
				Assert.True(h.StepUntil(() => h.Find("Store/StoreScroller/item4") != null, 10), "no store rows");
				h.Click("Store/StoreScroller/item4");
				// TimeLeft above zero shows that the claim was taken and the clock that the VIP
				// lobby timer shows has begun.
				Assert.True(h.StepUntil(() => lobby.GetComponent<LobbyScreenCtrl>().TimeLeft > 0, 10), "no claim");
				h.Click(Lobby + "/ModeCont/VIPMode GameModeCtrl");
				h.Wait(0.2f);
				Assert.False(lobby.activeSelf);
				Assert.Equal("03:00:00", h.Label("VipLobby(Clone)/BonusBtnWithTimer/TimerLabel"));
				h.Wait(2f);
				// Two seconds of harness time take the timer from 03:00:00 to 02:59:58, so the
				// countdown follows the harness clock.
				Assert.Equal("02:59:58", h.Label("VipLobby(Clone)/BonusBtnWithTimer/TimerLabel"));
				h.Click("VipLobby(Clone)/LeftAnchor/BackBtn VipLobbyOptCtrl");
				h.Wait(0.2f);
				Assert.True(h.Gone("VipLobby(Clone)"), "still there");
				Assert.True(lobby.activeSelf);
			}
		}

		[Fact]
		public void J10_VipNoLimitAndAllInTables() {
			using (Harness h = Start()) {
				ToFbLobby(h);
				h.Click(Lobby + "/ModeCont/VIPMode GameModeCtrl");
				h.Wait(0.2f);
				JoinFrom(h, "VipLobby(Clone)/ModeCont/NoLimitMode VipLobbyOptCtrl", "Boot1");
				Assert.Equal("VIP", GM.table.variation);
				// The NoLimit door opens a table whose variation is VIP and whose potLimit is 0.
				Assert.Equal(0, GM.table.potLimit);
				Assert.True(h.Gone("VipLobby(Clone)"), "still there");
				// The test returns to the lobby before the second join, because the VIP lobby is
				// opened from the lobby's VIP button.
				BackMenu(h, "ExitTableBtn");
				ToLobby(h);
				h.Click(Lobby + "/ModeCont/VIPMode GameModeCtrl");
				h.Wait(0.2f);
				JoinFrom(h, "VipLobby(Clone)/ModeCont/AllInMode VipLobbyOptCtrl", "Boot1");
				Assert.Equal("AllIn", GM.table.variation);
			}
		}

		[Fact]
		public void J11_PrivateTable() {
			using (Harness h = Start()) {
				ToFbLobby(h);
				h.Click(Lobby + "/ModeCont/PrivateMode GameModeCtrl");
				h.Wait(0.5f);
				string panel = Lobby + "/PrivateTable(Clone)";
				// Run returns an empty string when the slide command succeeds. Moving the slider
				// to 0.3 makes the shown boot differ from 100.
				Assert.Equal("", h.Run("slide " + panel + "/CreateTableCont/SetAmountCont/BootSlider 0.3"));
				string boot = h.Label(panel + "/CreateTableCont/SetAmountCont/BootAmountVal");
				Assert.NotEqual("100", boot);
				h.Click(panel + "/CreateTableCont/VariationCont/JokerBtn PrivateOptCtrl");
				// The checkbox click is what is later seen as is_fast on the created table.
				h.Click(panel + "/CreateTableCont/ActionCont/Checkbox UICheckbox");
				h.Click(panel + "/CreateTableCont/ActionCont/CreateBtn PrivateOptCtrl");
				AtTable(h);
				Assert.True(GM.table.is_private_table);
				Assert.True(GM.table.is_fast);
				Assert.Equal("Joker", GM.table.variation);
				// The boot label read before creating must equal the table's bootAmount once
				// parsed.
				Assert.Equal(long.Parse(boot), GM.table.bootAmount);
			}
		}

		[Fact]
		public void J12_InvitationByHostPoll() {
			using (Harness h = Start())
			using (RawClient friend = new RawClient().SignIn()) {
				ToLobby(h);
				// The friend joins first, so TableId exists when the invitation names it.
				friend.Join("Classic", "500");
				// The invitation is sent as a raw JSON event that carries my tpId and the friend's
				// table id.
				friend.Send("{\"event\":\"invite\",\"player_id\":\"" + GM.player.tpId + "\",\"table_id\":\"" + friend.TableId + "\"}");
				// The lobby polls every 20 s.
				Assert.True(h.StepUntil(() => h.Find(Lobby + "/InviteReqPanel(Clone)") != null, 10), "no invitation in the lobby");
				Assert.Equal(friend.Name + " invited you to join their table!", h.Label(Lobby + "/InviteReqPanel(Clone)/SideShowLabel"));
				h.Click(Lobby + "/InviteReqPanel(Clone)/AcceptBtn InviteReqPanelCtrl");
				AtTable(h);
				// Accepting the invitation seats me at the friend's table, and the friend appears
				// among its players.
				Assert.Equal(friend.TableId, GM.table.id);
				Assert.Contains(GM.table.players, p => p.tpId == friend.Id);

				// At the table the poll shows the next one; cancel closes it.
				friend.Send("{\"event\":\"invite\",\"player_id\":\"" + GM.player.tpId + "\",\"table_id\":\"" + friend.TableId + "\"}");
				Assert.True(h.StepUntil(() => h.Find(Table + "/InviteReqPanel(Clone)") != null, 10), "no invitation at the table");
				// A one-second pause lets the panel finish opening before Cancel is clicked.
				h.Wait(1f);
				h.Click(Table + "/InviteReqPanel(Clone)/CancelBtn InviteReqPanelCtrl");
				Assert.True(h.StepUntil(() => h.Gone(Table + "/InviteReqPanel(Clone)"), 5), "the invitation stayed");
				// Cancelling the second invitation leaves me at the same table.
				Assert.Equal(friend.TableId, GM.table.id);
			}
		}

		[Fact]
		public void J13_JoinFriendsTable() {
			using (Harness h = Start())
			using (RawClient friend = new RawClient().SignIn()) {
				ToLobby(h);
				friend.Join("Joker", "100");
				h.Click(Lobby + "/RightAnchor/InviteFriendsBtn GameModeCtrl");
				// Tile 0 is the first row of the friend list inside the invite panel.
				string tile = Lobby + "/SultanInvite/FriendDetailCont/NotInTop100/GlobalScroller/0";
				Assert.True(h.StepUntil(() => h.Find(tile) != null, 5), "no friend tile");
				Assert.Contains("JOIN", h.Label(tile + "/Rank"));
				h.Click(tile + " LeaderboardPlayerCtrl");
				h.Wait(0.5f);
				// Tapping the tile asks for confirmation through the same InviteReqPanel that
				// incoming invitations use.
				Assert.Equal("Do you want to join " + friend.Name + "?", h.Label(Lobby + "/InviteReqPanel(Clone)/SideShowLabel"));
				h.Click(Lobby + "/InviteReqPanel(Clone)/AcceptBtn InviteReqPanelCtrl");
				AtTable(h);
				Assert.Equal(friend.TableId, GM.table.id);
				Assert.Equal("Joker", GM.table.variation);
			}
		}

		[Fact]
		public void J21_InviteFriendToMyTable() {
			using (Harness h = Start())
			using (RawClient friend = new RawClient().SignIn()) {
				JoinClassic(h);
				h.Click(Table + "/TopBarCont/RightAnchor/InviteBtn GameplayActionCtrl");
				string tile = Table + "/SultanInvite/FriendDetailCont/NotInTop100/GlobalScroller/0";
				Assert.True(h.StepUntil(() => h.Find(tile) != null, 5), "no friend tile");
				Assert.Contains("INVITE", h.Label(tile + "/Rank"));
				h.Click(tile + " LeaderboardPlayerCtrl");
				h.Wait(0.5f);
				// The friend's next poll carries the invitation.
				Assert.Equal(GM.player.name + "|" + GM.table.id, friend.Poll());

				// A tap on an empty seat opens the same panel.
				h.Click(Table + "/SultanInvite/CloseBtnTexture LeaderboardOptCtrl");
				// Player1 is a seat left empty at a two-player table, and tapping it reopens the
				// invite list.
				h.Click(Table + "/Table/Player1 PlayerCtrl");
				// Opened while the first still slides out (frames in real time): the list comes to the new one.
				float opened = h.Time;
				// This steps until one second of h.Time has passed since the tap, with a limit of
				// 5. The result is not asserted; only the state afterwards is checked.
				h.StepUntil(() => h.Time > opened + 1f, 5, 1f);
				// Both conditions are needed. A tile alone does not show that the new panel
				// loaded, while a hidden spinner does.
				Assert.True(h.Find(tile) != null && !h.Shown(Table + "/SultanInvite/PreloaderTexture"), "the new panel stayed on its spinner");
			}
		}

		[Fact]
		public void J27_KickNotice() {
			using (Harness h = Start()) {
				JoinClassic(h);
				// The same account signs in elsewhere: this table is left.
				using (RawClient other = new RawClient().SignIn(null, GM.player.tpId)) {
					Assert.True(h.StepUntil(() => h.Find(Lobby + "/KickMsgPanel(Clone)") != null, 10), "no kick notice");
				}
				Assert.True(h.Gone(Table), "still there");
				// After the kick, the player is flagged IsKicked and the table screen is gone.
				Assert.True(GM.player.IsKicked);
				h.Wait(1f);
				h.Click(Lobby + "/KickMsgPanel(Clone)/OkBtn KickMsgPanelCtrl");
				Assert.True(h.StepUntil(() => h.Gone(Lobby + "/KickMsgPanel(Clone)"), 5), "the notice stayed");
			}
		}

		[Fact]
		public void J34_Tutorial() {
			using (Harness h = Start()) {
				ToLobby(h);
				h.Click(Lobby + "/RightAnchor/SettingsBtn GameModeCtrl");
				h.Wait(0.5f);
				h.Click(Lobby + "/SettingPanel(Clone)/Options/TutorialBtn SettingOptCtrl");
				h.Wait(0.5f);
				Assert.True(h.Gone(Lobby), "still there");
				// The NUF root is held so its x position can be compared across page turns.
				GameObject nuf = h.Find("NUF");
				h.Click("NUF/NUF1/Buttons/LetsPlayBtn TutorialCtrl");
				h.Wait(1f);
				// Paging forward moves the NUF root left, so after LetsPlay its x is negative.
				float page1 = nuf.transform.localPosition.x;
				Assert.True(page1 < 0f, "no page forward");
				h.Click("NUF/NUF2/Buttons/NUF2NextBtn TutorialCtrl");
				h.Wait(1f);
				h.Click("NUF/NUF3/Buttons/NUF3BackBtn TutorialCtrl");
				h.Wait(1f);
				// Next followed by Back returns to the same x. The values are compared to one
				// decimal place.
				Assert.Equal(page1, nuf.transform.localPosition.x, 1);
				// Skipping it: the lobby.
				h.Click("NUF/NUF1/Buttons/DontWantBtn TutorialCtrl");
				ToLobby(h);
				Assert.True(h.Gone("NUF"), "still there");

				// Played to the end by a player who has not finished it: a Classic table.
				h.Click(Lobby + "/RightAnchor/SettingsBtn GameModeCtrl");
				h.Wait(0.5f);
				h.Click(Lobby + "/SettingPanel(Clone)/Options/TutorialBtn SettingOptCtrl");
				h.Wait(0.5f);
				// After the tutorial is reopened, the test clicks NUF4's Play button directly.
				// That ends at a Classic table and sets nufCompleted.
				h.Click("NUF/NUF4/Buttons/NUF4PlayBtn TutorialCtrl");
				AtTable(h);
				Assert.Equal("Classic", GM.table.variation);
				Assert.True(GM.player.nufCompleted);
				Assert.True(h.Gone("NUF"), "still there");
			}
		}

		[Fact]
		public void J35_ArriveAtTable() {
			using (Harness h = Start())
			using (RawClient friend = new RawClient().SignIn()) {
				JoinClassic(h);
				// A new guest's balance is 50,000, shown with a thousands separator.
				Assert.Equal("50,000", h.Label(Table + "/TopBarCont/CenterAnchor/ChipsDetail/Balance"));
				// The dealer texture is named "Dealer/" followed by the table's dealerId.
				Assert.Equal("Dealer/" + GM.table.dealerId, h.Find(Table + "/DealerTexture").GetComponent<UITexture>().mainTexture.name);
				Assert.False(h.Shown(Table + "/TopBarCont/RightAnchor/WatcherHolder"));
				// A seat nobody sat in is empty.
				Assert.True(h.Find(Table + "/Table/Player1/EmptyState") != null && !h.Shown(Table + "/Table/Player1/PlayingState"));
				// The info panel shows for 5 s.
				h.Wait(4f);
				// At four seconds the panel is still open. By six seconds it has closed, which
				// brackets its 5 s life.
				Assert.True(h.Find(Table + "/InfoPanel(Clone)") != null, "no info panel");
				h.Wait(2f);
				Assert.True(h.Gone(Table + "/InfoPanel(Clone)"), "still there");

				// A friend arrives at my table, then leaves.
				friend.Join("Classic", GM.table.bootAmount.ToString());
				Assert.Equal(GM.table.id, friend.TableId);
				// Three players means me, the server-played player and the friend.
				Assert.True(h.StepUntil(() => GM.table.players.Count == 3, 5), "no arrival");
				h.Wait(0.2f);
				int seat = 0;
				// Seats 1 to 5 are scanned for the friend's upper-cased name. A seat value of 0
				// means the name was not found.
				for (int i = 1; i <= 5; i++) if (SeatName(h, i) == friend.Name.ToUpper()) seat = i;
				Assert.NotEqual(0, seat);
				// He stands up and watches (the badge counts him), then sits again (the badge goes).
				friend.Send("{\"event\":\"stand_up\"}");
				Assert.True(h.StepUntil(() => h.Shown(Table + "/TopBarCont/RightAnchor/WatcherHolder"), 5), "no watcher");
				// The badge counts one watcher, the friend who stood up.
				Assert.Equal("1", h.Label(Table + "/TopBarCont/RightAnchor/WatcherHolder/WatcherCount"));
				friend.Send("{\"event\":\"sit\"}");
				// The count returns to three when he sits again.
				Assert.True(h.StepUntil(() => GM.table.players.Count == 3, 5), "no sitting again");
				h.Wait(0.2f);
				Assert.False(h.Shown(Table + "/TopBarCont/RightAnchor/WatcherHolder"));
				friend.Send("{\"event\":\"leave_table\"}");
				Assert.True(h.StepUntil(() => GM.table.players.Count == 2, 5), "no departure");
				h.Wait(0.2f);
				// The seat he left shows an empty name.
				Assert.Equal("", SeatName(h, seat));
			}
		}

		[Fact]
		public void J36_NewUserTips() {
			using (Harness h = Start()) {
				JoinClassic(h);
				// A guest made by Start counts as a new user, which is what brings up the tip.
				Assert.True(GM.IsNewUser);
				Assert.True(h.StepUntil(() => h.Find(Table + "/TootTipPopup(Clone)") != null, 5), "no tip");
				Assert.Equal("THIS IS YOU", h.Label(Table + "/TootTipPopup(Clone)/Label"));
			}
		}

		[Fact]
		public void J58_StandUpAndSitHere() {
			// The static speed is set before the harness starts, and nothing in this test sets it
			// back.
			GameServer.GameTable.Speed = 5f;
			using (Harness h = Start()) {
				JoinClassic(h);
				// Up during the boot: the hand goes on without its players, and the table then waits.
				Assert.True(h.StepUntil(() => GM.table.state == TableStates.BootCollectionStart, 20), "no boot");
				BackMenu(h, "StandUpBtn");
				Assert.True(h.StepUntil(() => GM.player.is_watcher, 5), "no stand up");
				Assert.True(h.StepUntil(() => GM.table.state == TableStates.WaitingForPlayers, 20), "the hand never ended");
				h.Wait(0.3f);
				Assert.Equal("1", h.Label(Table + "/TopBarCont/RightAnchor/WatcherHolder/WatcherCount"));
				Assert.False(h.Shown(Table + "/GameControl"));
				Assert.True(h.Shown(Table + "/Table/Player2/SitHereState"));
				// Sit here: I am seated again at Player3, with the server-played player.
				GameObject old = h.Find(Table);
				h.Click(Table + "/Table/Player2 PlayerCtrl");
				AtTable(h, old);
				Assert.False(GM.player.is_watcher);
				Assert.Equal(GM.player.name.ToUpper(), SeatName(h, 3));
				Assert.Equal(2, GM.table.players.Count);
				// Back at a two-player table, the next round's countdown starts.
				Assert.True(h.StepUntil(() => GM.table.state == TableStates.RoundCountDownStart, 10), "no next round");
			}
		}

		[Fact]
		public void J59_SwitchTable() {
			using (Harness h = Start()) {
				JoinClassic(h);
				string first = GM.table.id;
				// The current screen is kept so that AtTable waits for the replacement.
				GameObject old = h.Find(Table);
				BackMenu(h, "SwitchTableBtn");
				AtTable(h, old);
				Assert.NotEqual(first, GM.table.id);
				Assert.Equal("Classic", GM.table.variation);
				Assert.True(h.Gone(Lobby), "still there");
				// After one table and one switch, PlayerGameCounter reads 1.
				Assert.Equal(1, GM.PlayerGameCounter);
			}
		}

		[Fact]
		public void J60_LeaveTable() {
			using (Harness h = Start()) {
				JoinClassic(h);
				BackMenu(h, "ExitTableBtn");
				ToLobby(h);
				Assert.True(h.Gone(Table), "still there");
			}
		}

		[Fact]
		public void J61_TableInfoTabs() {
			using (Harness h = Start()) {
				JoinClassic(h);
				// Six seconds outlast the 5 s arrival panel seen in J35, so InfoBtn then opens a
				// fresh panel.
				h.Wait(6f);
				h.Click(Table + "/TopBarCont/RightAnchor/InfoBtn GameplayActionCtrl");
				h.Wait(0.3f);
				string panel = Table + "/InfoPanel(Clone)";
				Assert.Equal("100", h.Label(panel + "/TableInfoCont/BootValLabel"));
				Assert.Equal("102,400", h.Label(panel + "/TableInfoCont/PotValLabel"));
				Assert.Equal("TABLE ID " + GM.table.id, h.Label(panel + "/TableIdForTesting"));
				// Each tab button shows its own container and hides the one that was shown before
				// it.
				h.Click(panel + "/HandRankingBtn InfoActionCtrl");
				Assert.True(h.Shown(panel + "/HandRankingCont"));
				Assert.False(h.Shown(panel + "/TableInfoCont"));
				h.Click(panel + "/HowToPlayBtn InfoActionCtrl");
				Assert.True(h.Shown(panel + "/HowToPlayCont"));
				Assert.False(h.Shown(panel + "/HandRankingCont"));
				h.Click(panel + "/TableInfoBtn InfoActionCtrl");
				Assert.True(h.Shown(panel + "/TableInfoCont"));
				// The close button goes through InfoOptCtrl, not InfoActionCtrl, and the panel is
				// then destroyed.
				h.Click(panel + "/CloseBtnTexture InfoOptCtrl");
				Assert.True(h.StepUntil(() => h.Gone(panel), 5), "the info panel stayed");
			}
		}

		[Fact]
		public void Mistake_VipWithoutFacebook() {
			using (Harness h = Start()) {
				ToLobby(h);
				h.Click(Lobby + "/ModeCont/VIPMode GameModeCtrl");
				h.Wait(0.2f);
				// Without a Facebook link, the VIP button shows this message in the popup and
				// opens no VIP lobby.
				Assert.Equal("Please login with FB in order to access VIP Table!", h.Label(Msg));
				Assert.True(h.Gone("VipLobby(Clone)"), "still there");
			}
		}

		[Fact]
		public void Mistake_PrivateWithoutFacebook() {
			using (Harness h = Start()) {
				ToLobby(h);
				h.Click(Lobby + "/ModeCont/PrivateMode GameModeCtrl");
				h.Wait(0.2f);
				// The Private button is refused in the same way, and no private panel is created.
				Assert.Equal("Please login with FB in order to access Private Table!", h.Label(Msg));
				Assert.True(h.Gone(Lobby + "/PrivateTable(Clone)"), "still there");
			}
		}

		[Fact]
		public void Mistake_InviteAtVipTable() {
			using (Harness h = Start()) {
				ToFbLobby(h);
				h.Click(Lobby + "/ModeCont/VIPMode GameModeCtrl");
				h.Wait(0.2f);
				JoinFrom(h, "VipLobby(Clone)/ModeCont/NoLimitMode VipLobbyOptCtrl", "Boot1");
				h.Click(Table + "/TopBarCont/RightAnchor/InviteBtn GameplayActionCtrl");
				h.Wait(0.2f);
				// At a VIP table the invite button shows a message instead of opening the friend
				// list.
				Assert.Equal("You cannot invite friends to a VIP table.", h.Label(Msg));
				Assert.True(h.Gone(Table + "/SultanInvite"), "still there");
			}
		}

		[Fact]
		public void Mistake_WatcherActing() {
			using (Harness h = Start()) {
				JoinClassic(h);
				BackMenu(h, "StandUpBtn");
				Assert.True(h.StepUntil(() => GM.player.is_watcher, 5), "no stand up");
				// A watcher who taps chat gets a message and no chat panel.
				h.Click(Table + "/TopBarCont/RightAnchor/ChatBtn GameplayActionCtrl");
				h.Wait(0.2f);
				Assert.Equal("Join a seat first..", h.Label(Msg));
				Assert.True(h.Gone(Table + "/ChatPanel(Clone)"), "still there");
			}
		}
	}
}
