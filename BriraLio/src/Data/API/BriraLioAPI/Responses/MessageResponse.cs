/*
 * Deserializes a message list in which each entry has an ID, send and read times, a type, text and
 * two integer markers; Messages stays null when it is absent.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;
using BriraLio.Data.API.BriraLioAPI.Formats;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody getMessages w postaci modelu w C#
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class MessageResponse
    {
        [JsonProperty("Messages")]
        public List<Message> Messages { get; set; } = null;

        /// <summary>
        /// Wiadomość użytkownika lub urzędnika
        /// </summary>
        public sealed class Message
        {
            [JsonProperty("ID")]
            public int Id { get; set; }

            /// <summary>
            /// Both dates are given the "yyyy-MM-dd HH:mm:ss" pattern, matching the one
            /// SendMessageArgs uses for DateSent.
            /// </summary>
            [JsonProperty("DateSent")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATETIME_FORMAT)]
            public DateTime? DateSent { get; set; }

            /// <summary>
            /// Nullable, so a missing or null DateRead stays null.
            /// </summary>
            [JsonProperty("DateRead")]
            [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATETIME_FORMAT)]
            public DateTime? DateRead { get; set; }

            [JsonProperty("MessageType")]
            public int MessageType { get; set; }

            [JsonProperty("Content")]
            public string Content { get; set; } = null;

            /// <summary>
            /// Kept as an int, not a bool, so callers compare numbers.
            /// </summary>
            [JsonProperty("SentByGov")]
            public int SentByGov { get; set; }

            [JsonProperty("IsPicture")]
            public int IsPicture { get; set; }
        }
    }
}
