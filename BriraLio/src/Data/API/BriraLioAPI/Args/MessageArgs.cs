/*
 * Message-query request in which MessageId and NeverMessages are always written, while MessageType
 * and MessageCount are optional and disappear from the JSON when left null.
 */
using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore, MemberSerialization = MemberSerialization.OptOut)]
    public sealed class MessageArgs : TokenArgs
    {
        [JsonProperty("MessageID")]
        public int MessageId { get; set; }

        [JsonProperty("MessageType")]
        public int? MessageType { get; set; }

        [JsonProperty("MessageCount")]
        public int? MessageCount { get; set; }

        [JsonProperty("NeverMessages")]
        public int NeverMessages { get; set; }

        public MessageArgs(string token, int messageId, bool neverMessages, int? messageType = null, int? messageCount = null) : base(token)
        {
            this.MessageId = messageId;
            this.MessageType = messageType;
            this.MessageCount = messageCount;
            // The bool is sent as an integer, so true gives "NeverMessages":1 and false gives 0.
            this.NeverMessages = neverMessages ? 1 : 0;
        }
    }
}
