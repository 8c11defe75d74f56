using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody sendMessage i sendMessageRead w postaci modelu w C#
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class SendMessageResponse
    {
        /// <summary>
        /// Zero when the server omits the ID.
        /// </summary>
        [JsonProperty("MessageID")]
        public int MessageID { get; set; }
    }
}
