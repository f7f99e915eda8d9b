// Stand-in for the game server: one client connection (reads one JSON object a line, writes
// one a line ending in LF).
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Unicode;
using System.Threading;

namespace GameServer {
	public class Session {
		/// <summary>The signed-in player of this connection (null before login and after logout).</summary>
		public Account Player;
		/// <summary>The player signed out last: the settings panel saves when it closes, which comes after the logout.</summary>
		public Account LastPlayer;

		readonly Server server;
		readonly TcpClient client;
		readonly NetworkStream stream;
		readonly object writeLock = new object();
		// Letters beyond ASCII go out as UTF-8 bytes, as a game server sends them.
		static readonly JsonSerializerOptions Plain = new JsonSerializerOptions(JsonSerializerOptions.Default) { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

		public Session(Server server, TcpClient client) {
			this.server = server;
			this.client = client;
			stream = client.GetStream();
		}

		public void Begin() {
			new Thread(ReadLoop) { IsBackground = true, Name = "session" }.Start();
		}

		void ReadLoop() {
			try {
				StreamReader reader = new StreamReader(stream, Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null) {
					line = line.Trim();
					if (line.Length == 0) continue;
					JsonObject msg;
					try { msg = JsonNode.Parse(line) as JsonObject; } catch (Exception) { msg = null; }
					if (msg == null) { Server.Log("bad line: " + line); continue; }
					lock (server.Sync) {
						try { server.Handle(this, msg); }
						catch (Exception e) { Server.Log("error in " + (string)msg["event"] + ": " + e); }
					}
				}
			} catch (Exception) {}
			Close();
			server.Closed(this);
		}

		public void Send(JsonObject msg) {
			Server.Log("-> " + (string)msg["event"] + (Player != null ? " (" + Player.tpId + ")" : ""));
			byte[] data = Encoding.UTF8.GetBytes(msg.ToJsonString(Plain) + "\n");
			lock (writeLock) {
				try { stream.Write(data, 0, data.Length); } catch (Exception) {}
			}
		}

		public void Close() {
			try { client.Close(); } catch (Exception) {}
		}
	}
}
