// Stands in for the Android head's IPushNotificationsService: keeps the person group id a push carries and tells the home page when a push is opened.
using System;
using System.Collections.Generic;
using BriraLio.Domain.Services;
using BriraLio.Presentation.Views;
using Plugin.FirebasePushNotification;
using Xamarin.Forms;

namespace BriraLio.Host
{
    /// <summary>
    /// The group id comes from the push data key "PersonGroup_ID" (also read as PersonGroupId or
    /// GroupId, any case); "0" means the resident's own messages. It stays until HomePage has
    /// handled it and erased it.
    /// </summary>
    public sealed class PushNotificationsService : IPushNotificationsService
    {
        private readonly object sync = new object();

        private string personGroupId = "";

        public void PushNotify(FirebasePushNotificationDataEventArgs p)
        {
            Keep(p?.Data);
        }

        /// <summary>
        /// An opened push without a group id opens the resident's own messages ("0"). The loaded
        /// HomePage gets MESSAGE_NOTIFICATION_PUSH_OPENED on the main thread.
        /// </summary>
        public void OnMessageOpened(FirebasePushNotificationResponseEventArgs e)
        {
            lock (sync)
            {
                if (!Keep(e?.Data) && personGroupId == "")
                {
                    personGroupId = "0";
                }
            }
            if (App.HomePageIsLoaded && App.HomePageLoaded is HomePage homePage)
            {
                Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(homePage, App.MESSAGE_NOTIFICATION_PUSH_OPENED));
            }
        }

        public string GetPersonGroupID()
        {
            lock (sync)
            {
                return personGroupId;
            }
        }

        public void ErasePersonGroupID()
        {
            lock (sync)
            {
                personGroupId = "";
            }
        }

        private bool Keep(IDictionary<string, object> data)
        {
            foreach (var pair in data ?? new Dictionary<string, object>())
            {
                string key = pair.Key.Replace("_", "");
                if ((key.Equals("PersonGroupId", StringComparison.OrdinalIgnoreCase) || key.Equals("GroupId", StringComparison.OrdinalIgnoreCase))
                    && !string.IsNullOrWhiteSpace(Convert.ToString(pair.Value)))
                {
                    lock (sync)
                    {
                        personGroupId = Convert.ToString(pair.Value).Trim();
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
