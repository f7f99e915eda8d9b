// Stand-in for the game server: the lobby panels: the bonus clocks, the store and
// its purchases, the first-purchase offer, the video reward, profiles, avatars, the leaderboard
// from the accounts, achievements read, settings, the tutorial flag, news and the tournament.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer {
	public class Lobby {
		/// <summary>What the lobby keeps of an account in memory.</summary>
		class State {
			public DateTime NextDaily = DateTime.MinValue;
			public DateTime NextFree = DateTime.MinValue;
			public bool Purchased;
			public bool Offered;
		}

		readonly Server server;
		readonly Dictionary<Account, State> states = new Dictionary<Account, State>();
		/// <summary>Connections whose first bonus check has been answered (the offer comes once a connection).</summary>
		readonly HashSet<Session> checkedOnce = new HashSet<Session>();
		readonly DateTime started = DateTime.UtcNow;

		public Lobby(Server server) {
			this.server = server;
		}

		State Of(Account a) {
			State st;
			if (!states.TryGetValue(a, out st)) states[a] = st = new State();
			return st;
		}

		long Bonus(string key) {
			return long.Parse(server.Data.Root["bonus"][key].ToString());
		}

		static int SecondsTo(DateTime t) {
			return Math.Max(0, (int)Math.Ceiling((t - DateTime.UtcNow).TotalSeconds));
		}

		/// <summary>Handles one lobby request; false when the event is not a lobby one.</summary>
		public bool Handle(Session s, string ev, JsonObject msg) {
			switch (ev) {
			case "daily_bonus": DailyBonus(s); return true;
			case "claim_bonus": ClaimBonus(s); return true;
			case "store_items": StoreItems(s); return true;
			case "buy": Buy(s, Server.Str(msg, "sku"), (bool?)msg["first_offer"] ?? false); return true;
			case "video_reward": VideoReward(s); return true;
			case "avatar": Avatar(s, Server.Str(msg, "avatar_id")); return true;
			case "leaderboard": Leaderboard(s, Server.Str(msg, "type")); return true;
			case "achievements_read": AchievementsRead(s); return true;
			case "settings": Settings(s, msg); return true;
			case "tutorial":
				if (s.Player != null && Server.Str(msg, "flag") == "1") s.Player.nufCompleted = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The daily login bonus is granted once a day at the first check; time_left is the wait for
		/// the store's free chips. The first check of a connection also tells the tournament, and
		/// gives a returning player who never bought the first-purchase offer (once).
		/// </summary>
		void DailyBonus(Session s) {
			Account a = s.Player;
			if (a == null) return;
			State st = Of(a);
			long granted = 0;
			if (DateTime.UtcNow >= st.NextDaily) {
				granted = Bonus("daily");
				a.chipsBal += granted;
				st.NextDaily = DateTime.UtcNow.AddSeconds(Bonus("daily_every"));
			}
			s.Send(Server.Msg("daily_bonus", "granted", granted, "chipsBal", a.chipsBal, "time_left", SecondsTo(st.NextFree), "xp", a.xp));
			bool firstCheck = checkedOnce.Add(s);
			if (firstCheck) {
				s.Send(Server.Msg("tournament", "tournament", Tournament()));
			}
			if (firstCheck && granted == 0 && !st.Purchased && !st.Offered) {
				st.Offered = true;
				JsonObject offer = (JsonObject)server.Data.Copy("first_offer");
				offer["event"] = "first_offer";
				s.Send(offer);
			}
		}

		void ClaimBonus(Session s) {
			Account a = s.Player;
			if (a == null) return;
			State st = Of(a);
			if (DateTime.UtcNow < st.NextFree) {
				s.Send(Server.Msg("error", "for", "claim_bonus", "msg", "Your free chips are not ready yet. Come back later."));
				return;
			}
			long val = Bonus("free");
			a.chipsBal += val;
			st.NextFree = DateTime.UtcNow.AddSeconds(Bonus("free_every"));
			s.Send(Server.Msg("bonus_claimed", "claimed_val", val.ToString(), "time_left", SecondsTo(st.NextFree).ToString(),
				"next_bonus_val", val.ToString(), "chipsBal", a.chipsBal));
		}

		/// <summary>The store list, with the free-chips clock (time_left) and xp for the store's bonus row.</summary>
		void StoreItems(Session s) {
			if (s.Player == null) return;
			s.Send(Server.Msg("store_items", "list", server.Data.Copy("store_items"),
				"time_left", SecondsTo(Of(s.Player).NextFree), "xp", s.Player.xp));
		}

		/// <summary>
		/// A paid purchase (the client asks only once billing reports it paid): chips, bombs or the
		/// VIP pass, by the item whose sku (or offer sku) the bought one is or ends in; or the
		/// first-purchase offer.
		/// </summary>
		void Buy(Session s, string sku, bool firstOffer) {
			Account a = s.Player;
			if (a == null || string.IsNullOrEmpty(sku)) return;
			JsonObject fo = (JsonObject)server.Data.Copy("first_offer");
			if (firstOffer && sku == (string)fo["sku"]) {
				a.chipsBal += long.Parse((string)fo["chips"]);
			} else {
				JsonObject item = null;
				bool offer = false;
				foreach (JsonNode n in (JsonArray)server.Data.Copy("store_items")) {
					JsonObject o = (JsonObject)n;
					JsonObject of = o["offer"] as JsonObject;
					if (Is(sku, (string)o["sku"])) { item = o; break; }
					if (of != null && Is(sku, (string)of["sku"])) { item = o; offer = true; break; }
				}
				if (item == null || (string)item["price"] == "Free") {
					s.Send(Server.Msg("error", "for", "buy", "msg", "This item is not in the store."));
					return;
				}
				long qty = long.Parse(offer ? (string)item["offer"]["chips"] : (string)item["chips"]);
				switch ((string)item["type"]) {
				case "bombs": a.bomb_count += (int)qty; break;
				case "vip":
					a.vipSubscription.is_vip = true;
					a.vipSubscription.vip_type = "paid";
					a.vipSubscription.vip_days_remain += 30;
					break;
				default: a.chipsBal += qty; break;
				}
			}
			Of(a).Purchased = true;
			JsonObject p = new JsonObject();
			p["chipsBal"] = a.chipsBal;
			p["bomb_count"] = a.bomb_count;
			p["vipSubscription"] = Accounts.ToJson(a)["vipSubscription"].DeepClone();
			s.Send(Server.Msg("purchase", "sku", sku, "player", p));
			if (a.vipSubscription.is_vip) {
				s.Send(Server.Msg("news", "news", server.Data.Copy("news"), "vip_news", server.Data.Copy("vip_news")));
			}
		}

		static bool Is(string bought, string sku) {
			return !string.IsNullOrEmpty(sku) && (bought == sku || bought.EndsWith("." + sku));
		}

		void VideoReward(Session s) {
			Account a = s.Player;
			if (a == null) return;
			long chips = Bonus("video");
			a.chipsBal += chips;
			s.Send(Server.Msg("reward", "chips", chips, "chipsBal", a.chipsBal));
		}

		void Avatar(Session s, string id) {
			Account a = s.Player;
			if (a == null) return;
			int n;
			if (id == null || !int.TryParse(id, out n) || (n != -1 && (n < 1 || n > 10)) || (n == -1 && a.fbId == null)) {
				s.Send(Server.Msg("error", "for", "avatar", "msg", "This picture cannot be chosen."));
				return;
			}
			a.avatarId = id;
			s.Send(Server.Msg("avatar", "avatarId", id));
		}

		/// <summary>
		/// Ranks every account by its balance; the friends board holds the Facebook players (for a
		/// Facebook player) and the player.
		/// </summary>
		void Leaderboard(Session s, string type) {
			Account me = s.Player;
			if (me == null) return;
			List<Account> ranked = server.Accounts.All.OrderByDescending(x => x.chipsBal).ThenBy(x => x.tpId).ToList();
			JsonArray list = new JsonArray();
			for (int i = 0; i < ranked.Count && list.Count < 100; i++) {
				Account x = ranked[i];
				if (type == "friends" && x != me && (me.fbId == null || x.fbId == null)) continue;
				JsonObject o = new JsonObject();
				o["player_id"] = x.tpId;
				o["player_name"] = x.name;
				o["player_avatar_id"] = x.avatarId;
				o["global_rank"] = (i + 1).ToString();
				o["player_reg_type"] = x.regType.ToString();
				o["chips_won"] = x.chipsBal.ToString();
				o["player_fb_id"] = x.fbId ?? "null";
				list.Add(o);
			}
			s.Send(Server.Msg("leaderboard", "type", type, "leaderboard", list));
		}

		void AchievementsRead(Session s) {
			Account a = s.Player;
			if (a == null) return;
			a.UnreadAchievements = 0;
			if (a.achievements != null) {
				foreach (JsonNode n in a.achievements) {
					if ((bool?)n["is_unlocked"] == true) n["is_notified"] = true;
				}
			}
		}

		/// <summary>Saved on the signed-in player, or on the one just signed out (the panel saves as it closes).</summary>
		void Settings(Session s, JsonObject msg) {
			Account a = s.Player ?? s.LastPlayer;
			if (a == null) return;
			Prefs p = a.prefrences;
			p.musicOn = (bool?)msg["musicOn"] ?? p.musicOn;
			p.soundOn = (bool?)msg["soundOn"] ?? p.soundOn;
			p.vibrationOn = (bool?)msg["vibrationOn"] ?? p.vibrationOn;
			p.notifyFreeChips = (bool?)msg["notifyFreeChips"] ?? p.notifyFreeChips;
			p.notifyPromos = (bool?)msg["notifyPromos"] ?? p.notifyPromos;
			p.notifyFriends = (bool?)msg["notifyFriends"] ?? p.notifyFriends;
			p.notifyInvite = (bool?)msg["notifyInvite"] ?? p.notifyInvite;
			p.lang = Server.Str(msg, "lang") ?? p.lang;
		}

		/// <summary>The lobby's video promo (show_ad_panel) is for a returning player who was offered the first purchase and never bought.</summary>
		public bool AdPanel(Account a) {
			State st = Of(a);
			return st.Offered && !st.Purchased;
		}

		/// <summary>The login's VIP news: only VIP members have one.</summary>
		public JsonNode VipNews(Account a) {
			return a.vipSubscription.is_vip ? server.Data.Copy("vip_news") : new JsonObject();
		}

		/// <summary>
		/// The running tournament: rounds of time_remains seconds (data.json) from the server's start,
		/// told with the time left in this round.
		/// </summary>
		JsonObject Tournament() {
			JsonObject t = (JsonObject)server.Data.Copy("tournament");
			int round = (int)t["time_remains"];
			t["time_remains"] = round - (int)((DateTime.UtcNow - started).TotalSeconds % round);
			return t;
		}
	}
}
