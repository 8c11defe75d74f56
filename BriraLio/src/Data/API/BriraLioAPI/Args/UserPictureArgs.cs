/*
 * Request for the user's picture, carrying only the inherited token.
 */
namespace BriraLio.Data.API.BriraLioAPI.Args
{
    public sealed class UserPictureArgs : TokenArgs
    {
        public UserPictureArgs(string token) : base(token)
        {

        }
    }
}
