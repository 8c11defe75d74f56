using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    /// <summary>
    /// Reprezentacja odpowiedzi z API od metody sendPicture w postaci modelu w C#
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public sealed class SendPictureResponse
    {
        /// <summary>
        /// Carries no fields; the reply only confirms success.
        /// </summary>
        public SendPictureResponse()
        {

        }
    }
}
