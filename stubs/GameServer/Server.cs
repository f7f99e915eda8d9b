// Stand-in for the game server: TCP on 127.0.0.1 (one JSON message a line, one switch on the
// event name) and a small HTTP side (version, invitation poll, pictures).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer {
	public class Server {
		/// <summary>Every message and timer runs under this lock, so modules need no locks of their own.</summary>
		public readonly object Sync = new object();
		public readonly Data Data;
		public readonly Accounts Accounts;
		public readonly Tables Tables;
		public readonly string AppUrl;
		public readonly List<Session> Sessions = new List<Session>();
		public readonly Lobby Lobby;

		TcpListener tcp;
		HttpListener http;
		volatile bool running = true;

		Server(int tcpPort, int httpPort) {
			AppUrl = "http://127.0.0.1:" + httpPort;
			Data = Data.Load(AppUrl);
			Accounts = new Accounts(Data);
			Lobby = new Lobby(this);
			Tables = new Tables(this);
			tcp = new TcpListener(IPAddress.Loopback, tcpPort);
			tcp.Start();
			http = new HttpListener();
			http.Prefixes.Add(AppUrl + "/");
			http.Start();
			new Thread(AcceptLoop) { IsBackground = true, Name = "tcp-accept" }.Start();
			new Thread(HttpLoop) { IsBackground = true, Name = "http" }.Start();
		}

		public static Server Start(int tcpPort = 8007, int httpPort = 8008) {
			return new Server(tcpPort, httpPort);
		}

		public void Stop() {
			running = false;
			try { tcp.Stop(); } catch (Exception) {}
			try { http.Stop(); http.Close(); } catch (Exception) {}
			lock (Sync) {
				foreach (Session s in Sessions.ToArray()) s.Close();
				Sessions.Clear();
			}
		}

		public static void Log(string line) {
			Console.WriteLine("[server] " + line);
		}

		void AcceptLoop() {
			while (running) {
				TcpClient client;
				try { client = tcp.AcceptTcpClient(); } catch (Exception) { return; }
				Session s = new Session(this, client);
				lock (Sync) Sessions.Add(s);
				s.Begin();
			}
		}

		internal void Closed(Session s) {
			lock (Sync) {
				Sessions.Remove(s);
				if (s.Player != null) Tables.Leave(s);
			}
		}

		/// <summary>The one switch on the event name. Runs under Sync.</summary>
		internal void Handle(Session s, JsonObject msg) {
			string ev = (string)msg["event"] ?? "";
			Log("<- " + ev + (s.Player != null ? " (" + s.Player.tpId + ")" : ""));
			switch (ev) {
			// Sign-in
			case "register":
				s.Player = Accounts.Register(Str(msg, "gpgs_id"), Str(msg, "name"));
				s.Send(LoginReply(s.Player, true));
				break;
			case "login":
			case "fb_login": {
				Account a = ev == "login" ? Accounts.ById(Str(msg, "player_id")) : Accounts.FbLogin(Str(msg, "fb_id"), Str(msg, "fb_token"), Str(msg, "name"));
				if (a == null) {
					s.Send(Msg("login_failed", "msg", ev == "login" ? "We could not find your guest account. Please sign in again." : "Unable to login using Facebook"));
				} else {
					s.Player = a;
					Tables.SignedInElsewhere(a, s);
					s.Send(LoginReply(a, false));
				}
				break;
			}
			case "link_fb": {
				string error = s.Player == null ? "Please sign in first." : Accounts.LinkFb(s.Player, Str(msg, "fb_id"), Str(msg, "fb_token"));
				if (error != null) {
					s.Send(Msg("error", "for", ev, "msg", error));
				} else {
					JsonObject p = new JsonObject();
					p["tpId"] = s.Player.tpId;
					p["fbId"] = s.Player.fbId;
					p["fbToken"] = s.Player.fbToken;
					p["regType"] = s.Player.regType;
					p["avatarId"] = s.Player.avatarId;
					p["name"] = s.Player.name;
					p["chipsBal"] = s.Player.chipsBal;
					s.Send(Msg("link_fb", "player", p));
				}
				break;
			}
			case "logout":
				s.LastPlayer = s.Player;
				s.Player = null;
				break;
			// Lobby panels
			case "daily_bonus": case "claim_bonus": case "store_items": case "buy": case "video_reward":
			case "avatar": case "leaderboard": case "achievements_read": case "settings": case "tutorial":
				Lobby.Handle(s, ev, msg);
				break;

			// Tables and seats
			case "join_table":
			case "join_private":
			case "join_custom":
				if (s.Player == null) s.Send(Msg("join_failed", "msg", "Please sign in first."));
				else if (ev == "join_table") Tables.JoinTable(s, Str(msg, "variation"), Str(msg, "boot"));
				else if (ev == "join_private") Tables.JoinPrivate(s, Str(msg, "variation"), (bool?)msg["is_fast"] ?? false, (long?)msg["boot"] ?? 0);
				else Tables.JoinCustom(s, Str(msg, "table_id"));
				break;
			case "sit":
				Tables.Sit(s, (int?)msg["seat"] ?? 0);
				break;
			case "stand_up":
				Tables.StandUp(s);
				break;
			case "leave_table":
				Tables.Leave(s);
				break;
			case "invite":
				if (s.Player != null) Tables.Invite(s, Str(msg, "player_id"), Str(msg, "table_id"));
				break;
			case "friends":
				if (s.Player != null) s.Send(Tables.Friends(s));
				break;

			// The hand
			case "see":
			case "bet":
			case "pack":
			case "show":
			case "accept_side_show":
			case "decline_side_show":
			case "all_in":
				GameTable.Handle(this, s, ev, msg);
				break;

			// Chat, gifts and dealers
			case "chat": TableSocial.Chat(this, s, msg); break;
			case "gift": TableSocial.Gift(this, s, msg); break;
			case "tip_dealer": TableSocial.TipDealer(this, s); break;
			case "change_dealer": TableSocial.ChangeDealer(this, s, msg); break;
			case "profile": TableSocial.Profile(this, s, msg); break;

			default:
				Log("unhandled event " + ev);
				break;
			}
		}

		/// <summary>The `login` reply: player, config, lists, news, tournament and whether the lobby shows the video promo.</summary>
		public JsonObject LoginReply(Account a, bool newUser) {
			JsonObject m = Msg("login", "new_user", newUser, "show_ad_panel", Lobby.AdPanel(a));
			m["player"] = Accounts.ToJson(a);
			m["config"] = Data.Copy("config");
			m["gifts"] = Data.Copy("gifts");
			m["dealers"] = Data.Copy("dealers");
			m["news"] = Data.Copy("news");
			m["vip_news"] = Lobby.VipNews(a);
			m["tournament"] = Data.Copy("tournament");
			return m;
		}

		/// <summary>Builds {"event":name, key, value, ...}.</summary>
		public static JsonObject Msg(string ev, params object[] kv) {
			JsonObject m = new JsonObject();
			m["event"] = ev;
			for (int i = 0; i + 1 < kv.Length; i += 2) {
				object v = kv[i + 1];
				m[(string)kv[i]] = v as JsonNode ?? JsonValue.Create(v);
			}
			return m;
		}

		public static string Str(JsonObject m, string key) {
			JsonNode n = m[key];
			return n == null ? null : n.ToString();
		}

		// HTTP side

		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		void HttpLoop() {
			while (running) {
				HttpListenerContext ctx;
				try { ctx = http.GetContext(); } catch (Exception) { return; }
				try { Serve(ctx); } catch (Exception e) { Log("http error " + e.Message); }
				try { ctx.Response.Close(); } catch (Exception) {}
			}
		}

		void Serve(HttpListenerContext ctx) {
			string path = ctx.Request.Url.AbsolutePath;
			Log("http " + path);
			if (path == "/version") {
				JsonObject v = new JsonObject();
				v["version"] = (string)Data.Root["version"];
				v["force_update"] = false;
				v["host"] = "127.0.0.1";
				v["app_url"] = AppUrl;
				Reply(ctx, "application/json", v.ToJsonString());
			} else if (path == "/version/s") {
				string result = "";
				lock (Sync) {
					Account a = Accounts.ByToken(ctx.Request.QueryString["token"]);
					if (a != null && a.PendingInvite != null) {
						result = a.PendingInvite;
						a.PendingInvite = null;
					}
				}
				JsonObject r = new JsonObject();
				r["result"] = result;
				Reply(ctx, "application/json", r.ToJsonString());
			} else if (path == "/feedback") {
				Reply(ctx, "text/html", "<html><body>Thank you for your feedback.</body></html>");
			} else if (path.StartsWith("/img/") || path.StartsWith("/news/") || path.EndsWith("/picture")) {
				ctx.Response.ContentType = "image/png";
				ctx.Response.OutputStream.Write(BlankPng, 0, BlankPng.Length);
			} else {
				ctx.Response.StatusCode = 404;
			}
		}

		static void Reply(HttpListenerContext ctx, string type, string text) {
			byte[] body = System.Text.Encoding.UTF8.GetBytes(text);
			ctx.Response.ContentType = type;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		}
	}
}
