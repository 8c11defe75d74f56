// Stand-in for the Plugin.FirebasePushNotification package (not served here): event arguments and handlers.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    /// <summary>
    /// Handles a new push registration token.
    /// </summary>
    public delegate void FirebasePushNotificationTokenEventHandler(object source, FirebasePushNotificationTokenEventArgs e);

    /// <summary>
    /// Handles a push the user opened.
    /// </summary>
    public delegate void FirebasePushNotificationResponseEventHandler(object source, FirebasePushNotificationResponseEventArgs e);

    /// <summary>
    /// Handles a push that arrived.
    /// </summary>
    public delegate void FirebasePushNotificationDataEventHandler(object source, FirebasePushNotificationDataEventArgs e);

    /// <summary>
    /// Carries the new registration token.
    /// </summary>
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; }
    }

    /// <summary>
    /// Carries the data of an opened push.
    /// </summary>
    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data)
        {
            Data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> Data { get; }
    }

    /// <summary>
    /// Carries the data of an arrived push.
    /// </summary>
    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data)
        {
            Data = data ?? new Dictionary<string, object>();
        }

        public IDictionary<string, object> Data { get; }
    }
}
