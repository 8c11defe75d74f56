/*
 * Marks messages of one type as read, recording DateRead from the local clock at construction; the
 * converter attribute gives that value the date-and-time pattern.
 */
using System;

using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;

using BriraLio.Data.API.BriraLioAPI.Formats;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, MemberSerialization = MemberSerialization.OptOut)]
    public sealed class SendMessageReadArgs : TokenArgs
    {
        [JsonProperty("MessageType")]
        public int MessageType { get; set; }

        [JsonProperty("DateRead")]
        [JsonConverter(typeof(DateTimeFormatConverter), DateFormats.BASE_DATETIME_FORMAT)]
        public DateTime? DateRead { get; private set; }

        public SendMessageReadArgs(string token, int messageType) : base(token)
        {
            this.MessageType = messageType;
            // Reusing one instance later still sends the original construction time.
            this.DateRead = DateTime.Now;
        }
    }
}
