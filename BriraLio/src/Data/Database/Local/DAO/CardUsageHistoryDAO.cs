/*
 * Data access for CardUsageHistory rows; all create, read, query, update and delete calls come
 * from BaseDAO.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class CardUsageHistoryDAO : BaseDAO<CardUsageHistory>, ICardUsageHistoryDAO
    {
        public CardUsageHistoryDAO(string databasePath) : base(databasePath)
        {
        }
    }
}
