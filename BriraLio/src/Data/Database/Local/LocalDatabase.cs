/*
 * Lists the DAOs the local database offers, one factory method per entity kind. The repository
 * hands out a concrete subclass that decides how each DAO is built.
 */
using BriraLio.Data.Database.Local.DAO;

namespace BriraLio.Data.Database.Local
{
    public abstract class LocalDatabase
    {
        public abstract IUserDAO GetUserDAO();
        public abstract ITokenDAO GetTokenDAO();
        public abstract IReductionDAO GetReductionDAO();
        public abstract IMessageTypeDAO GetMessageTypeDAO();
        public abstract ILogonFieldNFCDAO GetLogonFieldNFCDAO();
        public abstract ILogonFieldDAO GetLogonFieldDAO();
        public abstract IFormFieldDAO GetFormFieldDAO();
        public abstract IFunctionButtonDAO GetFunctionButtonDAO();
        public abstract ICardDAO GetCardDAO();
        public abstract ICardUsageHistoryDAO GetCardUsageHistoryDAO();
        public abstract IImageDAO GetImageDAO();


        public abstract IMessageDAO GetMessageDAO();

    }
}
