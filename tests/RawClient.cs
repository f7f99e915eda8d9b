// A second person: a plain connection to the game server, one JSON message a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;

namespace Tests {
	public sealed class RawClient : IDisposable {
		readonly TcpClient client = new TcpClient("127.0.0.1", 8007);
		readonly StreamWriter writer;
		readonly List<JsonObject> received = new List<JsonObject>();
		public string Id, Name, Token, TableId;

		/// <summary>Connects; heard, when given, sees each message as it comes (on the reading thread).</summary>
		public RawClient(Action<RawClient, JsonObject> heard = null) {
			writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
			StreamReader reader = new StreamReader(client.GetStream());
			new Thread(delegate() {
				try {
					string line;
					while ((line = reader.ReadLine()) != null) {
						JsonObject m = JsonNode.Parse(line).AsObject();
						lock (received) received.Add(m);
						if (heard != null) heard(this, m);
					}
				} catch (Exception) {}
			}) { IsBackground = true }.Start();
		}

		public void Send(string line) { lock (writer) writer.WriteLine(line); }

		/// <summary>Registers a new guest, or signs in again as playerId; h, when given, runs the game's frames meanwhile.</summary>
		public RawClient SignIn(Harness h = null, string playerId = null) {
			Send(playerId == null ? "{\"event\":\"register\",\"reg_type\":\"1\"}" : "{\"event\":\"login\",\"type\":\"guest\",\"player_id\":\"" + playerId + "\"}");
			JsonNode player = WaitFor("login", h)["player"];
			Id = (string)player["tpId"];
			Name = (string)player["name"];
			Token = (string)player["tpToken"];
			return this;
		}

		public void Join(string variation, string boot) {
			Send("{\"event\":\"join_table\",\"variation\":\"" + variation + "\",\"boot\":\"" + boot + "\"}");
			TableId = (string)WaitFor("join_table")["table"]["id"];
		}

		/// <summary>
		/// The next message of that event not yet taken, within 10 s; with h the game's frames run
		/// meanwhile (and a miss fails the test), without it the thread waits.
		/// </summary>
		public JsonObject WaitFor(string ev, Harness h = null) {
			JsonObject found = null;
			Func<bool> took = delegate() {
				lock (received) {
					found = received.FirstOrDefault(m => (string)m["event"] == ev);
					if (found != null) received.Remove(found);
				}
				return found != null;
			};
			if (h != null) Assert.True(h.StepUntil(took, 10), "no " + ev + " message");
			else if (!SpinWait.SpinUntil(took, 10000)) throw new TimeoutException("no " + ev);
			return found;
		}

		/// <summary>The HTTP poll the game makes; its result.</summary>
		public string Poll() {
			using (HttpClient http = new HttpClient()) {
				string text = http.GetStringAsync("http://127.0.0.1:8008/version/s?token=" + Token).Result;
				return (string)JsonNode.Parse(text)["result"];
			}
		}

		public void Dispose() { client.Close(); }
	}
}
