// Stand-in for the game server: the tables. Tables are kept per variation and
// boot; a person takes the lowest free seat (1..5); a table where a person sits alone gets one
// server-played player, so that a hand can be played. Watchers are persons who stood up. Also:
// private tables, joining a table by id, invitations (picked up by the HTTP poll), the friends
// list and kicking a player off a table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {
	/// <summary>One seat of a table: a person (Session set) or the server-played player (IsBot).</summary>
	public class Seat {
		public int Index;
		public Account Player;
		public Session Session;
		public bool IsBot;
		// The hand's part of the seat object (Hand.cs fills them; sent as they are)
		public string state = "Idle";
		public bool isSeen;
		public bool lacks_chips;
		public bool is_all_in;
		public int played_seen;
		public List<string> cards = new List<string>();
	}

	/// <summary>
	/// One table. The round itself belongs to the hand (Hand.cs), which fills the three
	/// partial methods below in its own `public partial class GameTable { ... }`:
	/// - RoundCanStart(): called after every seat change while two or more sit and no round runs
	///   (state "Idle", as a new table starts, or "WaitingForPlayers"); start the countdown and the
	///   round there (and leave those two states).
	/// - BotTurn(Seat bot): the server-played player's move; call it from the turn logic when the
	///   turn comes to a seat with IsBot (tables never call it themselves).
	/// - SeatLeaving(Seat seat): a seated player stands up, leaves or is kicked, just before the
	///   seat is emptied (pack him, pass the turn, end the round when one is left).
	/// Everything runs under server.Sync.
	/// </summary>
	public partial class GameTable {
		public string id;
		public string variation;
		public long bootAmount;
		public long potLimit;
		public long blindLimit;
		public long chaalLimit;
		public bool is_private_table;
		public bool is_fast;
		public int turn_time = 20;
		public int ssturn_time = 10;
		public string dealerId = "1";
		// The round (Hand.cs writes these)
		public string state = "Idle";
		public int roundStartsIn;
		public long currentPot;
		public long currentBetVal;
		public string hukumCardVal = "-1";
		public string dealer_index = "";
		public bool all_packed;

		/// <summary>Seats[1..5]; null = free.</summary>
		public readonly Seat[] Seats = new Seat[6];
		public readonly List<Session> Watchers = new List<Session>();
		public readonly Server Server;

		public GameTable(Server server) {
			Server = server;
		}

		partial void RoundCanStart();
		partial void BotTurn(Seat bot);
		partial void SeatLeaving(Seat seat);

		public IEnumerable<Seat> Seated { get { return Seats.Where(s => s != null); } }
		public int Persons { get { return Seated.Count(s => !s.IsBot); } }
		public Seat Bot { get { return Seated.FirstOrDefault(s => s.IsBot); } }
		public Seat SeatOf(Session s) { return Seated.FirstOrDefault(x => x.Session == s); }
		public int FreeSeat() { for (int i = 1; i <= 5; i++) if (Seats[i] == null) return i; return 0; }

		/// <summary>Every connection at the table: seated persons and watchers.</summary>
		public IEnumerable<Session> Sessions {
			get { return Seated.Where(x => x.Session != null).Select(x => x.Session).Concat(Watchers); }
		}

		public void Broadcast(JsonObject msg, Session except = null) {
			foreach (Session s in Sessions.ToList()) {
				if (s != except) s.Send((JsonObject)msg.DeepClone());
			}
		}

		/// <summary>The table object of the join reply (the client's Table fields).</summary>
		public JsonObject ToJson() {
			JsonObject t = new JsonObject();
			t["id"] = id;
			t["variation"] = variation;
			t["bootAmount"] = bootAmount;
			t["potLimit"] = potLimit;
			t["blindLimit"] = blindLimit;
			t["chaalLimit"] = chaalLimit;
			t["is_private_table"] = is_private_table;
			t["is_fast"] = is_fast;
			t["turn_time"] = turn_time;
			t["ssturn_time"] = ssturn_time;
			t["dealerId"] = dealerId;
			t["state"] = state;
			t["roundStartsIn"] = roundStartsIn;
			t["currentPot"] = currentPot;
			t["currentBetVal"] = currentBetVal;
			t["hukumCardVal"] = hukumCardVal;
			t["dealer_index"] = dealer_index;
			t["all_packed"] = all_packed;
			t["watchers_count"] = Watchers.Count;
			JsonArray players = new JsonArray();
			foreach (Seat s in Seated) players.Add(SeatJson(s));
			t["players"] = players;
			return t;
		}

		/// <summary>A seat object (the client's Player fields); cards only to their owner.</summary>
		public static JsonObject SeatJson(Seat s, bool withCards = false) {
			Account a = s.Player;
			JsonObject p = new JsonObject();
			p["tpId"] = a.tpId;
			p["name"] = a.name;
			p["avatarId"] = a.avatarId;
			if (a.fbId != null) p["fbId"] = a.fbId;
			p["chipsBal"] = a.chipsBal;
			p["level"] = a.level;
			p["seatIndex"] = s.Index;
			p["state"] = s.state;
			p["isSeen"] = s.isSeen;
			p["currentGift"] = a.currentGift;
			p["badge_name"] = a.badge_name;
			p["is_watcher"] = false;
			p["lacks_chips"] = s.lacks_chips;
			p["is_all_in"] = s.is_all_in;
			p["played_seen"] = s.played_seen;
			JsonObject vip = new JsonObject();
			vip["is_vip"] = a.vipSubscription.is_vip;
			vip["vip_type"] = a.vipSubscription.vip_type;
			vip["vip_days_remain"] = a.vipSubscription.vip_days_remain;
			p["vipSubscription"] = vip;
			if (withCards) p["cards"] = new JsonArray(s.cards.Select(c => (JsonNode)c).ToArray());
			return p;
		}

		/// <summary>Seats a person or the server-played player; returns the seat.</summary>
		public Seat Sit(Account a, Session s, int index, bool isBot = false) {
			Seat seat = new Seat { Index = index, Player = a, Session = s, IsBot = isBot };
			Seats[index] = seat;
			return seat;
		}

		/// <summary>Empties a seat (the hand is told first).</summary>
		public void Empty(Seat seat) {
			SeatLeaving(seat);
			Seats[seat.Index] = null;
		}

		/// <summary>
		/// After a seat change: a person sitting alone gets the server-played player, a table with
		/// no person seated loses it; then the round may start.
		/// </summary>
		public void CheckSeats() {
			Seat bot = Bot;
			if (Persons == 0 && bot != null) {
				Empty(bot);
				Broadcast(Server.Msg("player_left", "player_id", bot.Player.tpId, "became_watcher", false, "watchers_count", Watchers.Count));
			} else {
				SeatBot();
			}
			if (Seated.Count() >= 2 && (state == "Idle" || state == "WaitingForPlayers")) RoundCanStart();
		}

		/// <summary>A person sitting alone gets the server-played player; all but except are told.</summary>
		public void SeatBot(Session except = null) {
			if (Persons == 1 && Bot == null && FreeSeat() > 0) {
				Seat b = Sit(Tables.NewBot(), null, FreeSeat(), true);
				Broadcast(Server.Msg("player_joined", "player", SeatJson(b), "watchers_count", Watchers.Count), except);
			}
		}
	}

	/// <summary>All tables, and which connection is at which table.</summary>
	public class Tables {
		public static readonly string[] Variations = { "Classic", "Joker", "Hukam", "Muflis", "Fast", "VIP", "AllIn" };
		/// <summary>Boots offered: these multiples of config.min_boot (the boot panel offers the same).</summary>
		public static readonly long[] BootSteps = { 1, 5, 10, 50, 100 };
		static readonly string[] BotNames = { "Riya", "Kabir", "Meera", "Arjun", "Tara", "Vikram", "Anaya", "Dev" };
		static readonly Random random = new Random();
		static int nextBot = 1;

		public readonly List<GameTable> All = new List<GameTable>();
		readonly Dictionary<Session, GameTable> at = new Dictionary<Session, GameTable>();
		readonly Server server;
		int nextId = 101;

		public Tables(Server server) {
			this.server = server;
		}

		public GameTable Of(Session s) {
			GameTable t;
			return s != null && at.TryGetValue(s, out t) ? t : null;
		}

		public static Account NewBot() {
			Account a = new Account();
			int n = nextBot++;
			a.tpId = "bot" + n;
			a.name = BotNames[random.Next(BotNames.Length)];
			a.avatarId = random.Next(1, 11).ToString();
			a.chipsBal = 10000000;
			a.level = random.Next(2, 30);
			return a;
		}

		long MinBoot { get { return (long)server.Data.Root["config"]["min_boot"]; } }
		int MinFact { get { return (int)server.Data.Root["config"]["min_fact"]; } }

		/// <summary>`join_table`: a public table of that variation and boot ("" = the biggest boot the balance allows).</summary>
		public void JoinTable(Session s, string variation, string boot) {
			if (!Variations.Contains(variation)) { Fail(s, "There is no such table."); return; }
			if ((variation == "VIP" || variation == "AllIn") && s.Player.regType != 2) {
				Fail(s, "Please login with FB in order to access VIP Table!");
				return;
			}
			long[] boots = BootSteps.Select(m => m * MinBoot).ToArray();
			long b;
			if (string.IsNullOrEmpty(boot)) {
				b = boots.LastOrDefault(x => x * MinFact <= s.Player.chipsBal);
				if (b == 0) b = boots[0];
			} else if (!long.TryParse(boot, out b) || !boots.Contains(b)) {
				Fail(s, "There is no table with that boot.");
				return;
			}
			if (s.Player.chipsBal < b * MinFact) {
				Fail(s, "You need at least " + (b * MinFact).ToString("N0") + " chips to join this table.");
				return;
			}
			GameTable old = Of(s);
			// A table of that kind with a free seat (one with other persons first); a switch looks for another one.
			GameTable t = All.Where(x => !x.is_private_table && x.variation == variation && x.bootAmount == b && x != old && x.FreeSeat() > 0)
				.OrderByDescending(x => x.Persons).FirstOrDefault();
			if (old != null) Leave(s, false);
			if (t == null) t = NewTable(variation, b, false, variation == "Fast");
			Seat(s, t);
		}

		/// <summary>`join_private`: a new private table (Facebook players only), joined by invitation.</summary>
		public void JoinPrivate(Session s, string variation, bool isFast, long boot) {
			if (s.Player.regType != 2) { Fail(s, "Please login with FB in order to access Private Table!"); return; }
			if (!Variations.Take(4).Contains(variation)) { Fail(s, "There is no such table."); return; }
			if (boot < MinBoot || boot * MinFact > s.Player.chipsBal) {
				Fail(s, "You need at least " + (Math.Max(boot, MinBoot) * MinFact).ToString("N0") + " chips to create this table.");
				return;
			}
			if (Of(s) != null) Leave(s, false);
			Seat(s, NewTable(variation, boot, true, isFast));
		}

		/// <summary>`join_custom`: the table of an invitation or of a friend.</summary>
		public void JoinCustom(Session s, string tableId) {
			GameTable t = All.Find(x => x.id == tableId);
			if (t == null) { Fail(s, "This table is no longer available."); return; }
			if (Of(s) == t) { Fail(s, "You are already at this table."); return; }
			if ((t.variation == "VIP" || t.variation == "AllIn") && s.Player.regType != 2) {
				Fail(s, "Please login with FB in order to access VIP Table!");
				return;
			}
			if (s.Player.chipsBal < t.bootAmount * MinFact) {
				Fail(s, "You need at least " + (t.bootAmount * MinFact).ToString("N0") + " chips to join this table.");
				return;
			}
			// The server-played player gives up its seat to a person.
			if (t.FreeSeat() == 0 && t.Bot != null) {
				Seat bot = t.Bot;
				t.Empty(bot);
				t.Broadcast(Server.Msg("player_left", "player_id", bot.Player.tpId, "became_watcher", false, "watchers_count", t.Watchers.Count));
			}
			if (t.FreeSeat() == 0) { Fail(s, "This table is full."); return; }
			if (Of(s) != null) Leave(s, false);
			Seat(s, t);
		}

		GameTable NewTable(string variation, long boot, bool isPrivate, bool isFast) {
			GameTable t = new GameTable(server);
			t.id = (nextId++).ToString();
			t.variation = variation;
			t.bootAmount = boot;
			t.is_private_table = isPrivate;
			t.is_fast = isFast;
			// No-limit tables (VIP, AllIn) have no pot or chaal limit.
			bool noLimit = variation == "VIP" || variation == "AllIn";
			long maxBet = (long)server.Data.Root["config"]["max_bet"];
			long maxPot = (long)server.Data.Root["config"]["max_pot"];
			t.potLimit = noLimit ? 0 : boot * maxPot;
			t.chaalLimit = noLimit ? 0 : boot * maxBet;
			t.blindLimit = noLimit ? 0 : boot * maxBet / 2;
			if (isFast) { t.turn_time = 10; t.ssturn_time = 5; }
			t.dealerId = random.Next(1, 6).ToString();
			All.Add(t);
			return t;
		}

		/// <summary>Seats the person at the lowest free seat: the join reply to him, player_joined to the others.</summary>
		void Seat(Session s, GameTable t) {
			Seat seat = t.Sit(s.Player, s, t.FreeSeat());
			at[s] = t;
			t.Broadcast(Server.Msg("player_joined", "player", GameTable.SeatJson(seat)), s);
			// The server-played player comes before the reply, so the reply holds it.
			t.SeatBot(s);
			JsonObject me = new JsonObject();
			me["seatIndex"] = seat.Index;
			me["is_watcher"] = false;
			me["join_via_watcher"] = false;
			me["chipsBal"] = s.Player.chipsBal;
			s.Send(Server.Msg("join_table", "table", t.ToJson(), "player", me));
			t.CheckSeats();
		}

		/// <summary>`sit`: a watcher takes a seat (that one if free, else the lowest free one).</summary>
		public void Sit(Session s, int index) {
			GameTable t = Of(s);
			if (t == null || !t.Watchers.Contains(s)) { s.Send(Server.Msg("error", "for", "sit", "msg", "You are not watching a table.")); return; }
			if (index < 1 || index > 5 || t.Seats[index] != null) index = t.FreeSeat();
			if (index == 0) { s.Send(Server.Msg("error", "for", "sit", "msg", "This table is full.")); return; }
			t.Watchers.Remove(s);
			Seat seat = t.Sit(s.Player, s, index);
			// The server-played player first: the sitter's table screen is built again on his own arrival.
			t.SeatBot();
			t.Broadcast(Server.Msg("player_joined", "player", GameTable.SeatJson(seat), "watchers_count", t.Watchers.Count));
			t.CheckSeats();
		}

		/// <summary>`stand_up`: the seated person becomes a watcher.</summary>
		public void StandUp(Session s) {
			GameTable t = Of(s);
			Seat seat = t == null ? null : t.SeatOf(s);
			if (seat == null) { s.Send(Server.Msg("error", "for", "stand_up", "msg", "Join a seat first..")); return; }
			t.Empty(seat);
			t.Watchers.Add(s);
			t.Broadcast(Server.Msg("stand_up", "player_id", s.Player.tpId, "watchers_count", t.Watchers.Count));
			t.CheckSeats();
		}

		/// <summary>`leave_table` (and a closed connection): the others get player_left.</summary>
		public void Leave(Session s, bool check = true) {
			GameTable t = Of(s);
			if (t == null) return;
			Seat seat = t.SeatOf(s);
			if (seat != null) t.Empty(seat);
			t.Watchers.Remove(s);
			at.Remove(s);
			t.Broadcast(Server.Msg("player_left", "player_id", s.Player.tpId, "became_watcher", false, "watchers_count", t.Watchers.Count));
			t.CheckSeats();
			if (t.Persons == 0 && t.Watchers.Count == 0) All.Remove(t);
		}

		/// <summary>Takes a person off his table and tells him why (kicked); the hand may call it too.</summary>
		public void Kick(Session s, string msg) {
			if (Of(s) == null) return;
			Leave(s);
			s.Send(Server.Msg("kicked", "msg", msg));
		}

		/// <summary>The account signed in on another connection: that one is taken off its table.</summary>
		public void SignedInElsewhere(Account a, Session now) {
			foreach (Session other in at.Keys.ToList()) {
				if (other != now && other.Player == a) Kick(other, "You have been removed from the table because your account was signed in on another device.");
			}
		}

		/// <summary>`invite`: the invitee's next HTTP poll returns "name|table id".</summary>
		public void Invite(Session s, string playerId, string tableId) {
			GameTable t = All.Find(x => x.id == tableId);
			Account to = server.Accounts.ById(playerId);
			if (t == null || to == null) { s.Send(Server.Msg("error", "for", "invite", "msg", "This invitation could not be sent.")); return; }
			if (t.variation == "VIP" || t.variation == "AllIn") { s.Send(Server.Msg("error", "for", "invite", "msg", "You cannot invite friends to a VIP table.")); return; }
			to.PendingInvite = s.Player.name + "|" + t.id;
		}

		/// <summary>`friends`: the other players (at most 20), online ones and those at a table first.</summary>
		public JsonObject Friends(Session s) {
			JsonArray list = new JsonArray();
			var others = server.Accounts.All.Where(a => a != s.Player).Select(a => {
				Session on = server.Sessions.FirstOrDefault(x => x.Player == a);
				GameTable t = Of(on);
				return new { a, on, t };
			}).OrderByDescending(x => x.t != null).ThenByDescending(x => x.on != null).Take(20);
			foreach (var x in others) {
				JsonObject f = new JsonObject();
				f["id"] = x.a.tpId;
				f["name"] = x.a.name;
				f["avatar"] = x.a.avatarId;
				f["chips"] = x.a.chipsBal.ToString();
				f["fb_id"] = x.a.fbId ?? "null";
				f["online"] = x.on != null ? "true" : "false";
				f["table_id"] = x.t != null && !x.t.is_private_table ? x.t.id : "null";
				list.Add(f);
			}
			return Server.Msg("friends", "friends", list);
		}

		void Fail(Session s, string msg) {
			s.Send(Server.Msg("join_failed", "msg", msg));
		}
	}
}
