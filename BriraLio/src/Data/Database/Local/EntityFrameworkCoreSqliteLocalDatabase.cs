/*
 * Hands out DAO objects for the local SQLite database, building each one from the database path
 * given to the constructor. Every Get call creates a new DAO instance, so callers do not share DAO
 * objects, only the database file the path points to.
 */
using BriraLio.Data.Database.Local.DAO;

namespace BriraLio.Data.Database.Local
{
    public class EntityFrameworkCoreSqliteLocalDatabase : LocalDatabase
    {
        /// <summary>
        /// Set once by the constructor and passed unchanged to every DAO this class creates.
        /// </summary>
        private string _databasePath;

        public EntityFrameworkCoreSqliteLocalDatabase(string databasePath) : base()
        {
            _databasePath = databasePath; 
        }

        public override ICardDAO GetCardDAO() =>
            new CardDAO(_databasePath);

        public override IFormFieldDAO GetFormFieldDAO() =>
            new FormFieldDAO(_databasePath);

        public override IFunctionButtonDAO GetFunctionButtonDAO() =>
            new FunctionButtonDAO(_databasePath);

        public override ILogonFieldDAO GetLogonFieldDAO() =>
            new LogonFieldDAO(_databasePath);

        public override ILogonFieldNFCDAO GetLogonFieldNFCDAO() =>
            new LogonFieldNFCDAO(_databasePath);

        public override IMessageTypeDAO GetMessageTypeDAO() =>
            new MessageTypeDAO(_databasePath);

        public override IReductionDAO GetReductionDAO() =>
            new ReductionDAO(_databasePath);

        public override ITokenDAO GetTokenDAO() =>
            new TokenDAO(_databasePath);

        public override IUserDAO GetUserDAO() =>
            new UserDAO(_databasePath);

        public override ICardUsageHistoryDAO GetCardUsageHistoryDAO() =>
            new CardUsageHistoryDAO(_databasePath);

        public override IImageDAO GetImageDAO() =>
            new ImageDAO(_databasePath);

        public override IMessageDAO GetMessageDAO() =>
            new MessageDAO(_databasePath);
    }
}
