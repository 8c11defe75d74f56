/*
 * Error codes; the single member, InvalidToken, is 401, the HTTP Unauthorized status.
 */
namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    public enum ErrorCode
    {
        InvalidToken = 401
    }
}
