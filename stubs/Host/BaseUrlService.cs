// Stands in for the Android head's IBaseUrlService: the Android part of a function button's app ids, and the transport pages.
using System;
using BriraLio.Configurations;
using BriraLio.Domain.Services;

namespace BriraLio.Host
{
    /// <summary>
    /// A function button's Link names its app per platform ("android=pl.x;ios=123") or is just
    /// the Android package name ("pl.x"); Android uses its own part.
    /// </summary>
    public sealed class BaseUrlService : IBaseUrlService
    {
        private static readonly char[] Separators = { ';', '|', ',' };

        /// <summary>
        /// The Android package name, or null when the link names none.
        /// </summary>
        public string FunctionButtonAppName(string AppIds)
        {
            if (string.IsNullOrWhiteSpace(AppIds))
            {
                return null;
            }
            foreach (string part in AppIds.Split(Separators, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = part.Split(new[] { '=', ':' }, 2);
                if (pair.Length == 2 && pair[0].Trim().Equals("android", StringComparison.OrdinalIgnoreCase))
                {
                    return pair[1].Trim();
                }
            }
            return AppIds.Contains("=") ? null : AppIds.Split(Separators, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
        }

        public string FunctionButtonAppMarketUri(string AppIds)
        {
            string packageName = FunctionButtonAppName(AppIds);
            return packageName == null ? null : OpenAppService.MarketUri(packageName);
        }

        public string ZTM()
        {
            return BuildConfig.WARSAW_ZTM_TIMETABLE_PAGE_URL;
        }

        public string NextBike()
        {
            return BuildConfig.NEXTBIKE_PAGE_URL;
        }
    }
}
