/*
 * Body for sending a message: the type and content come from the caller, while DateSent is fixed
 * from the local clock when the object is built.
 */
using System;

using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;

using BriraLio.Data.API.BriraLioAPI.Formats;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, MemberSerialization = MemberSerialization.OptOut)]
    public sealed class SendMessageArgs : TokenArgs
    {
        [JsonProperty("DateSent")]
        [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATETIME_FORMAT)]
        public DateTime? DateSent { get; private set; }

        [JsonProperty("MessageType")]
        public int MessageType { get; set; }

        [JsonProperty("Content")]
        public string Content { get; set; }

        public SendMessageArgs(string token, int messageType, string content) : base(token)
        {
            // Taken at construction rather than when the request goes out; the private setter
            // stops callers from changing it.
            this.DateSent = DateTime.Now;
            this.MessageType = messageType;
            this.Content = content;
        }
    }
}
