/*
 * Card-usage-history request that carries nothing but the token inherited from TokenArgs.
 */
using Newtonsoft.Json;

namespace BriraLio.Data.API.BriraLioAPI.Args
{
    public sealed class CardUsageHistoryArgs : TokenArgs
    {
        public CardUsageHistoryArgs(string token) : base(token)
        {

        }
    }
}
