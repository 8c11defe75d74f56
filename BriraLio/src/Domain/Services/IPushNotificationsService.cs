/*
 * Handles Firebase push notifications: reacting to received data and to opened messages, and
 * reading or erasing a stored person group ID.
 */
using Plugin.FirebasePushNotification;

namespace BriraLio.Domain.Services
{
    public interface IPushNotificationsService
    {
        void PushNotify(FirebasePushNotificationDataEventArgs p);
        void OnMessageOpened(FirebasePushNotificationResponseEventArgs e);
        string GetPersonGroupID();
        void ErasePersonGroupID();
    }
}
