// Stand-in for SimpleJSON (JSON.Parse and JSONNode), built on System.Text.Json.
// As SimpleJSON: a missing key or index gives a node that compares equal to null, whose Value is ""
// and whose string cast is null; JSON null compares equal to null too and its Value is "null".
// ToString() gives a value's plain text ("" when missing) and an object's or array's JSON text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON {
	public static class JSON {
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	public class JSONNode {
		static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly JSONNode missing = new JSONNode(JsonValueKind.Undefined, "");

		readonly JsonValueKind kind;
		readonly string text;				// a value's text, or an object's or array's JSON text
		readonly List<string> keys;
		readonly List<JSONNode> items;

		JSONNode(JsonValueKind kind, string text) {
			this.kind = kind;
			this.text = text;
			if (kind == JsonValueKind.Object || kind == JsonValueKind.Array) items = new List<JSONNode>();
			if (kind == JsonValueKind.Object) keys = new List<string>();
		}

		bool IsNull { get { return kind == JsonValueKind.Null || kind == JsonValueKind.Undefined; } }

		public virtual JSONNode this[string aKey] {
			get {
				int i = keys == null ? -1 : keys.LastIndexOf(aKey);
				return i >= 0 ? items[i] : missing;
			}
		}
		// Arrays by position; objects too, in key order, as SimpleJSON does.
		public virtual JSONNode this[int aIndex] { get { return items != null && aIndex >= 0 && aIndex < items.Count ? items[aIndex] : missing; } }
		public virtual int Count { get { return items == null ? 0 : items.Count; } }

		public virtual string Value {
			get {
				switch (kind) {
					case JsonValueKind.String: case JsonValueKind.Number: case JsonValueKind.True: case JsonValueKind.False: return text;
					case JsonValueKind.Null: return "null";
					default: return "";
				}
			}
		}
		public virtual int AsInt { get { return (int)AsDouble; } }
		public virtual float AsFloat { get { return (float)AsDouble; } }
		public virtual bool AsBool { get { bool b; return bool.TryParse(Value, out b) ? b : AsDouble != 0.0; } }
		double AsDouble { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0; } }

		public override string ToString() { return kind == JsonValueKind.Object || kind == JsonValueKind.Array ? text : Value; }

		public static JSONNode Parse(string aJSON) {
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
					return From(doc.RootElement);
			} catch (JsonException e) {
				throw new Exception("JSON Parse: " + e.Message, e);
			}
		}

		static JSONNode From(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object: {
					JSONNode n = new JSONNode(e.ValueKind, JsonSerializer.Serialize(e, writeOptions));
					foreach (JsonProperty p in e.EnumerateObject()) { n.keys.Add(p.Name); n.items.Add(From(p.Value)); }
					return n;
				}
				case JsonValueKind.Array: {
					JSONNode n = new JSONNode(e.ValueKind, JsonSerializer.Serialize(e, writeOptions));
					foreach (JsonElement c in e.EnumerateArray()) n.items.Add(From(c));
					return n;
				}
				case JsonValueKind.String: return new JSONNode(e.ValueKind, e.GetString());
				case JsonValueKind.Number: return new JSONNode(e.ValueKind, e.GetRawText());
				case JsonValueKind.True: return new JSONNode(e.ValueKind, "true");
				case JsonValueKind.False: return new JSONNode(e.ValueKind, "false");
				default: return new JSONNode(JsonValueKind.Null, "null");
			}
		}

		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

		// A missing node and JSON null equal null; a value node equals a string with the same text.
		public static bool operator ==(JSONNode a, object b) {
			if (ReferenceEquals(a, b)) return true;
			bool aNull = ReferenceEquals(a, null) || a.IsNull;
			bool bNull = ReferenceEquals(b, null) || (b is JSONNode && ((JSONNode)b).IsNull);
			if (aNull || bNull) return aNull && bNull;
			return a.Equals(b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) {
			if (ReferenceEquals(this, obj)) return true;
			string s = obj as string;
			return s != null && items == null && !IsNull && text == s;
		}
		public override int GetHashCode() { return base.GetHashCode(); }
	}
}
