// Stand-in for the game server: the hand at one table. It deals from a shuffled
// deck, runs the round states and the turn timer, takes the bets, see, pack, show, side show, bomb
// and all-in, decides by the usual three-card ranking, moves the chips, sends level-ups and
// achievements, and plays the server's own seat plainly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {
	/// <summary>
	/// The hand of a table (Tables.cs holds the table and its seats; the seat's hand fields are
	/// state: Idle (not in this hand), Active, Packed or TimedOut, isSeen, is_all_in, cards).
	/// </summary>
	public partial class GameTable {
		/// <summary>How fast the hand's timers run (tests make them run faster).</summary>
		public static float Speed = 1f;
		public const int CountDown = 5;

		long stake;
		string crown, lastWinner, turnId, ssBy, ssTo;
		int gen;
		readonly Dictionary<Seat, int> blinds = new Dictionary<Seat, int>();
		readonly List<Timer> timers = new List<Timer>();
		static readonly Random deal = new Random();

		public Seat SeatOf(string id) {
			return Seated.FirstOrDefault(s => s.Player.tpId == id);
		}

		static bool InHand(Seat s) { return s.state == "Active"; }

		List<Seat> Playing { get { return Seated.Where(InHand).ToList(); } }

		// Hooks of Tables.cs

		partial void RoundCanStart() {
			CountDownStart();
		}

		partial void BotTurn(Seat bot) {
			BotPlay(bot);
		}

		partial void SeatLeaving(Seat seat) {
			if (InHand(seat)) Fold(seat, "Packed");
		}

		// Timers: every step of a round runs under Server.Sync; a newer step cancels older ones.

		void After(float seconds, Action action) {
			int g = gen;
			Timer t = null;
			t = new Timer(delegate {
				lock (Server.Sync) {
					timers.Remove(t);
					if (g == gen) {
						try { action(); } catch (Exception e) { Server.Log("hand error: " + e); }
					}
				}
			}, null, Math.Max(1, (int)(seconds * 1000 / Speed)), Timeout.Infinite);
			timers.Add(t);
		}

		// Round states

		/// <summary>After a round: the next one when two can play, else the table waits.</summary>
		void NextRound() {
			state = "WaitingForPlayers";
			if (Seated.Count(x => x.Player.chipsBal >= bootAmount) >= 2) CountDownStart();
			else SendState();
		}

		void SendState(bool withCards = false) {
			JsonObject t = new JsonObject();
			t["state"] = state;
			t["roundStartsIn"] = state == "RoundCountDownStart" ? CountDown : 3;
			t["currentPot"] = currentPot;
			t["currentBetVal"] = currentBetVal = stake;
			t["hukumCardVal"] = hukumCardVal;
			t["dealer_index"] = dealer_index;
			t["all_packed"] = all_packed = false;
			JsonArray ps = new JsonArray();
			foreach (Seat s in Seated) {
				JsonObject p = HandJson(s);
				if (withCards) p["cards"] = new JsonArray();
				ps.Add(p);
			}
			Broadcast(Server.Msg("table_state", "table", t, "players", ps));
		}

		static JsonObject HandJson(Seat s) {
			JsonObject p = new JsonObject();
			p["tpId"] = s.Player.tpId;
			p["state"] = s.state;
			p["isSeen"] = s.isSeen;
			p["is_all_in"] = s.is_all_in;
			p["chipsBal"] = s.Player.chipsBal;
			return p;
		}

		void CountDownStart() {
			gen++;
			state = "RoundCountDownStart";
			currentPot = 0;
			foreach (Seat s in Seated) { s.state = "Idle"; s.isSeen = false; s.is_all_in = false; }
			SendState();
			After(CountDown, BootCollection);
		}

		void BootCollection() {
			List<Seat> ready = Seated.Where(s => s.Player.chipsBal >= bootAmount).ToList();
			if (ready.Count < 2) { NextRound(); return; }
			state = "BootCollectionStart";
			stake = bootAmount;
			currentPot = 0;
			foreach (Seat s in ready) {
				s.state = "Active";
				blinds[s] = 0;
				s.Player.chipsBal -= bootAmount;
				currentPot += bootAmount;
			}
			Deal();
			List<Seat> playing = Playing;
			int d = playing.FindIndex(s => s.Player.tpId == dealer_index);
			dealer_index = playing[(d + 1) % playing.Count].Player.tpId;
			SendState(true);
			After(1.5f, delegate {
				state = "CardDealingStart";
				SendState();
				After(3.5f, delegate {
					state = "TurnInProgress";
					SendState();
					// The turn goes on after the dealer, or after the first seat when he has left; with no one
					// left in the hand the table waits.
					List<Seat> p = Playing;
					if (p.Count == 0) NextRound();
					else NextTurn(SeatOf(dealer_index) ?? p[0], false);
				});
			});
		}

		/// <summary>Three cards each from a shuffled deck: names are rank then suit ("14S" = ace of spades).</summary>
		void Deal() {
			List<string> deck = new List<string>();
			foreach (char suit in "CDHS")
				for (int r = 2; r <= 14; r++) deck.Add(r.ToString() + suit);
			deck = deck.OrderBy(c => deal.Next()).ToList();
			int n = 0;
			foreach (Seat s in Playing) {
				s.cards = new List<string> { deck[n++], deck[n++], deck[n++] };
				// Joker: each player's first card is the joker, which stands for any card.
				if (variation == "Joker") s.cards[0] = "*";
			}
			hukumCardVal = variation == "Hukam" ? deck[n] : "-1";
		}

		// Turns

		long MinBet(Seat s) { return s.isSeen ? 2 * stake : stake; }

		long MaxBet(Seat s) {
			// VIP and All-In tables have no limit but the ladder: up to eight times the stake.
			long max = (variation == "VIP" || variation == "AllIn" ? 8 : 2) * MinBet(s);
			long limit = s.isSeen ? chaalLimit : blindLimit;
			if (limit > 0 && max > limit) max = Math.Max(limit, MinBet(s));
			return max;
		}

		Seat Before(Seat s) {
			List<Seat> p = Playing;
			int i = p.IndexOf(s);
			return i < 0 ? null : p[(i - 1 + p.Count) % p.Count];
		}

		bool CanSideShow(Seat s) {
			Seat prev = Before(s);
			return Playing.Count > 2 && s.isSeen && prev != null && prev != s && prev.isSeen;
		}

		/// <summary>The turn passes to the next player in the hand after from.</summary>
		void NextTurn(Seat from, bool timedOut) {
			List<Seat> p = Seated.Where(s => InHand(s) || s == from).OrderBy(s => s.Index).ToList();
			int i = p.IndexOf(from);
			Seat next = null;
			for (int k = 1; k <= p.Count; k++) {
				Seat c = p[(i + k) % p.Count];
				if (InHand(c) && !c.is_all_in) { next = c; break; }
			}
			if (next == null || Playing.Count < 2) { ShowDown(); return; }
			Turn(next, from, timedOut);
		}

		void Turn(Seat p, Seat last, bool timedOut) {
			gen++;
			turnId = p.Player.tpId;
			JsonObject td = TurnData(p);
			td["last_turn_id"] = last == null ? "" : last.Player.tpId;
			td["last_turn_timedout"] = timedOut;
			JsonArray ps = new JsonArray();
			foreach (Seat s in Seated) {
				JsonObject j = HandJson(s);
				j["lacks_chips"] = s.lacks_chips = InHand(s) && s.Player.chipsBal < MinBet(s);
				ps.Add(j);
			}
			JsonObject t = new JsonObject();
			t["currentBetVal"] = MinBet(p);
			t["currentPot"] = currentPot;
			Broadcast(Server.Msg("turn", "turnData", td, "currentBetVal", MinBet(p), "table", t, "players", ps));
			After(turn_time, delegate { TimeOut(p); });
			if (p.IsBot) After(1.5f, delegate { BotTurn(p); });
		}

		JsonObject TurnData(Seat p) {
			JsonObject td = new JsonObject();
			td["turn_player_id"] = p.Player.tpId;
			td["can_show"] = Playing.Count == 2;
			td["can_side_show"] = CanSideShow(p);
			td["min_bet"] = MinBet(p);
			td["max_bet"] = MaxBet(p);
			return td;
		}

		void TimeOut(Seat p) {
			if (turnId != p.Player.tpId || !InHand(p)) return;
			Fold(p, "TimedOut");
		}

		/// <summary>Packed or timed out: out of the hand; the last one left wins.</summary>
		void Fold(Seat p, string how) {
			bool onTurn = turnId == p.Player.tpId;
			p.state = how;
			JsonObject j = HandJson(p);
			Broadcast(Server.Msg("player_state", "packed", p.Player.tpId, "players", new JsonArray(j)));
			// A side show waiting for him is off; the turn goes on from the one who asked.
			Seat asker = null;
			if (ssBy != null && (ssBy == p.Player.tpId || ssTo == p.Player.tpId)) {
				asker = SeatOf(ssBy);
				ssBy = ssTo = null;
			}
			if (state != "TurnInProgress") return;
			if (Playing.Count == 1) { GameOver(Playing[0], true); return; }
			if (onTurn) NextTurn(p, how == "TimedOut");
			else if (asker != null) NextTurn(asker, false);
		}

		// Requests, from the Server switch

		public static void Handle(Server server, Session s, string ev, JsonObject msg) {
			GameTable t = server.Tables.Of(s);
			Seat seat = t == null ? null : t.SeatOf(s);
			if (seat == null) { s.Send(Server.Msg("error", "for", ev, "msg", "Please wait for the next round.")); return; }
			t.Act(seat, s, ev, msg);
		}

		void Error(Session s, string ev, string text) {
			if (s != null) s.Send(Server.Msg("error", "for", ev, "msg", text));
		}

		void Act(Seat p, Session s, string ev, JsonObject msg) {
			if (state != "TurnInProgress" || !InHand(p)) { Error(s, ev, "Please wait for the next round."); return; }
			switch (ev) {
			case "see": See(p); return;
			case "pack": Fold(p, "Packed"); return;
			case "accept_side_show":
			case "decline_side_show":
				if (ssTo != p.Player.tpId) { Error(s, ev, "There is no side show for you."); return; }
				SideShowAnswer(ev == "accept_side_show");
				return;
			}
			if (turnId != p.Player.tpId || ssBy != null) { Error(s, ev, "Please wait for your turn."); return; }
			long amount = msg["amount"] != null ? (long)msg["amount"] : MinBet(p);
			switch (ev) {
			case "bet":
				if (amount > MaxBet(p)) { Error(s, ev, "You can't bet more than " + MaxBet(p) + "."); return; }
				if (amount < MinBet(p)) amount = MinBet(p);
				if (p.Player.chipsBal < amount) { Error(s, ev, "You don't have enough chips to play this turn!"); return; }
				Bet(p, amount, false);
				if (potLimit > 0 && currentPot >= potLimit) ShowDown();
				else NextTurn(p, false);
				return;
			case "all_in":
				if (p.Player.chipsBal >= MinBet(p) || p.Player.chipsBal <= 0) { Error(s, ev, "All-in is only for a player short of chips."); return; }
				Bet(p, p.Player.chipsBal, true);
				ShowDown();
				return;
			case "show": {
				bool bomb = msg["bomb"] != null && (int)msg["bomb"] == 1;
				if (amount < MinBet(p)) amount = MinBet(p);
				if (p.Player.chipsBal < amount) { Error(s, ev, "You don't have enough chips to play this turn!"); return; }
				if (!bomb && Playing.Count == 2) { Bet(p, amount, false); ShowDown(); return; }
				if (!CanSideShow(p)) { Error(s, ev, "A side show is not allowed now."); return; }
				if (bomb && p.Player.bomb_count <= 0) { Error(s, ev, "You have no bombs left."); return; }
				Bet(p, amount, false);
				SideShowRequest(p, Before(p), bomb);
				return;
			}
			}
		}

		void See(Seat p) {
			if (p.isSeen) return;
			p.isSeen = true;
			bool onTurn = turnId == p.Player.tpId;
			JsonObject t = new JsonObject();
			if (onTurn) t["currentBetVal"] = MinBet(p);
			foreach (Session s in Sessions.ToList()) {
				JsonObject j = HandJson(p);
				if (s == p.Session) j["cards"] = new JsonArray(p.cards.Select(c => (JsonNode)c).ToArray());
				JsonObject m = Server.Msg("see_cards", "player_id", p.Player.tpId, "players", new JsonArray(j));
				if (s == p.Session) m["cards"] = new JsonArray(p.cards.Select(c => (JsonNode)c).ToArray());
				if (onTurn) { m["turnData"] = TurnData(p); m["table"] = JsonNode.Parse(t.ToJsonString()); }
				s.Send(m);
			}
		}

		void Bet(Seat p, long amount, bool allIn) {
			p.Player.chipsBal -= amount;
			currentPot += amount;
			if (allIn) p.is_all_in = true;
			else {
				stake = p.isSeen ? amount / 2 : amount;
				if (!p.isSeen) blinds[p] = Blinds(p) + 1;
			}
			JsonObject prev = new JsonObject();
			prev["player_id"] = p.Player.tpId;
			prev["player_state"] = allIn ? "AllIn" : "Active";
			prev["last_bet"] = amount;
			JsonObject td = new JsonObject();
			td["last_bet"] = amount;
			td["previous_turn"] = prev;
			JsonObject t = new JsonObject();
			t["currentPot"] = currentPot;
			Broadcast(Server.Msg("bet", "player_id", p.Player.tpId, "amount", amount, "chipsBal", p.Player.chipsBal, "currentPot", currentPot,
				"turnData", td, "table", t, "players", new JsonArray(HandJson(p))));
		}

		// Side show and bomb: to the previous player in the hand; a bomb is not asked, it is thrown.

		void SideShowRequest(Seat by, Seat to, bool bomb) {
			gen++;
			ssBy = by.Player.tpId;
			ssTo = to.Player.tpId;
			if (bomb) by.Player.bomb_count--;
			Broadcast(Server.Msg("side_show_request", "requested_by", ssBy, "requested_to", ssTo, "time_remain", ssturn_time.ToString(), "is_bomb", bomb));
			if (bomb || to.IsBot) After(1.5f, delegate { SideShowAnswer(true); });
			else After(ssturn_time, delegate { SideShowAnswer(false); });
		}

		void SideShowAnswer(bool accept) {
			Seat by = SeatOf(ssBy), to = SeatOf(ssTo);
			ssBy = ssTo = null;
			if (by == null || to == null) return;
			gen++;
			if (!accept) {
				Broadcast(Server.Msg("side_show_decline", "requested_by", by.Player.tpId, "requested_to", to.Player.tpId));
				NextTurn(by, false);
				return;
			}
			// Equal hands: the one who asked loses.
			Seat winner = Compare(by, to) > 0 ? by : to;
			Seat loser = winner == by ? to : by;
			loser.state = "Packed";
			JsonArray ps = new JsonArray();
			foreach (Seat s in new[] { by, to }) {
				JsonObject j = new JsonObject();
				j["tpId"] = s.Player.tpId;
				j["cards"] = new JsonArray(s.cards.Select(c => (JsonNode)c).ToArray());
				// The loser's shown cards stay a while after he is packed.
				j["packed_by_side_show"] = s == loser;
				ps.Add(j);
			}
			Broadcast(Server.Msg("side_show_accept", "requested_by", by.Player.tpId, "requested_to", to.Player.tpId, "winner_id", winner.Player.tpId, "players", ps));
			After(2f, delegate {
				JsonObject j = HandJson(loser);
				j["packed_by_side_show"] = true;
				Broadcast(Server.Msg("player_state", "players", new JsonArray(j)));
				NextTurn(by, false);
			});
		}

		// The result

		void ShowDown() {
			List<Seat> p = Playing;
			Seat best = p[0];
			foreach (Seat s in p) if (Compare(s, best) > 0) best = s;
			GameOver(best, false);
		}

		int Compare(Seat a, Seat b) {
			long x = Score(a.cards), y = Score(b.cards);
			if (variation == "Muflis") { x = -x; y = -y; }
			return x.CompareTo(y);
		}

		/// <summary>
		/// Trail > pure sequence > sequence > colour > pair > high card; A-K-Q is the top sequence
		/// and A-2-3 the next. Wild cards (the joker, the cards of the Hukam card's rank) take the
		/// value that scores best.
		/// </summary>
		long Score(List<string> cards) {
			string wildRank = hukumCardVal != "-1" ? hukumCardVal.Substring(0, hukumCardVal.Length - 1) : null;
			List<string> fixedCards = new List<string>();
			int wilds = 0;
			foreach (string c in cards) {
				if (c == "*" || (wildRank != null && c.Substring(0, c.Length - 1) == wildRank)) wilds++;
				else fixedCards.Add(c);
			}
			return Best(fixedCards, wilds);
		}

		static long Best(List<string> cards, int wilds) {
			if (wilds == 0) return Plain(cards);
			long best = long.MinValue;
			foreach (char suit in "CDHS")
				for (int r = 2; r <= 14; r++) {
					List<string> c = new List<string>(cards) { r.ToString() + suit };
					best = Math.Max(best, Best(c, wilds - 1));
				}
			return best;
		}

		static long Plain(List<string> cards) {
			int[] r = cards.Select(c => int.Parse(c.Substring(0, c.Length - 1))).OrderByDescending(x => x).ToArray();
			bool colour = cards.All(c => c[c.Length - 1] == cards[0][cards[0].Length - 1]);
			bool a23 = r[0] == 14 && r[1] == 3 && r[2] == 2;
			bool seq = a23 || (r[0] - 1 == r[1] && r[1] - 1 == r[2]);
			long high = r[0] * 225 + r[1] * 15 + r[2];
			int cat; long key;
			if (r[0] == r[2]) { cat = 5; key = r[0]; }
			else if (seq) { cat = colour ? 4 : 3; key = a23 ? 27 : r[0] * 2; }
			else if (colour) { cat = 2; key = high; }
			else if (r[0] == r[1] || r[1] == r[2]) { cat = 1; key = r[1] * 15 + (r[0] == r[1] ? r[2] : r[0]); }
			else { cat = 0; key = high; }
			return cat * 10000L + key;
		}

		void GameOver(Seat winner, bool allPacked) {
			gen++;
			turnId = null;
			ssBy = ssTo = null;
			state = "GameOver";
			long won = currentPot;
			winner.Player.chipsBal += won;
			winner.Player.handsWon++;
			if (won > winner.Player.bestPot) winner.Player.bestPot = won;
			if (!allPacked) winner.Player.bestHand = string.Join(",", winner.cards);
			string previous = crown;
			string last = lastWinner;
			crown = lastWinner = winner.Player.tpId;
			List<Seat> inHand = Seated.Where(s => s.state != "Idle").ToList();
			// The hand's xp goes with the result; the level-ups and achievements follow it (Earn).
			List<Seat> levelled = inHand.Where(s => Gain(s.Player, s == winner)).ToList();
			JsonArray ps = new JsonArray();
			foreach (Seat s in Seated) {
				JsonObject j = HandJson(s);
				j["IsRoundWinner"] = s == winner;
				ps.Add(j);
				if (!inHand.Contains(s)) continue;
				s.Player.handsPlayed++;
				if (!allPacked && InHand(s)) j["cards"] = new JsonArray(s.cards.Select(c => (JsonNode)c).ToArray());
				// handsPlayed is not sent: the table counts it itself at the result.
				j["handsWon"] = s.Player.handsWon;
				j["xp"] = s.Player.xp;
				j["levelup_xp_in"] = s.Player.levelup_xp_in;
			}
			JsonObject g = new JsonObject();
			g["previous_crown"] = previous ?? winner.Player.tpId;
			g["current_crown"] = winner.Player.tpId;
			g["winner_id"] = winner.Player.tpId;
			g["last_round_winner"] = last ?? winner.Player.tpId;
			JsonObject t = new JsonObject();
			t["currentPot"] = won;
			t["all_packed"] = allPacked;
			t["gameOverData"] = g;
			Broadcast(Server.Msg("game_over", "table", t, "players", ps, "big_win", won >= 20 * bootAmount));
			currentPot = 0;
			foreach (Seat s in inHand) Earn(s, s == winner, !allPacked, won, levelled.Contains(s));
			After(7f, NextRound);
		}

		/// <summary>XP for a hand played (more for a win); true when it fills the level, which goes up.</summary>
		static bool Gain(Account a, bool won) {
			int xp = won ? 100 : 60;
			a.xp += xp;
			a.levelup_xp_in -= xp;
			if (a.levelup_xp_in > 0) return false;
			a.level++;
			a.levelup_xp_in += 100 * a.level;
			return true;
		}

		/// <summary>The level-up when the hand filled the level, and achievements when earned.</summary>
		void Earn(Seat s, bool won, bool showed, long pot, bool levelUp) {
			Account a = s.Player;
			if (levelUp) {
				JsonObject p = new JsonObject();
				p["level"] = a.level;
				p["xp"] = a.xp;
				p["levelup_xp_in"] = a.levelup_xp_in;
				p["chipsBal"] = a.chipsBal;
				if (s.Session != null) s.Session.Send(Server.Msg("level_up", "player", p));
			}
			if (a.achievements == null) return;
			foreach (JsonNode n in a.achievements) {
				JsonObject ach = n as JsonObject;
				if (ach == null || (bool?)ach["is_unlocked"] == true) continue;
				string id = (string)ach["id"];
				// data.json: 1 first win, 2 a win with a trail, 3 a pot of 100,000.
				bool earned = won && (id == "1" || id == "2" && showed && Score(s.cards) >= 50000 || id == "3" && pot >= 100000);
				if (!earned) continue;
				ach["is_unlocked"] = true;
				a.UnreadAchievements++;
				if (s.Session != null) s.Session.Send(Server.Msg("achievement", "achievement", JsonNode.Parse(ach.ToJsonString())));
			}
		}

		// The server's own player: blind twice, then sees, chaals once and shows when it can.

		int Blinds(Seat p) {
			int n;
			return blinds.TryGetValue(p, out n) ? n : 0;
		}

		void BotPlay(Seat p) {
			if (turnId != p.Player.tpId || !InHand(p) || ssBy != null) return;
			if (p.Player.chipsBal < MinBet(p)) {
				if (p.Player.chipsBal > 0) { Bet(p, p.Player.chipsBal, true); ShowDown(); } else Fold(p, "Packed");
				return;
			}
			if (!p.isSeen && Blinds(p) < 2) { Bet(p, MinBet(p), false); NextTurn(p, false); return; }
			if (!p.isSeen) See(p);
			if (Playing.Count == 2 && Blinds(p) + 1 > 3) { Bet(p, MinBet(p), false); ShowDown(); return; }
			blinds[p] = Blinds(p) + 1;
			Bet(p, MinBet(p), false);
			if (potLimit > 0 && currentPot >= potLimit) ShowDown(); else NextTurn(p, false);
		}
	}
}
