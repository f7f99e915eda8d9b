// Stand-in for the game server: at a table, chat, gifts, dealer tips and dealer changes relayed to
// the players there, and player profiles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {
	public static class TableSocial {
		/// <summary>`chat` {msg}: to the others at the sender's table (the sender shows it already).</summary>
		public static void Chat(Server server, Session s, JsonObject msg) {
			string text = (Server.Str(msg, "msg") ?? "").Trim();
			GameTable t = SeatedAt(server, s);
			if (t == null || text.Length == 0) return;
			t.Broadcast(Server.Msg("chat", "player_id", s.Player.tpId, "playerName", s.Player.name, "msg", text), s);
		}

		/// <summary>`gift` {to, gift_index (1-based)}: the gift's cost is taken from the sender, then everyone at the table sees it fly.</summary>
		public static void Gift(Server server, Session s, JsonObject msg) {
			GameTable t = SeatedAt(server, s);
			if (t == null) { Error(s, "gift", "Join a seat first.."); return; }
			JsonArray gifts = (JsonArray)server.Data.Root["gifts"];
			int index;
			if (!int.TryParse(Server.Str(msg, "gift_index"), out index) || index < 1 || index > gifts.Count) { Error(s, "gift", "This gift is not available."); return; }
			JsonNode gift = gifts[index - 1];
			Account to = PlayerAt(t, Server.Str(msg, "to"));
			if (to == null) { Error(s, "gift", "This player has left the table."); return; }
			if ((bool)gift["forVipOnly"] && !s.Player.vipSubscription.is_vip) { Error(s, "gift", "This gift is for VIP members only."); return; }
			long cost = long.Parse((string)gift["cost"]);
			if (s.Player.chipsBal < cost) { Error(s, "gift", "You don't have enough chips to send this gift!"); return; }
			s.Player.chipsBal -= cost;
			to.currentGift = (string)gift["id"];
			t.Broadcast(Server.Msg("gift", "gift_id", to.currentGift, "from", s.Player.tpId, "to", to.tpId, "chipsBal", s.Player.chipsBal));
		}

		/// <summary>`tip_dealer`: the tip is the table's boot amount.</summary>
		public static void TipDealer(Server server, Session s) {
			GameTable t = SeatedAt(server, s);
			if (t == null) { Error(s, "tip_dealer", "Join a seat first.."); return; }
			long tip = Math.Max(1, t.bootAmount);
			if (s.Player.chipsBal < tip) { Error(s, "tip_dealer", "You don't have enough chips to tip the dealer!"); return; }
			s.Player.chipsBal -= tip;
			t.Broadcast(Server.Msg("tip_dealer", "tip_by", s.Player.tpId, "tip_amount", tip, "chipsBal", s.Player.chipsBal));
		}

		/// <summary>`change_dealer` {dealer_id}: the dealer's cost (data.json) is taken from the player.</summary>
		public static void ChangeDealer(Server server, Session s, JsonObject msg) {
			GameTable t = SeatedAt(server, s);
			if (t == null) { Error(s, "change_dealer", "Join a seat first.."); return; }
			string id = Server.Str(msg, "dealer_id");
			JsonNode dealer = ((JsonArray)server.Data.Root["dealers"]).FirstOrDefault(d => (string)d["id"] == id);
			if (dealer == null) { Error(s, "change_dealer", "This dealer is not available."); return; }
			long cost = long.Parse((string)dealer["cost"]);
			if (s.Player.chipsBal < cost) { Error(s, "change_dealer", "You don't have enough chips to change the dealer!"); return; }
			s.Player.chipsBal -= cost;
			t.dealerId = id;
			t.Broadcast(Server.Msg("dealer_changed", "changed_by", s.Player.tpId, "dealer_id", id, "chipsBal", s.Player.chipsBal));
		}

		/// <summary>`profile` {player_id}: any account, or a server-played player at the asker's table.</summary>
		public static void Profile(Server server, Session s, JsonObject msg) {
			string id = Server.Str(msg, "player_id");
			Account a = server.Accounts.ById(id);
			if (a == null) {
				GameTable t = s.Player == null ? null : server.Tables.Of(s);
				if (t != null) a = PlayerAt(t, id);
			}
			if (a == null) { Error(s, "profile", "This player could not be found."); return; }
			JsonObject full = Accounts.ToJson(a);
			JsonObject p = new JsonObject();
			foreach (string key in new[] { "tpId", "name", "avatarId", "fbId", "chipsBal", "level", "bestPot", "bestHand", "handsPlayed", "handsWon", "vipSubscription" })
				if (full[key] != null) p[key] = full[key].DeepClone();
			s.Send(Server.Msg("profile", "player", p));
		}

		/// <summary>The table where the signed-in player of s has a seat (null for watchers).</summary>
		static GameTable SeatedAt(Server server, Session s) {
			GameTable t = s.Player == null ? null : server.Tables.Of(s);
			return t != null && t.SeatOf(s) != null ? t : null;
		}

		static Account PlayerAt(GameTable t, string tpId) {
			Seat seat = t.Seated.FirstOrDefault(x => x.Player.tpId == tpId);
			return seat == null ? null : seat.Player;
		}

		static void Error(Session s, string ev, string text) {
			s.Send(Server.Msg("error", "for", ev, "msg", text));
		}
	}
}
