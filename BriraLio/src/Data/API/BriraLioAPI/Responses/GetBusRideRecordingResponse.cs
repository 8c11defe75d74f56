/*
 * Deserializes a list of lines, each with an ID, name, number and the time of the last ride; Lines
 * stays null when the key is missing.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody getBusRideRecording w postaci modelu w C#
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class GetBusRideRecordingResponse
    {
        [JsonProperty("Lines")]
        public List<Line> Lines { get; set; } = null;

        public sealed class Line
        {
            [JsonProperty("ID")]
            public int LineId { get; set; }

            [JsonProperty("Name")]
            public string LineName { get; set; } = null;

            [JsonProperty("Number")]
            public string LineNumber { get; set; } = null;

            /// <summary>
            /// Has no DateTimeFormatConverter, so Json.NET's own date parsing handles this value,
            /// unlike the other date fields in these models.
            /// </summary>
            [JsonProperty("LastRideTime")]
            public DateTime? LineLastRideTime { get; set; }
        }
    }
}
