// Stand-in for the OneSignal push SDK (2.x API). Hands out a user id and push token through
// IdsAvailable; delivers one opened notification (app in focus, additionalData "screen") when env
// PUSH_OPEN_SCREEN names a screen, at EndInit. Tags are printed.
using System;
using System.Collections.Generic;

public class OneSignal {
	public const string UserId = "push-user-1";
	public const string PushToken = "push-token-1";

	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void IdsAvailableCallback(string playerID, string pushToken);
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public static OSInFocusDisplayOption inFocusDisplayType { get; set; }

	public class UnityBuilder {
		NotificationOpened opened;

		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) { opened = inNotificationOpenedDelegate; return this; }
		public void EndInit() {
			string screen = Environment.GetEnvironmentVariable("PUSH_OPEN_SCREEN");
			if (string.IsNullOrEmpty(screen) || opened == null) return;
			Console.WriteLine("[push] notification opened, screen " + screen);
			OSNotificationOpenedResult result = new OSNotificationOpenedResult();
			result.notification.isAppInFocus = true;
			result.notification.payload.additionalData = new Dictionary<string, object> { { "screen", screen } };
			opened(result);
		}
	}

	/// <summary>
	/// The app id and project number are ignored here, whereas the OneSignal SDK registers the app
	/// with them.
	/// </summary>
	public static UnityBuilder StartInit(string appID, string googleProjectNumber = null) { return new UnityBuilder(); }
	public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate) {
		// The callback runs at once with fixed ids, whereas the SDK calls back once the device has
		// registered.
		if (inIdsAvailableDelegate != null) inIdsAvailableDelegate(UserId, PushToken);
	}
	public static void SendTag(string tagName, string tagValue) { Console.WriteLine("[push] tag " + tagName + " = " + tagValue); }
}

public class OSNotificationOpenedResult {
	public OSNotification notification = new OSNotification();
}

public class OSNotification {
	public bool isAppInFocus;
	public OSNotificationPayload payload = new OSNotificationPayload();
}

public class OSNotificationPayload {
	public Dictionary<string, object> additionalData;
}
