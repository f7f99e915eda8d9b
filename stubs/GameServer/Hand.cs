// Stand-in for the game server: the hand at one table (protocol.md §5). It deals from a shuffled
// deck, runs the round states and the turn timer, takes the bets, see, pack, show, side show, bomb
// and all-in, decides by the usual three-card ranking, moves the chips, sends level-ups and
// achievements, and plays the server's own seat plainly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {
	/// <summary>A seat in the hand: the account, its connection (none for the server's own player) and the hand's state.</summary>
	public class HandSeat {
		public Account A;
		public Session S;
		public bool Bot;
		public int seatIndex;
		public List<string> cards = new List<string>();
		/// <summary>Idle (not in this hand), Active, Packed, TimedOut.</summary>
		public string state = "Idle";
		public bool isSeen;
		public bool is_all_in;
		public int blinds;
		public bool InHand { get { return state == "Active"; } }
	}

	public class Hand {
		/// <summary>How fast the hand's timers run (tests make them run faster).</summary>
		public static float Speed = 1f;
		public const int TurnTime = 20, SsTurnTime = 10, CountDown = 5;
		public static readonly List<Hand> All = new List<Hand>();

		readonly Server server;
		public readonly List<HandSeat> Seats = new List<HandSeat>();
		/// <summary>Everyone the table's messages go to; the seated people when not set.</summary>
		public Func<IEnumerable<Session>> Audience;
		public string Variation = "Classic";
		public long Boot = 100, PotLimit, ChaalLimit, BlindLimit;
		public string State = "WaitingForPlayers";
		public long Pot, Stake;
		public string HukumCard = "-1", Dealer = "", Crown, LastWinner;
		string turnId, ssBy, ssTo;
		int gen;
		readonly List<Timer> timers = new List<Timer>();
		readonly Random random = new Random();

		/// <summary>The lock every message and timer runs under.</summary>
		public object Sync { get { return server.Sync; } }

		public Hand(Server server) {
			this.server = server;
			All.Add(this);
		}

		public static Hand Of(Account a) {
			return a == null ? null : All.Find(h => h.Seats.Exists(s => s.A == a));
		}

		public HandSeat Seat(string id) {
			return Seats.Find(s => s.A.tpId == id);
		}

		List<HandSeat> Playing { get { return Seats.Where(s => s.InHand).OrderBy(s => s.seatIndex).ToList(); } }

		// Seats

		/// <summary>Seats a player (not in the running hand); a round starts when two can play.</summary>
		public HandSeat Sit(Account a, Session s, int seatIndex, bool bot) {
			HandSeat seat = new HandSeat { A = a, S = s, Bot = bot, seatIndex = seatIndex };
			Seats.Add(seat);
			Check();
			return seat;
		}

		/// <summary>A player leaves or stands up: packed in the running hand, then taken off.</summary>
		public void Leave(string id) {
			HandSeat seat = Seat(id);
			if (seat == null) return;
			if (seat.InHand) Fold(seat, "Packed");
			Seats.Remove(seat);
			if (Seats.Count(s => !s.Bot) == 0) { gen++; All.Remove(this); return; }
			Check();
		}

		/// <summary>The hand's fields of the table object (join snapshot).</summary>
		public void FillTable(JsonObject t) {
			t["state"] = State;
			t["currentPot"] = Pot;
			t["currentBetVal"] = Stake;
			t["turn_time"] = TurnTime;
			t["ssturn_time"] = SsTurnTime;
			t["hukumCardVal"] = HukumCard;
			t["dealer_index"] = Dealer;
			t["roundStartsIn"] = CountDown;
		}

		// Timers: every step of a round runs under server.Sync; a newer step cancels older ones.

		void After(float seconds, Action action) {
			int g = gen;
			Timer t = null;
			t = new Timer(delegate {
				lock (server.Sync) {
					timers.Remove(t);
					if (g == gen) {
						try { action(); } catch (Exception e) { Server.Log("hand error: " + e); }
					}
				}
			}, null, Math.Max(1, (int)(seconds * 1000 / Speed)), Timeout.Infinite);
			timers.Add(t);
		}

		void Send(JsonObject m) {
			IEnumerable<Session> to = Audience != null ? Audience() : Seats.Where(s => s.S != null).Select(s => s.S);
			foreach (Session s in to.ToList()) s.Send((JsonObject)JsonNode.Parse(m.ToJsonString()));
		}

		// Round states

		/// <summary>Seats changed: a round starts when two can play, or the table waits.</summary>
		public void Check() {
			int can = Seats.Count(s => s.A.chipsBal >= Boot);
			if (State == "WaitingForPlayers" || State == "Idle") {
				if (can >= 2) CountDownStart();
			} else if (Playing.Count == 0 && can < 2 && State != "GameOver") {
				gen++;
				State = "WaitingForPlayers";
				SendState();
			}
		}

		void SendState(bool withCards = false) {
			JsonObject t = new JsonObject();
			FillTable(t);
			t["all_packed"] = false;
			JsonArray ps = new JsonArray();
			foreach (HandSeat s in Seats) {
				JsonObject p = SeatJson(s);
				if (withCards) p["cards"] = new JsonArray();
				ps.Add(p);
			}
			Send(Server.Msg("table_state", "table", t, "players", ps));
		}

		static JsonObject SeatJson(HandSeat s) {
			JsonObject p = new JsonObject();
			p["tpId"] = s.A.tpId;
			p["state"] = s.state;
			p["isSeen"] = s.isSeen;
			p["is_all_in"] = s.is_all_in;
			p["chipsBal"] = s.A.chipsBal;
			return p;
		}

		void CountDownStart() {
			gen++;
			State = "RoundCountDownStart";
			Pot = 0;
			foreach (HandSeat s in Seats) { s.state = "Idle"; s.isSeen = false; s.is_all_in = false; }
			SendState();
			After(CountDown, BootCollection);
		}

		void BootCollection() {
			List<HandSeat> ready = Seats.Where(s => s.A.chipsBal >= Boot).ToList();
			if (ready.Count < 2) { State = "WaitingForPlayers"; SendState(); return; }
			State = "BootCollectionStart";
			Stake = Boot;
			Pot = 0;
			foreach (HandSeat s in ready) {
				s.state = "Active";
				s.blinds = 0;
				s.A.chipsBal -= Boot;
				Pot += Boot;
			}
			Deal();
			List<HandSeat> playing = Playing;
			int d = playing.FindIndex(s => s.A.tpId == Dealer);
			Dealer = playing[(d + 1) % playing.Count].A.tpId;
			SendState(true);
			After(1.5f, delegate {
				State = "CardDealingStart";
				SendState();
				After(3.5f, delegate {
					State = "TurnInProgress";
					SendState();
					List<HandSeat> p = Playing;
					NextTurn(p[p.FindIndex(s => s.A.tpId == Dealer)], false);
				});
			});
		}

		/// <summary>Three cards each from a shuffled deck: names are rank then suit ("14S" = ace of spades).</summary>
		void Deal() {
			List<string> deck = new List<string>();
			foreach (char suit in "CDHS")
				for (int r = 2; r <= 14; r++) deck.Add(r.ToString() + suit);
			deck = deck.OrderBy(c => random.Next()).ToList();
			int n = 0;
			foreach (HandSeat s in Playing) {
				s.cards = new List<string> { deck[n++], deck[n++], deck[n++] };
				// Joker: each player's first card is the joker, which stands for any card.
				if (Variation == "Joker") s.cards[0] = "*";
			}
			HukumCard = Variation == "Hukam" ? deck[n] : "-1";
		}

		// Turns

		long MinBet(HandSeat s) { return s.isSeen ? 2 * Stake : Stake; }

		long MaxBet(HandSeat s) {
			// VIP and All-In tables have no limit but the ladder: up to eight times the stake.
			long max = (Variation == "VIP" || Variation == "AllIn" ? 8 : 2) * MinBet(s);
			long limit = s.isSeen ? ChaalLimit : BlindLimit;
			if (limit > 0 && max > limit) max = Math.Max(limit, MinBet(s));
			return max;
		}

		HandSeat Before(HandSeat s) {
			List<HandSeat> p = Playing;
			int i = p.IndexOf(s);
			return i < 0 ? null : p[(i - 1 + p.Count) % p.Count];
		}

		bool CanSideShow(HandSeat s) {
			HandSeat prev = Before(s);
			return Playing.Count > 2 && s.isSeen && prev != null && prev != s && prev.isSeen;
		}

		/// <summary>The turn passes to the next player in the hand after from.</summary>
		void NextTurn(HandSeat from, bool timedOut) {
			List<HandSeat> p = Seats.Where(s => s.InHand || s == from).OrderBy(s => s.seatIndex).ToList();
			int i = p.IndexOf(from);
			HandSeat next = null;
			for (int k = 1; k <= p.Count; k++) {
				HandSeat c = p[(i + k) % p.Count];
				if (c.InHand && !c.is_all_in) { next = c; break; }
			}
			if (next == null || Playing.Count < 2) { ShowDown(); return; }
			Turn(next, from, timedOut);
		}

		void Turn(HandSeat p, HandSeat last, bool timedOut) {
			gen++;
			turnId = p.A.tpId;
			JsonObject td = TurnData(p);
			td["last_turn_id"] = last == null ? "" : last.A.tpId;
			td["last_turn_timedout"] = timedOut;
			JsonArray ps = new JsonArray();
			foreach (HandSeat s in Seats) {
				JsonObject j = SeatJson(s);
				j["lacks_chips"] = s.InHand && s.A.chipsBal < MinBet(s);
				ps.Add(j);
			}
			JsonObject t = new JsonObject();
			t["currentBetVal"] = MinBet(p);
			t["currentPot"] = Pot;
			Send(Server.Msg("turn", "turnData", td, "currentBetVal", MinBet(p), "table", t, "players", ps));
			After(TurnTime, delegate { TimeOut(p); });
			if (p.Bot) After(1.5f, delegate { BotPlay(p); });
		}

		JsonObject TurnData(HandSeat p) {
			JsonObject td = new JsonObject();
			td["turn_player_id"] = p.A.tpId;
			td["can_show"] = Playing.Count == 2;
			td["can_side_show"] = CanSideShow(p);
			td["min_bet"] = MinBet(p);
			td["max_bet"] = MaxBet(p);
			return td;
		}

		void TimeOut(HandSeat p) {
			if (turnId != p.A.tpId || !p.InHand) return;
			Fold(p, "TimedOut");
		}

		/// <summary>Packed or timed out: out of the hand; the last one left wins.</summary>
		void Fold(HandSeat p, string state) {
			bool onTurn = turnId == p.A.tpId;
			p.state = state;
			JsonObject j = SeatJson(p);
			Send(Server.Msg("player_state", "packed", p.A.tpId, "players", new JsonArray(j)));
			if (ssBy != null && (ssBy == p.A.tpId || ssTo == p.A.tpId)) ssBy = ssTo = null;
			if (State != "TurnInProgress") return;
			if (Playing.Count == 1) { GameOver(Playing[0], true); return; }
			if (onTurn) NextTurn(p, state == "TimedOut");
		}

		// Requests (protocol.md §5), from the Server switch

		public static void Handle(Session s, string ev, JsonObject msg) {
			Hand h = Hand.Of(s.Player);
			if (h == null) { s.Send(Server.Msg("error", "for", ev, "msg", "You are not playing at a table.")); return; }
			h.Act(h.Seat(s.Player.tpId), s, ev, msg);
		}

		void Error(Session s, string ev, string text) {
			if (s != null) s.Send(Server.Msg("error", "for", ev, "msg", text));
		}

		void Act(HandSeat p, Session s, string ev, JsonObject msg) {
			if (State != "TurnInProgress" || !p.InHand) { Error(s, ev, "Please wait for the next round."); return; }
			switch (ev) {
			case "see": See(p); return;
			case "pack": Fold(p, "Packed"); return;
			case "accept_side_show":
			case "decline_side_show":
				if (ssTo != p.A.tpId) { Error(s, ev, "There is no side show for you."); return; }
				SideShowAnswer(ev == "accept_side_show");
				return;
			}
			if (turnId != p.A.tpId || ssBy != null) { Error(s, ev, "Please wait for your turn."); return; }
			long amount = msg["amount"] != null ? (long)msg["amount"] : MinBet(p);
			switch (ev) {
			case "bet":
				if (amount > MaxBet(p)) { Error(s, ev, "You can't bet more than " + MaxBet(p) + "."); return; }
				if (amount < MinBet(p)) amount = MinBet(p);
				if (p.A.chipsBal < amount) { Error(s, ev, "You don't have enough chips to play this turn!"); return; }
				Bet(p, amount, false);
				if (PotLimit > 0 && Pot >= PotLimit) ShowDown();
				else NextTurn(p, false);
				return;
			case "all_in":
				if (p.A.chipsBal >= MinBet(p) || p.A.chipsBal <= 0) { Error(s, ev, "All-in is only for a player short of chips."); return; }
				Bet(p, p.A.chipsBal, true);
				ShowDown();
				return;
			case "show": {
				bool bomb = msg["bomb"] != null && (int)msg["bomb"] == 1;
				if (amount < MinBet(p)) amount = MinBet(p);
				if (p.A.chipsBal < amount) { Error(s, ev, "You don't have enough chips to play this turn!"); return; }
				if (!bomb && Playing.Count == 2) { Bet(p, amount, false); ShowDown(); return; }
				if (!CanSideShow(p)) { Error(s, ev, "A side show is not allowed now."); return; }
				if (bomb && p.A.bomb_count <= 0) { Error(s, ev, "You have no bombs left."); return; }
				Bet(p, amount, false);
				SideShowRequest(p, Before(p), bomb);
				return;
			}
			}
		}

		void See(HandSeat p) {
			if (p.isSeen) return;
			p.isSeen = true;
			bool onTurn = turnId == p.A.tpId;
			JsonObject t = new JsonObject();
			if (onTurn) t["currentBetVal"] = MinBet(p);
			List<Session> to = (Audience != null ? Audience() : Seats.Where(x => x.S != null).Select(x => x.S)).ToList();
			foreach (Session s in to) {
				JsonObject j = SeatJson(p);
				if (s == p.S) j["cards"] = new JsonArray(p.cards.Select(c => (JsonNode)c).ToArray());
				JsonObject m = Server.Msg("see_cards", "player_id", p.A.tpId, "players", new JsonArray(j));
				if (s == p.S) m["cards"] = new JsonArray(p.cards.Select(c => (JsonNode)c).ToArray());
				if (onTurn) { m["turnData"] = TurnData(p); m["table"] = JsonNode.Parse(t.ToJsonString()); }
				s.Send(m);
			}
		}

		void Bet(HandSeat p, long amount, bool allIn) {
			p.A.chipsBal -= amount;
			Pot += amount;
			if (allIn) p.is_all_in = true;
			else {
				Stake = p.isSeen ? amount / 2 : amount;
				if (!p.isSeen) p.blinds++;
			}
			JsonObject prev = new JsonObject();
			prev["player_id"] = p.A.tpId;
			prev["player_state"] = allIn ? "AllIn" : "Active";
			prev["last_bet"] = amount;
			JsonObject td = new JsonObject();
			td["last_bet"] = amount;
			td["previous_turn"] = prev;
			JsonObject t = new JsonObject();
			t["currentPot"] = Pot;
			Send(Server.Msg("bet", "player_id", p.A.tpId, "amount", amount, "chipsBal", p.A.chipsBal, "currentPot", Pot,
				"turnData", td, "table", t, "players", new JsonArray(SeatJson(p))));
		}

		// Side show and bomb: to the previous player in the hand; a bomb is not asked, it is thrown.

		void SideShowRequest(HandSeat by, HandSeat to, bool bomb) {
			gen++;
			ssBy = by.A.tpId;
			ssTo = to.A.tpId;
			if (bomb) by.A.bomb_count--;
			Send(Server.Msg("side_show_request", "requested_by", ssBy, "requested_to", ssTo, "time_remain", SsTurnTime.ToString(), "is_bomb", bomb));
			if (bomb || to.Bot) After(1.5f, delegate { SideShowAnswer(true); });
			else After(SsTurnTime, delegate { SideShowAnswer(false); });
		}

		void SideShowAnswer(bool accept) {
			HandSeat by = Seat(ssBy), to = Seat(ssTo);
			ssBy = ssTo = null;
			if (by == null || to == null) return;
			gen++;
			if (!accept) {
				Send(Server.Msg("side_show_decline", "requested_by", by.A.tpId, "requested_to", to.A.tpId));
				NextTurn(by, false);
				return;
			}
			HandSeat winner = Compare(by, to) >= 0 ? by : to;
			HandSeat loser = winner == by ? to : by;
			loser.state = "Packed";
			JsonArray ps = new JsonArray();
			foreach (HandSeat s in new[] { by, to }) {
				JsonObject j = new JsonObject();
				j["tpId"] = s.A.tpId;
				j["cards"] = new JsonArray(s.cards.Select(c => (JsonNode)c).ToArray());
				ps.Add(j);
			}
			Send(Server.Msg("side_show_accept", "requested_by", by.A.tpId, "requested_to", to.A.tpId, "winner_id", winner.A.tpId, "players", ps));
			After(2f, delegate {
				JsonObject j = SeatJson(loser);
				Send(Server.Msg("player_state", "players", new JsonArray(j)));
				NextTurn(by.InHand ? by : loser, false);
			});
		}

		// The result

		void ShowDown() {
			List<HandSeat> p = Playing;
			HandSeat best = p[0];
			foreach (HandSeat s in p) if (Compare(s, best) > 0) best = s;
			GameOver(best, false);
		}

		int Compare(HandSeat a, HandSeat b) {
			long x = Score(a.cards), y = Score(b.cards);
			if (Variation == "Muflis") { x = -x; y = -y; }
			return x.CompareTo(y);
		}

		/// <summary>
		/// Trail > pure sequence > sequence > colour > pair > high card; A-K-Q is the top sequence
		/// and A-2-3 the next. Wild cards (the joker, the cards of the Hukam card's rank) take the
		/// value that scores best.
		/// </summary>
		long Score(List<string> cards) {
			string wildRank = HukumCard != "-1" ? HukumCard.Substring(0, HukumCard.Length - 1) : null;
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

		void GameOver(HandSeat winner, bool allPacked) {
			gen++;
			turnId = null;
			ssBy = ssTo = null;
			State = "GameOver";
			long won = Pot;
			winner.A.chipsBal += won;
			winner.A.handsWon++;
			if (won > winner.A.bestPot) winner.A.bestPot = won;
			if (!allPacked) winner.A.bestHand = string.Join(",", winner.cards);
			string previous = Crown;
			string last = LastWinner;
			Crown = LastWinner = winner.A.tpId;
			List<HandSeat> inHand = Seats.Where(s => s.state != "Idle").ToList();
			JsonArray ps = new JsonArray();
			foreach (HandSeat s in inHand) {
				s.A.handsPlayed++;
				JsonObject j = SeatJson(s);
				if (!allPacked && s.InHand) j["cards"] = new JsonArray(s.cards.Select(c => (JsonNode)c).ToArray());
				j["IsRoundWinner"] = s == winner;
				j["handsPlayed"] = s.A.handsPlayed;
				j["handsWon"] = s.A.handsWon;
				ps.Add(j);
			}
			JsonObject g = new JsonObject();
			g["previous_crown"] = previous ?? winner.A.tpId;
			g["current_crown"] = winner.A.tpId;
			g["winner_id"] = winner.A.tpId;
			g["last_round_winner"] = last ?? winner.A.tpId;
			JsonObject t = new JsonObject();
			t["currentPot"] = won;
			t["all_packed"] = allPacked;
			t["gameOverData"] = g;
			Send(Server.Msg("game_over", "table", t, "players", ps, "big_win", won >= 20 * Boot));
			Pot = 0;
			foreach (HandSeat s in inHand) Earn(s, s == winner, !allPacked, won);
			After(7f, delegate {
				State = "WaitingForPlayers";
				Check();
				if (State == "WaitingForPlayers") SendState();
			});
		}

		/// <summary>XP for a hand played (more for a win), a level-up when it is full, and achievements when earned.</summary>
		void Earn(HandSeat s, bool won, bool showed, long pot) {
			Account a = s.A;
			int xp = won ? 100 : 60;
			a.xp += xp;
			a.levelup_xp_in -= xp;
			if (a.levelup_xp_in <= 0) {
				a.level++;
				a.levelup_xp_in += 100 * a.level;
				JsonObject p = new JsonObject();
				p["level"] = a.level;
				p["xp"] = a.xp;
				p["levelup_xp_in"] = a.levelup_xp_in;
				p["chipsBal"] = a.chipsBal;
				if (s.S != null) s.S.Send(Server.Msg("level_up", "player", p));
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
				if (s.S != null) s.S.Send(Server.Msg("achievement", "achievement", JsonNode.Parse(ach.ToJsonString())));
			}
		}

		// The server's own player: blind twice, then sees, chaals once and shows when it can.

		void BotPlay(HandSeat p) {
			if (turnId != p.A.tpId || !p.InHand || ssBy != null) return;
			if (p.A.chipsBal < MinBet(p)) {
				if (p.A.chipsBal > 0) { Bet(p, p.A.chipsBal, true); ShowDown(); } else Fold(p, "Packed");
				return;
			}
			if (!p.isSeen && p.blinds < 2) { Bet(p, MinBet(p), false); NextTurn(p, false); return; }
			if (!p.isSeen) See(p);
			if (Playing.Count == 2 && p.blinds + 1 > 3) { Bet(p, MinBet(p), false); ShowDown(); return; }
			p.blinds++;
			Bet(p, MinBet(p), false);
			if (PotLimit > 0 && Pot >= PotLimit) ShowDown(); else NextTurn(p, false);
		}
	}
}
