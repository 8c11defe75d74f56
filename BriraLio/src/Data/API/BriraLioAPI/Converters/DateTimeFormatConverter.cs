/*
 * Reads JSON date strings into DateTime values, extending the ISO converter with a configured
 * format. When that format is the base date-time format, strings matching it or the base date-only
 * format are parsed exactly and converted to local time; any other value goes through the base
 * converter.
 */
using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Formats;
using System;
using System.Globalization;

namespace BriraLio.Data.API.BriraLioAPI.Converters
{
    public class DateTimeFormatConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        public DateTimeFormatConverter(string dateTimeFormat)
        {
            DateTimeFormat = dateTimeFormat;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if ((reader.Value is string))
                if(DateTimeFormat == DateFormats.BASE_DATETIME_FORMAT)
                {
                    // The full format is tried first, then the date-only format, both with
                    // invariant culture; a date-only string always parses to midnight.
                    if (DateTime.TryParseExact((string)reader.Value, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ||
                        DateTime.TryParseExact((string)reader.Value, DateFormats.BASE_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                    {
                        // ak je cas 0:0:0, posun ho o jednu sekundu
                        if (result.Hour == 0 && result.Minute == 0 && result.Second == 0 && result.Millisecond == 0)
                        {
                            result = result.AddSeconds(1);
                        }

                        // With Unspecified kind, ToLocalTime treats the value as UTC and shifts it
                        // by the local offset, so a parsed 00:00:01 moves by that offset.
                        return DateTime.SpecifyKind(result, DateTimeKind.Unspecified).ToLocalTime();
                    }
                    else
                    {
                        return base.ReadJson(reader, objectType, existingValue, serializer);
                    }
                }
                else
                {
                    return base.ReadJson(reader, objectType, existingValue, serializer);
                }
            else
                return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }
}
