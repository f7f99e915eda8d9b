// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in gives the account that env
// FB_ACCOUNT names (a default local account when unset) and is refused when FB_ACCOUNT=refuse.
// The callback is called at once.
using System;
using System.Collections.Generic;

namespace Facebook.Unity {
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult { }
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

	class LoginResult : ILoginResult {
		public AccessToken AccessToken { get; set; }
	}

	public class AccessToken {
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
	}

	public static class FB {
		public const string DefaultAccount = "100000000000001";

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) {
			string account = Environment.GetEnvironmentVariable("FB_ACCOUNT");
			if (string.IsNullOrEmpty(account)) account = DefaultAccount;
			LoginResult r = new LoginResult();
			if (account == "refuse") {
				Console.WriteLine("[facebook] sign-in refused");
			} else {
				AccessToken.CurrentAccessToken = new AccessToken { TokenString = "token-" + account, UserId = account };
				Console.WriteLine("[facebook] signed in as " + account);
				r.AccessToken = AccessToken.CurrentAccessToken;
			}
			if (callback != null) callback(r);
		}

		public static void LogOut() {
			AccessToken.CurrentAccessToken = null;
			Console.WriteLine("[facebook] signed out");
		}
	}
}
