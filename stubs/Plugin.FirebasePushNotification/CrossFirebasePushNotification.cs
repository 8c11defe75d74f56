// Stand-in for the Plugin.FirebasePushNotification package (not served here): the push service, fed by the Host.
using System;
using System.Collections.Generic;

namespace Plugin.FirebasePushNotification
{
    /// <summary>
    /// Push registration, topics and push events.
    /// </summary>
    public interface IFirebasePushNotification
    {
        /// <summary>
        /// The subscribed topics; never null.
        /// </summary>
        string[] SubscribedTopics { get; }

        event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        event FirebasePushNotificationResponseEventHandler OnNotificationOpened;

        event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        void Subscribe(string[] topics);

        void Unsubscribe(string[] topics);

        void RegisterForPushNotifications();
    }

    /// <summary>
    /// Gives the one push service of the app.
    /// </summary>
    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current { get; } = new FirebasePushNotificationImplementation();
    }

    /// <summary>
    /// Keeps the topics in memory; pushes come from the Host through Receive and Open.
    /// </summary>
    public sealed class FirebasePushNotificationImplementation : IFirebasePushNotification
    {
        /// <summary>
        /// The token handed out on registration; there is no push server here.
        /// </summary>
        private const string LocalToken = "local-push-token";

        private readonly List<string> topics = new List<string>();

        public event FirebasePushNotificationTokenEventHandler OnTokenRefresh;

        public event FirebasePushNotificationResponseEventHandler OnNotificationOpened;

        public event FirebasePushNotificationDataEventHandler OnNotificationReceived;

        public string[] SubscribedTopics
        {
            get
            {
                lock (topics)
                {
                    return topics.ToArray();
                }
            }
        }

        public void Subscribe(string[] newTopics)
        {
            lock (topics)
            {
                foreach (string topic in newTopics ?? Array.Empty<string>())
                {
                    if (!topics.Contains(topic))
                    {
                        topics.Add(topic);
                    }
                }
            }
        }

        public void Unsubscribe(string[] oldTopics)
        {
            lock (topics)
            {
                foreach (string topic in oldTopics ?? Array.Empty<string>())
                {
                    topics.Remove(topic);
                }
            }
        }

        /// <summary>
        /// Raises OnTokenRefresh with a made-up local token.
        /// </summary>
        public void RegisterForPushNotifications()
        {
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(LocalToken));
        }

        /// <summary>
        /// Host hook: a push with this data arrives.
        /// </summary>
        public void Receive(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
        }

        /// <summary>
        /// Host hook: the user opens a push with this data.
        /// </summary>
        public void Open(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
        }
    }
}
