/*
 * Initializes OneSignal push notifications at Start with an empty opened-notification handler, and
 * shows notifications that arrive while the app is in focus as system notifications.
 */
using UnityEngine;

public class PushNotificationController : MonoBehaviour
{
	void Start () {
		OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null)
			.HandleNotificationOpened(HandleNotificationOpened)
			.EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        
    }
}
