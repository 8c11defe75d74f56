/*
 * User-info request that, unlike the other token-only arguments, throws ArgumentNullException for
 * a null token.
 */
using System;

using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    public sealed class UserInfoArgs : TokenArgs
    {
        public UserInfoArgs(string token) : base(token)
        {
            if (token == null)
            {
                throw new ArgumentNullException(nameof(token));
            }
        }
    }
}
