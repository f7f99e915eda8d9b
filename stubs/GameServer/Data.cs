// Stand-in for the game server: the small data file beside it (config, store items, gifts,
// dealers, news, tournament, achievements).
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer {
	public class Data {
		public JsonObject Root;

		/// <summary>Reads data.json from the program folder; "{app_url}" in any text becomes the server's own address.</summary>
		public static Data Load(string appUrl) {
			string path = Path.Combine(AppContext.BaseDirectory, "data.json");
			string text = File.ReadAllText(path).Replace("{app_url}", appUrl);
			return new Data { Root = JsonNode.Parse(text).AsObject() };
		}

		/// <summary>A fresh copy of a top-level entry (a node can sit in one message only).</summary>
		public JsonNode Copy(string key) {
			JsonNode n = Root[key];
			return n == null ? new JsonObject() : JsonNode.Parse(n.ToJsonString());
		}
	}
}
