using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody setUserLogon w postaci modelu w C#
    /// </summary>
    public sealed class TokenResponse
    {
        [JsonProperty("Token")]
        public string Token { get; set; } = null;

        /// <summary>
        /// Zero when the field is absent.
        /// </summary>
        [JsonProperty("Driver_ID")]
        public int Driver_ID { get; set; } = 0;

        /// <summary>
        /// Raw string; parsing it is left to callers.
        /// </summary>
        [JsonProperty("Groups")]
        public string Groups { get; set; } = null;
    }
}
