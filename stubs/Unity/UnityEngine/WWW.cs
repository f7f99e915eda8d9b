// Stand-in for Unity's engine: WWW, a real HTTP GET on a background task (env WEB_HOST redirects the game's hosts).
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public sealed class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(15) };
		/// <summary>
		/// Requests to these hosts are sent elsewhere through Rewrite; Unity's WWW fetches every
		/// URL as given.
		/// </summary>
		static readonly string[] redirected = { "game-host.example", "api.gameserver.example", "graph.facebook.com" };

		volatile bool done;
		byte[] data = new byte[0];
		string err;
		Texture2D tex;

		public string url { get; private set; }
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the request ends, while Unity's WWW reports fractions as
		/// data arrives.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(data) : ""; } }
		public Texture2D texture {
			get {
				if (!done) return new Texture2D(2, 2) { name = url };
				if (tex is null) { tex = new Texture2D(2, 2) { name = url }; tex.LoadImage(data); }
				return tex;
			}
		}

		public WWW(string url) {
			this.url = url;
			string target = Rewrite(url);
			Task.Run(async () => {
				try {
					using (HttpResponseMessage r = await client.GetAsync(target)) {
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				} catch (Exception e) {
					err = e is TaskCanceledException ? "Request timeout" : e.InnerException is not null ? e.InnerException.Message : e.Message;
				}
				done = true;
			});
		}

		// URLs on the game's hosts are fetched from http://WEB_HOST (default 127.0.0.1:8008), same path and query.
		static string Rewrite(string url) {
			Uri u;
			if (!Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
			if (Array.IndexOf(redirected, u.Host.ToLowerInvariant()) < 0) return url;
			string host = Environment.GetEnvironmentVariable("WEB_HOST");
			if (string.IsNullOrEmpty(host)) host = "127.0.0.1:8008";
			return "http://" + host + u.PathAndQuery;
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s ?? ""); }
		public void Dispose() { }
	}
}
