using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API zawierającej status błędu w odniesieniu do wysłanego zapytania w postaci modelu w C#
    /// </summary>
    public sealed class ErrorStatusResponse
    {
        /// <summary>
        /// Every field is nullable or null by default, so any subset may be missing from an error
        /// body.
        /// </summary>
        [JsonProperty("HttpErrorCode")]
        public int? HttpErrorCode { get; set; }

        [JsonProperty("APIErrorCode")]
        public int? APIErrorCode { get; set; }

        /// <summary>
        /// Lower-case key, unlike the other fields; the JSON name must match exactly.
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; } = null;

        /// <summary>
        /// The error body of a failed call; null when it is empty or not JSON (e.g. a gateway's
        /// error page).
        /// </summary>
        public static ErrorStatusResponse FromContent(string content)
        {
            try
            {
                return JsonConvert.DeserializeObject<ErrorStatusResponse>(content);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
