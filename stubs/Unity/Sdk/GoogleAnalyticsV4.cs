// Stand-in for the Google Analytics v4 Unity plugin (GoogleAnalyticsV4, AppViewHitBuilder; the
// namespace GoogleAnalyticsV4_3 that a script names): prints each event and screen view.
using System;
using UnityEngine;

namespace GoogleAnalyticsV4_3 { static class Placeholder { } }	// named by a using directive only

public class GoogleAnalyticsV4 : MonoBehaviour {
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
		Console.WriteLine("[analytics] event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
	public void LogScreen(AppViewHitBuilder builder) { Console.WriteLine("[analytics] screen " + builder.GetScreenName()); }
}

public class AppViewHitBuilder {
	string screenName = "";

	public AppViewHitBuilder SetScreenName(string screenName) { this.screenName = screenName; return this; }
	public string GetScreenName() { return screenName; }
}
