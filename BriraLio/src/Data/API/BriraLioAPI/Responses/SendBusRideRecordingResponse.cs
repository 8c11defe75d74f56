using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody sendBusRideRecording i sendBusRideRecordingMember w postaci modelu w C#
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class SendBusRideRecordingResponse
    {
        /// <summary>
        /// Each outcome is a separate byte flag; several may be set at once, so callers test each.
        /// </summary>
        [JsonProperty("RideRegisterOk")]
        public byte RideRegisterOk { get; set; }

        [JsonProperty("LineNotFound")]
        public byte LineNotFound { get; set; }

        [JsonProperty("CardNoExists")]
        public byte CardNoExists { get; set; }

        [JsonProperty("CardBlocked")]
        public byte CardBlocked { get; set; }

        [JsonProperty("CardNotValid")]
        public byte CardNotValid { get; set; }
    }
}
