/*
 * Base for request arguments, holding the session token set once by the constructor.
 */
namespace BriraLio.Data.API.BriraLioAPI.Args
{
    public abstract class TokenArgs
    {
        public string Token { get; private set; }

        protected TokenArgs(string token)
        {
            this.Token = token;
        }
    }
}
