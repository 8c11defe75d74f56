// Stands in for the Android head's IOpenAppService: no other app is installed on this host, so launching opens the market page.
using System;
using System.Threading.Tasks;
using BriraLio.Domain.Services;
using Xamarin.Essentials;

namespace BriraLio.Host
{
    /// <summary>
    /// Sends every launch to the app's market page through the Launcher.
    /// </summary>
    public sealed class OpenAppService : IOpenAppService
    {
        /// <summary>
        /// The Play Store page of an Android package.
        /// </summary>
        public static string MarketUri(string packageName)
        {
            return "https://play.google.com/store/apps/details?id=" + packageName;
        }

        public bool InstalledAsync(string stringUri)
        {
            return false;
        }

        /// <summary>
        /// Opens appMarketUri, or the Play Store page of stringUri when no market address is given.
        /// </summary>
        public Task<bool> Launch(string stringUri, string appMarketUri)
        {
            string address = string.IsNullOrEmpty(appMarketUri) ? MarketUri(stringUri) : appMarketUri;
            return Launcher.TryOpenAsync(new Uri(address));
        }
    }
}
