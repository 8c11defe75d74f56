using BriraLio.Data.API.BriraLioAPI.Responses;
using Newtonsoft.Json.Linq;
using Refit;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace BriraLio.Data.API.BriraLioAPI
{
    /// <summary>
    /// Refit contract; paths are relative to the base address given when the client is created.
    /// Authenticated calls pass the session token in the "Token" header.
    /// </summary>
    public interface IBriraLioEndpoint
    {
        [Get("/config")]
        Task<ConfigResponse> GetConfiguration();

        /// <summary>
        /// Body is a JSON string serialized by the caller, so the header must declare JSON
        /// explicitly.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Post("/user/login")]
        Task<TokenResponse> LoginUser([Body] string body);

        [Get("/user/logout")]
        Task<object> LogoutUser([Header("Token")] string token);

        [Get("/user")]
        Task<UserDataResponse> GetUserInfo([Header("Token")] string token);

        [Get("/user/picture")]
        Task<HttpResponseMessage> GetUserPicture([Header("Token")] string token);

        [Get("/history")]
        Task<CardUsageHistoryResponse> GetCardUsageHistory([Header("Token")] string token);

        /// <summary>
        /// Fetching messages uses POST because the filter travels in a JSON body.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Post("/message")]
        Task<MessageResponse> GetMessages([Header("Token")] string token, [Body] string body);

        /// <summary>
        /// PUT on the same path as GetMessages sends new messages instead of reading them.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Put("/message")]
        Task<SendMessageResponse> SendMessages([Header("Token")] string token, [Body] string body);

        /// <summary>
        /// Returns the raw response so the picture bytes can be streamed rather than deserialized.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Post("/message/picture")]
        Task<HttpResponseMessage> GetPicture([Header("Token")] string token, [Body] string body);

        /// <summary>
        /// The body is a raw JPEG stream; the caller supplies Content-Disposition with the file
        /// name and the message type as headers.
        /// </summary>
        [Headers(
                "Content-Type: image/jpeg",
                "Content-Transfer-Encoding: binary",
                "Content-Description: File Transfer",
                "Cache-Control: no-cache"
            )]
        [Put("/message/picture")]
        Task<SendMessageResponse> SendPicture([Header("Token")] string token, [Header("Content-Disposition")] string typeAndFileName, [Header("MessageType")] int messageType, [Body] Stream body);

        /// <summary>
        /// Marks messages as read on the server.
        /// </summary>
        [Headers("Content-Type: application/json")]
        [Put("/message/read")]
        Task<SendMessageResponse> SendMessagesRead([Header("Token")] string token, [Body] string body);

        [Headers("Content-Type: application/json")]
        [Post("/person/groups")]
        Task<PersonGroupsResponse> GetPersonGroups([Header("Token")] string token, [Body] string body);

        [Headers("Content-Type: application/json")]
        [Post("/person/groups/member")]
        Task<PersonGroupsResponse> SendPersonGroups([Header("Token")] string token, [Body] string body);

        [Headers("Content-Type: application/json")]
        [Post("/transport/lines")]
        Task<GetBusRideRecordingResponse> GetBusRideRecording([Header("Token")] string token, [Body] string body);

        [Headers("Content-Type: application/json")]
        [Post("/transport/registration")]
        Task<SendBusRideRecordingResponse> SendBusRideRecording([Header("Token")] string token, [Body] string body);
    }
}
