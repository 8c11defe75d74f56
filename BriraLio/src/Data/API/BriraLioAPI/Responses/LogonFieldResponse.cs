using Newtonsoft.Json;
using BriraLio.Data.API.BriraLioAPI.Converters;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody getLogonFields w postaci modelu w C#
    /// </summary>
    public class LogonFieldResponse
    {
        /// <summary>
        /// Same shape as ConfigResponse.LogonField, returned by a separate method.
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; set; }
    }
}
