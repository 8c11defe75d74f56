/*
 * Asynchronous contract for the remote API: fetching configuration, logging users in and out,
 * reading user data, card usage history and messages, and sending text, pictures and read
 * receipts. GetUserPicture returns the raw HttpResponseMessage rather than a parsed response,
 * while all three send calls share SendMessageResponse.
 */
using static BriraLio.Data.API.BriraLioAPI.Args.LoginUserArgs;
using BriraLio.Data.API.BriraLioAPI.Args;
using BriraLio.Data.API.BriraLioAPI.Responses;
using System.Net.Http;
using System.Threading.Tasks;

namespace BriraLio.Data.API.BriraLioAPI
{
    public interface IBriraLioAPI
    {
        Task<ConfigResponse> GetConfiguration();
        Task<TokenResponse> LoginUser(ILoginUserArgs loginUserArgs);
        Task<object> LogoutUser(LogoutUserArgs logoutUserArgs);
        Task<UserDataResponse> GetUserInfo(UserInfoArgs userInfoArgs);
        Task<HttpResponseMessage> GetUserPicture(UserPictureArgs userPictureArgs);
        Task<CardUsageHistoryResponse> GetCardUsageHistory(CardUsageHistoryArgs cardUsageHistoryArgs);
        Task<MessageResponse> GetMessages(MessageArgs messageArgs);
        Task<PictureResponse> GetPicture(PictureArgs pictureArgs);
        Task<SendMessageResponse> SendMessage(SendMessageArgs sendMessageArgs);
        Task<SendMessageResponse> SendPicture(SendPictureArgs sendPictureArgs);
        Task<SendMessageResponse> SendMessagesRead(SendMessageReadArgs sendMessageReadArgs);
    }
}
