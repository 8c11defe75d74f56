/*
 * Shared .NET date patterns: an ISO-like date, a day-first date, and a date with 24-hour time to
 * the second.
 */
using Newtonsoft.Json;

using Microsoft.AppCenter.Crashes;

namespace BriraLio.Data.API.BriraLioAPI.Formats
{
    public sealed class DateFormats
    {
        public const string BASE_DATE_FORMAT = "yyyy-MM-dd";
        public const string DAY_MONTH_YEAR_DATE_FORMAT = "dd-MM-yyyy";
        public const string BASE_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }
}
