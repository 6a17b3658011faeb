// Stand-in for the OneSignal push SDK (no push service here): set-up keeps the handler and prints.

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public enum OSInFocusDisplayOption { Notification }

    public static OSInFocusDisplayOption inFocusDisplayType;
    static NotificationOpened notificationOpened;
    string appId;

    public static OneSignal StartInit(string appId, string googleProjectNumber) => new() { appId = appId };

    public OneSignal HandleNotificationOpened(NotificationOpened handler)
    {
        notificationOpened = handler;
        return this;
    }

    public void EndInit()
    {
        Console.WriteLine("OneSignal.EndInit " + appId);
    }
}

public class OSNotificationOpenedResult
{
}
