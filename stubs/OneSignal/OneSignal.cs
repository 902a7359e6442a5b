// Stand-in for the OneSignal push-notification plug-in (global namespace): records the set-up it is given; sends nothing.
using UnityEngine;

public class OneSignal : MonoBehaviour
{
    public enum OSInFocusDisplayOption { Notification }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static OSInFocusDisplayOption inFocusDisplayType;
    // The builder of the last EndInit (app id, project number, handler).
    public static UnityBuilder builder;

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder { appID = appID, googleProjectNumber = googleProjectNumber };
    }

    public class UnityBuilder
    {
        public string appID, googleProjectNumber;
        public NotificationOpened notificationOpenedDelegate;

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpenedDelegate = inNotificationOpenedDelegate;
            return this;
        }

        public void EndInit() { builder = this; }
    }
}

public class OSNotificationOpenedResult { }
