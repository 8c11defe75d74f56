/*
 * API error codes; the single member, TokenExpired, has value 5.
 */
namespace BriraLio.Data.API.BriraLioAPI.Responses
{
    public enum APIErrorCode
    {
        TokenExpired = 5
    }
}
