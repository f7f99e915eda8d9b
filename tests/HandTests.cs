// Jobs of the hand (J37-J45, J47-J52) and its mistakes: a guest signs in, sits at a Classic
// table against the server's own player, and plays as a person would with the table's buttons.
// The server's hand timers run five times as fast, and so does the player's clock.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests {
	public class HandTests {
		const float Fast = 5f;
		const string Screen = "GameplayScreen(Clone)";
		const string Control = Screen + "/GameControl/";
		const string Me = Screen + "/Table/Player3/PlayingState/";

		// Signs in, joins a table and waits until the first hand is dealt and the turns begin; with
		// another person at the table first when asked.
		static Harness Seated(string variation = "Classic", Func<RawClient> other = null) {
			GameTable.Speed = Fast;
			Harness h = current = new Harness();
			if (other != null) other();
			Assert.True(h.StepUntil(() => h.Find("LobbyScreen(Clone)") != null, 30, 0f), "no lobby");
			if (variation == "VIP") {
				// VIP tables are for Facebook players.
				GameManager.Instance.UpgradeGuestToFb();
				Assert.True(h.StepUntil(() => GameManager.Instance.player.regType == 2, 10, 0f), "no Facebook link");
			}
			GameManager.Instance.RoomJoinReq(variation, "100");
			Assert.True(h.StepUntil(() => h.Find(Screen) != null, 10, Fast), "no table");
			Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.TurnInProgress, 20, Fast), "no turns");
			return h;
		}

		static Harness current;
		static GameTable ServerHand { get { return current.Server.Tables.All.Find(t => t.id == GameManager.Instance.table.id); } }
		static Seat MySeat { get { return ServerHand.SeatOf(GameManager.Instance.player.tpId); } }
		static Seat BotSeat { get { return ServerHand.Bot; } }
		static bool MyTurn(Harness h) { return GameManager.Instance.table.turnData.turn_player_id == GameManager.Instance.player.tpId && h.Shown(Control.TrimEnd('/')); }

		static void WaitMyTurn(Harness h) {
			Assert.True(h.StepUntil(() => MyTurn(h), 30, Fast), "my turn never came");
		}

		static void Click(Harness h, string path, string component = "GameplayActionCtrl") {
			h.Click(path + " " + component);
		}

		// The table path of a server seat as the table shows it.
		static string SeatPath(Seat s) {
			return Screen + "/Table/" + GameObject.Find(Screen).transform.FindChild("Table").GetComponent<GameTableCtrl>().GetVisibleSeatName(s.Player.tpId);
		}

		// On my turn the server is told my cards beat the other player's, then I ask for the show.
		static void WinByShow(Harness h) {
			WaitMyTurn(h);
			lock (ServerHand.Server.Sync) {
				MySeat.cards = new System.Collections.Generic.List<string> { "14S", "14H", "14D" };
				BotSeat.cards = new System.Collections.Generic.List<string> { "2C", "5D", "9H" };
			}
			Click(h, Control + "ShowBtn");
			Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.GameOver, 10, Fast), "no result");
		}

		// Back to the lobby by the back menu, and lets it start.
		static void LeaveTable(Harness h) {
			Click(h, Screen + "/TopBarCont/LeftAnchor/BackBtn");
			h.Wait(0.3f);
			Click(h, Screen + "/GameBackMenu(Clone)/ExitTableBtn", "GameBackMenuCtrl");
			h.Wait(0.2f);
		}

		[Fact]
		public void J38Turns() {
			using (Harness h = Seated()) {
				// The action bar is held off until my turn.
				Assert.Equal(GameManager.Instance.table.turnData.turn_player_id == GameManager.Instance.player.tpId, h.Shown(Control.TrimEnd('/')));
				// My turn: the timer runs on my seat and the action bar shows blind, pack and see.
				WaitMyTurn(h);
				Assert.True(h.Shown(Me + "BlindState/TimerSprite"));
				Assert.True(h.Shown(Control + "BlindBtn") && h.Shown(Control + "PackBtn") && h.Shown(Me + "BlindState/SeeCardBtn"));
				Assert.False(h.Shown(Control + "ChaalBtn"));
				// Nothing done: the turn times out, the bar goes and my seat is out of the hand.
				Assert.True(h.StepUntil(() => GameManager.Instance.player.state == "TimedOut", 40, Fast), "no time-out");
				Assert.True(h.Shown(Me + "PackState"));
				Assert.False(h.Shown(Control.TrimEnd('/')));
				Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.GameOver, 10, Fast), "no result");
				Assert.Equal(BotSeat.Player.tpId, GameManager.Instance.table.gameOverData.winner_id);
			}
		}

		[Fact]
		public void J39SeeCards() {
			using (Harness h = Seated()) {
				WaitMyTurn(h);
				Click(h, Me + "BlindState/SeeCardBtn");
				Assert.True(h.StepUntil(() => h.Shown(Me + "ProfileDetail/PlayingCard/FrontCardCont"), 10, Fast), "no cards shown");
				for (int i = 0; i < 3; i++) {
					Assert.Equal(MySeat.cards[i], h.Find(Me + "ProfileDetail/PlayingCard/FrontCardCont/CardSprite" + (i + 1)).GetComponent<UISprite>().spriteName);
				}
				// Seen on my turn: chaal replaces blind, at twice the stake.
				Assert.True(GameManager.Instance.player.isSeen);
				Assert.True(h.Shown(Control + "ChaalBtn"));
				Assert.False(h.Shown(Control + "BlindBtn"));
				Assert.False(h.Shown(Me + "BlindState/SeeCardBtn"));
				Assert.Equal(200, GameManager.Instance.table.currentBetVal);
			}
		}

		[Fact]
		public void J40AdjustTheBet() {
			using (Harness h = Seated()) {
				WaitMyTurn(h);
				long min = GameManager.Instance.table.turnData.min_bet, max = GameManager.Instance.table.turnData.max_bet;
				Click(h, Control + "IncreaseBtn");
				Assert.Equal(max, GameManager.Instance.table.currentBetVal);
				Assert.Equal(string.Format("{0:n0}", max), h.Label(Me + "ProfileDetail/ChipsVal"));
				Click(h, Control + "DecreaseBtn");
				Assert.Equal(min, GameManager.Instance.table.currentBetVal);
				Assert.Equal(string.Format("{0:n0}", min), h.Label(Me + "ProfileDetail/ChipsVal"));
				// Past the maximum nothing changes, and the bet placed is the maximum.
				Click(h, Control + "IncreaseBtn");
				Click(h, Control + "IncreaseBtn");
				Assert.Equal(max, GameManager.Instance.table.currentBetVal);
				long before = GameManager.Instance.player.chipsBal;
				Click(h, Control + "BlindBtn");
				Assert.True(h.StepUntil(() => GameManager.Instance.player.chipsBal == before - max, 10, Fast), "no bet");
			}
			// VIP tables step along the doubling ladder.
			using (Harness h = Seated("VIP")) {
				WaitMyTurn(h);
				long min = GameManager.Instance.table.turnData.min_bet;
				Click(h, Control + "IncreaseBtn");
				Assert.Equal(2 * min, GameManager.Instance.table.currentBetVal);
				Click(h, Control + "IncreaseBtn");
				Assert.Equal(4 * min, GameManager.Instance.table.currentBetVal);
				Click(h, Control + "DecreaseBtn");
				Assert.Equal(2 * min, GameManager.Instance.table.currentBetVal);
			}
		}

		[Fact]
		public void J41BlindAndChaal() {
			using (Harness h = Seated()) {
				WaitMyTurn(h);
				long before = GameManager.Instance.player.chipsBal, pot = GameManager.Instance.table.currentPot;
				Click(h, Control + "BlindBtn");
				Assert.False(h.Shown(Control.TrimEnd('/')));
				Assert.True(h.StepUntil(() => GameManager.Instance.player.chipsBal == before - 100, 10, Fast), "no blind");
				Assert.True(h.StepUntil(() => h.Label(Screen + "/TopBarCont/CenterAnchor/ChipsDetail/Balance") == string.Format("{0:n0}", before - 100), 5, Fast), "balance");
				Assert.True(h.StepUntil(() => h.Label(Screen + "/Table/PotValue") == string.Format("{0:n0}", GameManager.Instance.table.currentPot), 5, Fast), "pot");
				Assert.True(GameManager.Instance.table.currentPot > pot);
				Assert.Equal((GameManager.Instance.player.name + " has played a bet of 100 chips").ToUpper(), h.Label(Screen + "/DealerChat(Clone)/DealerChatLabel"));
				// Next turn: see, then chaal at twice the stake.
				WaitMyTurn(h);
				Click(h, Me + "BlindState/SeeCardBtn");
				Assert.True(h.StepUntil(() => h.Shown(Control + "ChaalBtn"), 5, Fast), "no chaal");
				before = GameManager.Instance.player.chipsBal;
				long chaal = GameManager.Instance.table.currentBetVal;
				Click(h, Control + "ChaalBtn");
				Assert.True(h.StepUntil(() => GameManager.Instance.player.chipsBal == before - chaal, 10, Fast), "no chaal bet");
			}
		}

		[Fact]
		public void J42Pack() {
			using (Harness h = Seated()) {
				WaitMyTurn(h);
				Click(h, Control + "PackBtn");
				Assert.True(h.StepUntil(() => GameManager.Instance.player.state == "Packed", 10, Fast), "not packed");
				Assert.True(h.Shown(Me + "PackState"));
				Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.GameOver, 10, Fast), "no result");
				Assert.Equal(BotSeat.Player.tpId, GameManager.Instance.table.gameOverData.winner_id);
			}
		}

		[Fact]
		public void J47AllIn() {
			using (Harness h = Seated()) {
				// Short of chips on my turn: the all-in panel instead of the bar; accept goes all in.
				lock (ServerHand.Server.Sync) MySeat.Player.chipsBal = 60;
				Assert.True(h.StepUntil(() => h.Find("AllInPanel(Clone)") != null, 30, Fast), "no all-in panel");
				Assert.Equal("NOT ENOUGH CHIPS. WHAT WILL YOU DO?", h.Label("AllInPanel(Clone)/SideShowLabel"));
				Click(h, "AllInPanel(Clone)/AcceptBtn", "AllInCtrl");
				Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.GameOver, 10, Fast), "no result");
				Assert.Equal("AllIn", GameManager.Instance.table.turnData.previous_turn.player_state);
				Assert.Equal((GameManager.Instance.player.name + " asked for a show").ToUpper(), h.Label(Screen + "/DealerChat(Clone)/DealerChatLabel"));
			}
			using (Harness h = Seated()) {
				// Cancel packs.
				lock (ServerHand.Server.Sync) MySeat.Player.chipsBal = 60;
				Assert.True(h.StepUntil(() => h.Find("AllInPanel(Clone)") != null, 30, Fast), "no all-in panel");
				Click(h, "AllInPanel(Clone)/CancelBtn", "AllInCtrl");
				Assert.True(h.StepUntil(() => GameManager.Instance.player.state == "Packed", 10, Fast), "not packed");
			}
		}

		[Fact]
		public void NotEnoughChips() {
			using (Harness h = Seated()) {
				// Enough for a blind, not for the chaal once the cards are seen.
				lock (ServerHand.Server.Sync) MySeat.Player.chipsBal = 150;
				WaitMyTurn(h);
				Click(h, Me + "BlindState/SeeCardBtn");
				Assert.True(h.StepUntil(() => h.Shown(Control + "ChaalBtn"), 5, Fast), "no chaal");
				Click(h, Control + "ChaalBtn");
				Assert.Equal("You don't have enough chips to play this turn!", h.Label("MessagePopup(Clone)/MsgLabel"));
				Assert.True(h.StepUntil(() => GameManager.Instance.player.state == "Packed", 10, Fast), "not packed");
			}
		}

		[Fact]
		public void J48Result() {
			using (Harness h = Seated()) {
				long pot = 0;
				WaitMyTurn(h);
				pot = GameManager.Instance.table.currentPot;
				// A hand that does not fill the level.
				lock (ServerHand.Server.Sync) MySeat.Player.levelup_xp_in = 1000;
				WinByShow(h);
				// The dealer tells the show, then the winner.
				string name = GameManager.Instance.player.name.ToUpper();
				Assert.Equal(name + " ASKED FOR A SHOW", h.Label(Screen + "/DealerChat(Clone)/DealerChatLabel"));
				// The pot counts the show's bet, which came with the result.
				Assert.True(GameManager.Instance.table.currentPot > pot);
				Assert.Equal(string.Format("{0:n0}", GameManager.Instance.table.currentPot), h.Label(Screen + "/Table/PotValue"));
				GameOverData g = GameManager.Instance.table.gameOverData;
				Assert.Equal(GameManager.Instance.player.tpId, g.winner_id);
				Assert.Equal(g.winner_id, g.current_crown);
				// The winner's ring and text, the crown, then the pot goes to the winner.
				Assert.True(h.StepUntil(() => h.Find(Screen + "/Table/Player3/WinAnimation") != null, 5, Fast), "no ring");
				Assert.True(h.Shown(Me + "ProfileDetail/WinnerText"));
				Assert.True(h.StepUntil(() => h.Label(Screen + "/DealerChat(Clone)/DealerChatLabel") == name + " HAS WON THIS ROUND", 5, Fast), "no winner line");
				// Both hands are shown.
				Assert.True(h.StepUntil(() => h.Shown(SeatPath(BotSeat) + "/PlayingState/ProfileDetail/PlayingCard/FrontCardCont"), 5, Fast), "cards");
				Assert.Equal("2C", h.Find(SeatPath(BotSeat) + "/PlayingState/ProfileDetail/PlayingCard/FrontCardCont/CardSprite1").GetComponent<UISprite>().spriteName);
				Assert.True(h.StepUntil(() => h.Shown(Me + "BlindState/Crown") || h.Shown(Me + "SeenState/Crown"), 5, Fast), "no crown");
				Assert.True(h.StepUntil(() => h.Label(Screen + "/Table/PotValue") == "0", 5, Fast), "pot not collected");
				Assert.Equal(MySeat.Player.chipsBal, GameManager.Instance.player.chipsBal);
				Assert.Equal(string.Format("{0:n0}", MySeat.Player.chipsBal), h.Label(Screen + "/TopBarCont/CenterAnchor/ChipsDetail/Balance"));
				// The hand's xp on the top bar.
				Assert.Equal("100", h.Label(Screen + "/TopBarCont/LeftAnchor/LevelDetail/PointsLabel"));
				Assert.Equal("900", h.Label(Screen + "/TopBarCont/LeftAnchor/LevelDetail/LevelUpInVal"));
				// The next round.
				Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.RoundCountDownStart, 20, Fast), "no next round");
				// The lobby shows the server's xp (with the next hand's when left during it).
				LeaveTable(h);
				GameServer.Account a = h.Server.Accounts.ById(GameManager.Instance.player.tpId);
				Assert.True(h.StepUntil(() => h.Label("LobbyScreen(Clone)/LeftAnchor/LevelDetail/PointsLabel") == a.xp.ToString("n0")
					&& h.Label("LobbyScreen(Clone)/LeftAnchor/LevelDetail/LevelUpInVal") == a.levelup_xp_in.ToString("n0"), 5, Fast), "lobby xp");
			}
		}

		[Fact]
		public void J49LevelUp() {
			using (Harness h = Seated()) {
				Assert.Equal(1, GameManager.Instance.player.level);
				WinByShow(h);
				Assert.True(h.StepUntil(() => h.Find("LevelUpAnim(Clone)") != null, 5, Fast), "no level-up");
				Assert.Equal(2, GameManager.Instance.player.level);
				Assert.Equal("2", h.Label(Screen + "/TopBarCont/LeftAnchor/LevelDetail/LevelVal"));
				Assert.Equal("LEVEL 2", h.Label("LevelUpAnim(Clone)/SharingOptions/LevelupVal"));
			}
		}

		[Fact]
		public void J51AchievementUnlocked() {
			using (Harness h = Seated()) {
				WinByShow(h);
				Assert.True(h.StepUntil(() => h.Find("InGameAchievementPopup(Clone)") != null, 5, Fast), "no popup");
				Assert.True(GameManager.Instance.player.achievements.Exists(a => a.name == "First Win" && a.is_unlocked));
				Click(h, "InGameAchievementPopup(Clone)", "InGameAchievementCtrl");
				Assert.True(h.StepUntil(() => h.Find("AchievementDetailed(Clone)") != null, 5, Fast), "no detail card");
				Assert.Equal("FIRST WIN", h.Label("AchievementDetailed(Clone)/AchievementContain/AchievementName"));
				// The ace of spades.
				Assert.Equal("A", h.Label("AchievementDetailed(Clone)/AchievementContain/CardVal"));
				Assert.Equal("Suite/Spade", h.Find("AchievementDetailed(Clone)/AchievementContain/CardType").GetComponent<UITexture>().mainTexture.name);
				// The lobby after the table counts them unread (first win, trail) with the welcome one.
				LeaveTable(h);
				Assert.Equal("3", h.Label("LobbyScreen(Clone)/RightAnchor/AchievementBtn/UnreadLabel"));
			}
		}

		[Fact]
		public void ShareLevelUp() {
			using (Harness h = Seated()) {
				WinByShow(h);
				Assert.True(h.StepUntil(() => h.Find("LevelUpAnim(Clone)") != null, 5, Fast), "no level-up");
				Assert.True(h.StepUntil(() => h.Label("LevelUpAnim(Clone)/SharingOptions/LevelupVal") == "LEVEL 2", 2, Fast));
				using (Device device = new Device()) {
					Click(h, "LevelUpAnim(Clone)/SharingOptions/TwitterBtnTexture", "LevelupSharingCtrl");
					string text = GameManager.Instance.DealerChatMessages.LevelUp[2].Replace("%NAME", GameManager.Instance.player.name) + " " + GameManager.Instance.config.brag_lvl;
					Assert.Contains("open URL https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text), device.Text);
				}
			}
		}

		[Fact]
		public void ShareAchievement() {
			using (Harness h = Seated()) {
				WinByShow(h);
				Assert.True(h.StepUntil(() => h.Find("InGameAchievementPopup(Clone)") != null, 5, Fast), "no popup");
				Click(h, "InGameAchievementPopup(Clone)", "InGameAchievementCtrl");
				Assert.True(h.StepUntil(() => h.Find("AchievementDetailed(Clone)") != null, 5, Fast), "no detail card");
				TpAchievement a = GameManager.Instance.player.achievements.Find(x => x.name.ToUpper() == h.Label("AchievementDetailed(Clone)/AchievementContain/AchievementName"));
				using (Device device = new Device()) {
					Click(h, "AchievementDetailed(Clone)/ShareCont/WhatsAppBtn", "AchievementDetailOtpCtrl");
					Assert.Contains("open URL whatsapp://send?text=" + WWW.EscapeURL(a.snap_msg + " " + GameManager.Instance.config.brag_ach), device.Text);
				}
			}
		}

		[Fact]
		public void J37RoundStart() {
			GameTable.Speed = Fast;
			using (Harness h = current = new Harness()) {
				Assert.True(h.StepUntil(() => h.Find("LobbyScreen(Clone)") != null, 30, 0f), "no lobby");
				GameManager.Instance.RoomJoinReq("Classic", "100");
				Assert.True(h.StepUntil(() => h.Find(Screen) != null, 10, Fast), "no table");
				// The countdown, with the dealer's line counting the seconds down.
				Assert.True(h.StepUntil(() => h.Find("CountDownAnim(Clone)") != null, 10, Fast), "no countdown");
				Assert.False(h.Shown(Control.TrimEnd('/')));
				Assert.True(h.StepUntil(() => h.Find("DealerChat(Clone)") != null, 5, Fast), "no dealer line");
				// The boot: both seats pay it into the pot.
				Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.BootCollectionStart, 10, Fast), "no boot");
				Assert.True(h.StepUntil(() => h.Label(Screen + "/Table/PotValue") == "200", 10, Fast), "pot " + h.Label(Screen + "/Table/PotValue"));
				// The deal: the card animation, then card backs on both seats.
				Assert.True(h.StepUntil(() => h.Find("CardDistAnim(Clone)") != null, 10, Fast), "no deal");
				Assert.True(h.StepUntil(() => h.Shown(Me + "ProfileDetail/PlayingCard/StaticCardCont") && h.Shown(SeatPath(BotSeat) + "/PlayingState/ProfileDetail/PlayingCard/StaticCardCont"), 10, Fast), "no cards");
				Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.TurnInProgress, 10, Fast), "no turns");
				// The boot came off the balance the table was joined with (a daily bonus may have come first).
				Assert.Equal(GameManager.Instance.InitialChipBal - 100, GameManager.Instance.player.chipsBal);
			}
		}
	

		/// <summary>
		/// A second person at the table, on a plain connection: sees on the first turn, then bets
		/// the minimum, and asks the player before him for a side show when he may (once a hand).
		/// </summary>
		static RawClient OtherPerson() {
			bool seen = false, asked = false;
			RawClient c = new RawClient(delegate(RawClient me, JsonObject m) {
				string ev = (string)m["event"];
				if (ev == "table_state" && (string)m["table"]["state"] == "BootCollectionStart") seen = asked = false;
				if (ev != "turn" || (string)m["turnData"]["turn_player_id"] != me.Id) return;
				Thread.Sleep(200);
				if (!seen) { seen = true; me.Send("{\"event\":\"see\"}"); }
				if ((bool)m["turnData"]["can_side_show"] && !asked) { asked = true; me.Send("{\"event\":\"show\",\"amount\":0,\"bomb\":0}"); }
				else me.Send("{\"event\":\"bet\",\"amount\":0}");
			});
			c.SignIn().Join("Classic", "100");
			return c;
		}

		// My turns: see, then chaal, until cond holds.
		static void PlayUntil(Harness h, Func<bool> cond) {
			Assert.True(h.StepUntil(delegate() {
				if (cond()) return true;
				if (MyTurn(h) && h.Shown(Me + "BlindState/SeeCardBtn")) h.Run("click " + Me + "BlindState/SeeCardBtn GameplayActionCtrl");
				else if (MyTurn(h) && h.Shown(Control + "ChaalBtn") && !cond()) h.Run("click " + Control + "ChaalBtn GameplayActionCtrl");
				return false;
			}, 60, Fast), "never came");
		}

		[Fact]
		public void J44SideShow() {
			RawClient other = null;
			using (Harness h = Seated("Classic", () => other = OtherPerson()))
			using (other) {
				// The other person asks me: my panel with accept and cancel; I accept.
				PlayUntil(h, () => h.Find("SideshowPanel(Clone)") != null && h.Find("SideshowPanel(Clone)").GetComponent<SideShowCtrl>().requested_to == GameManager.Instance.player.tpId);
				Assert.Contains("SIDESHOW", h.Label("SideshowPanel(Clone)/SideShowLabel"));
				lock (ServerHand.Server.Sync) {
					MySeat.cards = new System.Collections.Generic.List<string> { "14S", "14H", "14D" };
					ServerHand.SeatOf(other.Id).cards = new System.Collections.Generic.List<string> { "2C", "5D", "9H" };
				}
				Click(h, "SideshowPanel(Clone)/AcceptBtn", "SideShowCtrl");
				// Both hands are shown, and the winner gets the ring.
				Assert.True(h.StepUntil(() => h.Shown(Me + "ProfileDetail/PlayingCard/FrontCardCont"), 5, Fast), "my cards");
				Assert.True(h.StepUntil(() => GameObject.Find("SideShowWinAnimation") != null, 5, Fast), "no winner ring");
				// He lost: packed, with his shown cards left a while on his seat.
				string loser = SeatPath(ServerHand.SeatOf(other.Id)) + "/PlayingState/ProfileDetail/PlayingCard/FrontCardCont";
				Assert.True(h.StepUntil(() => GameManager.Instance.table.turnData.turn_player_id != other.Id, 5, Fast), "no next turn");
				Assert.True(h.Shown(loser));
				Assert.True(h.StepUntil(() => !h.Shown(loser), 10, Fast), "his cards stayed");
				// The next hand: he asks again and I decline.
				Assert.True(h.StepUntil(() => GameManager.Instance.table.state == TableStates.BootCollectionStart, 60, Fast), "no next hand");
				PlayUntil(h, () => h.Find("SideshowPanel(Clone)") != null && h.Find("SideshowPanel(Clone)").GetComponent<SideShowCtrl>().requested_to == GameManager.Instance.player.tpId);
				Click(h, "SideshowPanel(Clone)/CancelBtn", "SideShowCtrl");
				Assert.True(h.StepUntil(() => h.Find("DealerChat(Clone)") != null && h.Label("DealerChat(Clone)/DealerChatLabel").Contains("DECLINED"), 5, Fast), "no decline line");
			}
		}

		[Fact]
		public void J45Bomb() {
			RawClient other = null;
			using (Harness h = Seated("Classic", () => other = OtherPerson()))
			using (other) {
				lock (ServerHand.Server.Sync) MySeat.Player.bomb_count = 1;
				GameManager.Instance.player.bomb_count = 1;
				// Seen, with the player before me seen: the bomb goes to him and is not asked.
				PlayUntil(h, () => MyTurn(h) && h.Shown(Control + "BombBtn") && GameManager.Instance.table.turnData.can_side_show);
				Click(h, Control + "BombBtn");
				Assert.True(h.StepUntil(() => GameManager.Instance.player.bomb_count == 0, 5, Fast), "no bomb");
				Assert.Equal("0", h.Label(Control + "BombBtn/Count"));
				// The chips spin from my seat towards his, then the bomb goes off.
				string spin = Me + "ProfileDetail/ChipSpinAnim_" + (SeatPath(BotSeat).EndsWith("1") ? "01" : SeatPath(BotSeat).Substring(SeatPath(BotSeat).Length - 1));
				Assert.True(h.Shown(spin), "no spin");
				Assert.True(h.StepUntil(() => !h.Shown(spin), 5, Fast), "the spin never ended");
				Assert.True(h.Shown(SeatPath(BotSeat) + "/PlayingState/ProfileDetail/grenade blast"));
				Assert.True(h.StepUntil(() => GameObject.Find("SideShowWinAnimation") != null, 5, Fast), "no result");
			}
		}

		[Fact]
		public void SideShowNotAllowed() {
			RawClient other = null;
			using (Harness h = Seated("Classic", () => other = OtherPerson()))
			using (other) {
				// Three players, I am blind: a side show is not offered; its greyed button does nothing.
				WaitMyTurn(h);
				Assert.False(GameManager.Instance.table.turnData.can_side_show);
				Click(h, Control + "SideShowBtn");
				h.StepUntil(() => false, 1, Fast);
				Assert.True(MyTurn(h));
				Assert.True(h.Gone("SideshowPanel(Clone)"));
			}
		}
	}
}
