/*
 * Holds the server's card usage history, read from its JSON Recordings array into a list of
 * CardUsageHistory entries. Each entry's fields map to JSON names by attribute and stay null when
 * the server leaves them out, and a null top-level list is omitted when serialized.
 */
using BriraLio.Data.API.BriraLioAPI.Converters;
using BriraLio.Data.API.BriraLioAPI.Formats;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class CardUsageHistoryResponse
    {
        [JsonProperty("Recordings")]
        public List<CardUsageHistory> CardUsageHistories { get; set; } = null;

        public sealed class CardUsageHistory
        {
            [JsonProperty("Datetime")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATETIME_FORMAT)]
            public DateTime? Datetime { get; set; } = null;

            [JsonProperty("MifareNumber")]
            public string MifareNumber { get; set; } = null;

            [JsonProperty("CardNumber")]
            public string CardNumber { get; set; } = null;

            [JsonProperty("BarCode")]
            public string BarCode { get; set; } = null;

            [JsonProperty("DeviceID")]
            public string DeviceID { get; set; } = null;

            [JsonProperty("DeviceEmail")]
            public string DeviceEmail { get; set; } = null;

            [JsonProperty("ReductionName")]
            public string ReductionName { get; set; } = null;

            [JsonProperty("GroupName")]
            public string GroupName { get; set; } = null;
        }
    }
}
