// Stand-in for the game server: player accounts kept in memory (guest registration, guest login
// by id, Facebook login by id or token, linking a guest to Facebook).
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace GameServer {
	/// <summary>Field names are the client's Player field names.</summary>
	public class Account {
		public string tpId;
		public string name;
		public string fbId;
		public string fbToken;
		public string avatarId;
		public long chipsBal;
		public int xp;
		public int level = 1;
		public int levelup_xp_in = 100;
		public bool nufCompleted;
		public string tpToken;
		public int regType = 1;
		public int handsPlayed;
		public int handsWon;
		public long bestPot;
		public string bestHand = "null";
		public string currentGift = "0";
		public string state = "Idle";
		public int UnreadAchievements;
		public int bomb_count;
		public string plr_cntr;
		public string badge_name = "";
		public string app_ref = "";
		public Prefs prefrences = new Prefs();
		public Vip vipSubscription = new Vip();
		public JsonArray achievements;

		[JsonIgnore] public string gpgsId;
		/// <summary>"inviter name|table id", handed out once by the HTTP poll.</summary>
		[JsonIgnore] public string PendingInvite;
	}

	public class Prefs {
		public bool musicOn = true, soundOn = true, vibrationOn = true;
		public bool notifyFreeChips = true, notifyPromos = true, notifyFriends = true, notifyInvite = true;
		public string lang = "en";
	}

	public class Vip {
		public bool is_vip;
		public string vip_type = "";
		public int vip_days_remain;
	}

	public class Accounts {
		public const long StartChips = 50000;
		public const long FbConnectBonus = 25000;

		public readonly List<Account> All = new List<Account>();
		readonly Data data;
		readonly Random random = new Random();
		int nextId = 1001;

		static readonly JsonSerializerOptions Json = new JsonSerializerOptions {
			IncludeFields = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

		public Accounts(Data data) {
			this.data = data;
		}

		public static JsonObject ToJson(Account a) {
			return JsonSerializer.SerializeToNode(a, Json).AsObject();
		}

		Account Create(string name) {
			Account a = new Account();
			a.tpId = (nextId++).ToString();
			a.plr_cntr = a.tpId;
			a.name = string.IsNullOrEmpty(name) ? "Guest" + a.tpId : name;
			a.avatarId = random.Next(1, 11).ToString();
			a.chipsBal = StartChips;
			a.tpToken = Guid.NewGuid().ToString("N");
			a.achievements = (JsonArray)data.Copy("achievements");
			foreach (JsonNode n in a.achievements) if ((bool)n["is_unlocked"] && !(bool)n["is_notified"]) a.UnreadAchievements++;
			All.Add(a);
			return a;
		}

		public Account Register(string gpgsId, string name) {
			Account a = Create(name);
			a.gpgsId = gpgsId;
			return a;
		}

		public Account ById(string id) {
			return All.Find(a => a.tpId == id);
		}

		public Account ByToken(string tpToken) {
			return tpToken == null ? null : All.Find(a => a.tpToken == tpToken);
		}

		/// <summary>Finds the Facebook account by id (or by a stored token when no id comes); an unknown id creates it.</summary>
		public Account FbLogin(string fbId, string fbToken, string name) {
			if (string.IsNullOrEmpty(fbId)) {
				return string.IsNullOrEmpty(fbToken) ? null : All.Find(a => a.fbToken == fbToken);
			}
			Account acc = All.Find(a => a.fbId == fbId);
			if (acc == null) {
				acc = Create(string.IsNullOrEmpty(name) ? "Player" + fbId : name);
				acc.fbId = fbId;
				acc.regType = 2;
				acc.avatarId = "-1";
			}
			if (!string.IsNullOrEmpty(fbToken)) acc.fbToken = fbToken;
			return acc;
		}

		/// <summary>Links a guest to Facebook (bonus chips once); returns an error text or null.</summary>
		public string LinkFb(Account guest, string fbId, string fbToken) {
			if (string.IsNullOrEmpty(fbId)) return "Unable to login using Facebook";
			Account other = All.Find(a => a.fbId == fbId);
			if (other != null && other != guest) return "This Facebook account is already linked to another player.";
			if (guest.fbId == null) guest.chipsBal += FbConnectBonus;
			guest.fbId = fbId;
			guest.fbToken = fbToken;
			guest.regType = 2;
			guest.avatarId = "-1";
			return null;
		}
	}
}
