/*
 * Data access for Card rows, with every operation inherited unchanged from BaseDAO.
 */
using BriraLio.Data.Database.Local.Entities;

namespace BriraLio.Data.Database.Local.DAO
{
    public sealed class CardDAO : BaseDAO<Card>, ICardDAO
    {
        public CardDAO(string databasePath) : base(databasePath)
        {
        }
    }
}
