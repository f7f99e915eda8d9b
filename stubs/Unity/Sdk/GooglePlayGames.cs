// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform). Authenticate signs
// in the account that env GPGS_ACCOUNT names (a default local id when unset) and calls back with
// success at once, or with failure when GPGS_ACCOUNT=refuse.
using System;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public const string DefaultAccount = "g00000000000000000001";
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
		string userId;

		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get { return instance; } }
		public static PlayGamesPlatform Activate() { return instance; }

		public bool IsAuthenticated() { return userId != null; }

		public void Authenticate(Action<bool> callback) {
			string account = Environment.GetEnvironmentVariable("GPGS_ACCOUNT");
			if (string.IsNullOrEmpty(account)) account = DefaultAccount;
			bool ok = account != "refuse";
			userId = ok ? account : null;
			Console.WriteLine(ok ? "[play-games] signed in as " + account : "[play-games] sign-in refused");
			if (callback != null) callback(ok);
		}

		public string GetUserId() { return userId ?? "0"; }
		public string GetUserDisplayName() { return userId == null ? "" : "Player " + userId; }
	}
}
