/*
 * Logout request whose only content is the token passed up to TokenArgs.
 */
using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    public sealed class LogoutUserArgs : TokenArgs
    {
        public LogoutUserArgs(string token) : base(token)
        {

        }
    }
}
