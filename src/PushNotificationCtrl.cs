/*
 * Sets up OneSignal push notifications at start and tags the device with app, platform and client
 * versions. It hands the returned ids, and the screen targets of opened notifications, to
 * GameManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class PushNotificationCtrl : MonoBehaviour {
	void Start() {

        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null).HandleNotificationOpened(NotificationHandler).EndInit();

        // The ids arrive later through this callback, which stores them on GameManager.
        OneSignal.IdsAvailable(IdsAvailable);
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

        OneSignal.SendTag("app_version", Application.version);
        
        OneSignal.SendTag("user_os", Application.platform.ToString());
        OneSignal.SendTag("user_os_version", SystemInfo.operatingSystem);
        OneSignal.SendTag("user_device_type", SystemInfo.deviceType.ToString());
        OneSignal.SendTag("user_client_version", GameManager.Instance.CLIENT_VERSION);
	}
    
    private void IdsAvailable(string userID, string pushToken) {
        print("** UserID:" + userID);
        // Only whether a push token arrived is printed, not the token itself.
        print("** pushToken:" + (string.IsNullOrEmpty(pushToken) ? "none" : "received"));
        GameManager.Instance.PushNotiUserId = userID;
        GameManager.Instance.PushNotiToken = pushToken;
    }

    private static void NotificationHandler(OSNotificationOpenedResult result) {
        Dictionary<string, object> payload = result.notification.payload.additionalData;

        if (payload == null)
        {
            return;
        }

        foreach (var k in payload.Keys)
        {
            Debug.Log("Key in additionalData" + k);
        }
        
        // A "screen" key is acted on only when the notification is opened while the app is in
        // focus. GameManager receives the screen name first, and then OnPnsOpenScreen is called.
        if (payload != null && payload.ContainsKey("screen") && payload["screen"] != null && result.notification.isAppInFocus)
        {
            GameManager.Instance.PNS_screenName = payload["screen"].ToString();
            GameManager.Instance.OnPnsOpenScreen();
            
        }
    }

}
