// Stand-in for the Microsoft.AppCenter package (not served here): start-up calls that reach no service.
using System;

namespace Microsoft.AppCenter
{
    /// <summary>
    /// Keeps the start-up values; nothing is sent anywhere.
    /// </summary>
    public static class AppCenter
    {
        internal static string AppSecret { get; private set; }

        internal static Type[] Services { get; private set; }

        internal static string UserId { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            Services = services;
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }
    }
}
