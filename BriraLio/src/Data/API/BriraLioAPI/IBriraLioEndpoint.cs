/*
 * Declares the Refit interface for the server. Configuration comes from a GET on /MobiConfig.dll,
 * and every other operation calls /CardApp.dll, where a fixed action header tells the server which
 * operation to run. Calls that need a session carry its token in a token header, and POST calls
 * take an already built JSON string as their body.
 */
using BriraLio.Data.API.BriraLioAPI.Responses;
using Refit;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace BriraLio.Data.API.BriraLioAPI
{
    public interface IBriraLioEndpoint
    {
        /// <summary>
        /// The only call here that sends neither an action header nor a token header.
        /// </summary>
        [Get("/MobiConfig.dll")]
        Task<ConfigResponse> GetConfiguration();

        /// <summary>
        /// This is the only CardApp.dll call without a token header; the body string is posted
        /// exactly as given.
        /// </summary>
        [Post("/CardApp.dll")]
        [Headers("action: LoginUser", "Content-Type: application/json")]
        Task<TokenResponse> LoginUser([Body] string body);

        [Get("/CardApp.dll")]
        [Headers("action: LogoutUser")]
        Task<object> LogoutUser([Header("token")] string token);

        [Get("/CardApp.dll")]
        [Headers("action: GetUserInfo")]
        Task<UserDataResponse> GetUserInfo([Header("token")] string token);

        /// <summary>
        /// Like GetPicture below, this returns the raw HttpResponseMessage rather than a
        /// deserialized type, which leaves reading and disposing the image content to the caller.
        /// </summary>
        [Get("/CardApp.dll")]
        [Headers("action: GetUserPicture")]
        Task<HttpResponseMessage> GetUserPicture([Header("token")] string token);

        [Get("/CardApp.dll")]
        [Headers("action: GetCardUsageHistory")]
        Task<CardUsageHistoryResponse> GetCardUsageHistory([Header("token")] string token);

        [Post("/CardApp.dll")]
        [Headers("action: GetMessages", "Content-Type: application/json", "Accept: application/json")]
        Task<MessageResponse> GetMessages([Header("token")] string token, [Body] string body);

        [Post("/CardApp.dll")]
        [Headers("action: SendMessages", "Content-Type: application/json", "Accept: application/json")]
        Task<SendMessageResponse> SendMessages([Header("token")] string token, [Body] string body);

        [Post("/CardApp.dll")]
        [Headers("action: GetPicture", "Content-Type: application/json", "Accept: application/json")]
        Task<HttpResponseMessage> GetPicture([Header("token")] string token, [Body] string body);

        /// <summary>
        /// The metadata travels in the Type-And-Filename and message_type_id headers, with the int
        /// sent as text, while the picture bytes form the Stream body, which has no attribute.
        /// </summary>
        [Post("/CardApp.dll")]
        [Headers("action: SendPicture", "Content-Type: application/json", "Accept: application/json")]
        Task<SendMessageResponse> SendPicture(
            [Header("token")] string token,
            [Header("Type-And-Filename")] string typeAndFileName,
            [Header("message_type_id")] int messageType,
            Stream body);

        [Post("/CardApp.dll")]
        [Headers("action: SendMessagesRead", "Content-Type: application/json", "Accept: application/json")]
        Task<SendMessageResponse> SendMessagesRead([Header("token")] string token, [Body] string body);

        [Post("/CardApp.dll")]
        [Headers("action: GetPersonGroups", "Content-Type: application/json", "Accept: application/json")]
        Task<PersonGroupsResponse> GetPersonGroups([Header("token")] string token, [Body] string body);

        /// <summary>
        /// Answers with the same PersonGroupsResponse type as GetPersonGroups.
        /// </summary>
        [Post("/CardApp.dll")]
        [Headers("action: SendPersonGroups", "Content-Type: application/json", "Accept: application/json")]
        Task<PersonGroupsResponse> SendPersonGroups([Header("token")] string token, [Body] string body);

        [Post("/CardApp.dll")]
        [Headers("action: GetBusRideRecording", "Content-Type: application/json", "Accept: application/json")]
        Task<GetBusRideRecordingResponse> GetBusRideRecording([Header("token")] string token, [Body] string body);

        [Post("/CardApp.dll")]
        [Headers("action: SendBusRideRecording", "Content-Type: application/json", "Accept: application/json")]
        Task<SendBusRideRecordingResponse> SendBusRideRecording([Header("token")] string token, [Body] string body);
    }
}
